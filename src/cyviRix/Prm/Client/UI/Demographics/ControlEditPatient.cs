using System.Windows.Forms;
using System;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Edit;
using cyviRix.Prm.Client.Interfaces;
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

        /// <summary>Gives the person control the patient's person, in this control's context.</summary>
        public override void InitDOControl(IPrmDataObject dataObject)
        {
            base.InitDOControl(dataObject);
            ControlPerson.ObjectContext = ObjectContext;
            ControlPerson.InitDOControl(dataObject);
        }

        /// <summary>Saves through the person control, which checks a new person first.</summary>
        public override bool SaveData(bool refresh)
        {
            return ControlPerson.SaveData(refresh);
        }

        /// <summary>
        /// Opens the patient's demographics in a dialog, in a child context of
        /// <paramref name="context"/>; OK saves them into it and on. True on OK.
        /// </summary>
        public static bool ShowDialog(IWin32Window owner, ObjectContext context, Guid patientUid, bool readOnly)
        {
            return ShowDialog(owner, context, patientUid, readOnly, false) != Guid.Empty;
        }

        /// <summary>
        /// Opens a new patient (a person and its patient, keyed by the person's uid) in the dialog;
        /// OK saves both into <paramref name="context"/> and on. The new patient's uid on OK (the
        /// person's on file chosen instead in the duplicate-persons dialog), else Guid.Empty.
        /// </summary>
        public static Guid ShowNewDialog(IWin32Window owner, ObjectContext context)
        {
            return ShowDialog(owner, context, Guid.NewGuid(), false, true);
        }

        private static Guid ShowDialog(IWin32Window owner, ObjectContext context, Guid patientUid, bool readOnly, bool isNew)
        {
            using (ObjectContext child = ObjectContextFactory.CreateChildContext(context, "EditPatient"))
            {
                Person person = isNew ? new PersonFactory(child).CreateObject(patientUid) : new PersonFactory(child).FindObject(patientUid);
                var control = new ControlEditPatient();
                using (var form = new FormEdit("Patient", new PrmDataObject(person), control, isNew))
                {
                    form.IsReadOnly = readOnly;
                    control.ControlPerson.ReadOnly = readOnly;
                    if (form.ShowDialog(owner) != DialogResult.OK)
                    {
                        return Guid.Empty;
                    }
                    // A new person is a new patient, unless one on file was chosen instead.
                    if (isNew && control.ControlPerson.Person == person)
                    {
                        new PatientFactory(child).CreateObject(patientUid);
                    }
                    child.SaveChanges(true);
                    context.SaveChanges(true);
                    return control.ControlPerson.Person.PersonUid;
                }
            }
        }
    }
}
