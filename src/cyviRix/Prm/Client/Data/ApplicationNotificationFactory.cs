using System;

namespace cyviRix.Prm.Client.Data
{
    /// <summary>Tells the views of the program that a business object was saved, so those showing it reload it.</summary>
    public class ApplicationNotificationFactory
    {
        /// <summary>Raised on the saving thread with the object's type and uid.</summary>
        public event Action<Type, Guid> BusinessObjectUpdated;

        public void NotifyBusinessObjectUpdate(Type type, Guid uid)
        {
            BusinessObjectUpdated?.Invoke(type, uid);
        }
    }
}
