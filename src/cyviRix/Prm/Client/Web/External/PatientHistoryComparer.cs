/*
 * Orders PatientHistory records in five levels, each reached only on a tie: the group display
 * order exposed directly by the record, the group name, then the question display order, question
 * name and answer name of each record's first detail. The group order is read without any null
 * check, while the question order counts a missing detail or a DB-null value as 0. Arguments that
 * are not PatientHistory fail at the cast.
 */
using System.Collections;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using Neo.Core;
using Neo.Framework;

namespace cyviRix.Prm.Client.Web.External
{
    public class PatientHistoryComparer : IComparer
    {
        #region IComparer Members

        public int Compare(object x, object y)
        {
            PatientHistory a = (PatientHistory)x;
            PatientHistory b = (PatientHistory)y;

            // Group into 1st level.
            if (a.HistoryGroupDisplayOrder < b.HistoryGroupDisplayOrder) return -1;
            if (a.HistoryGroupDisplayOrder > b.HistoryGroupDisplayOrder) return 1;

            // Group into 2nd level.
            int outcome;
            // string.Compare is culture-sensitive and places a null name before any non-null one.
            outcome = string.Compare(a.HistoryGroupName, b.HistoryGroupName);
            if (outcome != 0) return outcome;

            // Group into 3rd level.
            PatientHistoryDetail ahd0 = null;
            // Only the first detail of each record is used from here on, and a record with no
            // details compares as order 0 and empty names.
            if (a.PatientHistoryDetailPatientHistory.Count > 0)
            {
                ahd0 = a.PatientHistoryDetailPatientHistory[0];
            }
            PatientHistoryDetail bhd0 = null;
            if (b.PatientHistoryDetailPatientHistory.Count > 0)
            {
                bhd0 = b.PatientHistoryDetailPatientHistory[0];
            }

            // Example: question display orders 3 and 0, where the 0 comes from an empty detail
            // list, return 1, so the record without details sorts first.
            int displayOrderA = ahd0 == null || ahd0.IsDBNullValue("QuestionDisplayOrder") ? 0 : ahd0.QuestionDisplayOrder;
            int displayOrderB = bhd0 == null || bhd0.IsDBNullValue("QuestionDisplayOrder") ? 0 : bhd0.QuestionDisplayOrder;
            if (displayOrderA < displayOrderB) return -1;
            if (displayOrderA > displayOrderB) return 1;

            string c1 = ahd0 == null ? string.Empty : ahd0.QuestionName;
            string c2 = bhd0 == null ? string.Empty : bhd0.QuestionName;
            outcome = string.Compare(c1, c2);
            if (outcome != 0) return outcome;

            // Group into 4th level.
            c1 = ahd0 == null ? string.Empty : ahd0.AnswerName;
            c2 = bhd0 == null ? string.Empty : bhd0.AnswerName;
            outcome = string.Compare(c1, c2);


            // 0 here means all five levels tied.
            return outcome;
        }

        #endregion
    }
}
