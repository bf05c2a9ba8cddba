namespace cyviRix.FrameworkBO.Interfaces.ClientEndpoints
{
    /// <summary>The patient responsibility estimator's licence.</summary>
    public interface IPatientResponsibilityEstimatorEndpoint
    {
        bool IsLicensed();
    }
}
