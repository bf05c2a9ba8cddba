using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using cyviRix.Prm.Client.Data;
using WebEngine;

namespace Prm.Client.Tests.Medications
{
    /// <summary>A user logged in to the stand-in up to the licence check, rows in its tables, and page-script calls.</summary>
    internal static class MedsSession
    {
        private static int users;

        /// <summary>Logs a new user in as HomepageTests does; gives the user's person uid.</summary>
        public static Guid LogIn()
        {
            ProgramConfiguration.Restore();
            string login = "meds" + Interlocked.Increment(ref users);
            Guid person = StandInServer.AddUser(login, "pw");
            StandInServer.Connect(login, "pw");
            PrmApplication.RuntimeContext.SetUser(person, true, Guid.Empty, Guid.Empty, Guid.Empty, login, false);
            string message;
            PrmApplication.ApplicationContext.LoadCurrentUser(out message, true);
            return person;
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
                    string column = (string)columnsAndValues[i];
                    if (!table.Columns.Contains(column))
                    {
                        table.Columns.Add(column, columnsAndValues[i + 1].GetType());
                    }
                    row[column] = columnsAndValues[i + 1] ?? DBNull.Value;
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
    }
}
