using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.BusinessObject.Interfaces;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.WebBrowser;
using cyviRix.Prm.Client.UI.Fullnote;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.FNC
{
    /// <summary>
    /// The note of a visit: its page (the note page's handler is registered once the note is on a
    /// form) and the services (procedures) of the visit, changed in the note's object context and
    /// saved with the note.
    /// </summary>
    public class ControlNoteBase : PrmDOUserControl, IFNCParent, IVisitNote, IVisitNoteBase
    {
        public ControlNoteBase()
        {
            Text = "Visit Note";
            NotePage = new PrmWebBrowser { Name = "NotePage", Dock = DockStyle.Fill };
            Controls.Add(NotePage);
        }

        /// <summary>The browser showing the note page.</summary>
        public PrmWebBrowser NotePage { get; private set; }

        /// <summary>The visit of the note, in the note's object context.</summary>
        public Visit Visit { get; set; }

        /// <summary>
        /// Writes the note of the visit (an object of the note's context), with what the Rx
        /// summary reads in that context: the patient's history (allergies) and the primary
        /// insurance of the visit's account.
        /// </summary>
        public override void LoadDataObject(EntityObject dataObject)
        {
            Visit = (Visit)dataObject;
            ObjectContext.GetObjects<PatientHistory>(new FetchSpecification(typeof(PatientHistory)) { Qualifier = Qualifier.Format("PatientUid = {0}", Visit.PatientUid) });
            ObjectContext.GetObjectFromTable<ViewPrimaryInsurance>(Visit.AccountUid);
        }

        /// <summary>The primary insurance of the visit's account, as loaded with the visit; null when none.</summary>
        public ViewPrimaryInsurance ViewPrimaryInsurance
        {
            get { return ObjectContext.GetLocalObject<ViewPrimaryInsurance>(new object[] { Visit.AccountUid }); }
        }

        /// <summary>The note written: this one.</summary>
        public IVisitNote VisitNote
        {
            get { return this; }
        }

        /// <summary>True when parts of the chart restricted for the user are hidden.</summary>
        public bool EnforceVisitSecurity { get; set; }

        /// <summary>The parts of the chart restricted for the user.</summary>
        public IRestrictedPatientChart RestrictedPatientChart { get; set; }

        public Guid VisitUid
        {
            get { return Visit.VisitUid; }
        }

        public Guid PatientUid
        {
            get { return Visit.PatientUid; }
        }

        public DateTime VisitDate
        {
            get { return Visit.VisitDate; }
        }

        public Guid ProviderRenderingUid
        {
            get { return Visit.ProviderRenderingUid; }
        }

        public bool IsCompleted
        {
            get { return Visit.IsCompleted; }
        }

        /// <summary>The user's setting "AutoLinkDxCpt".</summary>
        public bool AutoLinkDxCpt
        {
            get { return PrmApplication.ApplicationContext.CurrentUser.GetOtherSettings<bool>("AutoLinkDxCpt"); }
        }

        public string LoginName
        {
            get { return PrmApplication.RuntimeContext.Login; }
        }

        /// <summary>The visit's service (not deleted) of the procedure code, performed or ordered; null when none.</summary>
        public VisitProcedure VisitProcedureExists(bool isPerformed, string procCode)
        {
            return Visit.VisitProcedureVisit.FirstOrDefault(vp => vp.IsPerformed == isPerformed && vp.Procedure != null && vp.Procedure.Code == procCode);
        }

        /// <summary>The visit's service <paramref name="visitProcedureUid"/>; null when the visit has none such.</summary>
        public VisitProcedure VisitProcedureExists(Guid visitProcedureUid)
        {
            return Visit.VisitProcedureVisit.FirstOrDefault(vp => vp.VisitProcedureUid == visitProcedureUid);
        }

        /// <summary>Records why the service was not done (the active reason of that name); an empty reason clears it.</summary>
        public void SetNegationReason(string visitProcedureUid, string reason)
        {
            VisitProcedure visitProcedure = VisitProcedureExists(new Guid(visitProcedureUid));
            if (visitProcedure == null)
            {
                return;
            }
            ListNegationReason negationReason = string.IsNullOrEmpty(reason) ? null : new ListNegationReasonFactory(ObjectContext).FindFirst("Name = {0} and Inactive = {1}", reason, false);
            visitProcedure.NegationReasonUid = negationReason == null ? Guid.Empty : negationReason.NegationReasonUid;
        }

        /// <summary>Adds a service of the procedure code to the visit; its uid, or "" when no procedure has the code.</summary>
        public Task<string> AddService(string procCode, bool isPerformed)
        {
            ListProcedure procedure = new ListProcedureFactory(ObjectContext).FindFirst("Code = {0}", procCode);
            if (procedure == null)
            {
                return Task.FromResult(string.Empty);
            }
            VisitProcedure visitProcedure = new VisitProcedureFactory(ObjectContext).CreateObject();
            visitProcedure.VisitUid = Visit.VisitUid;
            visitProcedure.ProcedureUid = procedure.ProcedureUid;
            visitProcedure.IsPerformed = isPerformed;
            return Task.FromResult(visitProcedure.VisitProcedureUid.ToString());
        }

        /// <summary>Removes the service from the visit; false when the visit has no such service.</summary>
        public bool RemoveService(string visitProcedureUid)
        {
            VisitProcedure visitProcedure = VisitProcedureExists(new Guid(visitProcedureUid));
            if (visitProcedure == null)
            {
                return false;
            }
            visitProcedure.Delete();
            return true;
        }

        /// <summary>Makes an ordered service a performed one; false when the visit has no such ordered service.</summary>
        public bool ChangeSOToSP(string visitProcedureUid)
        {
            VisitProcedure visitProcedure = VisitProcedureExists(new Guid(visitProcedureUid));
            if (visitProcedure == null || visitProcedure.IsPerformed)
            {
                return false;
            }
            visitProcedure.IsPerformed = true;
            return true;
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            PrmDOForm form = FindForm() as PrmDOForm;
            if (form != null && NotePage.Tag == null)
            {
                NotePage.Tag = form;
                NotePage.AddExternalHandler(new cyviRix.Prm.Client.Web.External.FNC(form, NotePage));
            }
        }

        /// <summary>Opens the note composer on a note of the type (Guid.Empty: a new one) at the location and service site.</summary>
        public static void OpenNoteProviderServiceSite(PrmDOForm parentForm, Guid noteTypeUid, Guid noteUid, Guid locationUid, Guid serviceSiteUid)
        {
            PrmForm.ReturnStartThreadedForm(typeof(FormFullNote), new object[] { noteTypeUid, noteUid, locationUid, serviceSiteUid });
        }
    }
}
