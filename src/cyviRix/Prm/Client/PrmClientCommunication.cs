using System;
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels.Tcp;    
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Serialization.Formatters;
using System.Security.Permissions;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Neo.Core;
using Neo.Framework;
using cyviRix.Framework;
using cyviRix.Framework.Util;
using cyviRix.Framework.Xml;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.BusinessObject.Interfaces;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Filters;
using cyviRix.Prm.Client.UI.PrmGeneralForms.PrmSystem;
using log4net;
using cyviRix.Framework.Security.AccessControl;
using System.Runtime.Versioning;
using MainMenu = cyviRix.Prm.Client.UI.MainMenu;

namespace cyviRix.Prm.Client
{
    public class PrmClientCommunication : MarshalByRefObject, IPrmClientCommunication
    {
        protected static LogonDialog logonDialog;
        protected static bool enabled;

        protected PrmClientCommunication_PatientOperation patientOperation;
        protected Guid patientUid;
        protected string externalId;
        protected string mrn;

        public PrmClientCommunication()
        {
        }

        public static void Init()
        {
            try
            {
                IDictionary channelProperties = new Hashtable();
                channelProperties["port"] = 2776;
                channelProperties["rejectRemoteRequests"] = true;

                BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
                serverProvider.TypeFilterLevel = TypeFilterLevel.Low;

                ChannelServices.RegisterChannel(new TcpChannel(channelProperties, null, serverProvider), false);

                Type type = typeof(PrmClientCommunication);
                RemotingConfiguration.RegisterWellKnownServiceType(type, "PrmClientCommunication", WellKnownObjectMode.Singleton);

                PrmClientCommunication.enabled = true;
            }
            catch (Exception ex)
            {
                Logging.LogException("PrmClientCommunication Init ", ex);
            }
        }

        // Signal (set flag) so we know the user is logged on
        protected static ManualResetEvent mreReady = new ManualResetEvent(false);

        /// <summary>
        /// Call this only after login completes
        /// </summary>
        public static void ReadyForCalls()
        {
            mreReady.Set();
        }

        /// <summary>
        /// If the product is not already logged on, then this will initiate
        /// the logon sequence (usually by clicking the default button
        /// of the logon dialog, which opens the Find Database dialog and then 
        /// the logon dialog).
        /// </summary>
        public void Logon()
        {
            // Already logged on
            if (PrmApplication.RuntimeContext != null &&
                PrmApplication.RuntimeContext.CurrentUserGuid != Guid.Empty)
                return;

            // The product is logged on
            if(PrmApplication.ApplicationContext != null &&
               PrmApplication.ApplicationContext.IMainForm != null )
            return;

            // The product is not logged on
            if(PrmClientCommunication.logonDialog == null)
            throw new ApplicationException("The product is not fully logged in, but logon dialog is not active");
            // Simulate clicking the default button, which will initiate an asynchronous login
            Button button = logonDialog.AcceptButton as Button;
            button.BeginInvoke(new MethodInvoker(button.PerformClick));
        }

        // This method is called by the external app. to open either 
        //   the Patient's demographics, One Page Summary or Patient Results
        //   as well as making sure that the right patient is loaded.
        public void OpenPatient(PrmClientCommunication_PatientOperation patientOperation, Guid patientUid, string externalId, string mrn)
        {
            // Save parameters for the thread, in a copy of its own: this object is the one
            // remoting singleton, so a second call must not overwrite the first call's request
            PrmClientCommunication request = (PrmClientCommunication)MemberwiseClone(false);
            request.patientOperation = patientOperation;
            request.patientUid = patientUid;
            request.externalId = externalId;
            request.mrn = mrn;

            // Start a thread that will wait for the login to complete and then call us again;
            // in the background, so that a program closed before login can still end
            Thread thread = new Thread(new ThreadStart(request.OpenPatientThread));
            thread.IsBackground = true;
            thread.Priority = ThreadPriority.BelowNormal;
            thread.Name = "PrmClientCommunication";
            thread.Start();
        }

        // The thread shows its errors (an unknown patient, say): unhandled, they would end the program
        private void OpenPatientThread()
        {
            try
            {
                OpenPatientInvoke();
            }
            catch (Exception ex)
            {
                ExceptionUI.DisplayException(ex);
            }
        }

        public void OpenPatientInvoke()
        {
            // Wait for product to log on
            mreReady.WaitOne();

            // Which patient? Lookup by external ID or MRN
            if (patientUid == Guid.Empty)
            {
                using (ObjectContext oc = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
                {
                    ViewFindPatientFactory viewFindPatientFactory = new ViewFindPatientFactory(oc);

                    ViewFindPatient viewFindPatient = null;
                    if (!String.IsNullOrEmpty(externalId) )
                        viewFindPatient = viewFindPatientFactory.FindFirst("ExternalID={0}", externalId);
                    if (viewFindPatient == null && !String.IsNullOrEmpty(mrn))
                        viewFindPatient = viewFindPatientFactory.FindFirst("MedicalRecordNumber={0}",mrn);
                    if (viewFindPatient == null)
                        throw new ApplicationException("The patient could not be loaded (id=" + externalId + ", mrn=" + mrn + ")");

                    this.patientUid = viewFindPatient.PersonUid;
                }
            }

            // Open the requested thing with the specified patient
            switch (patientOperation)
            {
                case PrmClientCommunication_PatientOperation.Demographics:
                    MainMenu.OpenPatientDemographics(null, patientUid);
                    break;
                case PrmClientCommunication_PatientOperation.OnePageSummaryCommand:
                    MainMenu.OnePageSummary(null, patientUid);
                    break;
                case PrmClientCommunication_PatientOperation.PastNotes:
                    MainMenu.ReviewPastNotes(null, this.patientUid);
                    break;
                case PrmClientCommunication_PatientOperation.Results:
                    MainMenu.TrackPatientResultsEx(null, this.patientUid);
                    break;
                case PrmClientCommunication_PatientOperation.Superbills:
                    ControlSuperbillFilter.ShowPatientSuperbills(null, this.patientUid);
                    break;
            }
        }

        public void FindPatient(string first, string last, string externalid, string mrn, string socialsecuritynumber, string primaryphone, string birthdate)
        {
            // Wait for product to log on
            mreReady.WaitOne();
        }


        public void OpenSuperbill(Guid superbillUid, string externalId)
        {
            // Wait for product to log on
            mreReady.WaitOne();

            // Which superbill? Lookup by external ID
            if (superbillUid == Guid.Empty && !String.IsNullOrEmpty(externalId))
            {
                using (ObjectContext oc = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
                {
                    SuperbillFactory superbillFactory = new SuperbillFactory(oc);
                    Superbill superbill = superbillFactory.FindFirst("ExternalID={0}", externalId);
                    if (superbill == null)
                        throw new ApplicationException("The superbill could not be loaded (id=" + externalId + ")");
                    superbillUid = superbill.SuperbillUid;
                }
            }

            // Open the requested superbill
            MainMenu.OpenSuperbill(null, superbillUid, false);
        }


        /// <summary>
        /// Perform an arbitrary command on the foreground (active form)
        /// </summary>
        public string VoiceCommand(string verb, string noun)
        {
            if (String.Compare(verb, "property",true) == 0)
                return GetProperty(noun);

            // Is there an active form
            PrmForm form = PrmForm.ActiveForm;
            if (form == null)
                return "<warning message=\"There is no active form\" />";

            // Maybe the active control and/or edit control is the one that implements IVoiceControl
            Control activeControl = null;
            FormEdit formEdit = form as FormEdit;
            if ( formEdit != null )
                activeControl = formEdit.PrmDOUserControl;
            FormAsync formAsync = form as FormAsync;
            if ( formAsync != null )
                activeControl = formAsync.MainControl;
            IControlVoice controlVoice = activeControl as IControlVoice;
            if ( controlVoice == null )
                controlVoice = form as IControlVoice;

            if ( controlVoice == null )
            {
                if (activeControl == null)
                    return String.Format("<warning message=\"The active form does not support VoiceCommand\" form=\"{0}\" caption=\"{1}\" />", form.GetType().Name, form.Text);
                return 
                    String.Format("<warning message=\"The active form does not support VoiceCommand\" form=\"{0}\" caption=\"{1}\" control=\"{2}\" controlname=\"{3}\" />",
                    form.GetType().Name, form.Text, activeControl.GetType().Name, activeControl.Name );
            }

            // Execute this on the main UI thread
            return (string) form.Invoke(new CommandDelegate(controlVoice.Command),
                                             new object[] { verb, noun });
        }

        public delegate string CommandDelegate(string verb, string noun);

        public IntPtr GetMainWindowHandle()
        {
            if (PrmApplication.ApplicationContext != null &&
                PrmApplication.ApplicationContext.MainForm.InvokeRequired)
                return (IntPtr)PrmApplication.ApplicationContext.MainForm.Invoke(
                               new GetMainWindowHandleDelegate(GetMainWindowHandle));
            if(PrmApplication.ApplicationContext != null)
                return PrmApplication.ApplicationContext.MainForm.Handle;
            else
                return IntPtr.Zero;

        }

        private delegate IntPtr GetMainWindowHandleDelegate();

        public IntPtr GetProcessHandle()
        {
            return Process.GetCurrentProcess().Handle;
        }

        // Get a property (not really a command)
        private string GetProperty(string noun)
        {
            if (String.IsNullOrEmpty(noun))
                return "<warning message=\"No Noun was specified to describe what property is desired\" />";

            // XML must be <property name="xxx" />
            XElement xe = XElement.Parse(noun);
            if (xe == null)
                return "<warning message=\"No Noun was specified to describe what property is desired\" />";

            try
            {
                // Look for property on current user
                string propertyName = xe.Name.ToString();
                if (String.Compare(propertyName,"OtherSettings",true)!=0)
                {
                    Type currUserType = typeof(CurrentUser);
                    PropertyInfo piUser = currUserType.GetProperty(propertyName);
                    object result = piUser.GetValue(PrmApplication.ApplicationContext.CurrentUser);

                    return String.Format("<completed value=\"{0}\" />", result == null ? "NULL" : result);
                }

                // Other setting
                string settingName = XUtil.GetAttributeValue(xe, "name", (string)null);
                if (String.IsNullOrEmpty(settingName))
                    return "<warning message=\"The name attribute is missing\" />";

                return
                    String.Format("<completed value=\"{0}\" />",
                                  PrmApplication.ApplicationContext.CurrentUser.GetOtherSettings<string>(settingName));
            }
            catch (Exception ex)
            {
                return String.Format("<error message=\"{0}\" />", ex.Message);
            }
        }

        #region Properties

        public static LogonDialog LogonDialog
        {
            get { return logonDialog; }
            set { logonDialog = value; }
        }

        public static bool Enabled
        {
            get
            {
                return enabled;
            }
        }

        #endregion
    }
}
