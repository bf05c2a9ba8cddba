using System;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Fixed uids of rows the application refers to by identity (statuses, types, add-ins,
    /// groups). A database the application runs on holds its rows under these uids.
    /// </summary>
    public static class SystemGuid
    {
        /// <summary>
        /// The Topaz signature pad add-in (ListAddIn) that captures a provider signature at login.
        /// </summary>
        public static readonly Guid AddIn_TopazSignature = new Guid("73c90ec4-20cf-4fb0-9bcb-6eb672609469");

        /// <summary>
        /// The attachment-approval message type.
        /// </summary>
        public static readonly Guid AAMessageType = new Guid("06ebc674-0a2e-4dc1-a21c-41aba0bb32d6");

        /// <summary>
        /// The attachment type of a CCD/C-CDA data exchange export.
        /// </summary>
        public static readonly Guid AttachmentType_CCDCDataExchangExport = new Guid("c4bbdd6e-3b2d-4ab6-84e1-5ccabd6ee589");

        /// <summary>
        /// The attachment type of a generated document.
        /// </summary>
        public static readonly Guid AttachmentTypeGeneratedDocument = new Guid("1c370569-1da7-4cb7-812d-5dbcbd8ec581");

        /// <summary>
        /// The authorization message type.
        /// </summary>
        public static readonly Guid AuthorizationMessageType = new Guid("4ab8ad09-1503-4e06-9b88-e3fecba4ca87");

        /// <summary>
        /// The cancelled appointment status.
        /// </summary>
        public static readonly Guid CancelledAppointmentStatusUid = new Guid("e9293500-a81a-49cb-8a6b-a47166f2ffe8");

        /// <summary>
        /// The checked-in appointment status.
        /// </summary>
        public static readonly Guid CheckedInAppointmentStatusUid = new Guid("c81f0495-9e54-4732-9d34-dc45bd619ca7");

        /// <summary>
        /// The discharged appointment status.
        /// </summary>
        public static readonly Guid DischargedAppointmentStatusUid = new Guid("645526b9-8363-40e8-9cbd-e7b55c8cde97");

        /// <summary>
        /// The find table of the waiting list detail.
        /// </summary>
        public static readonly Guid FINDTABLE_WAITINGKLISTDETAIL = new Guid("f54fd13d-a58b-4473-bdb7-9096f7561562");

        /// <summary>
        /// The drug allergy history group.
        /// </summary>
        public static readonly Guid HistoryGroupDrugAllergy = new Guid("8f49d048-42fa-4d34-b1fc-4ebd93343045");

        /// <summary>
        /// The environment allergy history group.
        /// </summary>
        public static readonly Guid HistoryGroupEnvironmentAllergy = new Guid("9c5fa279-3c98-477a-8bed-4fef0f71e6fe");

        /// <summary>
        /// The food allergy history group.
        /// </summary>
        public static readonly Guid HistoryGroupFoodAllergy = new Guid("1eeb12ef-0683-4614-a2e5-8af45bebb4bb");

        /// <summary>
        /// The health maintenance rule message subtype.
        /// </summary>
        public static readonly Guid HMRuleMessageSubType = new Guid("a9ee6722-68bc-4fbc-99cb-837796e36340");

        /// <summary>
        /// The disclosure reason "released to patient".
        /// </summary>
        public static readonly Guid ListDisclosureReasonReleasedToPatient = new Guid("b2a26d55-650f-4b69-a482-1643678e2ddf");

        /// <summary>
        /// The CommonWell integration partner.
        /// </summary>
        public static readonly Guid ListIntegrationPartnerCommonWellUid = new Guid("02d9729c-38a4-4d0f-84f2-7a3c79ac92b1");

        /// <summary>
        /// The Surescripts NRLE integration partner.
        /// </summary>
        public static readonly Guid ListIntegrationPartnerSureScriptsNRLEUid = new Guid("8eb69a03-2aaa-44ba-ae7f-4aae6c479721");

        /// <summary>
        /// The map source of patient barcodes.
        /// </summary>
        public static readonly Guid MapSource_PatientBarcode = new Guid("a9b270c5-71d2-4768-a1b5-8659efdcb3f2");

        /// <summary>
        /// The patient referral message type.
        /// </summary>
        public static readonly Guid PatientReferralMessageType = new Guid("e01f4d36-4c42-45b4-8ff7-677ebf76f659");

        /// <summary>
        /// The product parameter of the DPN action "send document".
        /// </summary>
        public static readonly Guid ProductParameterDPNActionSendDocument = new Guid("9f588deb-c961-4a43-a8ef-416b641a568a");

        /// <summary>
        /// The referring provider care type.
        /// </summary>
        public static readonly Guid ProviderCareTypeReferring = new Guid("e4325e2b-231b-4b6d-a8f6-8d3b1c71675b");

        /// <summary>
        /// The ready-to-discharge appointment status.
        /// </summary>
        public static readonly Guid ReadyToDischageAppointmentStatusUid = new Guid("7d97288b-7d7b-4a8d-907e-e5da05690ab3");

        /// <summary>
        /// The superbill report.
        /// </summary>
        public static readonly Guid ReportSuperbill = new Guid("42c762e2-3f8b-4105-ad3f-37b82088d591");

        /// <summary>
        /// The survey message type.
        /// </summary>
        public static readonly Guid SurveyMessageType = new Guid("64f2d293-1634-4a3e-99d0-e2c4ed028d99");

        /// <summary>
        /// The task message type.
        /// </summary>
        public static readonly Guid TaskMessageType = new Guid("98851830-f094-47fc-b236-af46a7d3b888");

        /// <summary>
        /// The telephone call message type.
        /// </summary>
        public static readonly Guid TCMessageType = new Guid("b617203b-5ebc-4a57-828d-3f8b9c6bf326");

        /// <summary>
        /// The administrators user group.
        /// </summary>
        public static readonly Guid USERGROUP_ADMINISTRATORS = new Guid("9f3e536e-3aa4-4a6e-9ec5-286dcdc3e177");
    }
}
