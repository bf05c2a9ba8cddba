using System.Windows.Forms;
using System.Xml;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Web.External;
using cyviRix.Prm.WebBrowser;

namespace cyviRix.Prm.Client.UI.FNC
{
    /// <summary>
    /// A slider of a note or appointment window that shows the HTML an add-in makes on the
    /// application server.
    /// </summary>
    public class ControlFNCAddInSlider : PrmUserControl
    {
        /// <summary>
        /// The slider of the add-in <paramref name="dataXml"/> describes (its Uid), on
        /// <paramref name="form"/> (its browser's Tag, where the handler reads it).
        /// </summary>
        public ControlFNCAddInSlider(PrmDOForm form, XmlElement dataXml)
        {
            DataXml = dataXml;
            Browser = new PrmWebBrowser { Name = "Browser", Dock = DockStyle.Fill, Tag = form };
            Controls.Add(Browser);
            Browser.AddExternalHandler(new FNCAddInSlider(null, Browser));
        }

        /// <summary>The add-in's settings.</summary>
        public XmlElement DataXml { get; private set; }

        /// <summary>The browser showing the add-in's HTML.</summary>
        public PrmWebBrowser Browser { get; private set; }
    }
}
