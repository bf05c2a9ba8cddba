using System;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.Documents
{
    /// <summary>
    /// Generates documents (letters, forms) for a patient and visit. The document templates and
    /// their generator are not part of this build: the form shows whom it generates for.
    /// </summary>
    public class FormGenerateDocument : PrmDOForm
    {
        public FormGenerateDocument(Guid personUid, Guid visitUid)
        {
            PersonUid = personUid;
            VisitUid = visitUid;
            Person person = new PersonFactory(ObjectContext).FindObject(personUid);
            Text = "Generate Document";
            Controls.Add(new Label { Name = "labelPatient", Dock = DockStyle.Top, Text = "Patient: " + (person == null ? "" : person.FullName) });
        }

        public Guid PersonUid { get; private set; }

        /// <summary>The visit the documents are for; Guid.Empty for none.</summary>
        public Guid VisitUid { get; private set; }
    }
}
