/*
 * Orders PatientHistory records for the allergy/Rx summary in four levels, each reached only when
 * every earlier level ties: the history group's display order, the group name, then the question
 * name and the answer name of each record's first detail. A missing group or a DB-null display
 * order counts as 0, and a record with no details counts as empty question and answer names.
 * Arguments that are not PatientHistory fail at the cast.
 */
using System.Collections;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using Neo.Core;
using Neo.Framework;

namespace cyviRix.Prm.Client.Web.External
{
    public class AllergiesRxSummaryComparer : IComparer
    {
        #region IComparer Members

        public int Compare(object x, object y)
        {
            PatientHistory a = (PatientHistory)x;
            PatientHistory b = (PatientHistory)y;

            // Group into 1st level.
            int displayOrderA = a.HistoryGroup == null || a.HistoryGroup.IsDBNullValue("DisplayOrder") ? 0 : a.HistoryGroup.DisplayOrder;
            int displayOrderB = b.HistoryGroup == null || b.HistoryGroup.IsDBNullValue("DisplayOrder") ? 0 : b.HistoryGroup.DisplayOrder;
            // Example: display orders 2 and 5 return -1 here, and no names are compared.
            if (displayOrderA < displayOrderB) return -1;
            if (displayOrderA > displayOrderB) return 1;

            // Group into 2nd level.
            int outcome;
            // string.Compare is culture-sensitive and places a null group name before any non-null
            // one.
            outcome = string.Compare(a.HistoryGroupName, b.HistoryGroupName);
            if (outcome != 0) return outcome;

            // Group into 3rd level.
            PatientHistoryDetail ahd0 = null;
            // Only the first detail of each record takes part in the remaining levels.
            if (a.PatientHistoryDetailPatientHistory.Count > 0)
            {
                ahd0 = a.PatientHistoryDetailPatientHistory[0];
            }
            PatientHistoryDetail bhd0 = null;
            if (b.PatientHistoryDetailPatientHistory.Count > 0)
            {
                bhd0 = b.PatientHistoryDetailPatientHistory[0];
            }

            string c1 = ahd0 == null ? string.Empty : ahd0.QuestionName;
            string c2 = bhd0 == null ? string.Empty : bhd0.QuestionName;
            outcome = string.Compare(c1, c2);
            if (outcome != 0) return outcome;

            // Group into 4th level.
            c1 = ahd0 == null ? string.Empty : ahd0.AnswerName;
            c2 = bhd0 == null ? string.Empty : bhd0.AnswerName;
            outcome = string.Compare(c1, c2);

            // The answer comparison is the last level, so its result is returned as is, 0 when all
            // four keys match.
            return outcome;
        }

        #endregion
    }
}
