using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.WebBrowser;
using Neo.Core;
using Prm.Client.Tests.UI;

namespace Prm.Client.Tests.Demographics
{
    /// <summary>
    /// A user behind the licence check with the patient screens' permissions, a patient in the
    /// stand-in's database, and the patient's demographics opened by the program's own call on a
    /// UI thread of their own; page script reaches the handlers through the browser's script bridge.
    /// </summary>
    internal sealed class PatientScreen : IDisposable
    {
        public PatientScreen(Form form, PrmWebBrowser browser)
        {
            Form = form;
            Browser = browser;
        }

        public Form Form { get; private set; }

        /// <summary>The browser showing the page.</summary>
        public PrmWebBrowser Browser { get; private set; }

        /// <summary>Logs a new user in as the program does up to the licence check; returns the user's person.</summary>
        public static Guid Login(int mask = 15)
        {
            ProgramConfiguration.Restore();
            string login = "pat" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Guid user = StandInServer.AddUser(login, "pw");
            lock (StandInServer.Data)
            {
                foreach (string permission in new[] { "ViewFindPatient", "patientnote", "Account", "ViewPharmacy" })
                {
                    StandInServer.Data.Tables["AccessControl"].Rows.Add(user, permission, true, mask);
                }
            }
            StandInServer.Connect(login, "pw");
            PrmApplication.RuntimeContext.SetUser(user, false, Guid.Empty, Guid.Empty, Guid.Empty, login, false);
            PrmApplication.ApplicationContext.LoadAccessControl(user);
            string error;
            Assert(PrmApplication.ApplicationContext.InitDatabase(null, out error), error);
            using (var context = new ObjectContext(StandInServer.Server.Database))
            {
                Person person = new PersonFactory(context).CreateObject(user);
                person.FullName = login + " user";
                context.SaveChanges();
            }
            return user;
        }

        /// <summary>A patient with a first and last name (the stand-in fills in the full name), birth date, record number, address and two phones (one taking text messages); returns its uid.</summary>
        public static Guid AddPatient(string lastName, Action<ObjectContext, Guid> more = null)
        {
            using (var context = new ObjectContext(StandInServer.Server.Database))
            {
                Person person = context.CreateObject<Person>();
                person.FirstName = "Ann";
                person.LastName = lastName;
                person.Birthdate = new DateTime(1970, 5, 4);
                person.Address1Line1 = "1 Main St";
                person.Address1City = "Springfield";
                person.Address1State = "IL";
                person.Address1Zip = "62701";
                person.Phone1Number = "555-0100";
                person.Phone1Type = "Home";
                person.Phone2Number = "555-0199";
                person.Phone2Type = "Cell";
                person.Phone2SmsEnabled = true;
                Guid uid = person.PersonUid;
                cyviRix.Prm.BusinessObject.Patient patient = new PatientFactory(context).CreateObject(uid);
                patient.MedicalRecordNumber = "MRN-" + lastName;
                more?.Invoke(context, uid);
                context.SaveChanges();
                return uid;
            }
        }

        /// <summary>Opens the patient's demographics from a thread without a message loop: the screen gets a UI thread of its own.</summary>
        public static PatientScreen Open(Guid patientUid)
        {
            cyviRix.Prm.Client.UI.MainMenu.OpenPatientDemographics(null, patientUid);
            PrmFormBrowser form = null;
            Ui.WaitUntil(() => (form = Application.OpenForms.OfType<PrmFormBrowser>().LastOrDefault(f => f.PatientUid == patientUid)) != null);
            Ui.WaitUntil(() => Ui.On(form, () => form.WebBrowser.axWebBrowser.Document?.InvokedScripts.Contains("init1") == true));
            return new PatientScreen(form, form.WebBrowser);
        }

        /// <summary>Runs <paramref name="open"/> on a UI thread of its own, which then runs the form it gives.</summary>
        public static Form Start(Func<Form> open)
        {
            Form form = null;
            Exception error = null;
            var opened = new ManualResetEvent(false);
            var thread = new Thread(() =>
            {
                try
                {
                    form = open();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                opened.Set();
                if (form != null)
                {
                    Application.Run(form);
                }
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            opened.WaitOne();
            if (error != null)
            {
                throw error;
            }
            return form;
        }

        /// <summary>Runs the page-script statement and gives its value.</summary>
        public object Run(string statement)
        {
            return End(Begin(statement));
        }

        /// <summary>Starts the page-script statement (one that opens a dialog goes on meanwhile).</summary>
        public IAsyncResult Begin(string statement)
        {
            return Form.BeginInvoke(new Func<Task<object>>(() => Browser.axWebBrowser.RunScript(statement)));
        }

        /// <summary>The value of a statement started with <see cref="Begin"/>.</summary>
        public object End(IAsyncResult started)
        {
            var task = (Task<object>)Form.EndInvoke(started);
            return task.GetAwaiter().GetResult();
        }

        /// <summary>The modal dialog of type T (and titled <paramref name="title"/>, when given), once it is open.</summary>
        public T Dialog<T>(string title = null) where T : Form
        {
            T dialog = null;
            Ui.WaitUntil(() => Ui.On(Form, () => (dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Modal && f.Visible && (title == null || f.Text == title))) != null));
            return dialog;
        }

        /// <summary>Fills in the modal dialog of type T on its thread, then clicks its OK.</summary>
        public void Answer<T>(Action<T> fill, string title = null) where T : Form
        {
            T dialog = Dialog<T>(title);
            Ui.On(dialog, () => fill(dialog));
            Click(dialog, "OK");
        }

        /// <summary>Runs a page-script statement that opens a dialog, answers the dialog and gives the statement's value.</summary>
        public object RunWithDialog<T>(string statement, Action<T> fill, string title = null) where T : Form
        {
            IAsyncResult started = Begin(statement);
            Answer(fill, title);
            return End(started);
        }

        /// <summary>The text box of that name on the form.</summary>
        public static TextBox Text(Form form, string name)
        {
            return Find<TextBox>(form, t => t.Name == name);
        }

        /// <summary>The business object an edit dialog (FormEdit) edits.</summary>
        public static T Edited<T>(FormEdit dialog) where T : EntityObject
        {
            return (T)dialog.PrmDOUserControl.DataObject.GO;
        }

        /// <summary>The first value of <paramref name="element"/> in the section's XML.</summary>
        public string Value(string section, string element)
        {
            var xml = new System.Xml.XmlDocument();
            xml.LoadXml((string)Run("cyviRix.Patient." + section));
            return xml.SelectSingleNode("//" + element)?.InnerText;
        }

        /// <summary>Clicks the dialog's button of that text on the dialog's thread.</summary>
        public void Click(Form dialog, string button)
        {
            Ui.On(dialog, () => Find<Button>(dialog, b => b.Text == button).PerformClick());
        }

        /// <summary>The first control of type T under <paramref name="root"/> that matches, or null.</summary>
        public static T Find<T>(Control root, Func<T, bool> match) where T : Control
        {
            foreach (Control child in root.Controls)
            {
                T found = child is T && match((T)child) ? (T)child : Find(child, match);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>The rows of a table in the stand-in's database that satisfy the filter.</summary>
        public static DataRow[] Rows(string table, string filter)
        {
            lock (StandInServer.Data)
            {
                DataTable rows = StandInServer.Data.Tables[table];
                return rows == null ? new DataRow[0] : rows.Select(filter);
            }
        }

        public void Dispose()
        {
            Ui.Close(Form);
            Ui.WaitUntil(() => Form.IsDisposed);
        }

        private static void Assert(bool condition, string message)
        {
            if (!condition)
            {
                throw new InvalidOperationException(message);
            }
        }
    }
}
