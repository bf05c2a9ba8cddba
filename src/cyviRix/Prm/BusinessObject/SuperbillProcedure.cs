using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// One procedure charged on a <see cref="Superbill"/>.
    /// </summary>
    public class SuperbillProcedure : EntityObject
    {
        /// <summary>
        /// The superbill the procedure is charged on.
        /// </summary>
        public Guid SuperbillUid
        {
            get { return GetColumnValue<Guid>("SuperbillUid"); }
        }

        /// <summary>
        /// The superbill named by <see cref="SuperbillUid"/>.
        /// </summary>
        public Superbill Superbill
        {
            get { return GetRelatedObject<Superbill>("SuperbillUid"); }
        }

        /// <summary>
        /// The procedure performed.
        /// </summary>
        public Guid ProcedureUid
        {
            get { return GetColumnValue<Guid>("ProcedureUid"); }
        }

        /// <summary>
        /// The procedure named by <see cref="ProcedureUid"/>.
        /// </summary>
        public ListProcedure Procedure
        {
            get { return GetRelatedObject<ListProcedure>("ProcedureUid"); }
        }

        /// <summary>
        /// The units charged.
        /// </summary>
        public decimal Units
        {
            get { return GetColumnValue<decimal>("Units"); }
        }

        /// <summary>
        /// The charge for all units.
        /// </summary>
        public decimal TotalCharge
        {
            get { return GetColumnValue<decimal>("TotalCharge"); }
            set { SetColumnValue("TotalCharge", value); }
        }

        /// <summary>
        /// The first procedure modifier.
        /// </summary>
        public string Modifier1
        {
            get { return GetColumnValue<string>("Modifier1"); }
        }

        /// <summary>
        /// The second procedure modifier.
        /// </summary>
        public string Modifier2
        {
            get { return GetColumnValue<string>("Modifier2"); }
        }

        /// <summary>
        /// The third procedure modifier.
        /// </summary>
        public string Modifier3
        {
            get { return GetColumnValue<string>("Modifier3"); }
        }

        /// <summary>
        /// The fourth procedure modifier.
        /// </summary>
        public string Modifier4
        {
            get { return GetColumnValue<string>("Modifier4"); }
        }

        /// <summary>
        /// The modifiers given, in order, separated by commas.
        /// </summary>
        public string ModifierCommaDelimitedList
        {
            get
            {
                string[] modifiers = { Modifier1, Modifier2, Modifier3, Modifier4 };
                return string.Join(",", Array.FindAll(modifiers, modifier => !string.IsNullOrEmpty(modifier)));
            }
        }
    }
}
