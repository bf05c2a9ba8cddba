using System;
using System.Collections.Generic;
using cyviRix.Prm.BusinessObject;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.FNC
{
    /// <summary>
    /// A prescription of a visit waiting to be sent, as the ePrescribe review shows it, with the
    /// choices made for it there.
    /// </summary>
    public class PrescriptionQueue
    {
        /// <summary>
        /// The queue entry of <paramref name="relVisitMedication"/>.
        /// </summary>
        public PrescriptionQueue(RelVisitMedication relVisitMedication)
        {
            RelVisitMedication = relVisitMedication;
            PrescriptionDetailList = new List<string>();
            DefaultDx = new List<Diagnosis>();
        }

        /// <summary>The visit medication prescribed.</summary>
        public RelVisitMedication RelVisitMedication { get; private set; }

        /// <summary>The visit medication prescribed.</summary>
        public Guid RelVisitMedicationUid
        {
            get { return RelVisitMedication.RelVisitMedicationUid; }
        }

        /// <summary>How the prescription is sent.</summary>
        public PrescriptionTransmissionTypeEnum PrescriptionTransmissionType { get; set; }

        /// <summary>True when the patient is texted about the prescription.</summary>
        public bool PatientRxNotificationIsActive { get; set; }

        /// <summary>The number the patient is texted at.</summary>
        public string PatientRxNotificationPhoneNumber { get; set; }

        /// <summary>The prescription's eRx status.</summary>
        public string eRxStatusName { get; set; }

        /// <summary>Warning that the pharmacy notes belong in the patient instructions.</summary>
        public string NotesMoveWarningString { get; set; }

        /// <summary>Warning that the patient instructions are free text.</summary>
        public string NotesFreeWarningString { get; set; }

        /// <summary>Warning that the prescription has no diagnosis but the default one.</summary>
        public string DefaultDxWarningString { get; set; }

        /// <summary>Other warnings.</summary>
        public string WarningString { get; set; }

        /// <summary>Information shown above the details.</summary>
        public string InfoString { get; set; }

        /// <summary>The detail lines (drug, directions, quantity, refills, ...).</summary>
        public List<string> PrescriptionDetailList { get; set; }

        /// <summary>True when the prescription is dispensed as written.</summary>
        public bool DispenseAsWritten { get; set; }

        /// <summary>True when the prescription may be held back (Do Not Send).</summary>
        public bool RxWorkflowStatusEnabled { get; set; }

        /// <summary>True when the prescription is held back.</summary>
        public bool RxDoNotSend { get; set; }

        /// <summary>The reason it is held back; Guid.Empty for none.</summary>
        public Guid RxWorkflowStatusUid { get; set; }

        /// <summary>True when the SIG's quantity unit differs from the drug's default unit.</summary>
        public bool MismatchQuom { get; set; }

        /// <summary>The quantity unit chosen instead of the SIG's; null for the SIG's own.</summary>
        public Guid? SelectedQuomUid { get; set; }

        /// <summary>True when the default unit may be unchosen again.</summary>
        public bool AllowUnselectDefaultQuom { get; set; }

        /// <summary>The SIG's quantity unit.</summary>
        public string SigQuom { get; set; }

        /// <summary>The SIG's quantity unit.</summary>
        public Guid SigQuomUid { get; set; }

        /// <summary>The drug's default quantity unit.</summary>
        public string DefaultQuom { get; set; }

        /// <summary>The drug's default quantity unit.</summary>
        public Guid DefaultQuomUid { get; set; }

        /// <summary>Warning while the unit mismatch stands.</summary>
        public string WarningString_MismatchQuom_NotFixed { get; set; }

        /// <summary>Warning once the default unit is chosen.</summary>
        public string WarningString_MismatchQuom_Fixed { get; set; }

        /// <summary>The pharmacy.</summary>
        public string PharmacyName { get; set; }

        /// <summary>The pharmacy's address.</summary>
        public string PharmacyAddress { get; set; }

        /// <summary>The pharmacy's phone.</summary>
        public string PharmacyPhone { get; set; }

        /// <summary>The prescriber.</summary>
        public string ProviderName { get; set; }

        /// <summary>The prescriber's address.</summary>
        public string ProviderAddress { get; set; }

        /// <summary>The prescriber's phone.</summary>
        public string ProviderPhone { get; set; }

        /// <summary>The prescriber's Surescripts id.</summary>
        public string ProviderSPI { get; set; }

        /// <summary>The prescriber's DEA number.</summary>
        public string ProviderDEA { get; set; }

        /// <summary>The prescriber's NPI.</summary>
        public string ProviderNPI { get; set; }

        /// <summary>The patient.</summary>
        public string PatientName { get; set; }

        /// <summary>The patient's address.</summary>
        public string PatientAddress { get; set; }

        /// <summary>The patient's phone.</summary>
        public string PatientPhone { get; set; }

        /// <summary>The patient's date of birth.</summary>
        public string PatientDOB { get; set; }

        /// <summary>The patient's gender.</summary>
        public string PatientGender { get; set; }

        /// <summary>The patient's SSN.</summary>
        public string PatientSSN { get; set; }

        /// <summary>True when the pharmacy notes are moved to the patient instructions.</summary>
        public bool NotesMove { get; set; }

        /// <summary>The notes that would be moved.</summary>
        public string NotesMoveString { get; set; }

        /// <summary>True when the free-text instructions are removed.</summary>
        public bool NotesFree { get; set; }

        /// <summary>The instructions that would be removed.</summary>
        public string NotesFreeString { get; set; }

        /// <summary>True when the default diagnosis is sent with the prescription.</summary>
        public bool DefaultDxIsSelected { get; set; }

        /// <summary>The default diagnoses.</summary>
        public List<Diagnosis> DefaultDx { get; set; }

        /// <summary>True when a controlled-substance prescription is marked ready for EPCS Gold signing.</summary>
        public bool IsEPCSGoldMarkReady { get; set; }
    }
}
