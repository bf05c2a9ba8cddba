/*
 * Fills three text fields from a PersonContact and writes them back when the base form closes with
 * OK. A missing contact person is first created in the contact's own context and linked by uid.
 * Then the names, a joined full name and the relationship are set, and the context is saved.
 */
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralForms.Edit
{
    /// <summary>
    /// Edits a person's contact: the contact person's name and the relationship. OK makes the
    /// contact person when the contact has none yet; OK saves the contact's context.
    /// </summary>
    public class FormContact : FormTextFields
    {
        private readonly PersonContact contact;
        private readonly TextBox textFirstName;
        private readonly TextBox textLastName;
        private readonly TextBox textRelationship;

        public FormContact(PrmDataObject dataObject)
            : base("Contact", 220)
        {
            contact = (PersonContact)dataObject.GO;
            Person person = contact.ContactPerson;
            // With no contact person yet, both name fields start empty.
            textFirstName = AddField("First name", "textFirstName", person == null ? "" : person.FirstName);
            textLastName = AddField("Last name", "textLastName", person == null ? "" : person.LastName);
            textRelationship = AddField("Relationship", "textRelationship", contact.Relationship);
        }

        protected override void Save()
        {
            Person person = contact.ContactPerson;
            if (person == null)
            {
                person = contact.Context.CreateObject<Person>();
                contact.ContactPersonUid = person.PersonUid;
            }
            person.FirstName = textFirstName.Text.Trim();
            person.LastName = textLastName.Text.Trim();
            // Trim drops the joining space when one part is empty: "Ann" and "" give "Ann".
            person.FullName = (person.FirstName + " " + person.LastName).Trim();
            contact.Relationship = textRelationship.Text.Trim();
            contact.Context.SaveChanges(true);
        }
    }
}
