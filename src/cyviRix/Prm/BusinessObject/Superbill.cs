using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A superbill: the services of a patient's visit, to be billed.
    /// </summary>
    public class Superbill : EntityObject
    {
        /// <summary>
        /// The superbill's key.
        /// </summary>
        public Guid SuperbillUid
        {
            get { return GetColumnValue<Guid>("SuperbillUid"); }
        }

        /// <summary>
        /// The patient.
        /// </summary>
        public Guid PatientUid
        {
            get { return GetColumnValue<Guid>("PatientUid"); }
            set { SetColumnValue("PatientUid", value); }
        }

        /// <summary>
        /// The superbill's id in an outside system.
        /// </summary>
        public string ExternalID
        {
            get { return GetColumnValue<string>("ExternalID"); }
        }

        /// <summary>
        /// The first day of service.
        /// </summary>
        public DateTime ServiceDateStart
        {
            get { return GetColumnValue<DateTime>("ServiceDateStart"); }
        }

        /// <summary>
        /// The patient account billed.
        /// </summary>
        public Guid AccountUid
        {
            get { return GetColumnValue<Guid>("AccountUid"); }
        }

        /// <summary>
        /// The account named by <see cref="AccountUid"/>.
        /// </summary>
        public Account Account
        {
            get { return GetRelatedObject<Account>("AccountUid"); }
        }

        /// <summary>
        /// The financial center the charges post to; Guid.Empty when none.
        /// </summary>
        public Guid FinancialCenterUid
        {
            get { return GetColumnValue<Guid>("FinancialCenterUid"); }
        }

        /// <summary>
        /// The financial center named by <see cref="FinancialCenterUid"/>.
        /// </summary>
        public ListFinancialCenter FinancialCenter
        {
            get { return GetRelatedObject<ListFinancialCenter>("FinancialCenterUid"); }
        }

        /// <summary>
        /// The place of service; Guid.Empty when none.
        /// </summary>
        public Guid ServiceSiteUid
        {
            get { return GetColumnValue<Guid>("ServiceSiteUid"); }
        }

        /// <summary>
        /// The service site named by <see cref="ServiceSiteUid"/>.
        /// </summary>
        public ListServiceSite ServiceSite
        {
            get { return GetRelatedObject<ListServiceSite>("ServiceSiteUid"); }
        }

        /// <summary>
        /// The provider who claims the charges; Guid.Empty when none.
        /// </summary>
        public Guid ClaimingProviderUid
        {
            get { return GetColumnValue<Guid>("ClaimingProviderUid"); }
        }

        /// <summary>
        /// The provider named by <see cref="ClaimingProviderUid"/>.
        /// </summary>
        public Provider ClaimingProvider
        {
            get { return GetRelatedObject<Provider>("ClaimingProviderUid"); }
        }

        /// <summary>
        /// The procedures charged on this superbill.
        /// </summary>
        public IEntityObjectList<SuperbillProcedure> SuperbillProcedureSuperbill
        {
            get { return GetRelatedObjects<SuperbillProcedure>("SuperbillUid"); }
        }

        public Guid AppointmentUid
        {
            get { return GetColumnValue<Guid>("AppointmentUid"); }
        }

        public Guid VisitUid
        {
            get { return GetColumnValue<Guid>("VisitUid"); }
        }

        /// <summary>
        /// The AR batch the superbill is posted in; Guid.Empty while it is in none.
        /// </summary>
        public Guid ARBatchUid
        {
            get { return GetColumnValue<Guid>("ARBatchUid"); }
            set { SetColumnValue("ARBatchUid", value); }
        }

        public IEntityObjectList<SuperbillDetail> SuperbillDetailSuperbill
        {
            get { return GetRelatedObjects<SuperbillDetail>("SuperbillUid"); }
        }

        /// <summary>
        /// The user who created it.
        /// </summary>
        public Guid CreatedByUid
        {
            get { return GetColumnValue<Guid>("CreatedByUid"); }
            set { SetColumnValue("CreatedByUid", value); }
        }

        /// <summary>
        /// When it was created.
        /// </summary>
        public DateTime CreatedDateTime
        {
            get { return GetColumnValue<DateTime>("CreatedDateTime"); }
            set { SetColumnValue("CreatedDateTime", value); }
        }

        /// <summary>
        /// A new superbill of the patient, created now by the user.
        /// </summary>
        public static Superbill NewPatientSuperbill(Guid patientUid, ObjectContext context, Guid userUid)
        {
            Superbill superbill = context.CreateObject<Superbill>();
            superbill.PatientUid = patientUid;
            superbill.CreatedByUid = userUid;
            superbill.CreatedDateTime = DateTime.Now;
            return superbill;
        }
    }
}
