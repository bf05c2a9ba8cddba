using System;
using System.IO;
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.WebBrowser;

namespace cyviRix.Prm.Client.UI.Scheduler
{
    /// <summary>
    /// A scheduling editor in the FormEdit that edits its record: a page of Web/Scheduler (inside the
    /// nested panels its handler walks up through) whose handler edits in the form's context; OK
    /// saves that context, Cancel leaves it unsaved.
    /// </summary>
    public abstract class ControlSchedulerPageEdit : PrmDOUserControl
    {
        private readonly string page;
        private readonly Func<PrmDOForm, PrmWebBrowser, IExternalHandler> handler;

        /// <summary>The editor of the page named (Web/Scheduler/<paramref name="page"/>.htm) and its handler.</summary>
        protected ControlSchedulerPageEdit(string page, Func<PrmDOForm, PrmWebBrowser, IExternalHandler> handler)
        {
            this.page = page;
            this.handler = handler;
            WebBrowser = new PrmWebBrowser { Name = "WebBrowser", Dock = DockStyle.Fill };
            var pagePanel = new Panel { Dock = DockStyle.Fill };
            var pages = new Panel { Dock = DockStyle.Fill };
            pagePanel.Controls.Add(WebBrowser);
            pages.Controls.Add(pagePanel);
            Controls.Add(pages);
        }

        /// <summary>The browser showing the page.</summary>
        public PrmWebBrowser WebBrowser { get; private set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The page's handlers edit in the form's context: OK saves it, Cancel leaves it unsaved.
            var form = (PrmDOForm)FindForm();
            ObjectContext = form.ObjectContext;
            form.FormClosing += (sender, args) => args.Cancel = form.DialogResult == DialogResult.OK && !SaveData(false);
            WebBrowser.AddExternalHandler(handler(form, WebBrowser));
            WebBrowser.axWebBrowser.Navigate(Path.Combine(Path.GetDirectoryName(typeof(ControlSchedulerPageEdit).Assembly.Location), "Web", "Scheduler", page + ".htm"));
        }
    }
}
