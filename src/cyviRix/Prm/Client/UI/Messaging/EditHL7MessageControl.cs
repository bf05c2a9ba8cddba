using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.Messaging
{
    /// <summary>
    /// Edits a received HL7 result message; its texts of HL7 codes are shared with the result pages.
    /// </summary>
    public class EditHL7MessageControl : PrmUserControl
    {
        /// <summary>The text of an order's abnormal flag.</summary>
        public static string GetAbnormalFlagString(ObservationOrder.AbnormalFlagEnum flag)
        {
            switch (flag)
            {
                case ObservationOrder.AbnormalFlagEnum.Abnormal:
                    return "Abnormal";
                case ObservationOrder.AbnormalFlagEnum.AbnormalLow:
                    return "Low";
                case ObservationOrder.AbnormalFlagEnum.AbnormalHigh:
                    return "High";
                case ObservationOrder.AbnormalFlagEnum.AbnormalCriticalLow:
                    return "Critical Low";
                case ObservationOrder.AbnormalFlagEnum.AbnormalCriticalHigh:
                    return "Critical High";
                default:
                    return "Normal";
            }
        }

        /// <summary>The text of an order's result status (HL7 table 0123); the code itself when unknown.</summary>
        public static string GetResultStatusString(string resultStatusCode)
        {
            switch (resultStatusCode)
            {
                case "O":
                    return "Order received";
                case "I":
                    return "In process";
                case "S":
                    return "Scheduled";
                case "A":
                    return "Some results available";
                case "P":
                    return "Preliminary";
                case "C":
                    return "Corrected";
                case "R":
                    return "Not verified";
                case "F":
                    return "Final";
                case "X":
                    return "Cancelled";
                default:
                    return resultStatusCode;
            }
        }
    }
}
