using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A lab order of a visit procedure and the results the laboratory reported for it (HL7 ORU).
    /// </summary>
    public class ObservationOrder : EntityObject
    {
        /// <summary>
        /// Abnormal flags of an order (HL7 table 0078).
        /// </summary>
        public enum AbnormalFlagEnum
        {
            Normal,
            Abnormal,
            AbnormalLow,
            AbnormalHigh,
            AbnormalCriticalLow,
            AbnormalCriticalHigh,
        }

        /// <summary>
        /// The order's uid.
        /// </summary>
        public Guid ObservationOrderUid
        {
            get { return GetColumnValue<Guid>("ObservationOrderUid"); }
        }

        /// <summary>
        /// The patient.
        /// </summary>
        public Guid PatientUid
        {
            get { return GetColumnValue<Guid>("PatientUid"); }
        }

        /// <summary>
        /// The visit procedure ordered.
        /// </summary>
        public Guid VisitProcedureUid
        {
            get { return GetColumnValue<Guid>("VisitProcedureUid"); }
        }

        /// <summary>
        /// The visit procedure ordered.
        /// </summary>
        public VisitProcedure VisitProcedure
        {
            get { return GetRelatedObject<VisitProcedure>("VisitProcedureUid"); }
        }

        /// <summary>
        /// When the results were approved.
        /// </summary>
        public DateTime ApproveDate
        {
            get { return GetColumnValue<DateTime>("ApproveDate"); }
        }

        /// <summary>
        /// The order's abnormal flag.
        /// </summary>
        public AbnormalFlagEnum AbnormalFlag
        {
            get { return GetColumnValue<AbnormalFlagEnum>("AbnormalFlag"); }
        }

        /// <summary>
        /// The practice's result status of the order.
        /// </summary>
        public Guid ObservationOrderResultStatusUid
        {
            get { return GetColumnValue<Guid>("ObservationOrderResultStatusUid"); }
        }

        /// <summary>
        /// The laboratory's result status (HL7 table 0123).
        /// </summary>
        public string ResultStatusCode
        {
            get { return GetColumnValue<string>("ResultStatusCode"); }
        }

        /// <summary>
        /// When the results were reported.
        /// </summary>
        public DateTime ResultDate
        {
            get { return GetColumnValue<DateTime>("ResultDate"); }
        }

        /// <summary>
        /// When the results were reported.
        /// </summary>
        public DateTime ResultDateTime
        {
            get { return GetColumnValue<DateTime>("ResultDate"); }
        }

        /// <summary>
        /// The laboratory.
        /// </summary>
        public Guid LaboratoryUid
        {
            get { return GetColumnValue<Guid>("LaboratoryUid"); }
        }

        /// <summary>
        /// The laboratory.
        /// </summary>
        public Laboratory Laboratory
        {
            get { return GetRelatedObject<Laboratory>("LaboratoryUid"); }
        }

        /// <summary>
        /// The ordering provider.
        /// </summary>
        public Guid OrderProviderUid
        {
            get { return GetColumnValue<Guid>("OrderProviderUid"); }
        }

        /// <summary>
        /// The ordering provider.
        /// </summary>
        public Provider OrderProvider
        {
            get { return GetRelatedObject<Provider>("OrderProviderUid"); }
        }

        /// <summary>
        /// The accession number the order was sent with.
        /// </summary>
        public string CyvirixAccessionNumber
        {
            get { return GetColumnValue<string>("CyvirixAccessionNumber"); }
        }

        /// <summary>
        /// True when the order was taken back.
        /// </summary>
        public bool Inactive
        {
            get { return GetColumnValue<bool>("Inactive"); }
            set { SetColumnValue("Inactive", value); }
        }

        /// <summary>
        /// The results of the order.
        /// </summary>
        public IEntityObjectList<ObservationValue> ObservationValueObservationOrder
        {
            get { return GetRelatedObjects<ObservationValue>("ObservationOrderUid"); }
        }

        /// <summary>
        /// The name of the practice's result status <paramref name="resultStatusUid"/>; "" when
        /// there is none.
        /// </summary>
        public static string GetResultStatusName(Guid resultStatusUid, ObjectContext context)
        {
            ListObservationOrderResultStatus status = context.GetObjectFromTable<ListObservationOrderResultStatus>(resultStatusUid);
            return status == null ? string.Empty : status.Name;
        }
    }
}
