using System.Drawing;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralForms.Edit
{
    /// <summary>
    /// Edits a person's employment: the employer (found by name among the companies, or made as a
    /// new employer) and the occupation; OK saves the employment's context.
    /// </summary>
    public class FormPersonEmployer : PrmDOForm
    {
        private readonly PersonEmployer employment;
        private readonly TextBox textEmployer = new TextBox { Name = "textEmployer" };
        private readonly TextBox textOccupation = new TextBox { Name = "textOccupation" };
        private readonly Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };

        public FormPersonEmployer(PrmDataObject dataObject)
        {
            employment = (PersonEmployer)dataObject.GO;
            Text = "Employer";
            Size = new Size(400, 180);
            StartPosition = FormStartPosition.CenterParent;
            var fields = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
            FormContact.AddField(fields, "Employer", textEmployer);
            FormContact.AddField(fields, "Occupation", textOccupation);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            ToolStripContainer.ContentPanel.Controls.Add(fields);
            ToolStripContainer.ContentPanel.Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            textEmployer.Text = employment.Corporation == null ? "" : employment.Corporation.Name;
            textOccupation.Text = employment.Occupation;
        }

        /// <summary>True when the employment is only shown.</summary>
        public bool IsReadOnly
        {
            get { return !ok.Visible; }
            set
            {
                ok.Visible = !value;
                textEmployer.ReadOnly = textOccupation.ReadOnly = value;
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                string name = textEmployer.Text.Trim();
                Corporation company = new CorporationFactory(employment.Context).FindFirst("Name = {0}", name);
                if (company == null)
                {
                    company = employment.Context.CreateObject<Corporation>();
                    company.Name = name;
                    new EmployerFactory(employment.Context).CreateObject(company.CorporationUid);
                }
                employment.EmployerUid = company.CorporationUid;
                employment.Occupation = textOccupation.Text.Trim();
                employment.Context.SaveChanges(true);
            }
            base.OnFormClosing(e);
        }
    }
}
