using System.Xml;

namespace cyviRix.Prm.BusinessObject.Interfaces
{
    /// <summary>
    /// The logged-in user as business code sees it: the user's settings XML.
    /// </summary>
    public interface ICurrentUserBase
    {
        /// <summary>
        /// The element of that name under the user's settings; with <paramref name="create"/> a
        /// missing one is made, else null.
        /// </summary>
        XmlElement GetElement(string name, bool create);
    }
}
