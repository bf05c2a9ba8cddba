using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// An add-in the application can load (for example a signature pad driver).
    /// </summary>
    public class ListAddIn : EntityObject
    {
        /// <summary>
        /// The assembly-qualified name of the type that implements the add-in.
        /// </summary>
        public string AcquirerAssemblyQualifiedName
        {
            get { return GetColumnValue<string>("AcquirerAssemblyQualifiedName"); }
        }
    }
}
