namespace cyviRix.FrameworkBO.Services.Financials.Models
{
    /// <summary>Which connection of the clearing house's transaction portal is used.</summary>
    public enum EmedixTransactionPortalConnectionMode
    {
        Production,
        Test
    }
}
