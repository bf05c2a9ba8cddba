using System;
using System.Collections.Generic;

namespace cyviRix.Prm.Client.Data
{
    /// <summary>Tells the open screens of this client that a business object was changed.</summary>
    public class ApplicationNotificationFactory
    {
        /// <summary>Raised with the business object's class and uid after it was changed and saved.</summary>
        public event Action<Type, Guid> BusinessObjectUpdated;

        public void NotifyBusinessObjectUpdate(Type businessObjectType, Guid uid)
        {
            NotifyBusinessObjectUpdate(businessObjectType, uid, new object[0]);
        }

        private readonly List<Subscription> subscriptions = new List<Subscription>();

        /// <summary>Calls <paramref name="handler"/> on each update of the type.</summary>
        public void SubscribeBusinessObjectUpdated(Type businessObject, BusinessObjectUpdated handler)
        {
            SubscribeBusinessObjectUpdated(businessObject, handler, null);
        }

        /// <summary>
        /// Calls <paramref name="handler"/> on each update of the type; the filter is the
        /// subscriber's own. Subscribing the same handler again replaces its subscription.
        /// </summary>
        public void SubscribeBusinessObjectUpdated(Type businessObject, BusinessObjectUpdated handler, object filter)
        {
            lock (subscriptions)
            {
                subscriptions.RemoveAll(s => s.Type == businessObject && s.Handler.Target == handler.Target && s.Handler.Method == handler.Method);
                subscriptions.Add(new Subscription { Type = businessObject, Handler = handler, Filter = filter });
            }
        }

        /// <summary>Ends the subscriber's subscriptions to the type.</summary>
        public void UnSubscribeBusinessObjectUpdated(Type businessObject, object subscriber)
        {
            lock (subscriptions)
            {
                subscriptions.RemoveAll(s => s.Type == businessObject && s.Handler.Target == subscriber);
            }
        }

        /// <summary>Tells the subscribers of the type, and the event's handlers, that the object changed.</summary>
        public void NotifyBusinessObjectUpdate(Type businessObject, Guid uid, params object[] parms)
        {
            Subscription[] current;
            lock (subscriptions)
            {
                current = subscriptions.FindAll(s => s.Type == businessObject).ToArray();
            }
            foreach (Subscription subscription in current)
            {
                subscription.Handler(businessObject, uid, parms);
            }
            BusinessObjectUpdated?.Invoke(businessObject, uid);
        }

        private class Subscription
        {
            public Type Type;
            public BusinessObjectUpdated Handler;
            public object Filter;
        }
    }
}
