namespace cyviRix.Prm.Client.UI.Attachments.ClinicalInformationReconciliation.ConnectableList
{
    /// <summary>
    /// An entry of a reconciliation list: the record it shows.
    /// </summary>
    public interface IConnectableListObject
    {
        /// <summary>The record shown by the entry (a received or a chart history item).</summary>
        object MyContainedObject { get; }
    }
}
