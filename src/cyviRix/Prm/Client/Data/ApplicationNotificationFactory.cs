using System;

namespace cyviRix.Prm.Client.Data
{
    /// <summary>Tells the open screens of this client that a business object was changed.</summary>
    public class ApplicationNotificationFactory
    {
        /// <summary>Raised with the business object's class and uid after it was changed and saved.</summary>
        public event Action<Type, Guid> BusinessObjectUpdated;

        public void NotifyBusinessObjectUpdate(Type businessObjectType, Guid uid)
        {
            BusinessObjectUpdated?.Invoke(businessObjectType, uid);
        }
    }
}
