// Stand-in for the product's application server (another program that cannot be had here): the
// named fetches (stored procedures) and views of the schedule, answered from the stand-in's own
// tables.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Neo.Core;

namespace ApplicationServerStandIn
{
    /// <summary>
    /// The scheduling named fetches (LoadAppointments, LoadCalendars) and views
    /// (ViewFindWaitingListDetail, ViewFindAppointmentClipboard, ViewPatientAppointments).
    /// </summary>
    public static class SchedulingFetches
    {
        public static void Register(DataSetDataStore database)
        {
            database.RegisterNamedFetch("LoadAppointments", LoadAppointments);
            database.RegisterNamedFetch("LoadCalendars", LoadCalendars);
            database.RegisterView("ViewFindWaitingListDetail", ViewFindWaitingListDetail);
            database.RegisterView("ViewFindAppointmentClipboard", ViewFindAppointmentClipboard);
            database.RegisterView("ViewPatientAppointments", ViewPatientAppointments);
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
            return Result(Derive(database, "ViewAppointment", "Appointment",
                rows => rows.Where(r => r["CalendarUid"] is Guid && calendars.Contains((Guid)r["CalendarUid"]))
                    .Where(r => (DateTime)r["StartDateTime"] >= start && (DateTime)r["StartDateTime"] < end)
                    .OrderBy(r => (DateTime)r["StartDateTime"]),
                (row, item) => item["FullName"] = FullName(database, row["PatientUid"]),
                "AppointmentUid", typeof(Guid), "CalendarUid", typeof(Guid), "PatientUid", typeof(Guid), "AppointmentTypeUid", typeof(Guid), "AppointmentStatusUid", typeof(Guid),
                "StartDateTime", typeof(DateTime), "EndDateTime", typeof(DateTime), "Reason", typeof(string), "FullName", typeof(string)));
        }

        /// <summary>The view of the waiting-list entries (RelWaitingListWaitingListDetail): each entry with its patient's name.</summary>
        private static DataTable ViewFindWaitingListDetail(DataSet database)
        {
            return Derive(database, "ViewFindWaitingListDetail", "RelWaitingListWaitingListDetail", rows => rows,
                (row, item) => item["FullName"] = FullName(database, row["PatientUid"]),
                "RelWaitingListWaitingListDetailUid", typeof(Guid), "WaitingListUid", typeof(Guid), "PatientUid", typeof(Guid), "CalendarUid", typeof(Guid),
                "AppointmentTypeUid", typeof(Guid), "Notes", typeof(string), "Inactive", typeof(bool), "CreatedDateTime", typeof(DateTime), "FullName", typeof(string));
        }

        /// <summary>The view of the appointments on a user's clipboard: each with its patient's, calendar's and type's names.</summary>
        private static DataTable ViewFindAppointmentClipboard(DataSet database)
        {
            return Derive(database, "ViewFindAppointmentClipboard", "Appointment",
                rows => rows.Where(r => r["ClipboardUserUid"] is Guid && (Guid)r["ClipboardUserUid"] != Guid.Empty),
                (row, item) =>
                {
                    item["FullName"] = FullName(database, row["PatientUid"]);
                    item["Calendar"] = Column(database, "ListCalendar", "CalendarUid", row["CalendarUid"], "Name");
                    item["AppointmentType"] = Column(database, "ListAppointmentType", "AppointmentTypeUid", row["AppointmentTypeUid"], "Name");
                },
                "AppointmentUid", typeof(Guid), "StartDateTime", typeof(DateTime), "FullName", typeof(string), "Calendar", typeof(string), "AppointmentType", typeof(string));
        }

        /// <summary>
        /// The view of the patients' appointments: each with its calendar's name, its provider, the
        /// visit made for it, its status and its type.
        /// </summary>
        private static DataTable ViewPatientAppointments(DataSet database)
        {
            return Derive(database, "ViewPatientAppointments", "Appointment", rows => rows,
                (row, item) =>
                {
                    item["Calendar"] = Column(database, "ListCalendar", "CalendarUid", row["CalendarUid"], "Name");
                    item["Provider"] = FullName(database, row["ProviderUid"]);
                    item["VisitUid"] = Column(database, "Visit", "AppointmentUid", row["AppointmentUid"], "VisitUid");
                    item["AppointmentStatus"] = Column(database, "ListAppointmentStatus", "AppointmentStatusUid", row["AppointmentStatusUid"], "Name");
                    item["AppointmentStatusColor"] = Column(database, "ListAppointmentStatus", "AppointmentStatusUid", row["AppointmentStatusUid"], "Color");
                    item["IsCanceledStatus"] = Column(database, "ListAppointmentStatus", "AppointmentStatusUid", row["AppointmentStatusUid"], "IsCanceledStatus");
                    item["AppointmentType"] = Column(database, "ListAppointmentType", "AppointmentTypeUid", row["AppointmentTypeUid"], "Name");
                },
                "AppointmentUid", typeof(Guid), "PatientUid", typeof(Guid), "StartDateTime", typeof(DateTime), "Duration", typeof(int), "Calendar", typeof(string),
                "ProviderUid", typeof(Guid), "Provider", typeof(string), "VisitUid", typeof(Guid), "AppointmentStatusUid", typeof(Guid), "AppointmentStatus", typeof(string),
                "AppointmentStatusColor", typeof(int), "IsCanceledStatus", typeof(bool), "AppointmentTypeUid", typeof(Guid), "AppointmentType", typeof(string), "Reason", typeof(string));
        }

        /// <summary>
        /// The view <paramref name="name"/> of the columns given (name, type, ...): a row for each
        /// live row of <paramref name="baseTable"/> that <paramref name="select"/> keeps, in its
        /// order, with the values of the columns they share, completed by <paramref name="fill"/>.
        /// </summary>
        internal static DataTable Derive(DataSet database, string name, string baseTable, Func<IEnumerable<DataRow>, IEnumerable<DataRow>> select, Action<DataRow, DataRow> fill, params object[] columns)
        {
            var view = new DataTable(name);
            for (int i = 0; i < columns.Length; i += 2)
            {
                view.Columns.Add((string)columns[i], (Type)columns[i + 1]);
            }
            DataTable table = database.Tables[baseTable];
            if (table == null)
            {
                return view;
            }
            foreach (DataRow row in select(table.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted)))
            {
                DataRow item = view.NewRow();
                foreach (DataColumn column in view.Columns)
                {
                    if (table.Columns.Contains(column.ColumnName))
                    {
                        item[column] = row[column.ColumnName];
                    }
                }
                fill(row, item);
                view.Rows.Add(item);
            }
            return view;
        }

        /// <summary>The person's first and last name; DB null when there is no such person.</summary>
        private static object FullName(DataSet database, object personUid)
        {
            DataRow person = Find(database, "Person", "PersonUid", personUid);
            return person == null ? (object)DBNull.Value : person["FirstName"] + " " + person["LastName"];
        }

        /// <summary>The column of the row of the table whose key column holds the key; DB null when there is none.</summary>
        private static object Column(DataSet database, string tableName, string keyColumn, object key, string column)
        {
            DataRow row = Find(database, tableName, keyColumn, key);
            return row == null || !row.Table.Columns.Contains(column) ? DBNull.Value : row[column];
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

        internal static DataRow Find(DataSet database, string tableName, string keyColumn, object key)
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
