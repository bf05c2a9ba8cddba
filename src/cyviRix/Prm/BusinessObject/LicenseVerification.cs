namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Server task of the licence: ValidateDatabase(bool fix) answers an empty text for a licensed
    /// database and the reason otherwise; RegisterDatabase and RegisterAppserver answer whether
    /// the registration succeeded.
    /// </summary>
    public class LicenseVerification
    {
    }
}
