/*
 * Seeds the application server's data tables with one fixed set of rows for the desktop panels,
 * then logs the client in. The rows cover people, patients, messages, visit notes, hospital stays,
 * document folders and measures. The Guid fields hold the keys of those rows, so tests can find or
 * click them. User is the server's own person, so rows keyed to it belong to the logged-in user.
 * Add runs through a Lazy, so the rows go in once however many tests call LogIn. Row fills each
 * row from column name and value pairs.
 */
using System;
using System.Data;
using cyviRix.Prm.BusinessObject;
using Neo.Core;
using Prm.Client.Tests.UI;

namespace Prm.Client.Tests.Desktop
{
    /// <summary>The rows the desktop panels of the "demo" user list, put into the application-server stand-in once.</summary>
    internal static class DesktopData
    {
        /// <summary>
        /// The logged-in person; the filters, recipients, providers and cosign rows below point at
        /// it.
        /// </summary>
        public static readonly Guid User = AppServer.PersonUid;
        /// <summary>
        /// These keys are new on each run, so tests must read the fields rather than fixed values.
        /// All of them are set before Add can run, because Add runs only from LogIn.
        /// </summary>
        public static readonly Guid Jane = Guid.NewGuid();
        public static readonly Guid Rick = Guid.NewGuid();
        public static readonly Guid Provider = Guid.NewGuid();
        public static readonly Guid Hospital = Guid.NewGuid();
        public static readonly Guid JaneStay = Guid.NewGuid();
        public static readonly Guid RickStay = Guid.NewGuid();
        public static readonly Guid JaneVisit = Guid.NewGuid();
        public static readonly Guid JaneAppointment = Guid.NewGuid();
        public static readonly Guid RickVisit = Guid.NewGuid();
        /// <summary>
        /// Key of the filter whose criteria names Retired, kept so tests can pick that filter.
        /// </summary>
        public static readonly Guid BrokenCentre = Guid.NewGuid();
        public static readonly Guid Faxes = Guid.NewGuid();

        /// <summary>
        /// The default Lazy mode runs Add on one thread only and caches its true. An exception from
        /// Add is cached as well and rethrown on every later LogIn.
        /// </summary>
        private static readonly Lazy<bool> added = new Lazy<bool>(Add);

        /// <summary>Adds the rows (once) and logs the client in as "demo".</summary>
        public static void LogIn()
        {
            ProgramConfiguration.Restore();
            // Reading Value is what runs Add; ToString only discards the result.
            added.Value.ToString();
            AppServer.LogIn();
            // As the program's start does.
            cyviRix.Prm.Client.Data.PrmApplication.ApplicationContext.DependencyService = new Prm.Client.PrmClientDependencyService();
        }

        private static bool Add()
        {
            DataSetDataStore store = AppServer.Store;
            DataSet data = store.DataSet;
            // These are the types whose tables the rows below fill. AccessControl is not listed
            // and must already exist, and ServiceSite gets its two columns by hand.
            foreach (Type type in new[] { typeof(Person), typeof(Patient), typeof(ListMessageUrgency), typeof(ListMessageType), typeof(Message), typeof(MessageFilter), typeof(ViewMessageFilter), typeof(ListNoteFilter),
                typeof(ViewVisitNote), typeof(VisitCoSign), typeof(Visit), typeof(ViewVisitFilter), typeof(HospitalRound), typeof(DocumentLinkingDesktop), typeof(MeaingfulUseSummaryCoreAndMenuSet), typeof(Appointment) })
            {
                store.EnsureTable(type);
            }
            // Holds the DataSet's lock while adding, so code that locks the same DataSet sees none
            // or all of these rows.
            lock (data)
            {
                // The Contains check keeps a ServiceSite table that already exists.
                if (!data.Tables.Contains("ServiceSite"))
                {
                    data.Tables.Add("ServiceSite").Columns.Add("ServiceSiteUid", typeof(Guid));
                    data.Tables["ServiceSite"].Columns.Add("Name", typeof(string));
                }
                // Positional Rows.Add, so the values must follow AccessControl's column order.
                data.Tables["AccessControl"].Rows.Add(User, "demographics", true, 0);
                // Every uid gets a Person row with a first and last name. Only the two patients
                // also get Patient rows.
                Row(data, "Person", "PersonUid", User, "FirstName", "Demo", "LastName", "User");
                Row(data, "Person", "PersonUid", Jane, "FirstName", "Jane", "LastName", "Doe");
                Row(data, "Person", "PersonUid", Rick, "FirstName", "Rick", "LastName", "Roe");
                Row(data, "Person", "PersonUid", Provider, "FirstName", "Ann", "LastName", "Smith");
                Row(data, "Patient", "PersonUid", Jane);
                Row(data, "Patient", "PersonUid", Rick);
                Row(data, "ServiceSite", "ServiceSiteUid", Hospital, "Name", "General Hospital");

                // The message view rows below refer to these urgencies by name and color, not by
                // uid.
                Row(data, "ListMessageUrgency", "MessageUrgencyUid", Guid.NewGuid(), "Name", "Normal", "ExternalID", "N", "HTMLColor", "black");
                Row(data, "ListMessageUrgency", "MessageUrgencyUid", Guid.NewGuid(), "Name", "Urgent", "ExternalID", "U", "HTMLColor", "red");
                // Both filters belong to User, and each Criteria string holds a {0} placeholder.
                Row(data, "MessageFilter", "MessageFilterUid", Guid.NewGuid(), "UserUid", User, "Name", "My Messages", "Criteria", "RecipientUid = {0}");
                Row(data, "MessageFilter", "MessageFilterUid", BrokenCentre, "UserUid", User, "Name", "Old Filter", "Criteria", "Retired = {0}");
                Row(data, "ListMessageType", "MessageTypeUid", SystemGuid.TCMessageType);
                Guid call = Guid.NewGuid(), order = Guid.NewGuid();
                // One detail is plain text and the other RTF. The view rows share these
                // MessageUids and carry the text a list shows.
                Row(data, "Message", "MessageUid", call, "MessageTypeUid", SystemGuid.TCMessageType, "Detail", "Jane called: call back about the lab results");
                Row(data, "Message", "MessageUid", order, "MessageTypeUid", SystemGuid.TCMessageType, "Detail", @"{\rtf1\ansi Order gloves, size \b M\b0\par}");
                // Times are built from DateTime.Today, so the messages always fall on the day of
                // the run, at 9 and at 10.
                Row(data, "ViewMessageFilter", "MessageUid", call, "MessageTypeUid", SystemGuid.TCMessageType, "RecipientUid", User, "CreatedDateTime", DateTime.Today.AddHours(9), "MessageUrgency", "Urgent",
                    "HTMLColor", "red", "PatientUid", Jane, "Patient", "Doe, Jane", "MedicalRecordNumber", "MRN-1", "Header", "Call back about the lab results");
                Row(data, "ViewMessageFilter", "MessageUid", order, "MessageTypeUid", SystemGuid.TCMessageType, "RecipientUid", User, "CreatedDateTime", DateTime.Today.AddHours(10), "MessageUrgency", "Normal",
                    "HTMLColor", "black", "Header", "Order gloves");
                // A completed view row with no Message row behind it.
                Row(data, "ViewMessageFilter", "MessageUid", Guid.NewGuid(), "RecipientUid", User, "CreatedDateTime", DateTime.Today, "MessageUrgency", "Normal",
                    "MessageTypeUid", SystemGuid.TCMessageType, "IsCompleted", true, "Header", "Done already");

                Row(data, "ListNoteFilter", "NoteFilterUid", Guid.NewGuid(), "UserUid", User, "ShowIncomplete", true, "ShowApproval", true);
                // The first visit is today's, open and by User. The second is yesterday's,
                // completed by another provider and pending User's cosign through the VisitCoSign
                // row.
                Row(data, "ViewVisitNote", "VisitUid", JaneVisit, "VisitDate", DateTime.Today, "PatientUid", Jane, "AppointmentUid", JaneAppointment, "Reason", "Cough",
                    "ProviderUid", User, "MedicalRecordNumber", "MRN-1", "LastModifiedByUid", User, "LastModifiedDate", DateTime.Today);
                Row(data, "ViewVisitNote", "VisitUid", RickVisit, "VisitDate", DateTime.Today.AddDays(-1), "PatientUid", Rick, "IsCompleted", true, "ProviderUid", Provider,
                    "CosignProviderUid", User, "MedicalRecordNumber", "MRN-2");
                // IsApproved is stored as the enum's int value.
                Row(data, "VisitCoSign", "VisitCoSignUid", Guid.NewGuid(), "VisitUid", RickVisit, "CompletedUid", Provider, "CosignUid", User,
                    "ForwardDate", DateTime.Today, "IsApproved", (int)VisitCoSign.IsApproveds.PendingApproval);
                // The Visit rows reuse the view rows' uids. Only the first has an appointment,
                // today at 9.
                Row(data, "Visit", "VisitUid", JaneVisit, "PatientUid", Jane, "AppointmentUid", JaneAppointment);
                Row(data, "Appointment", "AppointmentUid", JaneAppointment, "PatientUid", Jane, "StartDateTime", DateTime.Today.AddHours(9));
                Row(data, "Visit", "VisitUid", RickVisit, "PatientUid", Rick);
                Row(data, "ViewVisitFilter", "VisitUid", JaneVisit, "VisitDate", DateTime.Today, "ProviderUid", User, "Patient", "Doe, Jane", "PatientUid", Jane, "Reason", "Cough");
                Row(data, "ViewVisitFilter", "VisitUid", RickVisit, "VisitDate", DateTime.Today.AddDays(-1), "ProviderUid", User, "Patient", "Roe, Rick", "PatientUid", Rick,
                    "IsCompleted", true, "Reason", "Back pain");

                // Two stays at the one hospital, admitted three and two days before the run.
                Row(data, "HospitalRound", "HospitalRoundUid", JaneStay, "PatientUid", Jane, "ServiceSiteUid", Hospital, "AdmitDate", DateTime.Today.AddDays(-3), "Location", "Room 12");
                Row(data, "HospitalRound", "HospitalRoundUid", RickStay, "PatientUid", Rick, "ServiceSiteUid", Hospital, "AdmitDate", DateTime.Today.AddDays(-2), "Location", "Ward B");

                // Two folders with unlinked and process counts; only the first folder's uid is
                // kept in a field.
                Row(data, "DocumentLinkingDesktop", "DocumentLinkingFolderTypeUid", Faxes, "FolderName", "Faxes", "UnlinkedCount", 4, "ProcessCount", 1);
                Row(data, "DocumentLinkingDesktop", "DocumentLinkingFolderTypeUid", Guid.NewGuid(), "FolderName", "Scans", "UnlinkedCount", 7, "ProcessCount", 2);

                // Two measures for User: one met (8 of 10, 80% against 60%) and one not (1 of 10,
                // 10% against 50%). The percentages are stored as text, not worked out from the
                // counts.
                Row(data, "MeaingfulUseSummaryCoreAndMenuSet", "MeaingfulUseSummaryCoreAndMenuSetUid", Guid.NewGuid(), "ProviderUid", User, "CategoryName", "Core",
                    "MeasureNumber", 1, "MeasureDesc", "CPOE for medication orders", "MetGoal", true, "NumeratorValue", 8, "DenominatorValue", 10, "CurrentValue", "80%", "GoalDesc", "60%");
                Row(data, "MeaingfulUseSummaryCoreAndMenuSet", "MeaingfulUseSummaryCoreAndMenuSetUid", Guid.NewGuid(), "ProviderUid", User, "CategoryName", "Menu",
                    "MeasureNumber", 2, "MeasureDesc", "Drug formulary checks", "MetGoal", false, "NumeratorValue", 1, "DenominatorValue", 10, "CurrentValue", "10%", "GoalDesc", "50%");
            }
            // The value is only there for the Lazy; Add is called for its rows.
            return true;
        }

        /// <summary>Adds a row of column name and value pairs.</summary>
        public static void Row(DataSet data, string table, params object[] values)
        {
            // NewRow takes the table's schema, and each pair sets one column, e.g. ("Name",
            // "Scans") sets row["Name"]. Columns not named keep their default, DBNull unless the
            // column sets one. An unknown table or column throws.
            DataRow row = data.Tables[table].NewRow();
            for (int i = 0; i < values.Length; i += 2)
            {
                row[(string)values[i]] = values[i + 1];
            }
            // The row is added only after every column is set, so any constraint of the table is
            // checked on the full row.
            data.Tables[table].Rows.Add(row);
        }
    }
}
