using System;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.Desktop
{
    /// <summary>
    /// The desktop's meaningful use summary of the user as provider, for this year so far.
    /// </summary>
    public class ControlDesktopMeaningfulUse : ControlDesktopBrowser
    {
        public ControlDesktopMeaningfulUse(FormDesktop form)
        {
            Name = "controlDesktopMeaningfulUse";
            SelectStageVersion = "Stage 2";
            AddHandlers(form, (f, c) => new Web.External.Desktop.MeaningfulUseHandler(f, c));
        }

        /// <summary>The stage of the measures shown.</summary>
        public string SelectStageVersion { get; set; }

        /// <summary>The provider the summary is for.</summary>
        public string ProviderName { get; private set; }

        /// <summary>The reporting period.</summary>
        public string ReportDateRange { get; private set; }

        protected override object LoadEntityList(ObjectContext context, IDesktopControl_RefreshReasons reason)
        {
            Person provider = context.GetObjectFromTable<Person>(CurrentUserUid);
            ProviderName = provider == null ? "" : provider.FullName;
            ReportDateRange = new DateTime(DateTime.Today.Year, 1, 1).ToString("d") + " - " + DateTime.Today.ToString("d");
            return new ObjectFactory<MeaingfulUseSummaryCoreAndMenuSet>(context).Find("ProviderUid = {0}", CurrentUserUid);
        }
    }
}
