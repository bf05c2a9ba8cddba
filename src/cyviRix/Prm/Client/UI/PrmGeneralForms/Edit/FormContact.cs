using System;
using System.Drawing;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralForms.Edit
{
    /// <summary>
    /// Edits a person's contact: the contact person's name and the relationship. OK makes the
    /// contact person when the contact has none yet; OK saves the contact's context.
    /// </summary>
    public class FormContact : PrmDOForm
    {
        private readonly PersonContact contact;
        private readonly TextBox textFirstName = new TextBox { Name = "textFirstName" };
        private readonly TextBox textLastName = new TextBox { Name = "textLastName" };
        private readonly TextBox textRelationship = new TextBox { Name = "textRelationship" };
        private readonly Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };

        public FormContact(PrmDataObject dataObject)
        {
            contact = (PersonContact)dataObject.GO;
            Text = "Contact";
            Size = new Size(400, 220);
            StartPosition = FormStartPosition.CenterParent;
            var fields = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
            AddField(fields, "First name", textFirstName);
            AddField(fields, "Last name", textLastName);
            AddField(fields, "Relationship", textRelationship);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            ToolStripContainer.ContentPanel.Controls.Add(fields);
            ToolStripContainer.ContentPanel.Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            Person person = contact.ContactPerson;
            if (person != null)
            {
                textFirstName.Text = person.FirstName;
                textLastName.Text = person.LastName;
            }
            textRelationship.Text = contact.Relationship;
        }

        /// <summary>True when the contact is only shown.</summary>
        public bool IsReadOnly
        {
            get { return !ok.Visible; }
            set
            {
                ok.Visible = !value;
                textFirstName.ReadOnly = textLastName.ReadOnly = textRelationship.ReadOnly = value;
            }
        }

        internal static void AddField(TableLayoutPanel fields, string label, TextBox textBox)
        {
            textBox.Width = 240;
            fields.Controls.Add(new Label { Text = label, AutoSize = true });
            fields.Controls.Add(textBox);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                Person person = contact.ContactPerson;
                if (person == null)
                {
                    person = contact.Context.CreateObject<Person>();
                    contact.ContactPersonUid = person.PersonUid;
                }
                person.FirstName = textFirstName.Text.Trim();
                person.LastName = textLastName.Text.Trim();
                person.FullName = (person.FirstName + " " + person.LastName).Trim();
                contact.Relationship = textRelationship.Text.Trim();
                contact.Context.SaveChanges(true);
            }
            base.OnFormClosing(e);
        }
    }
}
