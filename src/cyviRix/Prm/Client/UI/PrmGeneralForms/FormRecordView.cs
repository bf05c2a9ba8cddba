using System;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralForms
{
    /// <summary>
    /// A screen that is not part of this fragment (the one page summary, past notes, results, a
    /// superbill): a window titled after the screen, for the record it was opened with.
    /// </summary>
    public class FormRecordView : PrmDOForm
    {
        public FormRecordView(string title, Guid recordUid)
        {
            Name = "FormRecordView";
            Text = title;
            RecordUid = recordUid;
        }

        /// <summary>The patient or record the screen shows.</summary>
        public Guid RecordUid { get; private set; }
    }
}
