using System;
using System.ComponentModel;
using System.Xml;
using System.Linq;
using cyviRix.Framework.Util;
using cyviRix.Framework.Xml;
using cyviRix.Prm.BusinessObject;
using Neo.Core;
using cyviRix.Prm.BusinessObject.Interfaces;

namespace cyviRix.Prm.Client.Data
{
    /// <summary>
    /// The logged-in user and the user's settings, kept as XML in the UserPRM row
    /// (<c>Settings/Properties/Property[@name][@value]</c>).
    /// </summary>
    public class CurrentUser : ICurrentUserBase
    {
        private readonly Guid personUid;

        private readonly XmlDocument settings = new XmlDocument();

        private CurrentUser(Guid personUid, string login, string name, string settingsXml)
        {
            this.personUid = personUid;
            Login = login;
            Name = name;
            settings.LoadXml(string.IsNullOrEmpty(settingsXml) ? "<Settings />" : settingsXml);
        }

        public string Login { get; private set; }

        public string Name { get; private set; }

        public bool VoiceRecordingEnabled
        {
            get { return GetProperty<bool>("Voice recording enabled"); }
        }

        /// <summary>The user's settings XML (root element Settings).</summary>
        public XmlDocument Xml
        {
            get { return settings; }
        }

        /// <summary>A setting the user keeps on this machine (a form's layout, say); null when it was never set.</summary>
        public string GetSetting(string section, string name)
        {
            return PersonalStorageLib.OpenXml(SettingsFile).GetSetting(section, name);
        }

        /// <summary>Keeps a setting for the user on this machine (in the user's storage).</summary>
        public void SetSetting(string section, string name, string value)
        {
            XmlDoc doc = PersonalStorageLib.OpenXml(SettingsFile);
            if (doc.GetRootNode() == null)
            {
                doc.Create("root");
            }
            doc.SetSetting(section, name, value);
            PersonalStorageLib.SaveXml(SettingsFile, doc);
        }

        /// <summary>True when the user belongs to the user group.</summary>
        public bool IsMemberOfGroup(Guid userGroupUid)
        {
            using (ObjectContext objectContext = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
                var fetchSpecification = new FetchSpecification<UserGroupMember>();
                fetchSpecification.Qualifier = Qualifier.Format("UserGroupUid = {0} AND PersonUid = {1}", userGroupUid, personUid);
                return objectContext.GetObject<UserGroupMember>(fetchSpecification) != null;
            }
        }

        /// <summary>The user's settings file in the user's storage.</summary>
        private string SettingsFile
        {
            get { return "UserSettings." + Login + ".xml"; }
        }

        /// <summary>Loads the person's user row from the database.</summary>
        public static CurrentUser Load(Guid personUid)
        {
            using (ObjectContext objectContext = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
                UserPRM user = GetUser(objectContext, personUid);
                return new CurrentUser(personUid, PrmApplication.RuntimeContext.Login, user?.InternalName, user?.Settings);
            }
        }

        /// <summary>The value of a user property; the type's default when the property is not set.</summary>
        public T GetProperty<T>(string name)
        {
            var property = (XmlElement)settings.SelectSingleNode("Settings/Properties/Property[@name=\"" + name + "\"]");
            if (property == null)
            {
                return default(T);
            }
            return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(property.GetAttribute("value"));
        }

        /// <summary>Writes the settings back to the user row.</summary>
        public void Save()
        {
            using (ObjectContext objectContext = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
                UserPRM user = GetUser(objectContext, personUid);
                if (user != null)
                {
                    user.Settings = settings.OuterXml;
                    objectContext.SaveChanges();
                }
            }
        }

        private static UserPRM GetUser(ObjectContext objectContext, Guid personUid)
        {
            var fetchSpecification = new FetchSpecification<UserPRM>();
            fetchSpecification.Qualifier = Qualifier.Format("PersonUid={0}", personUid);
            return objectContext.GetObject<UserPRM>(fetchSpecification);
        }

        /// <summary>The value of one of the user's other settings (Settings/OtherSettings/Setting[@name][@value]); <paramref name="defaultValue"/> when it is not set.</summary>
        public T GetOtherSettings<T>(string name, T defaultValue = default(T))
        {
            var setting = (XmlElement)settings.SelectSingleNode("Settings/OtherSettings/Setting[@name=\"" + name + "\"]");
            if (setting == null)
            {
                return defaultValue;
            }
            return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(setting.GetAttribute("value"));
        }

        /// <summary>
        /// The formatting template the user prints notes of the type with, for the purpose
        /// ("checkoutplan", ...): the user's own, else the practice's; Guid.Empty when there is none.
        /// </summary>
        public Guid GetFormattingTemplate(Guid clinicalNoteTypeUid, string purpose)
        {
            using (ObjectContext objectContext = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
                IEntityObjectList<ListFormattingTemplate> templates = new ListFormattingTemplateFactory(objectContext).Find(
                    "ClinicalNoteTypeUid = {0} AND Purpose = {1} AND (UserUid = {2} OR UserUid = {3})", clinicalNoteTypeUid, purpose, personUid, Guid.Empty);
                ListFormattingTemplate template = templates.FirstOrDefault(t => t.UserUid == personUid) ?? templates.FirstOrDefault();
                return template == null ? Guid.Empty : template.FormattingTemplateUid;
            }
        }

        /// <summary>
        /// The user's open AR batch of the financial center that new superbill procedures go into
        /// without asking; null when there is none.
        /// </summary>
        public ARBatch GetAutoAssignedBatchForNewSuperbillProcedure(ObjectContext objectContext, FinancialCenter financialCenter)
        {
            if (financialCenter == null)
            {
                return null;
            }
            return new ObjectFactory<ARBatch>(objectContext).FindFirst("FinancialCenterUid = {0} AND UserUid = {1} AND AutoAssign = {2} AND IsClosed = {3}",
                financialCenter.FinancialCenterUid, personUid, true, false);
        }

        /// <summary>
        /// The value of one of the user's other settings (Settings/OtherSettings/Setting[@name][@value]);
        /// the type's default when it is not set.
        /// </summary>
        public T GetOtherSettings<T>(string name)
        {
            var setting = (XmlElement)settings.SelectSingleNode("Settings/OtherSettings/Setting[@name=\"" + name + "\"]");
            if (setting == null)
            {
                return default(T);
            }
            return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(setting.GetAttribute("value"));
        }

        /// <summary>
        /// The element of the user's settings at <paramref name="xpath"/> (from the Settings
        /// root's document); null when it is missing, unless <paramref name="create"/> makes it (the
        /// path's element names, without their conditions).
        /// </summary>
        public XmlElement GetElement(string xpath, bool create)
        {
            var element = settings.SelectSingleNode(xpath) as XmlElement;
            if (element != null || !create)
            {
                return element;
            }
            XmlNode parent = settings;
            foreach (string step in xpath.Split('/'))
            {
                string name = step.Split('[')[0];
                parent = parent.SelectSingleNode(step) ?? parent.AppendChild(settings.CreateElement(name));
            }
            return (XmlElement)parent;
        }

        /// <summary>The user (the person's uid).</summary>
        public Guid CurrentUserUid
        {
            get { return personUid; }
        }

        /// <summary>The user's name as shown.</summary>
        public string FullName
        {
            get { return Name; }
        }

        /// <summary>The user's own calendar (Guid.Empty: none).</summary>
        public Guid CalendarUid
        {
            get { return GetProperty<Guid>("CalendarUid"); }
            set { SetProperty("CalendarUid", value.ToString()); }
        }

        /// <summary>The appointments on the user's clipboard, in the order put there.</summary>
        public static System.Collections.Generic.List<Guid> AppointmentClipboardList { get; set; } = new System.Collections.Generic.List<Guid>();

        /// <summary>A yes/no setting of the user of that kind; <paramref name="defaultValue"/> when never set.</summary>
        public bool GetSetting(SettingType settingType, string name, bool defaultValue)
        {
            string value = GetSetting(settingType.ToString(), name);
            return value == null ? defaultValue : bool.Parse(value);
        }

        /// <summary>Keeps a setting of the user of that kind.</summary>
        public void SetSetting(SettingType settingType, string name, object value, bool flush)
        {
            SetSetting(settingType.ToString(), name, Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>The settings element of that kind (made when missing).</summary>
        public XmlElement GetSettingElement(SettingType settingType)
        {
            return GetElement("Settings/" + settingType, true);
        }

        /// <summary>The settings element of that name (made when missing).</summary>
        public XmlElement GetSettingElement(string name)
        {
            return GetElement("Settings/" + name, true);
        }

        /// <summary>The element of that name under the user's settings; made when missing and <paramref name="create"/>.</summary>
        XmlElement ICurrentUserBase.GetElement(string name, bool create)
        {
            return GetElement("Settings/" + name, create);
        }

        private void SetProperty(string name, string value)
        {
            XmlElement properties = GetElement("Settings/Properties", true);
            var property = (XmlElement)properties.SelectSingleNode("Property[@name=\"" + name + "\"]");
            if (property == null)
            {
                property = settings.CreateElement("Property");
                property.SetAttribute("name", name);
                properties.AppendChild(property);
            }
            property.SetAttribute("value", value);
        }
    }
}
