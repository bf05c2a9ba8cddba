using System;
using System.IO;
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Web.External.Scheduler;
using cyviRix.Prm.WebBrowser;

namespace cyviRix.Prm.Client.UI.Scheduler
{
    /// <summary>
    /// A calendar's editor: the month grid of its template assignments (the
    /// CalendarTemplateAssignment page), in the FormEdit that edits the calendar.
    /// </summary>
    public class ControlCalendarEdit : PrmDOUserControl
    {
        public ControlCalendarEdit()
        {
            WebBrowser = new PrmWebBrowser { Name = "WebBrowser", Dock = DockStyle.Fill };
            var page = new Panel { Dock = DockStyle.Fill };
            var pages = new Panel { Dock = DockStyle.Fill };
            page.Controls.Add(WebBrowser);
            pages.Controls.Add(page);
            Controls.Add(pages);
        }

        /// <summary>The calendar edited.</summary>
        public Guid CalendarUid { get; set; }

        /// <summary>The browser showing the month grid.</summary>
        public PrmWebBrowser WebBrowser { get; private set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The page's handlers edit in the form's context: OK saves it, Cancel leaves it unsaved.
            var form = (PrmDOForm)FindForm();
            ObjectContext = form.ObjectContext;
            form.FormClosing += (sender, args) => args.Cancel = form.DialogResult == DialogResult.OK && !SaveData(false);
            WebBrowser.AddExternalHandler(new CalendarTemplateAssignment(form, WebBrowser));
            WebBrowser.axWebBrowser.Navigate(Path.Combine(Path.GetDirectoryName(typeof(ControlCalendarEdit).Assembly.Location), "Web", "Scheduler", "CalendarTemplateAssignment.htm"));
        }
    }
}
