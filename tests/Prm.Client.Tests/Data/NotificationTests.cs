/*
 * Checks how ApplicationNotificationFactory hands out business-object notifications. Subscriber
 * and the BusinessObjectUpdated handler both append to heard, so the final list records who was
 * reached and in what order. The expected list shows that per notification the subscriber comes
 * before the event, and that the subscriber gets only the extra arguments. The same method
 * registered through both overloads is reached once, other types reach only the event, and
 * unsubscribing by owner stops the subscriber.
 */
using System;
using System.Collections.Generic;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using Xunit;

namespace Prm.Client.Tests.Data
{
    /// <summary>The application's business object notifications and who they reach.</summary>
    public class NotificationTests
    {
        /// <summary>
        /// Entries are appended in arrival order; the assertion depends on that order.
        /// </summary>
        private readonly List<string> heard = new List<string>();

        private void Subscriber(Type type, Guid uid, params object[] parms)
        {
            // Records only the type name and how many extra arguments came in.
            heard.Add("subscriber " + type.Name + " " + parms.Length);
        }

        [Fact]
        public void EitherOverloadReachesTheTypesSubscribersAndTheEventUntilUnsubscribed()
        {
            var notifications = new ApplicationNotificationFactory();
            notifications.BusinessObjectUpdated += (type, uid) => heard.Add("event " + type.Name);
            notifications.SubscribeBusinessObjectUpdated(typeof(ViewFindAppointmentClipboard), Subscriber);
            // The second registration of the same method, through the Guid overload, still yields
            // one subscriber entry per notification.
            notifications.SubscribeBusinessObjectUpdated(typeof(ViewFindAppointmentClipboard), Subscriber, Guid.Empty);

            notifications.NotifyBusinessObjectUpdate(typeof(ViewFindAppointmentClipboard), Guid.Empty);
            // The uid and the text arrive as the two extra arguments, hence "2" in the expected
            // list.
            notifications.NotifyBusinessObjectUpdate(typeof(ViewFindAppointmentClipboard), Guid.Empty, Guid.NewGuid(), "remove");
            // Nothing subscribed to this type, so only the event records it.
            notifications.NotifyBusinessObjectUpdate(typeof(ListCalendar), Guid.Empty);
            // Unsubscribes by owner: this test instance is the target of Subscriber.
            notifications.UnSubscribeBusinessObjectUpdated(typeof(ViewFindAppointmentClipboard), this);
            notifications.NotifyBusinessObjectUpdate(typeof(ViewFindAppointmentClipboard), Guid.Empty);

            Assert.Equal(new[]
            {
                "subscriber ViewFindAppointmentClipboard 0", "event ViewFindAppointmentClipboard",
                "subscriber ViewFindAppointmentClipboard 2", "event ViewFindAppointmentClipboard",
                "event ListCalendar",
                "event ViewFindAppointmentClipboard",
            }, heard);
        }
    }
}
