namespace cyviRix.FrameworkBO.Interfaces.ClientEndpoints
{
    /// <summary>The state of the application server's link to the patient portal.</summary>
    public interface IIcClientServicesEndpoint
    {
        IcLastAuthenticationStatus IsLastAuthenticationSuccessful();
    }
}
