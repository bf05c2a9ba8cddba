namespace cyviRix.Prm.BusinessObject.ErrorReportBase
{
    /// <summary>Where an error report comes from; Native is the client program itself.</summary>
    public enum Origins
    {
        Native
    }
}
