using System.Xml;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// The coverage element of a Surescripts eligibility response (271) as stored with the
    /// patient's eligibility: its values are the element's attributes; flags are "Y" or "true".
    /// </summary>
    public class eRxRXBenefitsCoverage
    {
        private readonly XmlElement coverage;

        /// <summary>
        /// The coverage read from <paramref name="coverage"/>.
        /// </summary>
        public eRxRXBenefitsCoverage(XmlElement coverage)
        {
            this.coverage = coverage;
        }

        /// <summary>True when the patient has pharmacy benefit coverage.</summary>
        public bool HasCoverage { get { return Flag("hasCoverage"); } }

        /// <summary>The subscriber's last name.</summary>
        public string SubscriberLastName { get { return coverage.GetAttribute("subscriberLastName"); } }

        /// <summary>The subscriber's first name.</summary>
        public string SubscriberFirstName { get { return coverage.GetAttribute("subscriberFirstName"); } }

        /// <summary>The subscriber's middle name.</summary>
        public string SubscriberMiddleName { get { return coverage.GetAttribute("subscriberMiddleName"); } }

        /// <summary>The subscriber's name suffix.</summary>
        public string SubscriberSuffix { get { return coverage.GetAttribute("subscriberSuffix"); } }

        /// <summary>Address line 1.</summary>
        public string Address1 { get { return coverage.GetAttribute("address1"); } }

        /// <summary>Address line 2.</summary>
        public string Address2 { get { return coverage.GetAttribute("address2"); } }

        /// <summary>City.</summary>
        public string City { get { return coverage.GetAttribute("city"); } }

        /// <summary>State.</summary>
        public string State { get { return coverage.GetAttribute("state"); } }

        /// <summary>ZIP code.</summary>
        public string Zip { get { return coverage.GetAttribute("zip"); } }

        /// <summary>Date of birth (yyyyMMdd).</summary>
        public string DOB { get { return coverage.GetAttribute("dob"); } }

        /// <summary>Gender (M, F, U).</summary>
        public string Gender { get { return coverage.GetAttribute("gender"); } }

        /// <summary>The maintenance type of the response (change, addition, ...).</summary>
        public string maintenanceType { get { return coverage.GetAttribute("maintenanceType"); } }

        /// <summary>The maintenance reason.</summary>
        public string maintenanceReason { get { return coverage.GetAttribute("maintenanceReason"); } }

        /// <summary>The pharmacy benefit manager or payer.</summary>
        public string Payor { get { return coverage.GetAttribute("payor"); } }

        /// <summary>The health plan name.</summary>
        public string HealthPlanName { get { return coverage.GetAttribute("healthPlanName"); } }

        /// <summary>The health plan id.</summary>
        public string HealthPlanID { get { return coverage.GetAttribute("healthPlanID"); } }

        /// <summary>The group name.</summary>
        public string GroupName { get { return coverage.GetAttribute("groupName"); } }

        /// <summary>The group id.</summary>
        public string GroupID { get { return coverage.GetAttribute("groupID"); } }

        /// <summary>The insurance type.</summary>
        public string InsuranceType { get { return coverage.GetAttribute("insuranceType"); } }

        /// <summary>The monetary amount.</summary>
        public string MonetaryAmount { get { return coverage.GetAttribute("monetaryAmount"); } }

        /// <summary>The organization name.</summary>
        public string OrganizationName { get { return coverage.GetAttribute("organizationName"); } }

        /// <summary>The cardholder's name.</summary>
        public string CardholderName { get { return coverage.GetAttribute("cardholderName"); } }

        /// <summary>The cardholder's id.</summary>
        public string CardholderID { get { return coverage.GetAttribute("cardholderID"); } }

        /// <summary>The subscriber's id.</summary>
        public string SubcriberID { get { return coverage.GetAttribute("subscriberID"); } }

        /// <summary>The BIN number claims are sent to.</summary>
        public string Bin { get { return coverage.GetAttribute("bin"); } }

        /// <summary>The processor control number.</summary>
        public string Pcn { get { return coverage.GetAttribute("pcn"); } }

        /// <summary>True when retail pharmacy benefits are covered.</summary>
        public bool PharmacyEligibility { get { return Flag("pharmacyEligibility"); } }

        /// <summary>True when mail order benefits are covered.</summary>
        public bool MailOrderEligibility { get { return Flag("mailOrderEligibility"); } }

        private bool Flag(string name)
        {
            string value = coverage.GetAttribute(name);
            return value == "Y" || string.Equals(value, "true", System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
