using System;
using System.IO;
using cyviRix.Framework.Xml;

namespace cyviRix.Framework.Util
{
    /// <summary>
    /// XML settings files of the current user (DatabaseConnection.xml, form layouts).
    /// </summary>
    public static class PersonalStorageLib
    {
        private static string baseFolder = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Dralano");

        /// <summary>The folder that holds the files; created on first use.</summary>
        public static string BaseFolder
        {
            get { Directory.CreateDirectory(baseFolder); return baseFolder; }
            set { baseFolder = value; }
        }

        public static XmlDoc OpenXml(string name)
        {
            return CommonStorageLib.OpenXml(BaseFolder, name);
        }

        public static void SaveXml(string name, XmlDoc doc)
        {
            CommonStorageLib.SaveXml(BaseFolder, name, doc);
        }
    }
}
