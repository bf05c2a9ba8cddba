namespace cyviRix.Prm.BusinessObject.NonEntityObjects
{
    /// <summary>
    /// How a patient's consent to a medication (vaccine) was taken.
    /// </summary>
    public class MedicationConsentInfo
    {
        /// <summary>
        /// The consent as discussed.
        /// </summary>
        public MedicationConsentInfo(string howDiscussed, string symptom)
        {
            HowDiscussed = howDiscussed;
            Symptom = symptom;
        }

        /// <summary>How it was discussed; null when no consent was recorded.</summary>
        public string HowDiscussed { get; private set; }

        /// <summary>The symptom discussed.</summary>
        public string Symptom { get; private set; }
    }
}
