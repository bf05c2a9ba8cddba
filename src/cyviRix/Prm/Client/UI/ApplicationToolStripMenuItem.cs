using System;
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.Scheduler;
using cyviRix.Prm.Client.UI.Scheduler;
using Neo.Core;

namespace cyviRix.Prm.Client.UI
{
    /// <summary>The menu items the desktop's lists offer on a row, for the form they work for and the row's patient.</summary>
    public class ApplicationToolStripMenuItem
    {
        private readonly PrmDOForm parentForm;

        private readonly Guid patientUid;

        public ApplicationToolStripMenuItem(PrmDOForm parentForm, Guid patientUid)
        {
            this.parentForm = parentForm;
            this.patientUid = patientUid;
        }

        /// <summary>"Process Message": opens the message in the message form.</summary>
        public ToolStripItem ProcessMessage(Guid messageUid, Guid messageTypeUid)
        {
            return new PrmToolStripMenuItem("Process Message", (sender, e) => PrmForm.StartThreadedForm("cyviRix.Prm.Client.UI.Messaging.FormMessage", messageUid));
        }

        /// <summary>A separator line.</summary>
        public static ToolStripItem Separator()
        {
            return new ToolStripSeparator();
        }

        /// <summary>
        /// "New Appointment": books the patient of the waiting-list entry on the calendar and type it
        /// wishes for; a booked entry is done with.
        /// </summary>
        public ToolStripItem NewAppointmentFromWL(Guid relWaitingListWaitingListDetailUid)
        {
            return new PrmToolStripMenuItem("New Appointment", (s, e) =>
            {
                using (ObjectContext objectContext = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
                {
                    RelWaitingListWaitingListDetail detail = new RelWaitingListWaitingListDetailFactory(objectContext).FindObject(relWaitingListWaitingListDetailUid);
                    if (detail != null && ControlAppointmentEdit.NewAppointment(parentForm, patientUid, detail.CalendarUid, Guid.Empty, detail.AppointmentTypeUid, DateTime.Now))
                    {
                        detail.Inactive = true;
                        objectContext.SaveChanges();
                        WaitingListUtls.UpdateRefresh(detail.WaitingListUid, DateTime.Now);
                    }
                }
            });
        }

        /// <summary>"Delete": removes the waiting-list entry once the user confirms.</summary>
        public ToolStripItem DeleteWaitingListDetail(Guid relWaitingListWaitingListDetailUid)
        {
            return new PrmToolStripMenuItem("Delete", (s, e) =>
            {
                if (MessageBox.Show(parentForm, "Delete this waiting list entry?", "Waiting List", MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    return;
                }
                using (ObjectContext objectContext = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
                {
                    RelWaitingListWaitingListDetail detail = new RelWaitingListWaitingListDetailFactory(objectContext).FindObject(relWaitingListWaitingListDetailUid);
                    if (detail != null)
                    {
                        Guid waitingListUid = detail.WaitingListUid;
                        detail.Delete();
                        objectContext.SaveChanges();
                        WaitingListUtls.UpdateRefresh(waitingListUid, DateTime.Now);
                    }
                }
            });
        }
    }
}
