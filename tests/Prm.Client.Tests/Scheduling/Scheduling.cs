using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.Desktop;
using WebEngine;

namespace Prm.Client.Tests.Scheduling
{
    /// <summary>
    /// A scheduling session behind the licence check: a user of its own on the stand-in server
    /// with the rights given, logged in; rows put into the stand-in's tables; page-script calls run
    /// as the page makes them; modal dialogs answered in turn while they are open.
    /// </summary>
    internal sealed class Scheduling : IDisposable
    {
        private static int users;
        private readonly SynchronizationContext testContext = SynchronizationContext.Current;
        private readonly DesktopForm mainForm = new DesktopForm("http://127.0.0.1:1");
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 30 };
        private readonly Queue<Action<Form>> answers = new Queue<Action<Form>>();

        public Scheduling(params string[] rights)
        {
            ProgramConfiguration.Restore();
            string login = "sched" + Interlocked.Increment(ref users);
            Person = StandInServer.AddUser(login, "pw");
            lock (StandInServer.Data)
            {
                foreach (string right in rights)
                {
                    StandInServer.Data.Tables["AccessControl"].Rows.Add(Person, right, true, 1);
                }
            }
            StandInServer.Connect(login, "pw");
            PrmApplication.RuntimeContext.SetUser(Person, false, Guid.Empty, Guid.Empty, Guid.Empty, login, false);
            string error;
            if (!PrmApplication.ApplicationContext.InitDatabase(null, out error))
            {
                throw new InvalidOperationException(error);
            }
            PrmApplication.ApplicationContext.LoadAccessControl(Person);
            PrmApplication.ApplicationContext.SetMainForm(mainForm);
            CurrentUser.AppointmentClipboardList = new List<Guid>();
            Insert(typeof(cyviRix.Prm.BusinessObject.Person), Person, "FirstName", "Sam", "LastName", login);
            timer.Tick += (s, e) => AnswerOpenDialog();
            timer.Start();
        }

        /// <summary>The logged-in user.</summary>
        public Guid Person { get; private set; }

        /// <summary>Captions of the message boxes answered, in order.</summary>
        public readonly List<string> Messages = new List<string>();

        /// <summary>Inserts a row into the stand-in's table of the class (key given or new); gives the key.</summary>
        public static Guid Insert(Type entity, params object[] columnsAndValues)
        {
            return Insert(entity, Guid.NewGuid(), columnsAndValues);
        }

        public static Guid Insert(Type entity, Guid uid, params object[] columnsAndValues)
        {
            lock (StandInServer.Data)
            {
                DataTable table = StandInServer.Server.Database.EnsureTable(entity);
                DataRow row = table.NewRow();
                row[(string)table.ExtendedProperties["PrimaryKey"]] = uid;
                for (int i = 0; i < columnsAndValues.Length; i += 2)
                {
                    row[(string)columnsAndValues[i]] = columnsAndValues[i + 1] ?? DBNull.Value;
                }
                table.Rows.Add(row);
                table.AcceptChanges();
            }
            return uid;
        }

        /// <summary>The stand-in's rows of the class that satisfy the filter (DataTable.Select syntax).</summary>
        public static DataRow[] Rows(Type entity, string filter)
        {
            lock (StandInServer.Data)
            {
                return StandInServer.Server.Database.EnsureTable(entity).Select(filter);
            }
        }

        /// <summary>A calendar open from 8:00 to 17:00 in 15-minute slots.</summary>
        public static Guid Calendar(string name, BookingLevels bookingLevel)
        {
            return Insert(typeof(ListCalendar), "Name", name, "BookingLevel", (int)bookingLevel, "StartTime", (short)480, "EndTime", (short)1020, "DisplayInterval", (short)15);
        }

        /// <summary>The appointment status of that name (made once).</summary>
        public static Guid Status(string name, bool cancels = false, bool scheduled = false)
        {
            DataRow[] rows = Rows(typeof(ListAppointmentStatus), "Name = '" + name + "'");
            return rows.Length > 0 ? (Guid)rows[0]["AppointmentStatusUid"] : Insert(typeof(ListAppointmentStatus), "Name", name, "IsCanceledStatus", cancels, "IsScheduledStatus", scheduled, "Inactive", false, "Color", 255);
        }

        /// <summary>An appointment of the patient on the calendar.</summary>
        public static Guid Appointment(Guid calendar, Guid patient, DateTime start, int minutes, string reason = "Check-up")
        {
            return Insert(typeof(cyviRix.Prm.BusinessObject.Appointment), "CalendarUid", calendar, "PatientUid", patient, "StartDateTime", start, "EndDateTime", start.AddMinutes(minutes),
                "Duration", minutes, "Reason", reason, "AppointmentStatusUid", Status("Scheduled", scheduled: true), "ClipboardUserUid", Guid.Empty);
        }

        /// <summary>Runs the page-script statement on this thread, whose message loop goes on meanwhile.</summary>
        public static object Run(WebView page, string statement)
        {
            Task<object> task = page.RunScript(statement);
            while (!task.IsCompleted)
            {
                Application.DoEvents();
                Thread.Sleep(1);
            }
            return task.GetAwaiter().GetResult();
        }

        /// <summary>The next modal dialog that opens is answered so.</summary>
        public void Answer(Action<Form> answer)
        {
            answers.Enqueue(answer);
        }

        /// <summary>The next message box is answered with the result.</summary>
        public void Answer(DialogResult result)
        {
            Answer(form => form.DialogResult = result);
        }

        /// <summary>The next edit dialog gets the control's value set and is closed with OK.</summary>
        public void AnswerEdit<T>(string controlName, Action<T> set) where T : Control
        {
            Answer(form =>
            {
                set((T)form.Controls.Find(controlName, true).Single());
                form.DialogResult = DialogResult.OK;
            });
        }

        /// <summary>True when every answer given was used.</summary>
        public bool AllAnswered
        {
            get { return answers.Count == 0; }
        }

        private void AnswerOpenDialog()
        {
            Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
            if (dialog != null && answers.Count > 0 && !dialog.IsDisposed && dialog.Tag as string != "answered")
            {
                dialog.Tag = "answered";
                Messages.Add(dialog.Text);
                answers.Dequeue()(dialog);
            }
        }

        public void Dispose()
        {
            timer.Dispose();
            PrmApplication.ApplicationContext.SetMainForm(null);
            mainForm.Dispose();
            // A form shown on the test's thread leaves WinForms' context there; later tests block on tasks.
            SynchronizationContext.SetSynchronizationContext(testContext);
        }
    }
}
