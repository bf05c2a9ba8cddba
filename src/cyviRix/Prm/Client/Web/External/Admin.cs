/*
 * Finds an entity by its GUID key and returns one named column as text, for script callers. The
 * two-argument codeDescription uses the "Name" column. The three-argument form resolves and checks
 * the type with getEntityType, then searches the parent form's object context through an
 * ObjectFactory. Any exception on the way, such as an unknown type or a malformed GUID, gives back
 * the string "#ERR#" instead.
 */
namespace cyviRix.Prm.Client.Web.External
{
    using System;

    using Neo.Core;
    using Neo.Framework;

    using global::Framework.Activation;

    using cyviRix.FrameworkBO;
    using cyviRix.FrameworkBO.AppService;

    using cyviRix.Prm.Client.UI.BaseControls;
    using cyviRix.Prm.Client.UI.Desktop;
    using cyviRix.Prm.Client.UI.WebControls;
    using cyviRix.Prm.Client.UI.WebForms;
    using cyviRix.Prm.Client.UI.Dispatcher;

    /// <summary>
    /// This class provides code description lookups to java script
    /// </summary>
    public class Admin : ExternalHandler
    {
        public Admin(PrmDOForm parentForm, System.Windows.Forms.UserControl parentControl)
            : base(parentForm, parentControl)
        {
        }

        public string codeDescription(string codeType, string CodeValue)
        {
            return codeDescription(codeType, "Name", CodeValue);
        }

        public string codeDescription(string CodeType, string CodeName, string CodeValue)
        {

            try
            {
                IEntityObject entityObject = null;
                Type type = this.getEntityType(CodeType);
                ObjectFactory factory = new ObjectFactory(this.ParentForm.ObjectContext, type);
                // The filter column is the type's short name plus "Uid", so type Diagnosis queries
                // "DiagnosisUid = {0}" with the parsed GUID; new Guid throws on a malformed value.
                entityObject = factory.FindFirst(type.Name + "Uid = {0}", new Guid(CodeValue));
                return entityObject.Row[CodeName].ToString();
            }
            catch (Exception)
            {
                // Every exception in resolving, parsing, finding or reading the column ends here,
                // so script callers always get a string.
                return "#ERR#";

            }

        }
        /// <summary>
        /// Resolves the name through TypeResolver and returns it only if the type implements
        /// Neo.Core.IEntityObject; otherwise it throws ApplicationException, which codeDescription
        /// turns into "#ERR#".
        /// </summary>
        private Type getEntityType(string partialTypeName)
        {
            // If the type name does not include a the namespace, assume it is a business object
            if (partialTypeName.IndexOf('.') == -1)
            {
                // A name without a dot is taken as a short business object name, e.g. "Diagnosis"
                // becomes "cyviRix.Prm.BusinessObject.Diagnosis".
                partialTypeName = "cyviRix.Prm.BusinessObject." + partialTypeName;
            }

            Type type = TypeResolver.GetTypeWithPartialName(partialTypeName, true);
            if (type != null)
            {
                // A type that is found but is not an entity object is rejected here, so only
                // IEntityObject types reach the factory.
                if (type.GetInterface("Neo.Core.IEntityObject") == null)
                {
                    throw new ApplicationException("The requested Type '" + partialTypeName
                        + "' was found (as '" + type.FullName + "') but creation is being "
                        + "blocked as this type does not support the Neo.Core.IEntityObject interface.");
                }

                return type;
            }

            throw new ApplicationException("Admin.getEntityType(...): The requested Type '" + partialTypeName
                + "' could not be located.");
        }



    }
}
