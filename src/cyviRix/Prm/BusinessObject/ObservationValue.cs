using System;
using System.Globalization;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// One result of a lab order.
    /// </summary>
    public class ObservationValue : ObservationValueBase
    {
        /// <summary>
        /// Abnormal flags of a result (HL7 table 0078).
        /// </summary>
        public enum AbnormalFlagEnum
        {
            None,
            Normal,
            Abnormal,
            AbnormalLow,
            AbnormalHigh,
            AbnormalCriticalLow,
            AbnormalCriticalHigh,
        }

        /// <summary>
        /// Where a value lies against its normal range.
        /// </summary>
        public enum RangeEnum
        {
            None,
            Low,
            High,
        }

        /// <summary>
        /// The test.
        /// </summary>
        public Guid ObservationItemUid
        {
            get { return GetColumnValue<Guid>("ObservationItemUid"); }
        }

        /// <summary>
        /// The test.
        /// </summary>
        public ObservationItem ObservationItem
        {
            get { return GetRelatedObject<ObservationItem>("ObservationItemUid"); }
        }

        /// <summary>
        /// The laboratory.
        /// </summary>
        public Guid LaboratoryUid
        {
            get { return GetColumnValue<Guid>("LaboratoryUid"); }
        }

        /// <summary>
        /// Where the test was performed.
        /// </summary>
        public Guid LaboratoryLocationUid
        {
            get { return GetColumnValue<Guid>("LaboratoryLocationUid"); }
        }

        /// <summary>
        /// Where the test was performed.
        /// </summary>
        public LaboratoryLocation LaboratoryLocation
        {
            get { return GetRelatedObject<LaboratoryLocation>("LaboratoryLocationUid"); }
        }

        /// <summary>
        /// The provider who approved the result.
        /// </summary>
        public Guid ApproveProviderUid
        {
            get { return GetColumnValue<Guid>("ApproveProviderUid"); }
        }

        /// <summary>
        /// The provider who approved the result.
        /// </summary>
        public Provider ApproveProvider
        {
            get { return GetRelatedObject<Provider>("ApproveProviderUid"); }
        }

        /// <summary>
        /// When the result was approved.
        /// </summary>
        public DateTime ApproveDate
        {
            get { return GetColumnValue<DateTime>("ApproveDate"); }
        }

        /// <summary>
        /// The test name as reported.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }

        /// <summary>
        /// The abnormal flag (HL7 table 0078: N, A, H, HH, L, LL).
        /// </summary>
        public string AbnormalFlagCode
        {
            get { return GetColumnValue<string>("AbnormalFlagCode"); }
        }

        /// <summary>
        /// The lowest normal value reported.
        /// </summary>
        public string StringMin
        {
            get { return GetColumnValue<string>("StringMin"); }
        }

        /// <summary>
        /// The highest normal value reported.
        /// </summary>
        public string StringMax
        {
            get { return GetColumnValue<string>("StringMax"); }
        }

        /// <summary>
        /// The result status (HL7 table 0085).
        /// </summary>
        public string ResultStatusID
        {
            get { return GetColumnValue<string>("ResultStatusID"); }
        }

        /// <summary>
        /// Comments on the result.
        /// </summary>
        public string Notes
        {
            get { return GetColumnValue<string>("Notes"); }
        }

        /// <summary>
        /// The flag of an HL7 abnormal flag code; None for an empty or unknown code.
        /// </summary>
        public static AbnormalFlagEnum GetAbnormalFlag(string code)
        {
            switch ((code ?? string.Empty).Trim().ToUpperInvariant())
            {
                case "N":
                    return AbnormalFlagEnum.Normal;
                case "A":
                    return AbnormalFlagEnum.Abnormal;
                case "L":
                    return AbnormalFlagEnum.AbnormalLow;
                case "H":
                    return AbnormalFlagEnum.AbnormalHigh;
                case "LL":
                    return AbnormalFlagEnum.AbnormalCriticalLow;
                case "HH":
                    return AbnormalFlagEnum.AbnormalCriticalHigh;
                default:
                    return AbnormalFlagEnum.None;
            }
        }

        /// <summary>
        /// The text of an HL7 observation result status (table 0085); the code itself when unknown.
        /// </summary>
        public static string GetResultStatusID_string(string resultStatusId)
        {
            switch (resultStatusId)
            {
                case "F":
                    return "Final";
                case "P":
                    return "Preliminary";
                case "C":
                    return "Corrected";
                case "X":
                    return "Cannot be obtained";
                case "I":
                    return "Pending";
                case "R":
                    return "Not verified";
                case "D":
                    return "Deleted";
                case "W":
                    return "Wrong patient";
                default:
                    return resultStatusId;
            }
        }

        /// <summary>
        /// Whether a numeric value lies below or above its normal range; None when it lies within,
        /// or when the value or range is not a number.
        /// </summary>
        public RangeEnum TestNormalAgainstRange()
        {
            double value, bound;
            if (!double.TryParse(ObservationValue, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return RangeEnum.None;
            }
            if (double.TryParse(StringMin, NumberStyles.Float, CultureInfo.InvariantCulture, out bound) && value < bound)
            {
                return RangeEnum.Low;
            }
            if (double.TryParse(StringMax, NumberStyles.Float, CultureInfo.InvariantCulture, out bound) && value > bound)
            {
                return RangeEnum.High;
            }
            return RangeEnum.None;
        }
    }
}
