namespace cyviRix.Prm.BusinessObject.NonEntityObjects.Financials.ChargeEstimates
{
    /// <summary>
    /// What a patient is expected to owe for the charges of an appointment.
    /// </summary>
    public interface IChargeEstimate
    {
        /// <summary>
        /// The patient's expected balance after insurance and payments already taken.
        /// </summary>
        decimal EstimatedPatientBalance { get; }

        /// <summary>
        /// The estimate with its charges, as XML.
        /// </summary>
        string GetXml();
    }
}
