using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FrameworkBO.FNC;

namespace cyviRix.Prm.Client.UI.Mobile
{
    /// <summary>The mobile service's patient dashboard of a visit, with the providers to send documents about the visit to.</summary>
    public class MobilePatientDashboard : UserControl
    {
        public MobilePatientDashboard(Guid visitUid)
        {
            VisitUid = visitUid;
            SummaryRecipientProviderList = new List<SummaryRecipientProvider>();
        }

        public Guid VisitUid { get; private set; }

        /// <summary>The providers to send documents to, with the documents.</summary>
        public List<SummaryRecipientProvider> SummaryRecipientProviderList { get; private set; }
    }
}
