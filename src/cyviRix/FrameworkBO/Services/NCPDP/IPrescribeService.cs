using cyviRix.Prm.BusinessObject;

namespace cyviRix.FrameworkBO.Services.NCPDP
{
    /// <summary>What can be prescribed, and how, for a visit's medications.</summary>
    public interface IPrescribeService
    {
        /// <summary>True when the prescription can be sent to the pharmacy electronically.</summary>
        bool EPrescribeStatus(RelVisitMedication relVisitMedication, bool showMessages, bool checkPrescription, bool checkPharmacy, bool checkPrescriber);

        /// <summary>The visit's prescriptions ready to be prescribed.</summary>
        int ReadyToPrescribeCount(Visit visit);

        /// <summary>The visit's prescriptions not yet printed or sent.</summary>
        int UnprescribedCount(Visit visit);

        /// <summary>The visit's ready prescriptions that go on paper.</summary>
        int NonEPrescriptionCount(Visit visit);
    }
}
