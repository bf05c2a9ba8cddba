using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using cyviRix.Prm.Client.Data;
using WebEngine;

namespace Prm.Client.Tests.Dialogs
{
    /// <summary>A user logged in to the stand-in up to the licence check, rows in its tables, page-script calls and dialogs.</summary>
    internal static class DialogSession
    {
        private static int users;

        /// <summary>Logs a new user in as HomepageTests does.</summary>
        public static void LogIn()
        {
            ProgramConfiguration.Restore();
            string login = "dialogs" + Interlocked.Increment(ref users);
            Guid person = StandInServer.AddUser(login, "pw");
            StandInServer.Connect(login, "pw");
            PrmApplication.RuntimeContext.SetUser(person, true, Guid.Empty, Guid.Empty, Guid.Empty, login, false);
        }

        /// <summary>Inserts a row into the stand-in's table of the entity class; gives its key.</summary>
        public static Guid Insert(Type entity, params object[] columnsAndValues)
        {
            lock (StandInServer.Data)
            {
                DataTable table = StandInServer.Server.Database.EnsureTable(entity);
                string key = (string)table.ExtendedProperties["PrimaryKey"];
                DataRow row = table.NewRow();
                row[key] = Guid.NewGuid();
                for (int i = 0; i < columnsAndValues.Length; i += 2)
                {
                    row[(string)columnsAndValues[i]] = columnsAndValues[i + 1] ?? DBNull.Value;
                }
                table.Rows.Add(row);
                table.AcceptChanges();
                return (Guid)row[key];
            }
        }

        /// <summary>Runs the statement as the page does on the UI thread, whose message loop goes on meanwhile.</summary>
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

        /// <summary>A page-script string literal of the text.</summary>
        public static string Literal(string text)
        {
            return "'" + text.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
        }

        /// <summary>
        /// Once a form of type T opens (modal), hands it to <paramref name="work"/>, which closes it;
        /// the action returned throws what the work threw (the form is then closed for it).
        /// </summary>
        public static Action WhenOpen<T>(Action<T> work) where T : Form
        {
            Exception failure = null;
            var timer = new System.Windows.Forms.Timer { Interval = 20 };
            timer.Tick += (sender, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form != null)
                {
                    timer.Dispose();
                    try
                    {
                        work(form);
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                        form.Close();
                    }
                }
            };
            timer.Start();
            return () =>
            {
                if (failure != null)
                {
                    throw new InvalidOperationException("The work on the open " + typeof(T).Name + " failed.", failure);
                }
            };
        }
    }
}
