namespace cyviRix.Prm.Client.UI.PrmGeneralControls.FNC
{
    /// <summary>
    /// How a prescription leaves the practice.
    /// </summary>
    public enum PrescriptionTransmissionTypeEnum
    {
        Fax,
        Queue,
        PrintFax,
        Print,
        EPCSNotQueued,
        EPCS,
    }
}
