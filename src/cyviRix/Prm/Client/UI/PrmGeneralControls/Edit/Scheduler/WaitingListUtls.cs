using System;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.Scheduler
{
    /// <summary>
    /// Reads waiting-list entries and tells the waiting-list screens that a list changed.
    /// </summary>
    public static class WaitingListUtls
    {
        /// <summary>The entry; null when there is none.</summary>
        public static ViewFindWaitingListDetail GetWaitingListDetail(ObjectContext objectContext, Guid relWaitingListWaitingListDetailUid)
        {
            return objectContext.GetObjectFromTable<ViewFindWaitingListDetail>(relWaitingListWaitingListDetailUid, ObjectContext.LoadRules.Refresh);
        }

        /// <summary>The entries of the waiting list (active ones only unless <paramref name="showInactive"/>), sorted.</summary>
        public static IEntityObjectList<ViewFindWaitingListDetail> GetWaitingListDetailList(ObjectContext objectContext, Guid waitingListUid, bool showInactive, PropertyComparer[] sortOrderings)
        {
            var fetchSpecification = new FetchSpecification<ViewFindWaitingListDetail>();
            fetchSpecification.Qualifier = showInactive
                ? Qualifier.Format("WaitingListUid = {0}", waitingListUid)
                : Qualifier.Format("WaitingListUid = {0} AND Inactive = {1}", waitingListUid, false);
            fetchSpecification.SortOrderings = sortOrderings;
            return objectContext.GetObjects<ViewFindWaitingListDetail>(fetchSpecification);
        }

        /// <summary>Tells the waiting-list screens that the list changed.</summary>
        public static void UpdateRefresh(Guid waitingListUid, DateTime when)
        {
            PrmApplication.ApplicationContext.ApplicationNotificationFactory.NotifyBusinessObjectUpdate(typeof(RelWaitingListWaitingListDetail), waitingListUid, when);
        }
    }
}
