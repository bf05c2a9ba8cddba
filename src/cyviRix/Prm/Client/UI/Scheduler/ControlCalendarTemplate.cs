using System;
using System.IO;
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Web.External.Scheduler;
using cyviRix.Prm.WebBrowser;

namespace cyviRix.Prm.Client.UI.Scheduler
{
    /// <summary>
    /// A calendar template's editor: its days and slots (the CalendarTemplateSlots page), in the
    /// FormEdit that edits the template.
    /// </summary>
    public class ControlCalendarTemplate : PrmDOUserControl
    {
        public ControlCalendarTemplate()
        {
            WebBrowser = new PrmWebBrowser { Name = "WebBrowser", Dock = DockStyle.Fill };
            var page = new Panel { Dock = DockStyle.Fill };
            var pages = new Panel { Dock = DockStyle.Fill };
            page.Controls.Add(WebBrowser);
            pages.Controls.Add(page);
            Controls.Add(pages);
        }

        /// <summary>The template edited.</summary>
        public Guid CalendarTemplateHeadUid { get; set; }

        /// <summary>The browser showing the template's days.</summary>
        public PrmWebBrowser WebBrowser { get; private set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The page's handlers edit in the form's context: OK saves it, Cancel leaves it unsaved.
            var form = (PrmDOForm)FindForm();
            ObjectContext = form.ObjectContext;
            form.FormClosing += (sender, args) => args.Cancel = form.DialogResult == DialogResult.OK && !SaveData(false);
            WebBrowser.AddExternalHandler(new CalendarTemplateSlots(form, WebBrowser));
            WebBrowser.axWebBrowser.Navigate(Path.Combine(Path.GetDirectoryName(typeof(ControlCalendarTemplate).Assembly.Location), "Web", "Scheduler", "CalendarTemplateSlots.htm"));
        }
    }
}
