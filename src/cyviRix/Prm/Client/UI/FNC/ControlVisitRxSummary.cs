using System.Windows.Forms;
using System.Xml;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Web.External;
using cyviRix.Prm.WebBrowser;

namespace cyviRix.Prm.Client.UI.FNC
{
    /// <summary>
    /// The Rx summary panel of a visit note: allergies, problems, active medications, eRx
    /// download status and lab quick orders, as its settings choose.
    /// </summary>
    public class ControlVisitRxSummary : PrmUserControl
    {
        private readonly VisitRxSummary summary;

        /// <summary>The panel of the note <paramref name="fncParent"/> writes, with its settings.</summary>
        public ControlVisitRxSummary(IFNCParent fncParent, XmlElement dataXml)
        {
            DataXml = dataXml;
            Browser = new PrmWebBrowser { Name = "Browser", Dock = DockStyle.Fill, Tag = fncParent };
            Controls.Add(Browser);
            summary = new VisitRxSummary(null, Browser);
            Browser.AddExternalHandler(summary);
        }

        /// <summary>The panel's settings (SelectedValues/Display*, quick order Code elements).</summary>
        public XmlElement DataXml { get; private set; }

        /// <summary>The browser showing the panel.</summary>
        public PrmWebBrowser Browser { get; private set; }

        /// <summary>Draws the panel again from the note.</summary>
        public void Redraw()
        {
            Browser.axWebBrowser.DocumentText = "<html><body>" + summary.GetHTML() + "</body></html>";
        }
    }
}
