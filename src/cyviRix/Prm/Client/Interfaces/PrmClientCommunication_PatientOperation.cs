namespace cyviRix.Prm.Client.Interfaces
{
    /// <summary>The patient screen an outside program asks the client to open.</summary>
    public enum PrmClientCommunication_PatientOperation
    {
        Demographics,
        OnePageSummaryCommand,
        PastNotes,
        Results,
        Superbills
    }
}
