using System.Windows.Forms;
using System;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Edit;
using cyviRix.Framework.NeoWrapper;
using cyviRix.Prm.BusinessObject;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.Demographics
{
    /// <summary>
    /// Edits a patient; the patient's person is edited in its <see cref="ControlPerson"/>.
    /// </summary>
    public class ControlEditPatient : PrmDOUserControl
    {
        public ControlEditPatient()
        {
            ControlPerson = new ControlPerson { Name = "controlPerson", Dock = DockStyle.Fill };
            Controls.Add(ControlPerson);
        }

        /// <summary>The control editing the patient's person.</summary>
        public ControlPerson ControlPerson { get; private set; }

        /// <summary>
        /// Opens the patient's demographics in a dialog, in a child context of
        /// <paramref name="context"/>; OK saves them into it and on. True on OK.
        /// </summary>
        public static bool ShowDialog(IWin32Window owner, ObjectContext context, Guid patientUid, bool readOnly)
        {
            using (ObjectContext child = ObjectContextFactory.CreateChildContext(context, "EditPatient"))
            {
                Person person = new PersonFactory(child).FindObject(patientUid);
                using (var form = new FormEdit("Patient", new PrmDataObject(person), new ControlEditPatient()))
                {
                    form.IsReadOnly = readOnly;
                    if (form.ShowDialog(owner) != DialogResult.OK)
                    {
                        return false;
                    }
                    child.SaveChanges(true);
                    context.SaveChanges(true);
                    return true;
                }
            }
        }
    }
}
