using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// One measure of the meaningful use summary (core and menu set) of a provider.
    /// </summary>
    public class MeaingfulUseSummaryCoreAndMenuSet : EntityObject
    {
        /// <summary>
        /// The provider the measure is reported for.
        /// </summary>
        public Guid ProviderUid
        {
            get { return GetColumnValue<Guid>("ProviderUid"); }
        }

        /// <summary>
        /// The provider's name (last name, first name).
        /// </summary>
        public string ProviderLnFn
        {
            get { return GetColumnValue<string>("ProviderLnFn"); }
        }

        /// <summary>
        /// The category of the measure (Core, Menu, Objective, ...).
        /// </summary>
        public string CategoryName
        {
            get { return GetColumnValue<string>("CategoryName"); }
        }

        /// <summary>
        /// The number of the measure.
        /// </summary>
        public int MeasureNumber
        {
            get { return GetColumnValue<int>("MeasureNumber"); }
        }

        /// <summary>
        /// The number of the sub measure.
        /// </summary>
        public int SubMeasureNumber
        {
            get { return GetColumnValue<int>("SubMeasureNumber"); }
        }

        /// <summary>
        /// What the measure asks.
        /// </summary>
        public string MeasureDesc
        {
            get { return GetColumnValue<string>("MeasureDesc"); }
        }

        /// <summary>
        /// True when the goal is met.
        /// </summary>
        public bool MetGoal
        {
            get { return GetColumnValue<bool>("MetGoal"); }
        }

        /// <summary>
        /// The numerator.
        /// </summary>
        public int NumeratorValue
        {
            get { return GetColumnValue<int>("NumeratorValue"); }
        }

        /// <summary>
        /// The denominator.
        /// </summary>
        public int DenominatorValue
        {
            get { return GetColumnValue<int>("DenominatorValue"); }
        }

        /// <summary>
        /// The current value (percentage).
        /// </summary>
        public string CurrentValue
        {
            get { return GetColumnValue<string>("CurrentValue"); }
        }

        /// <summary>
        /// The goal.
        /// </summary>
        public string GoalDesc
        {
            get { return GetColumnValue<string>("GoalDesc"); }
        }

        /// <summary>
        /// The answer of a yes/no measure.
        /// </summary>
        public string YesNo
        {
            get { return GetColumnValue<string>("YesNo"); }
        }
    }
}
