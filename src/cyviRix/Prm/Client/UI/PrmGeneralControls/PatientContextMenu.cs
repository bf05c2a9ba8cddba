using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;
using Neo.Core;
using cyviRix.Prm.Client.UI.Scheduler;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls
{
    /// <summary>
    /// The items a context menu offers on a patient, an appointment or a visit. Items that need a
    /// right carry its name; <see cref="CheckMenuSecurity"/> asks the user's rights when one is chosen.
    /// </summary>
    public class PatientContextMenu
    {
        private static readonly ConditionalWeakTable<ToolStripItem, string> permissions = new ConditionalWeakTable<ToolStripItem, string>();

        private readonly PrmDOForm parentForm;

        private readonly Guid patientUid;

        private readonly Guid appointmentUid;

        private readonly Guid visitUid;

        public PatientContextMenu(PrmDOForm parentForm, Guid patientUid, Guid appointmentUid, Guid visitUid)
        {
            this.parentForm = parentForm;
            this.patientUid = patientUid;
            this.appointmentUid = appointmentUid;
            this.visitUid = visitUid;
        }

        /// <summary>
        /// Adds Open Note (when a visit is given), Demographics and One Page Summary of the
        /// patient; without a patient, the visit's patient.
        /// </summary>
        public void AppendMenu(PrmContextMenu menu)
        {
            Guid patient = patientUid;
            Guid appointment = appointmentUid;
            if (visitUid != Guid.Empty)
            {
                using (ObjectContext context = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
                {
                    Visit visit = new VisitFactory(context).FindObject(visitUid);
                    if (visit != null)
                    {
                        patient = patient == Guid.Empty ? visit.PatientUid : patient;
                        appointment = visit.IsDBNullValue("AppointmentUid") ? appointment : visit.AppointmentUid;
                    }
                }
                menu.Items.Add(new PrmToolStripMenuItem("Open Note", (sender, e) => MainMenu.OpenFullNoteComposer(parentForm, patient, appointment, visitUid)));
            }
            if (patient != Guid.Empty)
            {
                menu.Items.Add(new PrmToolStripMenuItem("Demographics", (sender, e) => MainMenu.OpenPatientDemographics(parentForm, patient)));
                menu.Items.Add(new PrmToolStripMenuItem("One Page Summary", (sender, e) => MainMenu.OnePageSummary(parentForm, patient)));
            }
        }

        /// <summary>
        /// Adds New Visit (Tag: note type, note, encounter, location, service site; the right
        /// "AddVisit") and New Superbill (Tag: the location).
        /// </summary>
        public static void AppendNewVisitMenu(PrmContextMenu menu, Guid patientUid, Guid encounterUid, Guid locationUid, Guid providerUid, Guid serviceSiteUid,
            EventHandler visitClick, EventHandler superbillClick, Guid noteUid)
        {
            PrmToolStripMenuItem visit = new PrmToolStripMenuItem("New Visit", visitClick) { Tag = new[] { Guid.Empty, noteUid, encounterUid, locationUid, serviceSiteUid } };
            permissions.Add(visit, "AddVisit");
            PrmToolStripMenuItem superbill = new PrmToolStripMenuItem("New Superbill", superbillClick) { Tag = locationUid };
            menu.Items.AddRange(new ToolStripItem[] { visit, superbill });
        }

        /// <summary>Adds a New ... item per message type (Tag: the type, and Guid.Empty for a new message), each needing the right "AddMessage".</summary>
        public static void AppendPatientMessages(PrmContextMenu menu, Guid patientUid, EventHandler messageClick)
        {
            AddMessageItem(menu, "New Call", SystemGuid.TCMessageType, messageClick);
            AddMessageItem(menu, "New Task", SystemGuid.TaskMessageType, messageClick);
            AddMessageItem(menu, "New Patient Referral", SystemGuid.PatientReferralMessageType, messageClick);
            AddMessageItem(menu, "New Authorization", SystemGuid.AuthorizationMessageType, messageClick);
        }

        private static void AddMessageItem(PrmContextMenu menu, string text, Guid messageTypeUid, EventHandler messageClick)
        {
            PrmToolStripMenuItem item = new PrmToolStripMenuItem(text, messageClick) { Tag = new[] { messageTypeUid, Guid.Empty } };
            permissions.Add(item, "AddMessage");
            menu.Items.Add(item);
        }

        /// <summary>True when the user holds the right the chosen item needs (items that need none pass).</summary>
        public static bool CheckMenuSecurity(PrmDOForm parentForm, PrmToolStripMenuItem menuItem)
        {
            string permission;
            return !permissions.TryGetValue(menuItem, out permission)
                || PrmApplication.ApplicationContext.SecurityAccessControl.ValidateAllowAccess(parentForm, permission);
        }
    }
}
