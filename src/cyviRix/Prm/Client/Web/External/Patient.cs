/*
 * Connects the Patient Demographics HTML page, hosted in a PrmWebBrowser, to the desktop client.
 * The page's script calls this handler's public methods and properties; they open modal edit
 * dialogs, save business objects, and return XML or HTML fragments for the page to render. The
 * constructor sets up permissions, menus, the graphic-note slider and the ribbon. LoadDataAsync
 * then loads the patient into the shared _patient field and builds the toolbars, while the
 * browser's DocumentCompleted event and LoadDataAsync use the loadReady and initComplete flags to
 * coordinate calling the page's init1 script once both the document and the patient are ready.
 * Most edit methods check isReadOnly, run a dialog over a child or default ObjectContext and save
 * only on OK; many route exceptions to RaiseUnhandledException and return false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using System.Text;
using System.Threading.Tasks;

using Crownwood.DotNetMagic.Docking;
using Neo.Core;
using log4net;
using cyviRix.FrameworkBO;
using cyviRix.FrameworkBO.Interfaces;
using cyviRix.FrameworkBO.Util.DisclosureReason;
using cyviRix.FrameworkBO.Util.IntegrationPartners.HarmonyCares;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.BusinessObject.Interfaces;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.Attachments;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Billing;
using cyviRix.Prm.Client.UI.Demographics;
using cyviRix.Prm.Client.UI.PrmGeneralControls;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.GraphicNote;
using cyviRix.Prm.Client.UI.Print;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Misc;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Misc.HarmonyCares;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Edit;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.Scheduler;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Encounter.Manager;
using cyviRix.Prm.Client.UI.PrmGeneralForms.Edit;
using cyviRix.Prm.Client.UI.Report;
using cyviRix.Prm.Client.UI.Mobile.MobileBrowser;
using cyviRix.Prm.Client.UI.Mobile.RoutingClasses;

using Neo.Core.Util;
using FrameworkBO.Util.PatientPortal;
using cyviRix.Framework;
using cyviRix.Framework.Exceptions;
using cyviRix.Framework.NeoWrapper;
using cyviRix.Framework.Reporting;
using cyviRix.Framework.RTF;
using cyviRix.Prm.Client.UI.Chart.Vitals;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.Appointments;
using cyviRix.Prm.Client.UI.Report.QueryBased;
using cyviRix.Prm.Client.UtilityLibrary;
using cyviRix.Prm.WebBrowser;
using BO = cyviRix.Prm.BusinessObject;
using UDO = cyviRix.Prm.BusinessObject.UDFAttachmentGroup;

namespace cyviRix.Prm.Client.Web.External
{
	/// <summary>
	/// Class for handling communication between Demographics Web Form and FormBrowser.
	/// </summary>
	public class Patient : ExternalHandler, IExternalHandlerAsync
	{
        /// <summary>
        /// Current patient shared by nearly every method. It is set by LoadPatient and replaced
        /// after dialogs that change accounts, surveys or person accounts. Methods that read
        /// _patient.Context, Caption or Person assume LoadDataAsync has already completed; Dispose
        /// sets it back to null.
        /// </summary>
        private BO.Patient _patient = null;
        /// <summary>
        /// Computed once in the constructor from the ViewFindPatient find-table permission. It is
        /// true only when the user has neither New nor Modify rights. Almost every Add/Edit/Delete
        /// method checks it first and shows a Security Error box instead of opening a dialog.
        /// </summary>
        private bool isReadOnly = false;
        /// <summary>
        /// Created lazily by PrintWithAudit on the first print request and then reused for every
        /// later print from this handler.
        /// </summary>
        private PrintHtml print = null;

        /// <summary>
        /// Filled by LoadPatient through null-conditional access, so it is null when the patient or
        /// its Person is missing. It is a public field so the page script can read it.
        /// </summary>
        public string PersonFullName = null;

        /// <summary>
        /// Set only when CreateAddInToolbar adds a new patient tool strip. When the panel already
        /// holds one, this stays null, so every use is guarded by a null check.
        /// </summary>
        protected PatientToolStrip patientToolStrip = null;
        /// <summary>
        /// Read-only graphic note slider attached to the View menu. LoadPatient points it at the
        /// current patient, and Dispose saves its configuration under the form's name before
        /// removing it.
        /// </summary>
        private ControlSelectGraphicNote controlSelectGraphicNote = null;
        /// <summary>
        /// Created only when the HarmonyCares integration reports itself licensed. Otherwise it
        /// stays null.
        /// </summary>
        private ControlHarmonyCaresAttestation controlAttestation = null;

        /// <summary>
        /// Ribbon added to the parent form in the constructor. Its SlidersMenu is the View menu
        /// item that LoadDataAsync later hands to the HarmonyCares slider.
        /// </summary>
        private PrmMenuRibbon menuRibbon = null;
        /// <summary>
        /// Kept so that Edit can reload patient alerts after a successful demographics change.
        /// Dispose clears it together with the ribbon.
        /// </summary>
        private PatientToolRibbon patToolRibbon = null;

        /// <summary>
        /// Set by the DocumentCompleted handler once the HTML page has loaded. LoadDataAsync resets
        /// it to false at its start because the browser may reload the document.
        /// </summary>
        protected bool loadReady = false;
        /// <summary>
        /// Guards the init1 call so that whichever of LoadDataAsync or DocumentCompleted sees both
        /// the page and the patient ready first runs it, and the other skips it.
        /// </summary>
        protected bool initComplete = false;

        /// <summary>
        /// Set as the first step of Dispose and exposed through IsShuttingDown, so callers can tell
        /// that teardown has started even if later steps throw.
        /// </summary>
        private bool _isShuttingDown = false;

        /// <summary>
        /// Default Constructor:  Creates the datasets used by the Web page and loads them onto the Form.
        /// </summary>
        public Patient(PrmDOForm parentForm, PrmWebBrowser parentControl) : base(parentForm, parentControl)
        {
            // get access permission for modifying records on this tab.
            SecurityMask securityMask = PrmApplication.ApplicationContext.SecurityAccessControl.GetFindTablePermission("ViewFindPatient");
            // Example: a mask with New=false and Modify=true gives isReadOnly=false, so editing is
            // allowed. Only New=false and Modify=false together make the page read-only.
            isReadOnly = !securityMask.New && !securityMask.Modify;

            // The form normally supplies the patient. When it does not, the PatientUid
            // query-string value is parsed and written back to the form, so later reads of
            // FormBrowser.PatientUid see it. A missing or malformed value makes new Guid throw out
            // of the constructor.
            Guid patientGuid = FormBrowser.PatientUid;
            if (patientGuid == Guid.Empty)
            {
                patientGuid = new Guid(this.FormBrowser.QueryString("PatientUid"));
                FormBrowser.PatientUid = patientGuid;
            }

            // modify menu
            FormBrowser.MainMenu.generate("demographic");
            // This View item is shared by three users: the graphic note slider, the ribbon's
            // SlidersMenu and, later, the HarmonyCares attestation slider. All of them hang their
            // toggles off this one item.
            PrmToolStripMenuItem menuView = new PrmToolStripMenuItem("View");

            // Inserted at index 1 of the main menu strip, right after the item generated first,
            // rather than appended at the end.
            this.FormBrowser.MainMenu.mainMenu.Items.Insert(1, menuView);

            // audit Record has been read.
            parentForm.ObjectContext.ExtendedProperties["AuditDescription"] = "Patient Demographics";
            // These audit keys go onto the form's ObjectContext before LoadDataAsync fetches the
            // patient through that same context, so they are already in place when the read
            // happens.
            parentForm.ObjectContext.ExtendedProperties["AuditPatientUid"] = patientGuid;
            parentForm.ObjectContext.ExtendedProperties["AuditReads"] = true;

            // Graphic Notes Control.
            controlSelectGraphicNote = new ControlSelectGraphicNote();
            // The slider is attached read-only. Its LoadConfiguration restores settings saved
            // under the form's name, which Dispose writes back under the same name.
            controlSelectGraphicNote.ReadOnly = true;
            controlSelectGraphicNote.AttachSliderToForm(parentForm, menuView);
            controlSelectGraphicNote.LoadConfiguration(parentForm.Name);
            // Runs after AttachSliderToForm, so the slider is already on the form when the saved
            // docking layout is applied.
            parentForm.ToolStripContainer.DockingManager.LoadConfiguration(parentForm.DockingManagerConfiguration);

            // Now load the MenuRibbon...
            menuRibbon = new PrmMenuRibbon(parentForm, "Demographics");
            // The ribbon is always built and added, and its visibility follows the user-interface
            // setting. Edit checks the same setting before reloading alerts on the tool ribbon.
            menuRibbon.Visible = UIStandard.ShowRibbonMenu;
            menuRibbon.Dock = DockStyle.Top;
            menuRibbon.SlidersMenu = menuView;

            // Ribbon toolbars, need to specify which should return 'true' when focus is present
            this.patToolRibbon = new PatientToolRibbon(patientGuid, PatientToolRibbon.PatientToolBarModeType.OneTime);
            menuRibbon.AddButton(patToolRibbon, true);
            menuRibbon.AddButton(new AdditionalDemoRibbon(this.ParentForm, patientGuid), false);
            menuRibbon.AddButton(new BillingRibbon(), false);

            // CompleteInitialize is called only after the ribbon is on the form and all three
            // button groups are added, so it sees the full set.
            parentForm.Controls.Add(menuRibbon);
            menuRibbon.CompleteInitialize();
        }

        /// <summary>
        /// Adds the HarmonyCares attestation slider when the integration is licensed. Licensing is
        /// checked in a short-lived default context. The attestation data loads asynchronously, and
        /// LoadUI is scheduled on the current synchronization context, so the controls are built on
        /// the UI thread after the data arrives.
        /// </summary>
        private void AttachHarmonyCaresAttestationSlider(PrmToolStripMenuItem menuView, cyviRix.Prm.BusinessObject.Patient patient)
        {
            using (ObjectContext context = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
                HarmonyCaresIntegrationDetailsCfg harmonyCfg = new HarmonyCaresIntegrationDetailsCfg(context);

                if (harmonyCfg.IsLicensed())
                {
                    this.controlAttestation = new ControlHarmonyCaresAttestation();
                    this.controlAttestation.AttachSliderToForm(this.parentForm, menuView);
                    // The continuation runs whether the load task completes, faults or is
                    // cancelled, because no TaskContinuationOptions are given. LoadUI therefore
                    // runs in each case.
                    this.controlAttestation.LoadDataAsync(patient).ContinueWith(t =>
                    {
                        this.controlAttestation.LoadUI();
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                }
            }
        }

        /// <summary>
        /// Signature used with Control.BeginInvoke to queue InitHtml onto the browser control's UI
        /// thread with the patient caption as its only argument.
        /// </summary>
        delegate void InitHtmlDelegate(string caption);

        /// <summary>
        /// Runs the page's init1 script so the HTML fills itself by calling back into this handler,
        /// then sets the form caption. It needs the browser's Document to be loaded, which is why
        /// callers wait for loadReady or a delay.
        /// </summary>
        private void InitHtml(string caption)
        {
            ((PrmWebBrowser)parentControl).axWebBrowser.Document.InvokeScript("init1");
            FormBrowser.SetCaption("Patient Demographics", caption);
            // LoadDataAsync checks this bool Tag later to decide whether to re-run init1 after a
            // short delay when the document-completed path did not fire.
            parentControl.Tag = true;          // force reinitialization when tab activated again.
        }

        /// <summary>
        /// Loads the patient and builds the form's chrome, then runs init1 if the page already
        /// finished loading. If the page is still loading, the DocumentCompleted handler runs init1
        /// later. Order matters: _patient must be set before CreateAddInToolbar and the init check,
        /// and both paths read _patient.Caption.
        /// </summary>
        public async Task LoadDataAsync()
        {
            // The handler is subscribed before the mobile early return. A document completing in
            // that mode therefore still sets loadReady, but init1 is skipped because _patient
            // stays null.
            loadReady = false;
            ((PrmWebBrowser)parentControl).axWebBrowser.DocumentCompleted += axWebBrowser_DocumentCompleted;

            if (parentForm == null) {
                //Mobile browser, which uses formHolder with no parent form
                return;
            }

            // The menu visibility is applied here and again at the end of the method, after the
            // toolbars and sliders have been added.
            this.FormBrowser.MainMenu.mainMenu.Visible = UIStandard.ShowMenuStrip; //Hide menu...
            // Assigned here and again inside LoadPatient. Both point to the same object.
            this._patient = await this.LoadPatient(parentForm.PatientUid, parentForm.ObjectContext);

            // The print toolbar is only created when the menu strip is shown. Its buttons route to
            // buttonPrint_Click with a practice-form Guid in their Tag.
            if (UIStandard.ShowMenuStrip)
            {
                ToolStripUtil.CreatePrintToolbar(FormBrowser.ToolStripContainer.TopToolStripPanel, CurrentUserBase.CustomNotePrint.PracticeForms, buttonPrint_Click);
            }
            // Depends on _patient already being loaded, because it reads _patient.PersonUid.
            CreateAddInToolbar();

            GenerateToolBar();

            // The direct cast throws InvalidCastException when parentForm is a different PrmDOForm
            // type. CreateAddInToolbar, by contrast, silently returns in that case.
            PrmFormBrowser frm = (PrmFormBrowser)parentForm;
            frm.LoadToolbarConfiguration();

            // Reached when DocumentCompleted fired while the patient was still loading. Example:
            // the page loads during the await, the handler sets loadReady=true but finds _patient
            // null, so this branch performs the init instead.
            if (loadReady == true && initComplete == false)
            {
                // BeginInvoke queues InitHtml on the control's thread. initComplete is set right
                // away, so a later DocumentCompleted does not queue a second call.
                parentControl.BeginInvoke(new InitHtmlDelegate(this.InitHtml), new object[] { _patient.Caption });
                initComplete = true;
            }
            // HACK>>>  SOMETIMES, after focusing on this form, and then changing Tabs, and then returning..
            // the document isn't finished loading.. initComplete remains FALSE, even though WS has been invoked...
            // Can't seem to find what triggers the actual end to loading the Document.
            // Beating on it directly with this workaround appears to fix the issue.
            else if (parentControl.Tag is bool && (bool)parentControl.Tag)
            {
                // Waits 500 ms off the UI thread, then calls InitHtml directly on the UI context.
                // This path does not change initComplete.
                await Task.Run(async () =>
                {
                    await Task.Delay(500);
                }).ContinueWith(t =>
                {
                    this.InitHtml(_patient.Caption);
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }

            // Runs on every LoadDataAsync call, using the ribbon's View item.
            AttachHarmonyCaresAttestationSlider(this.menuRibbon.SlidersMenu, this._patient);
            this.FormBrowser.MainMenu.mainMenu.Visible = UIStandard.ShowMenuStrip; //Hide menu...
            // patientToolStrip is non-null here only when CreateAddInToolbar created it. If a
            // patient tool strip already existed in the panel, that method returned early and the
            // field is left null.
            if (this.patientToolStrip != null) this.patientToolStrip.Visible = UIStandard.ShowMenuStrip; //Hide menu...
        }

        /// <summary>
        /// One-shot handler: it unsubscribes first, so it runs at most once per LoadDataAsync
        /// subscription. It marks the page ready and runs init1 only if the patient is already
        /// loaded and no init has been queued. Otherwise LoadDataAsync handles the init once the
        /// patient arrives.
        /// </summary>
        private void axWebBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            ((PrmWebBrowser)parentControl).axWebBrowser.DocumentCompleted -= axWebBrowser_DocumentCompleted;

            // The flag is set before the check, so the condition's loadReady part is always true
            // here; only initComplete and _patient decide the outcome.
            loadReady = true;
            if (loadReady == true && initComplete == false && this._patient != null)
            {
                parentControl.BeginInvoke(new InitHtmlDelegate(this.InitHtml), new object[] { _patient.Caption });
                initComplete = true;
            }
        }

        /// <summary>
        /// Points the graphic note slider at the patient and refreshes it, then fetches the patient
        /// with the named LoadPatient query. The cache flag comes from application settings. The
        /// result is stored in _patient and also returned, so callers that assign the return value
        /// and callers that rely on the field both see the new object.
        /// </summary>
        public async Task<BO.Patient> LoadPatient(Guid patientUid, IObjectContextAsync objectContext)
        {
            controlSelectGraphicNote.InitData(objectContext, BO.UDFAttachmentGroup.AttachmentContextTypes.Patient, patientUid);
            controlSelectGraphicNote.LoadDataAndUI();

            // When the query finds nothing, _patient becomes null. PersonFullName then ends up
            // null through the null-conditional chain below.
            _patient = await objectContext.GetObjectAsync<BO.Patient>("LoadPatient", "@guid", patientUid, "@useCache", PrmApplication.ApplicationContext.CacheEnabled);
            PersonFullName = this._patient?.Person?.FullName;  // so that it can be called from javascript
            return _patient;
        }

        /// <summary>
        /// Tears down this handler's UI pieces, then calls the base Dispose. A
        /// NullReferenceException from any step inside the try is swallowed, so base.Dispose still
        /// runs, but the steps after the one that threw are skipped.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                // Set first, so IsShuttingDown is already true even if a later step throws.
                _isShuttingDown = true;
                if (this.patientToolStrip != null)
                {
                    this.patientToolStrip.Dispose();
                }

                if (this.menuRibbon != null)
                {
                    menuRibbon.Dispose();
                    menuRibbon = null;
                    this.patToolRibbon = null;
                }
                if (controlSelectGraphicNote != null)
                {
                    // The configuration is saved under parentForm.Name, the same key the
                    // constructor loaded from, before the slider is removed and disposed.
                    controlSelectGraphicNote.SaveConfiguration(parentForm.Name);
                    controlSelectGraphicNote.RemoveSliderFromForm(parentForm);
                    controlSelectGraphicNote.Dispose();
                    controlSelectGraphicNote = null;
                }
                this._patient = null;
            }
            catch (NullReferenceException)
            {
            }
            base.Dispose();
        }

        /// <summary>
        /// Opens the demographics editor on the patient's own context, using the GUID string from
        /// the page. On OK it refreshes the caption, the note slider and whichever patient toolbar
        /// is visible, and returns true. On cancel or error it returns false. A malformed GUID
        /// string throws inside the try and is reported as an unhandled exception.
        /// </summary>
        public bool Edit(string patientUid)
        {
            try
            {
                // isReadOnly is passed in, so a user without New or Modify rights can still open
                // the dialog in view mode instead of being refused.
                if (cyviRix.Prm.Client.UI.Demographics.ControlEditPatient.ShowDialog(this.ParentForm, this._patient.Context, new Guid(patientUid), isReadOnly))
                {
                    // The caption is re-read from _patient, which the dialog edited through the
                    // same context, so it reflects the saved changes.
                    this.FormBrowser.SetCaption("Patient Demographics", this._patient.Caption);
                    this.controlSelectGraphicNote.Refresh();
                    if (this.patientToolStrip != null && UIStandard.ShowMenuStrip)
                    {
                        this.patientToolStrip.ReloadPatientToolStrip(this._patient);
                    }
                    if (this.patToolRibbon != null && UIStandard.ShowRibbonMenu)
                    {
                        this.patToolRibbon.LoadPatientAlerts();
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
            return false;
        }

        /// <summary>
        /// Edits PatientProviderRelationship using ControlPatientOutboundReferral
        /// </summary>
        /// <param name="relationshipUid"></param>
        public void EditPatientProviderRelationship(string relationshipUid)
        {
            try
            {
                // A null or empty id creates a new referral relationship. Any other value is
                // parsed as the id of an existing one. Both branches use their own default
                // context, saved only on OK, so a cancelled dialog leaves nothing behind once the
                // context is disposed.
                if (relationshipUid == null || relationshipUid.Length == 0)
                {
                    using (ObjectContext moc = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
                    {
                        PatientProviderRelationshipFactory factory = new PatientProviderRelationshipFactory(moc);
                        PatientProviderRelationship relationship = factory.CreateObject();
                        // The new relationship is tied to the loaded patient's PersonUid and
                        // preset to the referring care type before the dialog opens.
                        relationship.PatientUid = _patient.PersonUid;
                        relationship.ProviderCareTypeUid = SystemGuid.ProviderCareTypeReferring;

                        IPrmDataObject myDO = new PrmDataObject(relationship);

                        ControlPatientOutboundReferral control = new ControlPatientOutboundReferral();
                        control.SetPatient(this._patient);

                        using (FormEdit form = new FormEdit("Patient Provider Tracking", myDO, control))
                        {
                            form.IsResizable = true;
                            if (form.ShowDialog(this.ParentForm) == DialogResult.OK)
                            {
                                moc.SaveChanges(true);
                            }
                        }
                    }
                }
                else
                {
                    using (ObjectContext moc = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
                    {
                        PatientProviderRelationshipFactory factory = new PatientProviderRelationshipFactory(moc);
                        // A well-formed id that matches no row gives a null relationship, which is
                        // then wrapped and shown. Any exception from that goes to the catch below.
                        PatientProviderRelationship relationship = factory.FindObject(new Guid(relationshipUid));

                        IPrmDataObject myDO = new PrmDataObject(relationship);

                        ControlPatientOutboundReferral control = new ControlPatientOutboundReferral();
                        control.SetPatient(this._patient);

                        using (FormEdit form = new FormEdit("Patient Provider Tracking", myDO, control))
                        {
                            form.IsResizable = true;
                            if (form.ShowDialog(this.ParentForm) == DialogResult.OK)
                            {
                                moc.SaveChanges(true);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
        }

        /// <summary>
        /// Use a popup dialog to display the attachment specified by strAttachmentUid.
        /// </summary>
        /// <param name="strAttachmentUid">String value of Uid to Attachment to view</param>
        public void OpenAttachment(string strAttachmentUid)
        {
            // Shows an attachment read-only in a modal viewer. It returns silently for a null or
            // empty string, for Guid.Empty, or when no Attachment with that id exists. A malformed
            // GUID string throws and is reported through the catch.
            try
            {
                // The cursor object is held for the whole lookup and dialog and is disposed on
                // every return path, including the early validation returns.
                using (PrmCursor curs = new PrmCursor(parentForm))
                {
                    // validate input.
                    if (String.IsNullOrEmpty(strAttachmentUid)) return;
                    Guid attachmentUid = new Guid(strAttachmentUid);
                    if (attachmentUid == Guid.Empty) return;

                    // verify that this is a good Attachment.
                    AttachmentFactory factory = new AttachmentFactory(this.objectContext);
                    // The factory runs on the handler's objectContext. The lookup only gates the
                    // dialog; the viewer itself loads by id.
                    Attachment attachment = factory.FindObject(attachmentUid);
                    if (attachment == null) return;

                    using (FormAsync<ControlAttachmentViewer> form = new FormAsync<ControlAttachmentViewer>(objectContext))
                    {
                        ControlAttachmentViewer control = form.MainControl;
                        control.IsReadOnly = true;
                        control.LoadAttachment(ControlAttachmentViewer.LoadUidType.Attachment, attachmentUid);

                        form.ShowDialog(parentForm);
                    }
                }
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
        }

        /// <summary>
        /// Runs the person-account check for the given person with its flag set to true, then
        /// reloads the patient so later reads see the result. It always returns true when it
        /// finishes. It has no try/catch, so parse or load errors propagate to the async caller.
        /// </summary>
        public async Task<bool> FixPersonAccountMissing(string personGuid)
        {
            Guid guidPerson = new Guid(personGuid);
            BO.Person.IsPersonAccountMissing(ParentForm.ObjectContext, guidPerson, true);
            _patient = await this.LoadPatient(guidPerson, this._patient.Context);
            return true;
        }

        /// <summary>
        /// Edits an existing account. ModifyAccountDialog treats an empty patient id as "find the
        /// account by uid".
        /// </summary>
        public async Task<bool> EditAccount(string accountGuid)
        {
            Guid uidAccount = new Guid(accountGuid);
            return await this.ModifyAccountDialog(Guid.Empty, uidAccount);
        }

        /// <summary>
        /// Passes the parsed id to ModifyAccountResponsiblePartyDialog, which uses its own default
        /// context and saves only on OK.
        /// </summary>
        public bool EditAccountResponsibleParty(string accountResponsiblePartyGuid)
        {
            Guid uidAccountResponsibleParty = new Guid(accountResponsiblePartyGuid);
            return this.ModifyAccountResponsiblePartyDialog(uidAccountResponsibleParty);
        }

        /// <summary>
        /// Edits eligibility on the account period that covers today. The result is false when
        /// there is no such period or the dialog is cancelled.
        /// </summary>
        public async Task<bool> EditEligibility(string accountGuid)
        {
            Guid uidAccount = new Guid(accountGuid);
            return await this.ModifiyAccountEligibility(uidAccount);
        }

        /// <summary>
        /// Opens payer-credit tracking filtered to the single account passed in. The result is
        /// always true; a malformed GUID throws before the call.
        /// </summary>
        public bool EditPayerCredit(string accountGuid)
        {
            // Parameters travel by name in a Hashtable. AccountUid is the only key supplied.
            Hashtable parameters = new Hashtable();
            parameters.Add("AccountUid", new Guid(accountGuid));
            ControlPayerCreditFilter.TrackPayerCredit(this.ParentForm, parameters);
            return true;
        }

        /// <summary>
        /// Requires both this tab's modify rights and the Account find-table permission before
        /// creating a new account for the person. A non-empty person id makes ModifyAccountDialog
        /// create a new account instead of looking one up.
        /// </summary>
        public async Task<bool> AddAccount(string personGuid)
        {
            if (isReadOnly)
            {
                MessageBox.Show(this.ParentForm, "You do not have permission to modify this patient", "Security Error");
                return false;
            }
            // This check fails silently here and returns false without a message box, unlike the
            // isReadOnly check above.
            if (!PrmApplication.ApplicationContext.SecurityAccessControl.ValidateFindTablePermssion(null, "Account", true, false, false))
            {
                return false;
            }

            Guid uidPerson = new Guid(personGuid);
            return await this.ModifyAccountDialog(uidPerson, Guid.Empty);
        }

        /// <summary>
        /// Opens an existing superbill in the FormSuperbill form on the parent form's context. Only
        /// OK returns true. The form is created by name, and the as-cast makes it null if that name
        /// resolves to another type.
        /// </summary>
        public bool EditSuperbill(string superbillGuid)
        {
            try
            {
                Guid uidSuperbill = new Guid(superbillGuid);
                SuperbillFactory factory = new SuperbillFactory(this.ParentForm.ObjectContext);
                BO.Superbill superbill = factory.FindObject(uidSuperbill);

                using (cyviRix.Prm.Client.UI.PrmGeneralForms.Edit.FormSuperbill form = PrmDOForm.CreateForm("FormSuperbill", new PrmDataObject(superbill)) as cyviRix.Prm.Client.UI.PrmGeneralForms.Edit.FormSuperbill)
                {
                    if (form.ShowDialog(this.ParentForm) == DialogResult.OK)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
            return false;
        }

        /// <summary>
        /// Builds a new superbill for the person, attributed to the current user, and opens it in
        /// the same editor. It returns true only on OK. The superbill is created in the parent
        /// form's context, so any later save of that context can include it.
        /// </summary>
        public bool AddSuperbill(string patientPersonGuid)
        {
            try
            {
                Guid uidPerson = new Guid(patientPersonGuid);
                BO.Superbill superbill = BO.Superbill.NewPatientSuperbill(uidPerson, this.ParentForm.ObjectContext,
                    PrmApplication.RuntimeContext.CurrentUserGuid);

                using (cyviRix.Prm.Client.UI.PrmGeneralForms.Edit.FormSuperbill form = PrmDOForm.CreateForm("FormSuperbill", new PrmDataObject(superbill)) as cyviRix.Prm.Client.UI.PrmGeneralForms.Edit.FormSuperbill)
                {
                    return (form.ShowDialog(this.ParentForm) == DialogResult.OK);
                }
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
            return false;
        }

        /// <summary>
        /// Creates a contact record with a fresh id in a child context, so a cancelled dialog
        /// discards it with the child. On OK the contact's person is re-fetched and both contexts
        /// are saved, child first and then parent.
        /// </summary>
        public bool AddContact(string patientGuid)
        {
            if (isReadOnly)
            {
                MessageBox.Show(this.ParentForm, "You do not have permission to modify this patient", "Security Error");
                return false;
            }
            try
            {
                Guid uidPerson = new Guid(patientGuid);
                Guid uidContact = Guid.NewGuid();
                ObjectContext objectContext = ParentForm.ObjectContext;
                using (ObjectContext context = ObjectContextFactory.CreateChildContext(objectContext, "AddContact"))
                {
                    PersonContactFactory personContactFactory = new PersonContactFactory(context);
                    PersonContact personContact = personContactFactory.CreateObject(uidContact);
                    personContact.PersonUid = uidPerson;

                    using (FormContact form = new FormContact(new PrmDataObject(personContact)))
                    {
                        if (form.ShowDialog(this.ParentForm) == DialogResult.OK)
                        {
                            PersonFactory personFactory = new PersonFactory(context);
                            // Unmarking Person as loaded makes the following FindFirst query the
                            // store again instead of reusing rows already cached in the child
                            // context. The selected contact person is then read fresh before the
                            // save.
                            context.UnMarkAsLoaded(typeof(BO.Person));
                            Person contactPerson = personFactory.FindFirst("PersonUid = {0}", personContact.ContactPersonUid);
                            context.SaveChanges(true);
                            objectContext.SaveChanges(true);
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
            return false;
        }

        /// <summary>
        /// Edits an existing contact directly in the parent form's context. The form's own OK
        /// handling is relied on for saving. After OK, a contact that was not deleted has its
        /// person reloaded so the page shows current name details.
        /// </summary>
        public bool EditContact(string personContactGuid)
        {
            if (isReadOnly)
            {
                MessageBox.Show(this.ParentForm, "You do not have permission to modify this patient", "Security Error");
                return false;
            }

            try
            {
                ObjectContext objectContext = ParentForm.ObjectContext;
                Guid uidPersonContact = new Guid(personContactGuid);

                PersonContactFactory factory1 = new PersonContactFactory(objectContext);
                PersonContact personContact = factory1.FindObject(uidPersonContact);

                using (FormContact form = new FormContact(new PrmDataObject(personContact)))
                {
                    form.IsReadOnly = this.isReadOnly;

                    if (form.ShowDialog(this.ParentForm) == DialogResult.OK)
                    {
                        // The dialog can delete the contact itself. Reloading ContactPerson on a
                        // deleted contact is skipped.
                        if (!personContact.IsDeleted)
                        {
                            BO.Person contactPerson = personContact.ContactPerson;
                            contactPerson.Reload();
                        }
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
            return false;
        }

        /// <summary>
        /// Deletes a contact after the telehealth invite check allows it. It first disables the web
        /// relationship between the contact person and the patient, marking it Deleted, then
        /// removes the view row and the contact, and commits everything with one save. A contact id
        /// that matches nothing returns false.
        /// </summary>
        public bool DeleteContact(string personContactGuid)
        {
            if (isReadOnly)
            {
                MessageBox.Show(this.ParentForm, "You do not have permission to modify this patient", "Security Error");
                return false;
            }

            try
            {
                PersonContactFactory factory1 = new PersonContactFactory(this.ParentForm.ObjectContext);
                PersonContact personContact = factory1.FindObject(new Guid(personContactGuid));
                if (personContact != null)
                {
                    // When this check says not to proceed, the method returns true without
                    // deleting anything.
                    bool shouldProceed = InviteToCallAppointmentList.ProceedFromEvaluateForTelehealthInviteWithSave(
                        ParentForm.ObjectContext,
                        personContact.PersonUid,
                        personContact.ContactPersonUid);

                    if (!shouldProceed)
                    {
                        return true;
                    }

                    var webRelRepo = new RelPatientPersonWebRepository(ParentForm.ObjectContext);
                    // The web relationship is only looked at when the contact still has a
                    // ContactPerson. The relationship runs from the contact person to the patient.
                    if (personContact.ContactPerson != null)
                    {
                        var relPatContact = webRelRepo.DisableRelationship(personContact.ContactPerson.PersonUid,
                            personContact.PersonUid,
                            RelPatientPersonWeb.Inactives.Deleted);
                        if (relPatContact != null)
                        {
                            relPatContact.LastModifiedByUid = PrmApplication.RuntimeContext.CurrentUserGuid;
                            relPatContact.IgnoreAge = false;
                        }
                    }

                    // The view row with the same id is deleted too when it is present in the
                    // context.
                    ViewPersonContactFactory factory3 = new ViewPersonContactFactory(this.ParentForm.ObjectContext);
                    ViewPersonContact viewPersonContact = factory3.FindObject(new Guid(personContactGuid));
                    if (viewPersonContact != null)
                    {
                        viewPersonContact.Delete();
                    }

                    personContact.Delete();
                    // A single SaveChanges commits the relationship update, the view deletion and
                    // the contact deletion together.
                    this.ParentForm.ObjectContext.SaveChanges(true);
                    return true;
                }
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
            return false;
        }

        /// <summary>
        /// Same child-context pattern as AddContact. The new PersonEmployer gets a fresh id and the
        /// patient's person id. Only on OK are the Corporation and Employer rows for the chosen
        /// employer re-queried, and the child and parent contexts saved in that order.
        /// </summary>
        public bool AddEmployer(string patientGuid)
        {
            if (isReadOnly)
            {
                MessageBox.Show(this.ParentForm, "You do not have permission to modify this patient", "Security Error");
                return false;
            }
            try
            {
                Guid uidPerson = new Guid(patientGuid);
                Guid uidPersonEmployer = Guid.NewGuid();
                ObjectContext objectContext = this.ParentForm.ObjectContext;
                using (ObjectContext context = cyviRix.Framework.NeoWrapper.ObjectContextFactory.CreateChildContext(objectContext, "AddEmployer"))
                {
                    PersonEmployerFactory factory = new PersonEmployerFactory(context);

                    PersonEmployer personEmployer = factory.CreateObject(uidPersonEmployer);
                    personEmployer.PersonUid = uidPerson;

                    using (FormPersonEmployer form = new FormPersonEmployer(new PrmDataObject(personEmployer)))
                    {
                        if (form.ShowDialog(this.ParentForm) == DialogResult.OK)
                        {
                            CorporationFactory employerFactory = new CorporationFactory(context);
                            EmployerFactory employerTypeFactory = new EmployerFactory(context);

                            // Both types are unmarked so the two FindFirst calls below query the
                            // store for the chosen EmployerUid rather than returning cached rows.
                            context.UnMarkAsLoaded(typeof(BO.Corporation));
                            context.UnMarkAsLoaded(typeof(BO.Employer));

                            Corporation employer = employerFactory.FindFirst("CorporationUid = {0}", personEmployer.EmployerUid);
                            BO.Employer employerType = employerTypeFactory.FindFirst("CorporationUid = {0}", personEmployer.EmployerUid);
                            context.SaveChanges(true);
                            objectContext.SaveChanges(true);

                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
            return false;
        }

        /// <summary>
        /// Deletes the employer link by id and saves the parent context. It returns false when no
        /// such link exists.
        /// </summary>
        public bool DeleteEmployer(string PersonEmployerGuid)
        {
            if (isReadOnly)
            {
                MessageBox.Show(this.ParentForm, "You do not have permission to modify this patient", "Security Error");
                return false;
            }
            try
            {
                PersonEmployerFactory factory = new PersonEmployerFactory(this.ParentForm.ObjectContext);
                PersonEmployer personEmployer = factory.FindObject(new Guid(PersonEmployerGuid));
                if (personEmployer != null)
                {
                    personEmployer.Delete();
                    this.ParentForm.ObjectContext.SaveChanges(true);
                    return true;
                }
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
            return false;
        }

        /// <summary>
        /// Edits an employer link in the parent context. After OK, if the link was not deleted in
        /// the dialog, the Corporation and Employer rows for its EmployerUid are re-fetched fresh,
        /// as AddEmployer does. The parent context is not saved here.
        /// </summary>
        public bool EditEmployer(string personEmployerGuid)
        {
            if (isReadOnly)
            {
                MessageBox.Show(this.ParentForm, "You do not have permission to modify this patient", "Security Error");
                return false;
            }
            try
            {
                ObjectContext objectContext = this.ParentForm.ObjectContext;
                Guid uidPersonEmployer = new Guid(personEmployerGuid);

                PersonEmployerFactory factory = new PersonEmployerFactory(objectContext);
                PersonEmployer personEmployer = factory.FindObject(uidPersonEmployer);

                using (FormPersonEmployer form = new FormPersonEmployer(new PrmDataObject(personEmployer)))
                {
                    form.IsReadOnly = this.isReadOnly;
                    if (form.ShowDialog(this.ParentForm) == DialogResult.OK)
                    {
                        if (!personEmployer.IsDeleted)
                        {
                            CorporationFactory employerFactory = new CorporationFactory(objectContext);
                            EmployerFactory employerTypeFactory = new EmployerFactory(objectContext);

                            objectContext.UnMarkAsLoaded(typeof(BO.Corporation));
                            objectContext.UnMarkAsLoaded(typeof(BO.Employer));

                            Corporation employer = employerFactory.FindFirst("CorporationUid = {0}", personEmployer.EmployerUid);
                            BO.Employer employerType = employerTypeFactory.FindFirst("CorporationUid = {0}", personEmployer.EmployerUid);
                        }
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
            return false;
        }

        /// <summary>
        /// Lets the user pick one or more pharmacies from the ViewPharmacy find table and links
        /// each to the patient. Choosing nothing returns true without saving. Pharmacies already
        /// linked are reported one by one and skipped, and a single save follows the loop.
        /// </summary>
        public bool AddPharmacy(string PatientGuid)
        {
            if (isReadOnly)
            {
                MessageBox.Show(this.ParentForm, "You do not have permission to modify this patient", "Security Error");
                return false;
            }
            try
            {
                PatientFactory factory1 = new PatientFactory(this.ParentForm.ObjectContext);
                BO.Patient patient = factory1.FindObject(new Guid(PatientGuid));

                using (FindTextControl control = new FindTextControl())
                {
                    // MultiSelect allows several pharmacies per dialog. Each SelectedItem's
                    // GuidKey is a ListPharmacy id.
                    control.FindTableName = "ViewPharmacy";
                    control.MultiSelect = true;
                    control.InitDOControl(new PrmDataObject(patient));
                    control.ShowDialog("");
                    if (control.SelectedItems.Count == 0)
                    {
                        return true;
                    }

                    ListPharmacyFactory factory2 = new ListPharmacyFactory(this.ParentForm.ObjectContext);
                    foreach (SelectedItem selectedItem in control.SelectedItems)
                    {
                        // Example: selecting A and B when A is already linked makes AddPharmacy
                        // return null for A, which shows the duplicate message; B is added; the
                        // save then commits only B's link.
                        ListPharmacy pharmacy = factory2.FindObject(selectedItem.GuidKey);

                        // add to Patient collection.
                        if(patient.AddPharmacy(pharmacy) == null)
                        {   // failed apparently pharmacy already exsist.
                            MessageBox.Show(pharmacy.Name + " pharmacy is already associated with the patient.  It will not be added again.", "Duplicate Pharmacy", MessageBoxButtons.OK);
                        }
                    }
                    this.ParentForm.ObjectContext.SaveChanges(true);
                    return true;
                }
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
            return false;
        }

        /// <summary>
        /// Edits the linked pharmacy's own list entry, not the patient link. Read-only mode comes
        /// from the ViewPharmacy Modify permission rather than this tab's isReadOnly. On OK the
        /// parent context is saved; on cancel all pending changes in that context are rejected.
        /// </summary>
        public bool EditPharmacy(string PatientPharmacyGuid)
        {
            try
            {
                PatientPharmacyFactory factory = new PatientPharmacyFactory(this.ParentForm.ObjectContext);
                PatientPharmacy patientPharmacy = factory.FindObject(new Guid(PatientPharmacyGuid));
                if (patientPharmacy != null)
                {
                    IPrmDataObject myDO = new PrmDataObject(patientPharmacy.Pharmacy);
                    PrmDOUserControl control = new cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.ControlPharmacy();

                    using (FormEdit form = new FormEdit("Pharmacy", myDO, control))
                    {
                        // Handle Pharmacy security...
                        form.IsReadOnly = !PrmApplication.ApplicationContext.SecurityAccessControl.GetFindTablePermission("ViewPharmacy").Modify;

                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            this.ParentForm.ObjectContext.SaveChanges(true);
                            return true;
                        }
                        else
                        {
                            // RejectChanges acts on the whole parent context, so unsaved changes
                            // made elsewhere on the form through that context are discarded as
                            // well.
                            this.ParentForm.ObjectContext.RejectChanges();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
            return false;
        }

        /// <summary>
        /// Removes the patient's link to a pharmacy, not the pharmacy itself, and saves at once. It
        /// returns false when the link id matches nothing.
        /// </summary>
        public bool DeletePatientPharmacy(string PatientPharmacyGuid)
        {
            if (isReadOnly)
            {
                MessageBox.Show(this.ParentForm, "You do not have permission to modify this patient", "Security Error");
                return false;
            }
            try
            {
                PatientPharmacyFactory factory = new PatientPharmacyFactory(this.ParentForm.ObjectContext);
                PatientPharmacy patientPharmacy = factory.FindObject(new Guid(PatientPharmacyGuid));
                if (patientPharmacy != null)
                {
                    patientPharmacy.Delete();
                    this.ParentForm.ObjectContext.SaveChanges(true);
                    return true;
                }
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
            return false;
        }

        /// <summary>
        /// Moves a pharmacy one place up by swapping DisplayOrder with the entry directly above it
        /// for the same patient. Example: item1 at 3 and item2 at 2 become 2 and 3. When item1 is
        /// already first and no entry has order-1, nothing changes, but the context is still saved
        /// and the result is true.
        /// </summary>
        public bool SortUpPatientPharmacy(string PatientPharmacyGuid)
        {
            if (isReadOnly)
            {
                MessageBox.Show(this.ParentForm, "You do not have permission to modify this patient", "Security Error");
                return false;
            }
            try
            {
                PatientPharmacyFactory factory = new PatientPharmacyFactory(this.ParentForm.ObjectContext);
                PatientPharmacy item1 = factory.FindObject(new Guid(PatientPharmacyGuid));
                if (item1 != null)
                {
                    // The neighbour is found by exact DisplayOrder. A gap in the numbering, such
                    // as 1, 3, 4, leaves no match and no move.
                    PatientPharmacy item2 = factory.FindFirst("PatientUid = {0} and DisplayOrder = {1}", item1.PatientUid, item1.DisplayOrder - 1);
                    if (item2 != null)
                    {
                        item2.DisplayOrder += 1;
                        item1.DisplayOrder += -1;
                    }
                    this.ParentForm.ObjectContext.SaveChanges(true);
                    return true;
                }
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
            return false;
        }

        /// <summary>
        /// Mirror of SortUpPatientPharmacy: swaps with the entry at DisplayOrder+1. Example: item1
        /// at 2 and item2 at 3 become 3 and 2. The last entry stays put and still returns true.
        /// </summary>
        public bool SortDownPatientPharmacy(string PatientPharmacyGuid)
        {
            if (isReadOnly)
            {
                MessageBox.Show(this.ParentForm, "You do not have permission to modify this patient", "Security Error");
                return false;
            }
            try
            {
                PatientPharmacyFactory factory = new PatientPharmacyFactory(this.ParentForm.ObjectContext);
                PatientPharmacy item1 = factory.FindObject(new Guid(PatientPharmacyGuid));
                if (item1 != null)
                {
                    PatientPharmacy item2 = factory.FindFirst("PatientUid = {0} and DisplayOrder = {1}", item1.PatientUid, item1.DisplayOrder + 1);
                    if (item2 != null)
                    {
                        item2.DisplayOrder += -1;
                        item1.DisplayOrder += 1;
                    }
                    this.ParentForm.ObjectContext.SaveChanges(true);
                    return true;
                }
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
            return false;
        }

        /// <summary>
        /// Adds a program enrolment for the person through a child context with a fresh id. On OK
        /// it saves child then parent and calls UpdateCompleted on the new row; on cancel the child
        /// and its new row are discarded.
        /// </summary>
        public bool AddProgram(string patientGuid)
        {
            if (isReadOnly)
            {
                MessageBox.Show(this.ParentForm, "You do not have permission to modify this patient", "Security Error");
                return false;
            }
            try
            {
                Guid uidPerson = new Guid(patientGuid);
                Guid uidProgram = Guid.NewGuid();

                ControlPatientProgram control = new ControlPatientProgram();

                ObjectContext objectContext = this.ParentForm.ObjectContext;
                using (ObjectContext context = cyviRix.Framework.NeoWrapper.ObjectContextFactory.CreateChildContext(objectContext, "AddProgram"))
                {
                    RelPatientProgramFactory factory = new RelPatientProgramFactory(context);

                    RelPatientProgram relPatientProgram = factory.CreateObject(uidProgram);
                    relPatientProgram.PatientUid = uidPerson;

                    using (FormEdit form = new FormEdit("Patient Program", new PrmDataObject(relPatientProgram), control))
                    {
                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            context.SaveChanges(true);
                            objectContext.SaveChanges(true);
                            // Called only after both saves have succeeded.
                            relPatientProgram.UpdateCompleted();
                            return true;
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
            return false;
        }

        /// <summary>
        /// Deletes the enrolment, saves the parent context, then calls UpdateCompleted on the
        /// deleted row. It returns false when the id matches nothing.
        /// </summary>
        public bool DeleteProgram(string relPatientProgramGuid)
        {
            if (isReadOnly)
            {
                MessageBox.Show(this.ParentForm, "You do not have permission to modify this patient", "Security Error");
                return false;
            }
            try
            {
                RelPatientProgramFactory factory = new RelPatientProgramFactory(this.ParentForm.ObjectContext);
                RelPatientProgram relPatientProgram = factory.FindObject(new Guid(relPatientProgramGuid));
                if (relPatientProgram != null)
                {
                    relPatientProgram.Delete();
                    this.ParentForm.ObjectContext.SaveChanges(true);
                    relPatientProgram.UpdateCompleted();
                    return true;
                }
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
            return false;
        }

        /// <summary>
        /// Edits an enrolment found in the parent context. A child context is created around the
        /// dialog, and on OK both it and the parent are saved before UpdateCompleted runs.
        /// </summary>
        public bool EditProgram(string relPatientProgramGuid)
        {
            if (isReadOnly)
            {
                MessageBox.Show(this.ParentForm, "You do not have permission to modify this patient", "Security Error");
                return false;
            }
            try
            {
                ControlPatientProgram control = new ControlPatientProgram();

                ObjectContext objectContext = this.ParentForm.ObjectContext;
                RelPatientProgramFactory factory = new RelPatientProgramFactory(this.ParentForm.ObjectContext);
                RelPatientProgram relPatientProgram = factory.FindObject(new Guid(relPatientProgramGuid));
                using (ObjectContext context = cyviRix.Framework.NeoWrapper.ObjectContextFactory.CreateChildContext(objectContext, "AddProgram"))
                {
                    using (FormEdit form = new FormEdit("Patient Program", new PrmDataObject(relPatientProgram), control))
                    {
                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            context.SaveChanges(true);
                            objectContext.SaveChanges(true);
                            relPatientProgram.UpdateCompleted();
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
            return false;
        }


        /// <summary>
        /// Returns the notes table HTML built by GeneratePatientNote, or an empty string after
        /// reporting any error. A malformed id yields the empty string.
        /// </summary>
        public string GetNoteList(string patientUidString)
        {
            try
            {
                Guid peGuid = new Guid(patientUidString);
                StringBuilder html = new StringBuilder();
                GeneratePatientNote(peGuid, html);
                return html.ToString();
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
                return String.Empty;
            }
        }

        /// <summary>
        /// Starts a new note for the patient. Guid.Empty as the note id tells EditNote to create
        /// one instead of loading one.
        /// </summary>
        public bool AddNote(string patientUidString)
        {
            if (isReadOnly)
            {
                MessageBox.Show(this.ParentForm, "You do not have permission to modify this patient", "Security Error");
                return false;
            }
            try
            {
                Guid peGuid = new Guid(patientUidString);
                return EditNote(peGuid, Guid.Empty);
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
                return false;
            }
        }

        /// <summary>
        /// Edits an existing note. Guid.Empty as the patient id makes EditNote take the patient
        /// from the note itself. It has no isReadOnly check; GeneratePatientNote only renders edit
        /// links when the user has Modify rights.
        /// </summary>
        public bool EditNote(string patientNoteUidString)
        {
            try
            {
                Guid noteGuid = new Guid(patientNoteUidString);
                return EditNote(Guid.Empty, noteGuid);
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
            return false;
        }

        /// <summary>
        /// Deletes a note by id from the form's context and saves. It returns false when the note
        /// is not found.
        /// </summary>
        public bool DeleteNote(string patientNoteUidString)
        {
            if (isReadOnly)
            {
                MessageBox.Show(this.ParentForm, "You do not have permission to modify this patient", "Security Error");
                return false;
            }
            try
            {
                ObjectContext objectContext = ParentForm.ObjectContext;
                Guid noteGuid = new Guid(patientNoteUidString);
                PatientNote patientNote = objectContext.GetObjectFromTable<PatientNote>(noteGuid);
                if (patientNote != null)
                {
                    patientNote.Delete();
                    objectContext.SaveChanges(true);

                    return true;
                }
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
            return false;
        }

        /// <summary>
        /// Attaches a practice form to the person with the child-context pattern used by
        /// AddProgram: fresh id, save child then parent on OK, then UpdateCompleted.
        /// </summary>
        public bool AddPracticeForm(string patientGuid)
        {
            if (isReadOnly)
            {
                MessageBox.Show(this.ParentForm, "You do not have permission to modify this patient", "Security Error");
                return false;
            }
            try
            {
                Guid uidPerson = new Guid(patientGuid);
                Guid uidRelPracticeFormPatient = Guid.NewGuid();

                ControlPracticeFormPatient control = new ControlPracticeFormPatient();

                ObjectContext objectContext = this.ParentForm.ObjectContext;
                using (ObjectContext context = cyviRix.Framework.NeoWrapper.ObjectContextFactory.CreateChildContext(objectContext, "AddPracticeForm"))
                {
                    RelPracticeFormPatientFactory factory = new RelPracticeFormPatientFactory(context);

                    RelPracticeFormPatient relPracticeFormPatient = factory.CreateObject(uidRelPracticeFormPatient);
                    relPracticeFormPatient.PersonUid = uidPerson;

                    using (FormEdit form = new FormEdit("Practice Form", new PrmDataObject(relPracticeFormPatient), control))
                    {
                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            context.SaveChanges(true);
                            objectContext.SaveChanges(true);
                            relPracticeFormPatient.UpdateCompleted();
                            return true;
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
            return false;
        }

        /// <summary>
        /// Deletes the practice-form link, saves, then calls UpdateCompleted. It returns false when
        /// the id matches nothing.
        /// </summary>
        public bool DeletePracticeForm(string relPracticeFormPatientGuid)
        {
            if (isReadOnly)
            {
                MessageBox.Show(this.ParentForm, "You do not have permission to modify this patient", "Security Error");
                return false;
            }
            try
            {
                RelPracticeFormPatientFactory factory = new RelPracticeFormPatientFactory(this.ParentForm.ObjectContext);
                RelPracticeFormPatient relPracticeFormPatient = factory.FindObject(new Guid(relPracticeFormPatientGuid));
                if (relPracticeFormPatient != null)
                {
                    relPracticeFormPatient.Delete();
                    this.ParentForm.ObjectContext.SaveChanges(true);
                    relPracticeFormPatient.UpdateCompleted();
                    return true;
                }
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
            return false;
        }

        /// <summary>
        /// Opens the first attachment in the link's uploaded attachment group, read-only and
        /// watched for changes, owned by the browser control. It always returns false, whether or
        /// not anything was opened; when the group has no attachments nothing is shown.
        /// </summary>
        public bool ViewUploadedPracticeForm(string relPracticeFormPatientGuid)
        {
            RelPracticeFormPatientFactory relFactory = null;
            RelPracticeFormPatient relDoc = null;
            try
            {
                using (ShellAttachment control = new ShellAttachment())
                {
                    relFactory = new RelPracticeFormPatientFactory(this.ParentForm.ObjectContext);
                    relDoc = relFactory.FindObject(new Guid(relPracticeFormPatientGuid));
                    using (ObjectContext context = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
                    {
                        AttachmentFactory aFactory = new AttachmentFactory(context);
                        // The attachment lookup runs in its own default context, disposed as soon
                        // as OpenAttachment returns.
                        IEntityObjectList<Attachment> attachments = aFactory.Find("AttachmentGroupUid={0}", relDoc.UploadedAttachmentGroupUid);
                        if (attachments != null && attachments.Count > 0)
                        {
                            control.Attachment = attachments[0];
                            control.ReadOnly = true;
                            control.WatchForChanges = true;
                            control.Owner = ParentControl;
                            control.OpenAttachment();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
            finally
            {
                relFactory = null;
                relDoc = null;
            }
            return false;
        }

        /// <summary>
        /// Edits a practice-form link found in the parent context. On OK the child and parent
        /// contexts are saved and UpdateCompleted runs.
        /// </summary>
        public bool EditPracticeForm(string relPracticeFormPatientGuid)
        {
            if (isReadOnly)
            {
                MessageBox.Show(this.ParentForm, "You do not have permission to modify this patient", "Security Error");
                return false;
            }
            try
            {
                ControlPracticeFormPatient control = new ControlPracticeFormPatient();

                ObjectContext objectContext = this.ParentForm.ObjectContext;
                RelPracticeFormPatientFactory factory = new RelPracticeFormPatientFactory(this.ParentForm.ObjectContext);
                RelPracticeFormPatient relPracticeFormPatient = factory.FindObject(new Guid(relPracticeFormPatientGuid));
                using (ObjectContext context = cyviRix.Framework.NeoWrapper.ObjectContextFactory.CreateChildContext(objectContext, "EditPracticeForm"))
                {
                    using (FormEdit form = new FormEdit("Practice Form", new PrmDataObject(relPracticeFormPatient), control))
                    {
                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            context.SaveChanges(true);
                            objectContext.SaveChanges(true);
                            relPracticeFormPatient.UpdateCompleted();
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
            return false;
        }

        /// <summary>
        /// Lets callers see that Dispose has begun. It turns true as Dispose starts and never goes
        /// back to false.
        /// </summary>
        public bool IsShuttingDown
        {
            get
            {
                return this._isShuttingDown;
            }
        }

        #region Demographics, Account, etc...

        /// <summary>
        /// Exports the person through the PatientDemographics template and adds an SmsEnabled flag
        /// to each phone. On any failure it returns an Error element whose text is the exception
        /// message, so the page always receives a string.
        /// </summary>
        public string PatientDemographicXML
        {
            get
            {
                try
                {
                    InterfaceExport xmlExport = new InterfaceExport();
                    XmlDocument xmlDoc = xmlExport.Export("PatientDemographics", this._patient.Person);

                    MarkPhonesSmsEnabled(xmlDoc, this._patient.Person);

                    return xmlDoc.OuterXml;
                }
                catch (Exception ex)
                {
                    PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
                    return $"<Error method=\"GetDemographicXML\">{ex.Message}</Error>";
                }
            }
        }

        /// <summary>
        /// Adds an SmsEnabled child element, with text "True" or "False", to every Phone element in
        /// the document. A phone is marked "True" when its PhoneNumber text exactly matches one of
        /// the person's SMS-enabled numbers. Every Phone element must have a PhoneNumber child; a
        /// missing one makes the indexer return null and the InnerText access throw.
        /// </summary>
        public static void MarkPhonesSmsEnabled(XmlDocument xmlDoc, BO.Person person)
        {
            var smsEnabledPhoneNumbers = cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.PhoneSmsEnabledExtensions.GetSmsEnabledPhoneNumbers(person);

            var phoneNodes = xmlDoc.GetElementsByTagName("Phone");
            foreach (XmlElement phone in phoneNodes)
            {
                // The comparison is on the raw text, so a number formatted differently from the
                // stored SMS-enabled value gets "False".
                string phoneNumber = phone["PhoneNumber"].InnerText;
                XmlElement smsEnabledElement = xmlDoc.CreateElement("SmsEnabled");
                smsEnabledElement.InnerText = smsEnabledPhoneNumbers.Contains(phoneNumber) ? "True" : "False";
                phone.AppendChild(smsEnabledElement);
            }
        }

        /// <summary>
        /// Same export-or-error pattern as PatientDemographicXML, using the PatientAccount template
        /// on the person.
        /// </summary>
        public string PatientAccountXML
        {
            get
            {
                try
                {
                    InterfaceExport xmlExport = new InterfaceExport();
                    XmlDocument xmlDoc = xmlExport.Export("PatientAccount", this._patient.Person);
                    return xmlDoc.OuterXml;
                }
                catch (Exception ex)
                {
                    PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
                    return $"<Error method=\"GetAccountXML\">{ex.Message}</Error>";
                }
            }
        }

        /// <summary>
        /// Same pattern, using the PatientContact template on the person.
        /// </summary>
        public string PatientContactXML
        {
            get
            {
                try
                {
                    InterfaceExport xmlExport = new InterfaceExport();
                    XmlDocument xmlDoc = xmlExport.Export("PatientContact", this._patient.Person);
                    return xmlDoc.OuterXml;
                }
                catch (Exception ex)
                {
                    PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
                    return $"<Error method=\"GetPatientContact\">{ex.Message}</Error>";
                }
            }
        }

        /// <summary>
        /// Same pattern, using the PatientEmployer template on the person.
        /// </summary>
        public string PatientEmploymentXML
        {
            get
            {
                try
                {
                    InterfaceExport xmlExport = new InterfaceExport();
                    XmlDocument xmlDoc = xmlExport.Export("PatientEmployer", this._patient.Person);
                    return xmlDoc.OuterXml;
                }
                catch (Exception ex)
                {
                    PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
                    return $"<Error method=\"GetEmploymentXML\">{ex.Message}</Error>";
                }
            }
        }

        /// <summary>
        /// This export and PatientNotesXML are the only XML exports that pass the Patient rather
        /// than its Person.
        /// </summary>
        public string PatientPharmacyXML
        {
            get
            {
                try
                {
                    InterfaceExport xmlExport = new InterfaceExport();
                    XmlDocument xmlDoc = xmlExport.Export("PatientPharmacy", this._patient);
                    return xmlDoc.OuterXml;
                }
                catch (Exception ex)
                {
                    PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
                    return $"<Error method=\"PatientPharmacyXML\">{ex.Message}</Error>";
                }
            }
        }

        /// <summary>
        /// Exports notes from the Patient object. The page can also get note HTML through
        /// GetNoteList.
        /// </summary>
        public string PatientNotesXML
        {
            get
            {
                try
                {
                    InterfaceExport xmlExport = new InterfaceExport();
                    XmlDocument xmlDoc = xmlExport.Export("PatientNote", this._patient);
                    return xmlDoc.OuterXml;
                }
                catch (Exception ex)
                {
                    PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
                    return $"<Error method=\"PatientNoteXML\">{ex.Message}</Error>";
                }
            }
        }

        /// <summary>
        /// Same export-or-error pattern, using the PatientSurvey template on the person.
        /// </summary>
        public string PatientSurveyXML
        {
            get
            {
                try
                {
                    InterfaceExport xmlExport = new InterfaceExport();
                    XmlDocument xmlDoc = xmlExport.Export("PatientSurvey", this._patient.Person);
                    return xmlDoc.OuterXml;
                }
                catch (Exception ex)
                {
                    PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
                    return $"<Error method=\"GetSurveyXML\">{ex.Message}</Error>";
                }
            }
        }

        /// <summary>
        /// Same export-or-error pattern, using the PatientPrograms template on the person.
        /// </summary>
        public string PatientProgramsXML
        {
            get
            {
                try
                {
                    InterfaceExport xmlExport = new InterfaceExport();
                    XmlDocument xmlDoc = xmlExport.Export("PatientPrograms", this._patient.Person);
                    return xmlDoc.OuterXml;
                }
                catch (Exception ex)
                {
                    PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
                    return $"<Error method=\"GetPatientProgramsXML\">{ex.Message}</Error>";
                }
            }
        }

        /// <summary>
        /// Same export-or-error pattern, using the PatientPracticeForms template on the person.
        /// </summary>
        public string PatientPracticeFormXML
        {
            get
            {
                try
                {
                    InterfaceExport xmlExport = new InterfaceExport();
                    XmlDocument xmlDoc = xmlExport.Export("PatientPracticeForms", this._patient.Person);
                    return xmlDoc.OuterXml;
                }
                catch (Exception ex)
                {
                    PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
                    return $"<Error method=\"GetPatientPracticeFormXML\">{ex.Message}</Error>";
                }
            }
        }

        /// <summary>
        /// Assigns a one-time survey to the patient. It checks portal validity, then isReadOnly,
        /// then creates the survey row in a child context. On OK it saves child then parent and
        /// reloads the patient so its relationships include the new survey.
        /// </summary>
        public async Task<bool> AddSurvey(string patientGuid)
        {
            if (!PrmApplication.ApplicationContext.ValidatePortal(this.ParentForm)) return false;

            if (isReadOnly)
            {
                MessageBox.Show(this.ParentForm, "You do not have permission to modify this patient", "Security Error");
                return false;
            }
            try
            {
                Guid uidPerson = new Guid(patientGuid);
                Guid uidSurvey = Guid.NewGuid();

                ObjectContext objectContext = this.ParentForm.ObjectContext;
                using (ObjectContext context = ObjectContextFactory.CreateChildContext(objectContext, "AddSurvey"))
                {
                    // ListSurvey is unloaded from the child context for the duration of the
                    // dialog, which makes survey choices come from fresh queries.
                    using (new ObjectContextUnloadType(context, typeof(ListSurvey)))
                    {
                        RelSurveyPatientFactory factory = new RelSurveyPatientFactory(context);
                        RelSurveyPatient relSurveyPatient = factory.CreateObject(uidSurvey);
                        relSurveyPatient.PatientUid = uidPerson;
                        relSurveyPatient.OneTime = true;
                        using (FormSurvey form = new FormSurvey(new PrmDataObject(relSurveyPatient)))
                        {
                            if (form.ShowDialog(this.ParentForm) == DialogResult.OK)
                            {
                                context.SaveChanges(true);
                                objectContext.SaveChanges(true);

                                // reload the patient so it has the new relationship..
                                this._patient = await this.LoadPatient(this._patient.PersonUid, this._patient.Context);
                                return true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
            return false;
        }

        /// <summary>
        /// Edits an existing survey assignment in the parent context after the portal and
        /// permission checks. It returns true only on OK; saving is left to the form.
        /// </summary>
        public bool EditSurvey(string surveyPatientGuid)
        {
            if (!PrmApplication.ApplicationContext.ValidatePortal(this.ParentForm)) return false;

            if (isReadOnly)
            {
                MessageBox.Show(this.ParentForm, "You do not have permission to modify this patient", "Security Error");
                return false;
            }

            try
            {
                ObjectContext objectContext = this.ParentForm.ObjectContext;
                Guid uidRelSurveyPatient = new Guid(surveyPatientGuid);

                RelSurveyPatientFactory factory1 = new RelSurveyPatientFactory(objectContext);
                RelSurveyPatient relSurveyPatient = factory1.FindObject(uidRelSurveyPatient);

                using (FormSurvey form = new FormSurvey(new PrmDataObject(relSurveyPatient)))
                {
                    form.IsReadOnly = this.isReadOnly;

                    if (form.ShowDialog(this.ParentForm) == DialogResult.OK)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
            return false;
        }

        /// <summary>
        /// Opens a survey assignment in the view form. There is no portal or permission check;
        /// isReadOnly is passed to the form as its read-only flag.
        /// </summary>
        public bool ViewSurvey(string surveyPatientGuid)
        {
            try
            {
                ObjectContext objectContext = this.ParentForm.ObjectContext;
                Guid uidRelSurveyPatient = new Guid(surveyPatientGuid);

                RelSurveyPatientFactory factory1 = new RelSurveyPatientFactory(objectContext);
                RelSurveyPatient relSurveyPatient = factory1.FindObject(uidRelSurveyPatient);

                using (FormSurveyView form = new FormSurveyView(new PrmDataObject(relSurveyPatient)))
                {
                    form.IsReadOnly = this.isReadOnly;

                    if (form.ShowDialog(this.ParentForm) == DialogResult.OK)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
            return false;
        }

        /// <summary>
        /// Deletes a survey assignment after the portal and permission checks and a Yes/No
        /// confirmation that names the survey. Answering No returns false without changes.
        /// </summary>
        public bool DeleteSurvey(string surveyPatientGuid)
        {
            if (!PrmApplication.ApplicationContext.ValidatePortal(this.ParentForm)) return false;

            if (isReadOnly)
            {
                MessageBox.Show(this.ParentForm, "You do not have permission to modify this patient", "Security Error");
                return false;
            }
            try
            {
                RelSurveyPatientFactory factory = new RelSurveyPatientFactory(this.ParentForm.ObjectContext);
                RelSurveyPatient relSurveyPatient = factory.FindObject(new Guid(surveyPatientGuid));
                if (relSurveyPatient != null)
                {
                    var dr = MessageBox.Show($"Are you sure you want to delete {relSurveyPatient.Survey?.Name}?", "Delete Questionnaire", MessageBoxButtons.YesNo);
                    if (dr == DialogResult.No) return false;

                    relSurveyPatient.Delete();
                    this.ParentForm.ObjectContext.SaveChanges(true);
                    return true;
                }
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
            return false;
        }

        /// <summary>
        /// Gives the patient web-portal access. A PersonWeb keyed by the person's own id is created
        /// with access enabled and RequireNew set, and the person's relationship with itself is
        /// activated. Both changes live in a child context that is saved, and then its parent
        /// saved, only on OK.
        /// </summary>
        public bool AddPatientWeb(string patientGuid)
        {
            if (!PrmApplication.ApplicationContext.ValidatePortal(this.ParentForm)) return false;

            if (isReadOnly)
            {
                MessageBox.Show(this.ParentForm, "You do not have permission to modify this patient", "Security Error");
                return false;
            }
            try
            {
                Guid uidPerson = new Guid(patientGuid);

                ObjectContext objectContext = this.ParentForm.ObjectContext;
                using (ObjectContext childObjContext = ObjectContextFactory.CreateChildContext(objectContext, "AddPatientWeb"))
                {
                    PersonWebFactory personWebFactory = new PersonWebFactory(childObjContext);
                    var personWeb = personWebFactory.CreateObject(uidPerson);
                    personWeb.PatientWebAccess = true;
                    personWeb.RequireNew = true;

                    var relPatPersonWebRepository = new RelPatientPersonWebRepository(childObjContext);
                    // Patient and related person are the same id here: the patient's own portal
                    // account.
                    relPatPersonWebRepository.CreateActivateRelationship(uidPerson, uidPerson);

                    using (FormPatientWeb form = new FormPatientWeb(new PrmDataObject(personWeb)))
                    {
                        if (form.ShowDialog(this.ParentForm) == DialogResult.OK)
                        {
                            childObjContext.SaveChanges(true);
                            objectContext.SaveChanges(true);
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
            return false;
        }

        /// <summary>
        /// Edits the patient's existing PersonWeb, which is keyed by the patient id, with the
        /// data-access button shown. It returns true only on OK.
        /// </summary>
        public bool EditPatientWeb(string patientGuid)
        {
            if (!PrmApplication.ApplicationContext.ValidatePortal(this.ParentForm)) return false;

            if (isReadOnly)
            {
                MessageBox.Show(this.ParentForm, "You do not have permission to modify this patient", "Security Error");
                return false;
            }
            try
            {
                Guid uidPatient = new Guid(patientGuid);
                ObjectContext objectContext = this.ParentForm.ObjectContext;
                PersonWebFactory factory = new PersonWebFactory(objectContext);
                PersonWeb patientWeb = factory.FindObject(uidPatient);
                using (FormPatientWeb form = new FormPatientWeb(new PrmDataObject(patientWeb)))
                {
                    form.IsReadOnly = this.isReadOnly;
                    form.showAllowAccessToPatientDataButton = true;
                    if (form.ShowDialog(this.ParentForm) == DialogResult.OK)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
            return false;
        }

        /// <summary>
        /// Builds a desktop toolbar with start page, schedule, message centre and one-page-summary
        /// buttons and docks it at the top under the "Desktop" name. It does nothing when there is
        /// no FormDesktop, and layout is suspended while the strip is added.
        /// </summary>
        private void GenerateToolBar()
        {
            if (FormDesktop != null)
            {
                FormDesktop.SuspendLayout();
                PrmToolStrip tb = new PrmToolStrip();
                // The strip takes the parent form's current width and a fixed height of 24 pixels.
                tb.Size = new System.Drawing.Size(this.ParentForm.Size.Width, 24);
                var items = tb.Items;
                {
                    ToolStripItem[] range = new PrmToolStripButton[]
                    {
                        ApplicationToolStrip.StartPageButton(true),
                        ApplicationToolStrip.ScheduleButton(true),
                        ApplicationToolStrip.MessageCenterButton(true),
                        ApplicationToolStrip.OnePageSummaryButton(
                            true,
                            new EventHandler(this.buttonOnePageSummary_Click)
                            )
                    };
                    items.AddRange(range);

                    FormDesktop.ToolStripContainer.DockingManager.AddControlWithState(tb, State.DockTop, "Desktop");
                    FormDesktop.ResumeLayout();
                }
            }
        }

        /// <summary>
        /// Adds the patient tool strip with its navigation buttons hidden. It does nothing when the
        /// parent is not a PrmFormBrowser or when a PatientToolStrip already sits in the top panel;
        /// in both cases patientToolStrip is left unchanged. It needs _patient loaded.
        /// </summary>
        protected void CreateAddInToolbar()
        {
            if (!(parentForm is PrmFormBrowser)) return;

            PrmFormBrowser frm = (PrmFormBrowser)parentForm;
            foreach (Control c in frm.ToolStripContainer.TopToolStripPanel.Controls)
            {
                if (c is PatientToolStrip) return;
            }

            this.patientToolStrip = PatientToolStrip.AddPatientToolStrip(frm, this._patient.PersonUid, PatientToolStrip.HideButtonsEnum.NavigationButtons);
            this.patientToolStrip.Visible = UIStandard.ShowMenuStrip;
        }

        /// <summary>
        /// One page summary button clicked from the patient toolstrip.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonOnePageSummary_Click(object sender, EventArgs e)
        {
            // The one-page summary opens for the currently loaded patient's PersonUid.
            using (new PrmCursor(this.parentForm))
            {
                cyviRix.Prm.Client.UI.MainMenu.OnePageSummary(this.parentForm, this._patient.PersonUid);
            }
        }

        /// <summary>
        /// Prints the chart using the practice form whose Guid is stored in the clicked button's
        /// Tag, for the form's patient. Without a parent form or FormBrowser it only shows a
        /// message.
        /// </summary>
        private void buttonPrint_Click(object sender, EventArgs e)
        {
            if ((this.parentForm == null) || (this.FormBrowser == null))
            {
                MessageBox.Show(null, "Printing not supported in this mode.  Return to Demographics to Print", "Unable to Print", System.Windows.Forms.MessageBoxButtons.OK);
                return;
            }

            // sender must be a PrmToolStripButton whose Tag holds a boxed Guid; anything else
            // makes these casts throw.
            PrmToolStripButton myButton = (PrmToolStripButton)sender;
            FormCompleteChartPrint.PrintFromToolbar(this.parentForm, (Guid)myButton.Tag, FormBrowser.PatientUid, Guid.Empty);
        }

        #endregion

        #region ECHO to Client Side Functions

        /// <summary>
        /// Gives the page the patient id as a string, using the same fallback as the constructor:
        /// the form's value, or the PatientUid query-string value when the form holds Guid.Empty. A
        /// missing or malformed query-string value throws.
        /// </summary>
        public string PatientUid
        {
            get
            {
                Guid uidPatient = FormBrowser.PatientUid;
                if (uidPatient == Guid.Empty)
                {
                    uidPatient = new Guid(FormBrowser.QueryString("PatientUid"));
                }
                return uidPatient.ToString();
            }
        }

        /// <summary>
        /// Read from the current user's other settings, defaulting to false when the setting is
        /// absent.
        /// </summary>
        public bool PatientBarcode
        {
            get
            {
                return PrmApplication.ApplicationContext.CurrentUser.GetOtherSettings<bool>("PatientBarcode", false);
            }
        }

        /// <summary>
        /// Prints with no report name, which PrintWithAudit turns into "Patient".
        /// </summary>
        public void Print(string strHTML)
        {
            this.PrintWithAudit(strHTML, string.Empty);
        }

        /// <summary>
        /// Prints the given HTML and, only when printing succeeds, writes two audit records. The
        /// first goes through PrmLocalReportPrinter; the second is a record-disclosure audit
        /// describing the printed copy, saved in its own default context. An empty HTML string or a
        /// failed print records nothing.
        /// </summary>
        public void PrintWithAudit(string strHTML, string reportName)
        {
            if (this.print == null)
            {
                this.print = new PrintHtml();
            }

            // Both conditions must hold. The short-circuit means an empty string never reaches
            // PrintHtmlString.
            if (!Uty.IsStringEmpty(strHTML) && this.print.PrintHtmlString(strHTML, false))
            {
                Guid patientUid = this.PatientUid == string.Empty ? Guid.Empty : new Guid(this.PatientUid);
                // Example: PrintWithAudit(html, "") audits under "Patient", and
                // PrintWithAudit(html, "Contacts") audits under "Contacts".
                string report = reportName == string.Empty ? "Patient" : reportName;

                // Audit the printed report with PrmLocalReportPrinter
                PrmLocalReportPrinter.Audit(report, patientUid, string.Empty);

                Guid currentUserGuid = PrmApplication.ApplicationContext.CurrentUser.CurrentUserUid;
                string fullName = PrmApplication.ApplicationContext.CurrentUser.FullName;

                using (ObjectContext context = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
                {
                    // The description needs _patient, its Person and Address1 to be loaded; a null
                    // at any step throws out of this method, because it has no try/catch.
                    string description = string.Format("Patient: {0}  Address: {1}  DOB: {2}  MRN: {3}   Print Demographics",
                        this._patient.Person.FullName,
                        this._patient.Person.Address1.FullAddress,
                        this._patient.Person.Birthdate,
                        this._patient.MedicalRecordNumber);

                    // The patient is recorded as both recipient and person disclosed to, with a
                    // printed-copy recipient type, manual method and non-portal flag.
                    var disclosureData = new RecordDisclosureAuditCreationData(currentUserGuid, fullName)
                    {
                        PatientUid = patientUid,
                        DisclosureMethod = BO.RecordDisclosureAuditBase.DisclosureMethods.Manual,
                        DisclosureType = BO.RecordDisclosureAuditBase.DisclosureTypes.RecordsPrinted,
                        DisclosureRecipientUid = patientUid,
                        DisclosedToDescription = _patient.Person.FullName,
                        DisclosureDescription = description,
                        DisclosureReason = "Not available",
                        DisclosedTo = _patient.Person.FullName,
                        DisclosedBy = fullName,
                        RecipientType = BO.RecordDisclosureAuditBase.RecipientTypes.PrintedCopy,
                        IsPortal = BO.RecordDisclosureAuditBase.IsPortals.NotPortal,
                        DocumentName = "None"
                    };

                    IRecordDisclosureAuditCreator auditCreator = new RecordDisclosureAuditCreator();
                    auditCreator.CreateAudit(context, disclosureData);
                    context.SaveChanges(true);
                }
            }
        }

        /// <summary>
        /// Links a scanned barcode or QR text to this patient through a MapItem in the
        /// patient-barcode map source. It pre-fills any existing code, creates the MapItem when
        /// none exists, and clears the same code from other patients only after the user agrees.
        /// Errors are shown with ExceptionUI rather than RaiseUnhandledException.
        /// </summary>
        public void SetPatientBarcode()
        {
            try
            {
                using (ObjectContext context = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
                {
                    FetchSpecification<MapItem> mapItemFetch = new FetchSpecification<MapItem>();
                    mapItemFetch.Qualifier = Qualifier.Format("MapSourceUid={0} AND FindTableFromItemUid={1}",
                        SystemGuid.MapSource_PatientBarcode, parentForm.PatientUid);
                    // At most one existing mapping per patient is read. If several exist, only
                    // this first one is edited.
                    mapItemFetch.FetchLimit = 1;
                    BO.MapItem mapItem = context.GetObject<BO.MapItem>(mapItemFetch);
                    using (FormTextBox form = new FormTextBox())
                    {
                        form.InputLabel = "Please scan the barcode or QR for this patient";
                        form.InputText = mapItem == null ? null : mapItem.SubstitutionText;
                        form.InputRequired = true;
                        if (form.ShowDialog(this.parentForm) == DialogResult.OK)
                        {
                            // A new MapItem is created only after OK, so cancelling with no prior
                            // code leaves nothing behind.
                            if (mapItem == null)
                            {
                                mapItem = context.CreateObject<BO.MapItem>();
                                mapItem.MapSourceUid = SystemGuid.MapSource_PatientBarcode;
                                mapItem.FindTableFromItemUid = this.parentForm.PatientUid;
                            }
                            mapItem.SubstitutionText = form.InputText;

                            // The search excludes this MapItem's own id, so re-saving the same
                            // code for the same patient finds no duplicates.
                            FetchSpecification<MapItem> dupMapItemFetch = new FetchSpecification<MapItem>();
                            dupMapItemFetch.Qualifier = Qualifier.Format("MapSourceUid={0} AND SubstitutionText={1} AND MapItemUid!={2}",
                                SystemGuid.MapSource_PatientBarcode, form.InputText,
                                mapItem.MapItemUid);
                            IEntityObjectList<MapItem> dups = context.GetObjects<BO.MapItem>(dupMapItemFetch);
                            if (dups.Count > 0)
                            {
                                DialogResult result = MessageBox.Show(this.parentForm,
                                    "There is another patient already tied to this Code, do you want to link to this patient instead",
                                    "Warning",
                                    MessageBoxButtons.YesNo);
                                // Answering No returns before SaveChanges, so the edited or new
                                // MapItem is dropped with the context.
                                if (result == DialogResult.No) return;
                                // ToArray copies the list first, so deleting entries does not
                                // change the collection being looped over.
                                foreach (MapItem dup in dups.ToArray())
                                {
                                    dup.Delete();
                                }
                            }
                            context.SaveChanges(true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionUI.DisplayException(ex);
            }
        }

        /// <summary>
        /// Builds the print header HTML from the printheader.htm template, filling practice name,
        /// address, phone, today's date, "&lt;tab&gt; for &lt;patient name&gt;" and the MRN. It
        /// returns an empty string, after a message box, when there are no practice settings, no
        /// patient, or the template cannot be read.
        /// </summary>
        public string getPrintHeader(string strTabName)
        {
            using (ObjectContext context = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
                PracticeSettingsFactory factory = new PracticeSettingsFactory(context);
                IEntityObjectList<PracticeSettings> settings = factory.FindAllObjects();
                if (settings.Count == 0)
                {
                    MessageBox.Show(this.ParentForm, "No practice settings have been setup.  Please do so before printing.", 
                        "No Practice Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return "";
                }
                // Only the first PracticeSettings row is used, whatever its order.
                PracticeSettings p = settings[0];

                if (this._patient == null)
                {
                    MessageBox.Show(this.ParentForm, "Internal Error - No patient object.", "No Patient Object", 
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return "";
                }

                string strHeader = "";
                try
                {
                    strHeader = WebFileReader.GetFileAsString("..\\Includes\\printheader.htm");
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this.ParentForm, "Internal Error - Could not read header format. \n\n" + ex.Message, 
                        "No Header Format", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return "";
                }

                // Practice data
                string strAdrByLine = "";
                // Example: with Address1, Address2, City, State and Zip all set, the line becomes
                // Address1<br>Address2<br>City, State  Zip (two spaces before the zip). An empty
                // Address2 drops its <br>, and a null MainAddress leaves the placeholder replaced
                // by an empty string.
                if (p.MainAddress != null)
                {
                    strAdrByLine = p.MainAddress.Address1;
                    if (p.MainAddress.Address2 != "")
                    {
                        strAdrByLine = strAdrByLine + "<br>" + p.MainAddress.Address2;
                    }
                    strAdrByLine = strAdrByLine + "<br>" + settings[0].MainAddress.City + ", ";
                    strAdrByLine = strAdrByLine + settings[0].MainAddress.State + "  " + settings[0].MainAddress.Zip;
                }

                strHeader = strHeader.Replace("<!--cyviRixVAR PSName-->", p.Name);
                strHeader = strHeader.Replace("<!--cyviRixVAR PSAddress-->", strAdrByLine);
                // Without a main phone the PSPhone placeholder is left in the HTML unreplaced.
                if (p.MainPhone != null)
                {
                    strHeader = strHeader.Replace("<!--cyviRixVAR PSPhone-->", p.MainPhone.PhoneNumber);
                }
                // The date uses the long date format of the current culture.
                strHeader = strHeader.Replace("<!--cyviRixVAR Date-->", System.DateTime.Today.ToLongDateString());
                strHeader = strHeader.Replace("<!--cyviRixVAR TabPhrase-->", strTabName + " for " + this._patient.Person.FullName);
                strHeader = strHeader.Replace("<!--cyviRixVAR MRN-->", this._patient.MedicalRecordNumber);

                return strHeader;
            }
        }

        /// <summary>
        /// Same as getPrintHeader, but from printheaderNoAddress.htm and without needing practice
        /// settings. Only the tab phrase and MRN placeholders are replaced.
        /// </summary>
        public string getPrintHeaderNoAddress(string strTabName)
        {
            if (this._patient == null)
            {
                MessageBox.Show(this.ParentForm, "Internal Error - No patient object.", "No Patient Object", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "";
            }

            string strHeader = "";

            try
            {
                strHeader = WebFileReader.GetFileAsString("..\\Includes\\printheaderNoAddress.htm");
            }
            catch (Exception ex)
            {
                MessageBox.Show(this.ParentForm, "Internal Error - Could not read header format. \n\n" + ex.Message, "No Header Format", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "";
            }

            strHeader = strHeader.Replace("<!--cyviRixVAR TabPhrase-->", strTabName + " for " + this._patient.Person.FullName);
            strHeader = strHeader.Replace("<!--cyviRixVAR MRN-->", this._patient.MedicalRecordNumber);

            return strHeader;
        }

        /// <summary>
        /// Passes the feature name straight to the application context so the page can hide or show
        /// features.
        /// </summary>
        public bool CheckHiddenFeatures(string feature)
        {
            return PrmApplication.ApplicationContext.CheckHiddenFeatures(feature);
        }
        #endregion

        #region Implementation

        /// <summary>
        /// Opens the account editor in a child context. A non-empty patientUid creates a new
        /// account for that person; otherwise accountUid selects an existing one. On OK it saves
        /// child then parent, refreshes the caption, reloads the patient, detaches the child
        /// context and broadcasts a Patient update.
        /// </summary>
        protected async Task<bool> ModifyAccountDialog(Guid patientUid, Guid accountUid)
        {
            try
            {
                using (new PrmCursor(this.ParentForm))
                {
                    using (ObjectContext accountContext = ObjectContextFactory.CreateChildContext(ParentForm.ObjectContext, "ModifyAccountDialog"))
                    {
                        Account account;
                        if (patientUid != Guid.Empty)
                        {
                            account = Account.NewPersonAccount(patientUid, accountContext);
                            // accountUid is overwritten with the new account's id; from here on
                            // only account.AccountUid is used.
                            accountUid = account.AccountUid;
                        }
                        else
                        {
                            AccountFactory accountFactory = new AccountFactory(accountContext);
                            account = accountFactory.FindObject(accountUid);
                        }
                        ControlAccount dlgControl = (ControlAccount)PrmDOUserControl.CreateControl("ControlAccount", account);

                        using (FormEdit fe = new FormEdit("Account", account.AccountUid, dlgControl))
                        {
                            // Read-only users still see the account; isReadOnly only locks the
                            // form.
                            fe.IsReadOnly = isReadOnly;
                            if (fe.ShowDialog(this.ParentForm) == DialogResult.OK)
                            {
                                accountContext.SaveChanges(true);
                                this.ParentForm.ObjectContext.SaveChanges(true);

                                // The primary-insurance part of the caption is reset before the
                                // caption is rebuilt, so a changed primary account shows up at
                                // once.
                                this._patient.ResetCaptionPrimaryInsurance();
                                this.ParentForm.SetCaption("Patient Demographics", this._patient.Caption);

                                // reload the patient
                                this._patient = await this.LoadPatient(this._patient.PersonUid, this._patient.Context);

                                // Detached only on the OK path, after the reload.
                                ParentForm.DetachChildContext(accountContext);

                                // Other open views are told the Patient with this PersonUid
                                // changed.
                                PrmApplication.ApplicationContext.ApplicationNotificationFactory.NotifyBusinessObjectUpdate(typeof(BO.Patient), this._patient.PersonUid);
                                return true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
            return false;
        }

        /// <summary>
        /// Edits a responsible party in its own default context, independent of the form's context,
        /// and saves only on OK. A Patient update is broadcast afterwards because the page shows
        /// responsible parties under the patient.
        /// </summary>
        protected bool ModifyAccountResponsiblePartyDialog(Guid accountResponsiblePartyUid)
        {
            try
            {
                using (new PrmCursor(this.ParentForm))
                {
                    using (ObjectContext context = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
                    {
                        PrmDataObject myDO = new PrmDataObject(new AccountResponsiblePartyFactory(context).FindObject(accountResponsiblePartyUid));
                        using (ControlAccountResponsibleParty dlgControl = (ControlAccountResponsibleParty)PrmDOUserControl.CreateControl("ControlAccountResponsibleParty"))
                        {
                            using (FormEdit fe = new FormEdit("Responsible Party", myDO, dlgControl))
                            {
                                if (fe.ShowDialog() == DialogResult.OK)
                                {
                                    context.SaveChanges(true);
                                    PrmApplication.ApplicationContext.ApplicationNotificationFactory.NotifyBusinessObjectUpdate(typeof(BO.Patient), this._patient.PersonUid);
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
            return false;
        }

        /// <summary>
        /// Finds the account period that covers today and edits its eligibility in a child context
        /// from the form. It returns false when no period covers today. On OK it saves child then
        /// parent, reloads the patient and detaches the child.
        /// </summary>
        protected async Task<bool> ModifiyAccountEligibility(Guid accountUid)
        {
            try
            {
                using (new PrmCursor(this.ParentForm))
                {
                    using (ObjectContext accountContext = this.ParentForm.GetChildObjectContext())
                    {
                        AccountFactory accFactory = new AccountFactory(accountContext);
                        Account account = accFactory.FindObject(accountUid);

                        // Only today's period is editable here. Example: an account whose periods
                        // all ended yesterday returns null, and the method returns false without
                        // opening a dialog.
                        AccountPeriod acctPeriod = account.GetAccountPeriod(DateTime.Today);
                        if (acctPeriod != null)
                        {
                            PrmDataObject myDO = new PrmDataObject(acctPeriod);
                            ControlAccountPeriodEligibilityEdit dlgControl = new ControlAccountPeriodEligibilityEdit();
                            using (FormEdit form = new FormEdit("Account Eligibility", myDO, dlgControl))
                            {
                                if (form.ShowDialog(this.ParentForm) == DialogResult.OK)
                                {
                                    accountContext.SaveChanges(true);
                                    this.ParentForm.ObjectContext.SaveChanges(true);

                                    // reload the patient to get the new account
                                    this._patient = await this.LoadPatient(this._patient.PersonUid, this._patient.Context);
                                    ParentForm.DetachChildContext(accountContext);
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
            return false;
        }

        /// <summary>
        /// Extracts the ink marker from a note's RTF: the text from "InkStream:" up to the next
        /// backslash, with the "\v0" control word appended. Example: "...\v InkStream:abc\v0 ..."
        /// yields "InkStream:abc\v0". It returns "" when the marker is missing, and the whole input
        /// when no backslash follows the marker.
        /// </summary>
        private string GetRtfInk(string input)
        {
            string returnVal = input;
            int inkStart = input.IndexOf("InkStream:");
            if (inkStart > 0)
            {
                int inkEnd = input.IndexOf("\\", inkStart);
                if (inkEnd > 0)
                {
                    returnVal = input.Substring(inkStart, inkEnd - inkStart) + "\\v0";
                }
            }
            else
            {
                returnVal = "";
            }
            return returnVal;
        }

        /// <summary>
        /// Removes one embedded metafile group from RTF. It finds the first "wmetafile8", backs up
        /// to the nearest '{' before it, and cuts through the first '}' after that brace,
        /// inclusive. Example: "x{\pict\wmetafile8 data}y" becomes "xy". Null and empty input come
        /// back unchanged, as does text where either brace is not found.
        /// </summary>
        private string RemoveMetafileString(string input)
        {
            if (string.IsNullOrEmpty(input)) return input;
            string returnVal = input;
            if (input.Contains("wmetafile8"))
            {
                int metafileStart = returnVal.LastIndexOf('{', returnVal.IndexOf("wmetafile8"));
                int metafileEnd = -1;
                if (metafileStart > 0) metafileEnd = returnVal.IndexOf('}', metafileStart);
                if (metafileStart > 0 && metafileEnd > 0)
                {
                    returnVal = returnVal.Substring(0, metafileStart) + returnVal.Substring(metafileEnd + 1);
                }
            }
            return returnVal;
        }

        /// <summary>
        /// Shared add/edit path for patient notes. A non-empty patientNoteUid loads that note and,
        /// when needed, its patient; otherwise a new note is made after OK. A blank result without
        /// ink returns false and saves nothing. The note is written to the handler's objectContext,
        /// which is saved; the child context only hosts the editor form. Both saving and cancelling
        /// return true.
        /// </summary>
        protected bool EditNote(Guid patientUid, Guid patientNoteUid)
        {
            PatientNote patientNote = null;

            if (patientNoteUid != Guid.Empty)
            {
                patientNote = objectContext.GetObjectFromTable<PatientNote>(patientNoteUid);
                // Called with the note id alone, the patient id is taken from the note itself.
                if (patientUid == Guid.Empty)
                {
                    patientUid = patientNote.PatientUid;
                }
            }

            // Both ids empty, or a note id with no patient, ends here with a DeveloperException.
            if (patientUid == Guid.Empty)
            {
                throw new DeveloperException("The patient Uid was Empty");
            }

            string caption = "Patient Note";
            if (patientNote == null)
            {
                caption = "New " + caption;
            }
            else
            {
                caption = "Modify " + caption;
            }

            // The patient row is fetched from the table before the editor opens.
            BO.Patient patient = objectContext.GetObjectFromTable<BO.Patient>(patientUid);

            using (ObjectContext context = ObjectContextFactory.CreateChildContext(objectContext, "AddNote"))
            {
                using (FormEdit form = PrmRtfSpellCheckNote.GetFormEdit(
                    caption,
                    context,
                    "ListGeneralNote",
                    "Patient"))
                {
                    // DontModifyCaption keeps the "New Patient Note" or "Modify Patient Note"
                    // caption as set here.
                    form.DontModifyCaption = true;
                    PrmRtfSpellCheckNote control = (PrmRtfSpellCheckNote)form.PrmDOUserControl;

                    // New notes and notes with a DB-null Note column start as an empty plain-text
                    // editor. Existing RTF notes are loaded with their metafile group stripped and
                    // their ink marker passed in behind fixed formatting control words.
                    if (patientNote == null || patientNote.IsDBNullValue("Note"))
                    {
                        control.UseRichTextBox = false;
                        control.SetText(null, context);
                    }
                    else
                    {
                        string rtfInk = GetRtfInk(patientNote.Note);
                        string noMetaNote = this.RemoveMetafileString(patientNote.Note);
                        control.SetText(noMetaNote, @"\viewkind4\uc1\pard\cf1\f0\fs20" + rtfInk, objectContext);
                    }

                    if (form.ShowDialog(ParentForm) == DialogResult.OK)
                    {
                        string note = control.GetText(false);
                        // Example: a note whose RTF converts to empty text and has no ink returns
                        // false before any object is created. An ink-only note passes, because
                        // RTF.isRtfInk is true for it.
                        if (string.IsNullOrEmpty(RTF.Rtf2Text(note)) && !RTF.isRtfInk(note))
                        {
                            return false;
                        }

                        if (patientNote == null)
                        {
                            patientNote = objectContext.CreateObject<PatientNote>();
                            patientNote.PatientUid = patientUid;
                            patientNote.CreatedByUid = PrmApplication.RuntimeContext.CurrentUserGuid;
                        }
                        // The text is read again from the control and stored as RTF. New notes
                        // also get the patient and the current user as creator.
                        patientNote.Note = control.GetText(false);
                        objectContext.SaveChanges(true);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// This generates a table of notes for this patient
        /// </summary>
        /// <param name="patientUid">The patient</param>
        protected void GeneratePatientNote(Guid patientUid, StringBuilder sb)
        {
            // Builds the notes table the page injects. A user without Select permission sees a
            // single hint row. Others see notes newest first, an Add row when New is allowed, and
            // alternating white and whitesmoke rows. Ink notes are shown as an image link, and
            // plain notes through GetNoteHTML; delete buttons appear only with Delete permission.
            // The opening div and table are always closed at the end.
            sb.AppendLine("<div name=\"Notes\" ID=\"printDiv\" >");

            // Two columns: the note cell takes the full width and the fixed 75-pixel column holds
            // the Add or X button.
            sb.AppendLine("<table width=\"98%\" align=\"center\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\" style=\"table-layout: fixed;\" >");
            sb.AppendLine("<col width=\"100%\" />");
            sb.AppendLine("<col width=\"75\" />");

            SecurityMask securityMask = PrmApplication.ApplicationContext.SecurityAccessControl.GetPermission("patientnote");

            if (securityMask.Select == false)
            {
                sb.AppendLine("<TR ID=\"MyRow\" NAME=\"MyRow\" CLASS=\"picklist\" bgcolor=\"white\"><TD align=\"center\" colspan=\"2\" nowrap=\"true\" valign=\"top\" ><SPAN class=\"hint\">(You do not have permission to view patient notes.)</SPAN></TD></TR>");
            }
            else
            {
                ObjectContext objectContext = ParentForm.ObjectContext;
                BO.Patient patient = objectContext.GetObjectFromTable<BO.Patient>(patientUid);

                // Sorted by CreatedDateTime, descending, so the newest note is first.
                IEntityObjectList<PatientNote> patientNoteList = patient.PatientNotePatient.GetSortedList("CreatedDateTime", SortDirection.Descending);

                // The empty-list hint is written, and the Add row below still appears when the
                // user may create notes.
                if (patientNoteList.Count == 0)
                {
                    sb.AppendLine("<TR ID=\"MyRow\" NAME=\"MyRow\" CLASS=\"picklist\" bgcolor=\"white\"><TD align=\"center\" colspan=\"2\" nowrap=\"true\" valign=\"top\" ><SPAN class=\"hint\">(No Patient Notes listed for this patient.)</SPAN></TD></TR>");
                }

                if (securityMask.New)
                {
                    sb.AppendLine("<TR>");
                    sb.AppendLine("<TD valign=\"top\" >");
                    sb.AppendLine("<SPAN class=\"hint\" >");
                    sb.AppendLine("Click on the X button next to a Patient Note to remove it. Click '<B>Add</B>' to find and add a new Patient Note.");
                    sb.AppendLine("</SPAN>");
                    sb.AppendLine("</TD>");
                    sb.AppendLine("<TD align=\"right\" >");
                    // The Add button calls back into this handler's AddNote with the page's
                    // PersonUid and re-runs init1 only when it returns true.
                    sb.AppendLine("<input id=\"btnPrintDemographics\" type=\"button\" class=\"blueBtn\" value=\"Add\" onclick=\"if(cyviRix.Patient.AddNote(PersonUid)) init1();\" />");
                    sb.AppendLine("</TD>");
                    sb.AppendLine("</TR>");
                }

                // The first note row is white; the colour toggles after each row.
                bool colorRow = true;
                foreach (PatientNote note in patientNoteList)
                {
                    sb.AppendFormat("<TR ID=\"MyRow\" NAME=\"MyRow\" CLASS=\"picklist\" bgcolor=\"{0}\">", (colorRow) ? "white" : "whitesmoke");
                    sb.AppendLine();

                    // Passing null instead of the edit callback name when the user lacks Modify
                    // rights lets GetNoteHTML leave out the edit link.
                    string html = note.GetNoteHTML(securityMask.Modify ? "cyviRix.Patient.EditNote" : null);
                    // Notes whose HTML mentions RtfInk get a date-and-author link that opens the
                    // editor, plus an extra row holding an image served by the RtfInk page handler
                    // for this note's id.
                    if (html.Contains("RtfInk"))
                    {
                        sb.Append("<TD> <FONT size=1>");
                        sb.Append("<a href='#' onclick='cyviRix.Patient.EditNote(\"");
                        sb.Append(note.PatientNoteUid.ToString());
                        sb.Append("\"); init1();'>");
                        sb.Append(note.CreatedDateTime.ToString("g") + ", ");
                        sb.AppendLine(note.CreatedBy.FullName + "</a></td>");
                        if (securityMask.Delete)
                        {
                            sb.Append("<TD valign=\"top\" align=\"right\" >");
                            sb.Append("<button type=\"button\" title=\"Click here to delete this patient note\" style=\"height 10px\" onClick=\"cyviRix.Patient.DeleteNote('" + note.PatientNoteUid.ToString() + "'); init1();\" >");
                            sb.Append("<b>X</b>");
                            sb.Append("</button>");
                            sb.AppendLine("</TD>");
                        }
                        sb.Append("<tr><td colspan='2' >");
                        sb.Append("<image width='100%' position='relative' vertical-align='top' src='..\\Prm.Client\\cyviRix.Prm.Client.Web.PageHandlers.RtfInk.aspx?Uid=" + note.PatientNoteUid.ToString() + "&Type=PatientNote'/>");
                        sb.AppendLine("</td></tr>");
                        sb.AppendLine("</TD>");

                    }
                    else
                    {
                        // Plain notes use GetNoteHTML's output as the cell content, with the
                        // delete button in the right-hand column when allowed.
                        sb.AppendLine("<TD valign=\"top\">");
                        sb.AppendLine(html);
                        sb.AppendLine("</TD>");

                        if (securityMask.Delete)
                        {
                            sb.AppendLine("<TD valign=\"top\" align=\"right\" >");
                            sb.AppendLine("<button type=\"button\" title=\"Click here to delete this patient note\" style=\"height 10px\" onClick=\"cyviRix.Patient.DeleteNote('" + note.PatientNoteUid.ToString() + "'); init1();\" >");
                            sb.AppendLine("<b>X</b>");
                            sb.AppendLine("</button>");
                            sb.AppendLine("</TD>");
                        }
                    }
                    // Closes the note's row; colorRow then flips for the next note.
                    sb.AppendLine("</TR>");
                    colorRow = !colorRow;
                }
            }
            // These closing tags are written in both the no-permission and the permitted cases.
            sb.AppendLine("</table>");
            sb.AppendLine("</div>");
        }

        /// <summary>
        /// Opens Patient Appointment List
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="patientUid"></param>
        public static void PatientAppointments(PrmForm owner, Guid patientUid)
        {
            // Opens the patient appointment list in the mobile browser with the Internet Explorer
            // engine. The patient's id and caption come from ViewFindPatient and are passed as the
            // route's options; the context is disposed when Start returns. A patient id with no
            // ViewFindPatient row makes patient.Caption throw.
            using (ObjectContext context = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
                ViewFindPatient patient = context.GetObjectFromTable<ViewFindPatient>(patientUid);

                object[] dataRouteArray = new object[]
                {
                    new PatientAppointmentList.OptionsDto
                    {
                        Id = patientUid,
                        Name = patient.Caption
                    }
                };
                ControlMobileBrowser.Start(owner, EmbeddedBrowserEngine.Internet_Explorer, "Patient Appointment List", dataRouteArray);
            }
        }

        #endregion Implementation

        /// <summary>
        /// A single static logger shared by all instances, taken from the framework's logging
        /// helper.
        /// </summary>
        protected static ILog _logger = cyviRix.Framework.Util.Logging.MyLogger;
    }
}
