/*
 * Lists one patient's superbills: the constructor queries them by patient uid in an object context
 * disposed once the list is filled, and ShowPatientSuperbills hosts the control in a separately
 * threaded record-view window.
 */
using System;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.PrmGeneralForms;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Filters
{
    /// <summary>The superbills of one patient.</summary>
    public class ControlSuperbillFilter : PrmUserControl
    {
        private readonly ListView listSuperbills = new ListView { Name = "listSuperbills", Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };

        public ControlSuperbillFilter(Guid patientUid)
        {
            listSuperbills.Columns.Add("Superbill", 280);
            listSuperbills.Columns.Add("External id", 160);
            using (ObjectContext objectContext = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
                // Each superbill found becomes one row, its uid under "Superbill" and its external
                // id under "External id"; a patient with none leaves the list empty.
                foreach (Superbill superbill in new SuperbillFactory(objectContext).Find("PatientUid={0}", patientUid))
                {
                    listSuperbills.Items.Add(new ListViewItem(new[] { superbill.SuperbillUid.ToString(), superbill.ExternalID }));
                }
            }
            Controls.Add(listSuperbills);
        }

        /// <summary>Opens a window, on a thread of its own, that lists the patient's superbills.</summary>
        public static void ShowPatientSuperbills(IWin32Window owner, Guid patientUid)
        {
            Form form = PrmForm.ReturnStartThreadedForm(typeof(FormRecordView), new object[] { "Superbills", patientUid });
            // The form runs on a thread of its own, so the control is built and added through
            // Invoke on that thread.
            form.Invoke(new MethodInvoker(() => form.Controls.Add(new ControlSuperbillFilter(patientUid) { Dock = DockStyle.Fill })));
        }
    }
}
