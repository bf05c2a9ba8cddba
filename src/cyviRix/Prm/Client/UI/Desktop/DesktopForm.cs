/*
 * Hosts the client's main window. It first shows a login page in an embedded browser control. Once
 * LoadHomepage is called, it swaps that control for a homepage browser control and starts the
 * back-end services. The constructor reads browser settings and builds the login URL, and it must
 * fill _additionalParameters before InitializeComponent creates the login browser;
 * FormDesktopInitialize then loads the toolbar image list and adds the background-save status
 * icon. LoadHomepage moves to the UI thread and runs LoadDesktopForm to open the database, load
 * settings and start helper threads, then hosts the homepage control. The background-save state is
 * kept as the status label's image, which OnClosing polls before saving the user, auditing the
 * logout and stopping services.
 */
#region Using Directives

using cyviRix.Framework.Audit;
using cyviRix.Framework.Interface;
using cyviRix.Framework.TextControl;
using cyviRix.Framework.Util;
using cyviRix.Framework.Xml;
using cyviRix.Framework.FindPatient;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.Interfaces.Mobile.JavaScript;
using cyviRix.Prm.Client.Interfaces.Mobile.Scheduling;
using cyviRix.Prm.Client.UI.Authentication;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Mobile.MobileBrowser;
using cyviRix.Prm.Client.UI.Mobile.RoutingClasses.Scheduling;
using cyviRix.Prm.Client.UI.PrmAppointmentBroker;
using cyviRix.Prm.Client.UI.PrmGeneralControls;
using cyviRix.Prm.Client.UI.Scheduling;
using cyviRix.Prm.Translation;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.ServiceModel;
using System.Threading;
using System.Web.UI;
using System.Windows.Forms;
using System.Xml.Linq;
using ChromeBrowser;
using cyviRix.ApplicationServer.Images;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.Attachments;
using cyviRix.Prm.Client.UI.BaseControls.Standard;
using cyviRix.Prm.Client.UI.BaseControls.Voice;
using cyviRix.Prm.Client.UI.Desktop.Help;
using cyviRix.Prm.Client.UI.Mobile.GridSettings;
using cyviRix.Prm.MobileBrowser.ServerManager.Routes;
using cyviRix.Prm.Client.Interfaces.Mobile.BridgeEventListeners.PatientFormsService;
using cyviRix.Framework.WebLogin.Validation.Formats.XML;
using AutoMapper;
using System.Net.Http;
using cyviRix.Prm.Client.UI.Mobile.RoutingClasses.Homepage;
using System.Dynamic;
using cyviRix.Prm.Client.UI.Mobile.RoutingClasses.Dictation;

#endregion

namespace cyviRix.Prm.Client.UI.Desktop
{
    /// <summary>Summary description for DesktopPage.</summary>
    public class DesktopForm : PrmDOForm, cyviRix.Prm.Client.Interfaces.IMainForm
    {
        #region Privates
        /// <summary> The WebControl that wraps the browser </summary>
        private ControlMobileBrowser ctrlMobileBrowser = null;
        /// <summary>
        /// Toolbar and menu images, keyed by file name in FormDesktopInitialize and exposed through
        /// MenuToolbarImageList; SetBackgroundSave looks up "save.png" here.
        /// </summary>
        private System.Windows.Forms.ImageList imageList;
        /// <summary>
        /// Status-strip icon whose Image doubles as the background-save flag: non-null means a save
        /// is running, null means idle.
        /// </summary>
        protected PrmToolStripStatusLabel statusBackgroundSave;
        /// <summary>
        /// Fires every 20 seconds once running; its handler only shows memory statistics when the
        /// "ShowGDI" hidden feature is on.
        /// </summary>
        private cyviRix.Prm.Client.UI.BaseControls.Standard.PrmTimer timerBackground;
        /// <summary>
        /// Owns imageList and timerBackground, which are created with it as their container, so
        /// Dispose releases both through this one object.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Login browser, created in InitializeComponent and disposed either by LoadHomepage when
        /// the homepage replaces it or by OnClosed.
        /// </summary>
        private PrmChromeBrowser webBrowser;
        #endregion Privates
        public ILog logger;
        /// <summary>
        /// Start parameters for the login browser; the constructor must assign them before
        /// InitializeComponent passes them to the PrmChromeBrowser constructor.
        /// </summary>
        public PrmChromeBrowser.AdditionalParameters _additionalParameters = null;

        /// <summary>
        /// Set after the first database initialization failure so a later failure on the same form
        /// closes it without showing the error dialog again.
        /// </summary>
        private bool licenseError = false;
        private object lockObject;
        #region Properties

        public string LoginXml { get; set; }

        public Guid UserPrmUid { get; set; }

        public string DesktopTitle { get; set; }

        public bool LoggedOn { get; set; }

        public string LoginHostRoot { get; set; }

        /// <summary>
        /// Full login page address built in the constructor from LoginHostRoot, for example root R
        /// gives "R/login.html?build=" followed by the client version, so each client build
        /// requests its own page.
        /// </summary>
        public string LoginHostUrl { get; set; }
        #endregion


        /// <summary>
        /// Prepares everything the login browser needs before any control exists. The browser
        /// settings come from the root of Database.xml. If the document, its root or an attribute
        /// is missing, debugging defaults to on and hardware acceleration to off.
        /// ChromeBrowserUtil.Initialize runs before InitializeComponent so the browser runtime is
        /// set up before the PrmChromeBrowser control is built. FormDesktopInitialize runs last
        /// because it inserts into statusStrip and adds the image list the rest of the form uses.
        /// </summary>
        public DesktopForm(string root)
        {
            logger = Logging.MyLogger;

            this.lockObject = new object();

            // Sends unhandled UI-thread exceptions to ExceptionUI; this is a static application
            // event, so each DesktopForm constructed adds one more subscription.
            System.Windows.Forms.Application.ThreadException += ExceptionUI.OnThreadException;

            XDocument doc = CommonStorageLib.OpenXDocument("Database.xml");
            var settings = new ChromeBrowserSettings()
            {
                enableDebug = doc?.Root?.GetAttributeValue("EnableDebug", true) ?? true,
                enableHardwareAcceleration = doc?.Root?.GetAttributeValue("EnableHardwareAcceleration", false) ?? false,
                cachePath = ChromeBrowserUtil.GetCachePath()
            };

            ChromeBrowserUtil.Initialize(settings);

            // The root is kept separately from LoginHostUrl so other code can build addresses
            // under the same host.
            LoginHostRoot = root;
            LoginHostUrl = root + "/login.html?build=" + PrmApplication.ClientVersion;

            // Initialize the browser start page.

            _additionalParameters = new PrmChromeBrowser.AdditionalParameters()
            {
                InitialUrl = LoginHostUrl
            };

            InitializeComponent();
            FormDesktopInitialize();
        }


        /// <summary>
        /// The form is created with Visible false in InitializeComponent and is only made visible
        /// here, after the base load logic has run. Any failure is shown in a message box with the
        /// full exception text and then rethrown, so loading still fails.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                Visible = true;
                // Keeps the login browser above any other docked control that shares the fill
                // area.
                webBrowser.BringToFront();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString());
                throw;
            }

        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
        }


        /// <summary>
        /// Passes the zoom request to the login browser if it still exists; after LoadHomepage has
        /// disposed it, webBrowser is null and the call does nothing.
        /// </summary>
        public void SetDralanoInterfaceZoom()
        {
            if (webBrowser != null)
            {
                webBrowser.SetDralanoInterfaceZoom();
            }
        }

        /// <summary>
        /// Disposes the login browser, if still alive, before ChromeBrowserUtil.Uninitialize, so no
        /// browser control of this form is left when the browser runtime is shut down.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            if (webBrowser != null && !webBrowser.IsDisposed)
            {
                webBrowser.Dispose();
                webBrowser = null;
            }

            ChromeBrowserUtil.Uninitialize();
            base.OnClosed(e);
        }

        /// <summary>
        /// Shutdown runs in a fixed order. First it waits for any background save to finish. Then
        /// it lets the base class cancel the close. Only if the close goes ahead does it tear down
        /// instant messaging, save the current user and write a logout audit, release the signature
        /// instance, stop voice capture and exit the application context.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            // BackgroundSave may be cleared by a BeginInvoke from a worker thread, which only runs
            // when the UI message queue is pumped; DoEvents pumps it on every pass, and without it
            // this loop would never see the flag drop.
            while (BackgroundSave)
            {
                //yield
                System.Windows.Forms.Application.DoEvents();
            }
            base.OnClosing(e);
            if (e.Cancel)
                return;

            // Teardown comes after the cancel check, so a close that is cancelled leaves messaging
            // running.
            global::Prm.Client.UI.InstantMessaging.InstantMessagingForm.TearDown();

            try
            {
                if (PrmApplication.ApplicationContext != null &&
                    PrmApplication.ApplicationContext.CurrentUser != null)
                {
                    PrmApplication.ApplicationContext.CurrentUser.Save();

                    // The audit names the user by Login when it is not null, otherwise by Name,
                    // and is filed under "security" with an empty Guid.
                    Auditing.WriteAudit("User " +
                                       (PrmApplication.ApplicationContext.CurrentUser.Login != null ? PrmApplication.ApplicationContext.CurrentUser.Login : PrmApplication.ApplicationContext.CurrentUser.Name) +
                                       " logged out", "security", System.Guid.Empty);
                }
            }
            catch (Exception ex1)
            {
                // A failure while saving or auditing is logged and swallowed so the remaining
                // shutdown steps still run.
                Logging.LogException(PrmDOForm.log, "Exception closing Desktop ignored: ", ex1);
            }

            SignatureConsentDocument.ICSReleaseInstance();
            VoiceCapture.ForceStop();

            // Application context exit is the last step, after every service that may still use it
            // has been stopped.
            if (PrmApplication.ApplicationContext != null)
                PrmApplication.ApplicationContext.Exit();
        }

        /// <summary>
        /// Both exception hooks show the error through ExceptionUI instead of letting the base
        /// class handle it.
        /// </summary>
        protected override void OnThreadException(object sender, ThreadExceptionEventArgs t)
        {
            ExceptionUI.DisplayException(t.Exception);
        }

        protected override void OnException(Exception e)
        {
            ExceptionUI.DisplayException(e);
        }

        /// <summary>
        /// Switches from the login page to the working desktop. It can be called from any thread:
        /// off the UI thread it queues itself with BeginInvoke and returns at once, so the caller
        /// does not wait for the switch. On the UI thread it disposes the login browser, runs
        /// LoadDesktopForm, builds the homepage browser control, launches the desktop for
        /// UserPrmUid and then opens the gate for calls from outside programs.
        /// </summary>
        public void LoadHomepage()
        {
            // Marshal to the UI thread if we are on another thread
            if (InvokeRequired)
            {
                BeginInvoke(new Action(LoadHomepage));
                return;
            }

            try
            {

                // The login browser is hidden and removed from Controls before it is disposed, so
                // the form no longer lays out or paints a control that is being torn down.
                if (webBrowser != null && !webBrowser.IsDisposed)
                {
                    webBrowser.Visible = false;
                    Controls.Remove(webBrowser);
                    webBrowser.Dispose();
                    webBrowser = null;
                }

                // Layout stays suspended while the new control is added and configured, and
                // ResumeLayout(true) then lays it out once.
                SuspendLayout();
                LoadDesktopForm();

                // The homepage control is created after LoadDesktopForm, so database, settings and
                // the preload manager are ready when it starts.
                ctrlMobileBrowser = new ControlMobileBrowser(new Mobile.RoutingClasses.Homepage.MobileHomepage());
                Controls.Add(this.ctrlMobileBrowser);
                this.ctrlMobileBrowser.ParentForm = this;

                this.ctrlMobileBrowser.Dock = DockStyle.Fill;
                this.ctrlMobileBrowser.Location = new System.Drawing.Point(0, 0);
                this.ctrlMobileBrowser.Name = "ctrlMobileBrowser";
                // Because of DockStyle.Fill the 1440 by 900 size only holds until layout resumes;
                // the control then takes the form's client area.
                this.ctrlMobileBrowser.Size = new System.Drawing.Size(1440, 900);
                this.ctrlMobileBrowser.TabIndex = 0;
                this.ctrlMobileBrowser.AutoSizeMode = AutoSizeMode.GrowAndShrink;

                ResumeLayout(true);

                // Launching runs after ResumeLayout so the homepage starts in a control that
                // already has its final docked size.
                MobileHomepage.LaunchDesktop(this, UserPrmUid);



                ctrlMobileBrowser.BringToFront();
                ctrlMobileBrowser.Visible = true;

                // Calls of outside programs have waited for the login; they run from now on.
                PrmClientCommunication.ReadyForCalls();
            }
            catch (Exception e)
            {
                var q = e.Message;
                throw;
            }
        }
        #region IMainForm Members

        /// <summary>
        /// Gives other UI code the shared toolbar images; the keys set in FormDesktopInitialize are
        /// the names to look them up by.
        /// </summary>
        public System.Windows.Forms.ImageList MenuToolbarImageList
        {
            get { return imageList; }
        }

        #endregion

        /// <summary>
        /// Reports the number of resources currently tracked by PrmForm.ResourceTracker.
        /// </summary>
        public int AllocatedFormsCount
        {
            get
            {
                return PrmForm.ResourceTracker.ResourceCount;
            }
        }

        protected delegate void SetStatusIconDelegate(bool inSave);


        /// <summary>
        /// Reading is only reliable on the UI thread because it inspects the label's Image. Setting
        /// from a worker thread is queued with BeginInvoke, so the icon, and what the getter
        /// returns, change only after the UI thread processes the message.
        /// </summary>
        public bool BackgroundSave
        {
            get { return statusBackgroundSave.Image != null; }
            set
            {
                if (InvokeRequired)
                    BeginInvoke(new SetStatusIconDelegate(this.SetBackgroundSave), value);
                else
                    SetBackgroundSave(value);
            }
        }

        /// <summary>
        /// Needs the "save.png" key registered at index 37 in FormDesktopInitialize; passing false
        /// clears the image, which is how the save is marked as finished.
        /// </summary>
        protected void SetBackgroundSave(bool inSave)
        {
            statusBackgroundSave.Image = inSave ? imageList.Images["save.png"] : null;
        }

        /// <summary>
        /// Brings up the back-end after login. It initializes the database and stops at the first
        /// failure. It then loads system settings, starts the find-table load, preloads the browser
        /// start page, sets up browser preloading and the patient forms service, prepares voice
        /// capture and images, and starts three helper threads. A failure after the database step
        /// is shown to the user and the form is closed; neither path reports back to the caller.
        /// </summary>
        private void LoadDesktopForm()
        {
            try
            {
            
                // On failure the form is closed and the rest of the setup is skipped. When the
                // form is already disposed the dialog gets no owner, because a disposed form
                // cannot own it.
                if (!PrmApplication.ApplicationContext.InitDatabase(this, out var error))
                {
                    if (!this.licenseError)
                        System.Windows.Forms.MessageBox.Show(this.IsDisposed ? null : this, error, "Database Error",
                                            System.Windows.Forms.MessageBoxButtons.OK);
                    this.licenseError = true;
                    Close();
                    return;
                }
                
                Text = DesktopTitle;

                PrmApplication.ApplicationContext.LoadSystemSettings();

                // The find table loads in the background without being awaited. The continuation
                // passes a faulted task to ExceptionUI.HandleTaskException, so a load error is
                // reported without stopping startup.
                _readXmlFindAttributesService.LoadFindTableFromDb(false).ContinueWith(t => ExceptionUI.HandleTaskException(t, true));
                
                //launch the browser
                ChromeBrowserUtil.PreloadStartPage(false);

                //Setup the MobileBrowser/Controller relationship
                MobileBrowserPreLoadManager.Setup(PrmApplication.ApplicationContext.CurrentUser.GetProperty<Int32>("Preload browser amount"));

                // The patient forms service is resolved from the dependency container and stored
                // on the application context so later code can reach it there.
                PrmApplication.ApplicationContext.SetPatientFormsService(PrmApplication.ApplicationContext.DependencyService.GetInstance<IPatientFormsService>());                

                // Voice capture is always given a runtime instance, either a working one or a
                // disabled one depending on the user's setting, so later calls such as
                // VoiceCapture.ForceStop in OnClosing have an instance to act on.
                if (PrmApplication.ApplicationContext.CurrentUser.VoiceRecordingEnabled)
                    VoiceCapture.CreateRunTimeInstance();
                else
                    VoiceCapture.CreateRunTimeInstanceDisabled();

                // Explicitly unlock Lead Tools
                PrmImageUtilities.UnlockLeadTool();

                // Start the Messaging engine
                Thread MessagingThread = new Thread(global::Prm.Client.UI.InstantMessaging.InstantMessagingForm.Init);
                // Each init routine runs on its own named STA thread, which COM-based UI
                // components need. The threads are started and not joined, so messaging, help and
                // signature setup finish in parallel after this method returns.
                MessagingThread.SetApartmentState(ApartmentState.STA);
                MessagingThread.Name = "InstantMessaging";
                MessagingThread.Start();

                // Start the Help engine
                Thread HelpThread = new Thread(PrmForm.LoadHelp);
                HelpThread.SetApartmentState(ApartmentState.STA);
                HelpThread.Name = "LoadHelp";
                HelpThread.Start();

                Thread SignatureThread = new Thread(SignatureConsentDocument.ICSInit);
                SignatureThread.SetApartmentState(ApartmentState.STA);
                SignatureThread.Name = "ICSInit";
                SignatureThread.Start();
         

                // Clears the status text so timerBackground_Tick, which only writes when the text
                // is blank, can use the status line.
                statusLabelText.Text = "";
            }
            catch (Exception e)
            {
                ExceptionUI.DisplayException(e);
                Close();
            }
        }

        /// <summary>
        /// Creates the component container, the image list, the background timer and the
        /// background-save status label. It must run before BackgroundSave is set, because
        /// SetBackgroundSave needs both the label and the "save.png" key. The label is inserted at
        /// position 3 of statusStrip, so that strip must already hold at least three items.
        /// </summary>
        public void FormDesktopInitialize()
        {

            components = new System.ComponentModel.Container();
            // The image stream is read from the resources of FormDesktop, so the images, and the
            // order the indexes below refer to, come from that resource set.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDesktop));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.timerBackground = new cyviRix.Prm.Client.UI.BaseControls.Standard.PrmTimer(this.components);
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // Each SetKeyName names the image already in the stream at that index, and any later
            // lookup by name depends on that exact pairing. Key lookups in an ImageList ignore
            // case and return the first match. So "reviewpastnotes.png" at 15 and 18 resolves to
            // 15, and "RxSlider.png" at 114 resolves to "rxslider.png" at 99.
            this.imageList.Images.SetKeyName(0, "leftArrow.png");
            this.imageList.Images.SetKeyName(1, "rightArrow.png");
            this.imageList.Images.SetKeyName(2, "oneDay.png");
            this.imageList.Images.SetKeyName(3, "workweek.png");
            this.imageList.Images.SetKeyName(4, "week.png");
            this.imageList.Images.SetKeyName(5, "scheduler.png");
            this.imageList.Images.SetKeyName(6, "desktop.png");
            this.imageList.Images.SetKeyName(7, "messageCenter.png");
            this.imageList.Images.SetKeyName(8, "VisitNote.png");
            this.imageList.Images.SetKeyName(9, "phone.png");
            this.imageList.Images.SetKeyName(10, "task.png");
            this.imageList.Images.SetKeyName(11, "appointment.png");
            this.imageList.Images.SetKeyName(12, "demographics.png");
            this.imageList.Images.SetKeyName(13, "documentLinking.png");
            this.imageList.Images.SetKeyName(14, "resultTracking.png");
            this.imageList.Images.SetKeyName(15, "reviewpastnotes.png");
            this.imageList.Images.SetKeyName(16, "calendar.png");
            this.imageList.Images.SetKeyName(17, "onepagesummary.png");
            this.imageList.Images.SetKeyName(18, "reviewpastnotes.png");
            this.imageList.Images.SetKeyName(19, "about.png");
            this.imageList.Images.SetKeyName(20, "attachments.png");
            this.imageList.Images.SetKeyName(21, "max.png");
            this.imageList.Images.SetKeyName(22, "minimize.png");
            this.imageList.Images.SetKeyName(23, "clearAll.png");
            this.imageList.Images.SetKeyName(24, "healthmaintenance.png");
            this.imageList.Images.SetKeyName(25, "commonproblempalettes.png");
            this.imageList.Images.SetKeyName(26, "evalmanage.png");
            this.imageList.Images.SetKeyName(27, "printer.png");
            this.imageList.Images.SetKeyName(28, "diagnosticAsso.png");
            this.imageList.Images.SetKeyName(29, "book.png");
            this.imageList.Images.SetKeyName(30, "findapatient.png");
            this.imageList.Images.SetKeyName(31, "visitDictation.png");
            this.imageList.Images.SetKeyName(32, "graphingChart.png");
            this.imageList.Images.SetKeyName(33, "first.png");
            this.imageList.Images.SetKeyName(34, "prev.png");
            this.imageList.Images.SetKeyName(35, "next.png");
            this.imageList.Images.SetKeyName(36, "last.png");
            this.imageList.Images.SetKeyName(37, "save.png");
            this.imageList.Images.SetKeyName(38, "closepatient.png");
            this.imageList.Images.SetKeyName(39, "quitblue.png");
            this.imageList.Images.SetKeyName(40, "patientcase.png");
            this.imageList.Images.SetKeyName(41, "noteCompleted.png");
            this.imageList.Images.SetKeyName(42, "noteIncomplete.png");
            this.imageList.Images.SetKeyName(43, "rxRefill.png");
            this.imageList.Images.SetKeyName(44, "newmessage.png");
            this.imageList.Images.SetKeyName(45, "slider_calendar.png");
            this.imageList.Images.SetKeyName(46, "slider_fncgeneral.png");
            this.imageList.Images.SetKeyName(47, "slider_followup.png");
            this.imageList.Images.SetKeyName(48, "slider_hmrules.png");
            this.imageList.Images.SetKeyName(49, "slider_numberpadslim.png");
            this.imageList.Images.SetKeyName(50, "slider_smallpaperclip.png");
            this.imageList.Images.SetKeyName(51, "slider_smallvoicerecording.png");
            this.imageList.Images.SetKeyName(52, "slider_hmrules_due.PNG");
            this.imageList.Images.SetKeyName(53, "slider_smallpaperclip_present.PNG");
            this.imageList.Images.SetKeyName(54, "task2.PNG");
            this.imageList.Images.SetKeyName(55, "audit.png");
            this.imageList.Images.SetKeyName(56, "listeditor.png");
            this.imageList.Images.SetKeyName(57, "report.png");
            this.imageList.Images.SetKeyName(58, "instantMessaging.png");
            this.imageList.Images.SetKeyName(59, "Superbill.png");
            this.imageList.Images.SetKeyName(60, "authorization messages.PNG");
            this.imageList.Images.SetKeyName(61, "schedulededEduForms.ico");
            this.imageList.Images.SetKeyName(62, "slider_waitinglist.png");
            this.imageList.Images.SetKeyName(63, "reordersortcolumns.png");
            this.imageList.Images.SetKeyName(64, "vaccination.png");
            this.imageList.Images.SetKeyName(65, "prescribeitems.png");
            this.imageList.Images.SetKeyName(66, "sendlaborder.png");
            this.imageList.Images.SetKeyName(67, "codevalidation.png");
            this.imageList.Images.SetKeyName(68, "patientprovidertracking.png");
            this.imageList.Images.SetKeyName(69, "vaccinationhistory.png");
            this.imageList.Images.SetKeyName(70, "growthchart.png");
            this.imageList.Images.SetKeyName(71, "ipq2.png");
            this.imageList.Images.SetKeyName(72, "DosingSuggestions.png");
            this.imageList.Images.SetKeyName(73, "DrugFormulary.png");
            this.imageList.Images.SetKeyName(74, "dictation2.png");
            this.imageList.Images.SetKeyName(75, "dictation2_present.PNG");
            this.imageList.Images.SetKeyName(76, "HPI.png");
            this.imageList.Images.SetKeyName(77, "patienthistory.png");
            this.imageList.Images.SetKeyName(78, "forward message.png");
            this.imageList.Images.SetKeyName(79, "reply message.png");
            this.imageList.Images.SetKeyName(80, "documentManagement.png");
            this.imageList.Images.SetKeyName(81, "realTimeInterfaceMessages.png");
            this.imageList.Images.SetKeyName(82, "jobHistory.png");
            this.imageList.Images.SetKeyName(83, "visitCenter.png");
            this.imageList.Images.SetKeyName(84, "copayLog.png");
            this.imageList.Images.SetKeyName(85, "ReloadCache.png");
            this.imageList.Images.SetKeyName(86, "newPatient.png");
            this.imageList.Images.SetKeyName(87, "externalPatient.png");
            this.imageList.Images.SetKeyName(88, "configureDesktop.png");
            this.imageList.Images.SetKeyName(89, "resetConfig.png");
            this.imageList.Images.SetKeyName(90, "printSet.png");
            this.imageList.Images.SetKeyName(91, "trackRx.png");
            this.imageList.Images.SetKeyName(92, "unlockPatient.png");
            this.imageList.Images.SetKeyName(93, "massAppointmentUpdate.png");
            this.imageList.Images.SetKeyName(94, "PQRI.png");
            this.imageList.Images.SetKeyName(95, "configurePracticeSettings.png");
            this.imageList.Images.SetKeyName(96, "defaultBatch.png");
            this.imageList.Images.SetKeyName(97, "userOptions.png");
            this.imageList.Images.SetKeyName(98, "onlineHelp.png");
            this.imageList.Images.SetKeyName(99, "rxslider.png");
            this.imageList.Images.SetKeyName(100, "paymentEntry.png");
            this.imageList.Images.SetKeyName(101, "updateClosingDate.png");
            this.imageList.Images.SetKeyName(102, "appointmentWithoutSuperbill.png");
            this.imageList.Images.SetKeyName(103, "createSuperbill.png");
            this.imageList.Images.SetKeyName(104, "collectionLetters.png");
            this.imageList.Images.SetKeyName(105, "processClaims.png");
            this.imageList.Images.SetKeyName(106, "superbillReports.png");
            this.imageList.Images.SetKeyName(107, "trackERA.png");
            this.imageList.Images.SetKeyName(108, "trackSuperbills.png");
            this.imageList.Images.SetKeyName(109, "createStatements.png");
            this.imageList.Images.SetKeyName(110, "insurancePromises.png");
            this.imageList.Images.SetKeyName(111, "responsiblePartyCollections.png");
            this.imageList.Images.SetKeyName(112, "filingHistory.png");
            this.imageList.Images.SetKeyName(113, "visitsWithoutSuperbill.png");
            this.imageList.Images.SetKeyName(114, "RxSlider.png");
            this.imageList.Images.SetKeyName(115, "getRemarks.png");
            this.imageList.Images.SetKeyName(116, "generateDocument.png");
            this.imageList.Images.SetKeyName(117, "getGlobalPeriod.png");
            this.imageList.Images.SetKeyName(118, "patientLedger.png");
            this.imageList.Images.SetKeyName(119, "newRemark.png");
            this.imageList.Images.SetKeyName(120, "superbillNoteComposer.png");
            this.imageList.Images.SetKeyName(121, "patientVisitNoteOpen.png");
            this.imageList.Images.SetKeyName(122, "patientVisitNoteClose.png");
            this.imageList.Images.SetKeyName(123, "patientVisitNoteIncomplete.png");
            this.imageList.Images.SetKeyName(124, "patientVisitNoteComplete.png");
            this.imageList.Images.SetKeyName(125, "noappointment.png");
            this.imageList.Images.SetKeyName(126, "futureappointment.png");
            this.imageList.Images.SetKeyName(127, "ipatient.png");
            this.imageList.Images.SetKeyName(128, "educationformwithcontent.png");
            this.imageList.Images.SetKeyName(129, "PatientTrackingEvent.png");
            this.imageList.Images.SetKeyName(130, "superbillNoteComposerIncomplete.PNG");
            this.imageList.Images.SetKeyName(131, "settlementDetail.png");
            this.imageList.Images.SetKeyName(132, "settlementHistory.png");
            this.imageList.Images.SetKeyName(133, "alerts.png");
            this.imageList.Images.SetKeyName(134, "inprocess.png");
            this.imageList.Images.SetKeyName(135, "noalerts.png");
            this.imageList.Images.SetKeyName(136, "medicationhistory.png");
            this.imageList.Images.SetKeyName(137, "downArrow.png");
            this.imageList.Images.SetKeyName(138, "upArrow.png");
            this.imageList.Images.SetKeyName(139, "alignment.png");
            this.imageList.Images.SetKeyName(140, "trackmedhx.png");
            this.imageList.Images.SetKeyName(141, "medhxdownload.png");
            this.imageList.Images.SetKeyName(142, "trackrxbenefits.png");
            this.imageList.Images.SetKeyName(143, "rxbenefitdownload.png");
            this.imageList.Images.SetKeyName(144, "demographicsHistory.png");
            this.imageList.Images.SetKeyName(145, "dosingcalculator.png");
            this.imageList.Images.SetKeyName(146, "medhximport.png");
            this.imageList.Images.SetKeyName(147, "DICOMViewer.png");
            this.imageList.Images.SetKeyName(148, "patientcenter.png");
            this.imageList.Images.SetKeyName(149, "Outlook.ico");
            this.imageList.Images.SetKeyName(150, "Database Connect.ico");
            this.imageList.Images.SetKeyName(151, "Database Disconnected.ico");
            this.imageList.Images.SetKeyName(152, "medhxichecbox.png");
            this.imageList.Images.SetKeyName(153, "questionairecheck2a.png");
            this.imageList.Images.SetKeyName(154, "bluemedhx.png");
            this.imageList.Images.SetKeyName(155, "medhxinprogress.png");
            this.imageList.Images.SetKeyName(156, "rxbenefitsavailable.png");
            this.imageList.Images.SetKeyName(157, "rxbenefitsinprogress.png");
            this.imageList.Images.SetKeyName(158, "rxbenefitsnone.png");
            this.imageList.Images.SetKeyName(159, "breaktheglass.png");
            this.imageList.Images.SetKeyName(160, "notetext.png");
            this.imageList.Images.SetKeyName(161, "greenclock.png");
            this.imageList.Images.SetKeyName(162, "cpo_notqualified.png");
            this.imageList.Images.SetKeyName(163, "cpo_qualified.png");
            this.imageList.Images.SetKeyName(164, "financials.png");
            this.imageList.Images.SetKeyName(165, "transactions.png");
            this.imageList.Images.SetKeyName(166, "openbatch.png");
            this.imageList.Images.SetKeyName(167, "completebatch.png");
            this.imageList.Images.SetKeyName(168, "closedbatch.png");
            this.imageList.Images.SetKeyName(169, "eligibilityhistory.png");
            this.imageList.Images.SetKeyName(170, "drugscreening.png");
            this.imageList.Images.SetKeyName(171, "patientdisclosure.png");
            this.imageList.Images.SetKeyName(172, "advancedirective.png");
            this.imageList.Images.SetKeyName(173, "advancedirectiveavailable.png");
            this.imageList.Images.SetKeyName(174, "moreOptions.png");
            this.imageList.Images.SetKeyName(175, "PortalMessage.png");
            this.imageList.Images.SetKeyName(176, "InsuranceCenter.png");
            this.imageList.Images.SetKeyName(177, "eligibilitydownload.png");
            this.imageList.Images.SetKeyName(178, "ignoredocument.png");
            this.imageList.Images.SetKeyName(179, "undoarrow.png");
            this.imageList.Images.SetKeyName(180, "ConsentForm.png");
            this.imageList.Images.SetKeyName(181, "docLink-import.png");
            this.imageList.Images.SetKeyName(182, "ConsentRequired.png");
            this.imageList.Images.SetKeyName(183, "requiredfields.png");
            this.imageList.Images.SetKeyName(184, "PQRS.png");
            this.imageList.Images.SetKeyName(185, "InsuranceEnrollmentfailed.png");
            this.imageList.Images.SetKeyName(186, "InsuranceEnrollmentInProgress.png");
            this.imageList.Images.SetKeyName(187, "InsuranceEnrollmentSubmit.png");
            this.imageList.Images.SetKeyName(188, "InsuranceEnrollmentSuccessfull.png");
            this.imageList.Images.SetKeyName(189, "replicationfilter.png");
            this.imageList.Images.SetKeyName(190, "DemographicsAvailable.png");
            this.imageList.Images.SetKeyName(191, "DemographicsFailed.png");
            this.imageList.Images.SetKeyName(192, "DemographicsInProgress.png");
            this.imageList.Images.SetKeyName(193, "DemographicsSubmit.png");
            this.imageList.Images.SetKeyName(194, "PatientAmendment.png");
            this.imageList.Images.SetKeyName(195, "referraltracking.png");
            this.imageList.Images.SetKeyName(196, "find.png");
            this.imageList.Images.SetKeyName(197, "PatientReports.png");
            this.imageList.Images.SetKeyName(198, "patientrecorddisclosure.png");
            this.imageList.Images.SetKeyName(199, "ABNcomplete.png");
            this.imageList.Images.SetKeyName(200, "ABNneeded.png");
            this.imageList.Images.SetKeyName(201, "PatientRecall.png");
            this.imageList.Images.SetKeyName(202, "OutstandingOrders.png");
            this.imageList.Images.SetKeyName(203, "check.png");
            this.imageList.Images.SetKeyName(204, "uncheck.png");
            this.imageList.Images.SetKeyName(205, "paste.png");
            this.imageList.Images.SetKeyName(206, "paste-red.png");
            this.imageList.Images.SetKeyName(207, "payercredits.png");
            this.imageList.Images.SetKeyName(208, "superbillprocedure.png");
            this.imageList.Images.SetKeyName(209, "cc_scheduledpayments.png");
            this.imageList.Images.SetKeyName(210, "ePA_DoNotSend.png");
            this.imageList.Images.SetKeyName(211, "ePA_Send.png");
            this.imageList.Images.SetKeyName(212, "ePA.png");
            this.imageList.Images.SetKeyName(213, "doctor.png");
            this.imageList.Images.SetKeyName(214, "CPO_CCM.png");
            this.imageList.Images.SetKeyName(215, "Delete.png");
            this.imageList.Images.SetKeyName(216, "MedHxError.png");
            this.imageList.Images.SetKeyName(217, "telemed-sm.png");
            this.imageList.Images.SetKeyName(218, "dollarsign.png");
            this.imageList.Images.SetKeyName(219, "dollarsignRed.png");
            this.imageList.Images.SetKeyName(220, "dollarsignYellow.png");
            this.imageList.Images.SetKeyName(221, "unsent-rx.png");
            this.imageList.Images.SetKeyName(222, "Refresh.png");
            // 
            // timerBackground
            // 
            this.timerBackground.Interval = 20000;
            // The tick handler is wired here with a 20000 ms interval, one tick every 20 seconds
            // while the timer runs.
            this.timerBackground.Tick += new System.EventHandler(this.timerBackground_Tick);
            // Layout is resumed without an immediate pass because the status label is added to
            // statusStrip afterwards.
            this.ResumeLayout(false);

            statusBackgroundSave = new PrmToolStripStatusLabel();
            statusBackgroundSave.AutoSize = false;
            // The label shows only an image, 20 by 17 pixels with a right border. It therefore
            // takes up its slot on the strip even when its Image is null and nothing is drawn.
            statusBackgroundSave.BorderSides = ToolStripStatusLabelBorderSides.Right;
            statusBackgroundSave.DisplayStyle = ToolStripItemDisplayStyle.Image;
            statusBackgroundSave.ImageTransparentColor = Color.Transparent;
            statusBackgroundSave.Name = "statusBackgroundSave";
            statusBackgroundSave.Size = new System.Drawing.Size(20, 17);
            statusBackgroundSave.ToolTipText = "Saving information in the background";
            statusStrip.Items.Insert(3, statusBackgroundSave);
        }


        /// <summary>
        /// The hidden feature is checked on every tick, so switching "ShowGDI" on or off takes
        /// effect within one 20-second interval without a restart. The true argument is passed to
        /// GetMemoryStats as given.
        /// </summary>
        private void timerBackground_Tick(object sender, EventArgs e)
        {
            bool showGDI = PrmApplication.ApplicationContext.CheckHiddenFeatures("ShowGDI");
            if (showGDI)
            {
                string stats = PrmApplication.ApplicationContext.GetMemoryStats(true);
                // Only writes when the status text is blank, so the statistics never overwrite a
                // message that is already shown.
                SetStatusTextIfBlank(stats);
            }
        }



        /// <summary>
        /// Opens the default batch dialog owned by the given parent window.
        /// </summary>
        public void SetDefaultBatch(IWin32Window parent)
        {
            ControlARBatchDefault.ShowARBatchDefault(parent);
        }

        public void SetSyncingCache(bool inSync, string message)
        {
            throw new System.NotSupportedException();
        }

        public void RedrawDisplay()
        {
            throw new System.NotSupportedException();
        }

        public void ApplicationEndingException(Exception e)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Disposing the container releases imageList and timerBackground, which were created with
        /// it as their container, before the base form disposes its own controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the login browser from _additionalParameters, docks it to fill the form and adds
        /// it to Controls, then sets the form's scaling, size, colour, name and title. The later
        /// Size of 1440 by 900 overrides the ClientSize set just before it. The form starts hidden
        /// and becomes visible only in OnLoad.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // webBrowser
            // 
            this.webBrowser = new PrmChromeBrowser(_additionalParameters);
            this.webBrowser.Dock = DockStyle.Fill;
            this.webBrowser.Location = new System.Drawing.Point(0, 0);
            this.webBrowser.MinimumSize = new System.Drawing.Size(0, 0);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.AutoScroll = true;
            this.webBrowser.TabIndex = 0;
            this.webBrowser.Visible = true;
            this.Controls.Add(webBrowser);
            // 
            // FormDesktop
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1020, 980);
            this.Size = new System.Drawing.Size(1440, 900);
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.DarkGray;
            this.Name = "DesktopPage";
            this.Text = "VALVIVEX DRALANO";
            this.Visible = false;

            this.ResumeLayout(false);
        }
    }
}
