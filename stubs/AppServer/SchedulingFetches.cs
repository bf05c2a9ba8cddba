// Stand-in for the product's application server (another program that cannot be had here): the
// named fetches (stored procedures) of the schedule, answered from the stand-in's own tables.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Neo.Core;

namespace ApplicationServerStandIn
{
    /// <summary>The scheduling named fetches: LoadAppointments, LoadCalendars, LoadPatient.</summary>
    public static class SchedulingFetches
    {
        public static void Register(DataSetDataStore database)
        {
            database.RegisterNamedFetch("LoadAppointments", LoadAppointments);
            database.RegisterNamedFetch("LoadCalendars", LoadCalendars);
            database.RegisterNamedFetch("LoadPatient", LoadPatient);
        }

        /// <summary>
        /// ViewAppointment rows of the calendars (@calendarUids, a quoted list) that start from
        /// @startDate up to @endDate, by start: each appointment with its patient's name.
        /// </summary>
        private static DataSet LoadAppointments(DataSet database, object[] parameters)
        {
            DateTime start = ((NeoDate)Parameter(parameters, "@startDate")).Value;
            DateTime end = ((NeoDate)Parameter(parameters, "@endDate")).Value;
            HashSet<Guid> calendars = Uids((string)Parameter(parameters, "@calendarUids"));
            var view = new DataTable("ViewAppointment");
            foreach (string column in new[] { "AppointmentUid", "CalendarUid", "PatientUid", "AppointmentTypeUid", "AppointmentStatusUid" })
            {
                view.Columns.Add(column, typeof(Guid));
            }
            view.Columns.Add("StartDateTime", typeof(DateTime));
            view.Columns.Add("EndDateTime", typeof(DateTime));
            view.Columns.Add("Reason", typeof(string));
            view.Columns.Add("FullName", typeof(string));
            DataTable appointments = database.Tables["Appointment"];
            if (appointments == null)
            {
                return Result(view);
            }
            IEnumerable<DataRow> rows = appointments.Rows.Cast<DataRow>()
                .Where(r => r.RowState != DataRowState.Deleted && r["CalendarUid"] is Guid && calendars.Contains((Guid)r["CalendarUid"]))
                .Where(r => (DateTime)r["StartDateTime"] >= start && (DateTime)r["StartDateTime"] < end)
                .OrderBy(r => (DateTime)r["StartDateTime"]);
            foreach (DataRow row in rows)
            {
                DataRow item = view.NewRow();
                foreach (DataColumn column in view.Columns)
                {
                    if (appointments.Columns.Contains(column.ColumnName))
                    {
                        item[column] = row[column.ColumnName];
                    }
                }
                DataRow person = Find(database, "Person", "PersonUid", row["PatientUid"]);
                if (person != null)
                {
                    item["FullName"] = person["FirstName"] + " " + person["LastName"];
                }
                view.Rows.Add(item);
            }
            return Result(view);
        }

        /// <summary>The ListCalendar rows of @pCalendarUids (a quoted list).</summary>
        private static DataSet LoadCalendars(DataSet database, object[] parameters)
        {
            HashSet<Guid> calendars = Uids((string)Parameter(parameters, "@pCalendarUids"));
            DataTable table = database.Tables["ListCalendar"];
            DataTable result = table.Clone();
            foreach (DataRow row in table.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && calendars.Contains((Guid)r["CalendarUid"])))
            {
                result.ImportRow(row);
            }
            return Result(result);
        }

        /// <summary>The Patient row of the person @guid, and the person.</summary>
        private static DataSet LoadPatient(DataSet database, object[] parameters)
        {
            object uid = Parameter(parameters, "@guid");
            var result = new DataSet();
            foreach (string tableName in new[] { "Patient", "Person" })
            {
                DataTable table = database.Tables[tableName];
                DataRow row = Find(database, tableName, "PersonUid", uid);
                if (table != null)
                {
                    DataTable copy = table.Clone();
                    if (row != null)
                    {
                        copy.ImportRow(row);
                    }
                    result.Tables.Add(copy);
                }
            }
            return result;
        }

        private static object Parameter(object[] parameters, string name)
        {
            for (int i = 0; i + 1 < parameters.Length; i += 2)
            {
                if (string.Equals((string)parameters[i], name, StringComparison.OrdinalIgnoreCase))
                {
                    return parameters[i + 1];
                }
            }
            throw new ArgumentException("The named fetch needs the parameter " + name + ".");
        }

        private static HashSet<Guid> Uids(string quotedList)
        {
            return new HashSet<Guid>(quotedList.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(u => new Guid(u.Trim().Trim('\''))));
        }

        private static DataRow Find(DataSet database, string tableName, string keyColumn, object key)
        {
            DataTable table = database.Tables[tableName];
            if (table == null || key == null || key == DBNull.Value)
            {
                return null;
            }
            return table.Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted && key.Equals(r[keyColumn]));
        }

        private static DataSet Result(DataTable table)
        {
            var result = new DataSet();
            result.Tables.Add(table);
            return result;
        }
    }
}
