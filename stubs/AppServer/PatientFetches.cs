// Stand-in for the product's application server: the named fetches (stored procedures) that load
// a patient and what the patient screens show with it, answered from the stand-in's own tables; the
// patient find's view, derived from them; the full name the database gives a person saved without one.
using System;
using System.Data;
using System.Linq;
using Neo.Core;

namespace ApplicationServerStandIn
{
    /// <summary>Named fetches, view and trigger of the patient screens.</summary>
    public static class PatientFetches
    {
        public static void Register(TaskServer server)
        {
            // @guid (the patient), @useCache: the patient with the person's row.
            server.Database.RegisterNamedFetch("LoadPatient", (database, args) => Patient(database, Argument(args, "@guid")));
            // The patient (first argument): as LoadPatient, with the patient's contacts and visits.
            server.Database.RegisterNamedFetch("LoadPatientInformation", (database, args) =>
            {
                Guid patient = args.OfType<Guid>().First();
                DataSet result = Patient(database, patient);
                result.Tables.Add(ViewPersonContact(database, patient));
                result.Tables.Add(DataSetDataStore.Select(database, "ViewVisit", "PatientUid = {0}", patient));
                return result;
            });
            // @guid (the patient): the patient's provider relationships and the documents each provider gets.
            server.Database.RegisterNamedFetch("LoadPatientProviderUnifiedSummary", (database, args) => ProviderSummary(database, Argument(args, "@guid")));
            // The patient find's view: a row per patient with the person's uid, the caption the find
            // shows ("Last, First"), and the patient's record number and outside id.
            server.Database.RegisterView("ViewFindPatient", database => SchedulingFetches.Derive(database, "ViewFindPatient", "Patient", rows => rows,
                (row, item) =>
                {
                    DataRow person = SchedulingFetches.Find(database, "Person", "PersonUid", row["PersonUid"]);
                    item["Caption"] = person?["LastName"] + ", " + person?["FirstName"];
                },
                "PersonUid", typeof(Guid), "ExternalID", typeof(string), "MedicalRecordNumber", typeof(string), "Caption", typeof(string)));
            // As the database does, a person saved without a full name gets the first and last name.
            server.Database.RegisterTrigger("Person", person =>
            {
                if (string.IsNullOrEmpty(person["FullName"] as string))
                {
                    person["FullName"] = (person["FirstName"] + " " + person["LastName"]).Trim();
                }
            });
        }

        /// <summary>The patient's provider relationships, with their providers and the documents they get.</summary>
        private static DataSet ProviderSummary(DataSet database, Guid patientUid)
        {
            var result = new DataSet();
            DataTable relationships = DataSetDataStore.Select(database, "PatientProviderRelationship", "PatientUid = {0}", patientUid);
            result.Tables.Add(relationships);
            DataTable documents = null;
            foreach (DataRow relationship in relationships.Rows)
            {
                DataTable rows = DataSetDataStore.Select(database, "RelPatientProviderCDAFormatting", "PatientProviderRelationshipUid = {0}", relationship["PatientProviderRelationshipUid"]);
                if (documents == null)
                {
                    documents = rows;
                }
                else
                {
                    documents.Merge(rows);
                }
            }
            if (documents != null)
            {
                result.Tables.Add(documents);
            }
            return result;
        }

        /// <summary>The view of the patient's contacts: each PersonContact row with the contact person's FullName.</summary>
        private static DataTable ViewPersonContact(DataSet database, Guid patientUid)
        {
            DataTable contacts = DataSetDataStore.Select(database, "PersonContact", "PersonUid = {0}", patientUid);
            contacts.TableName = "ViewPersonContact";
            contacts.Columns.Add("FullName", typeof(string));
            foreach (DataRow contact in contacts.Rows)
            {
                DataTable person = DataSetDataStore.Select(database, "Person", "PersonUid = {0}", contact["ContactPersonUid"]);
                contact["FullName"] = person.Rows.Count == 0 ? DBNull.Value : person.Rows[0]["FullName"];
            }
            return contacts;
        }

        /// <summary>The value after the argument's name in a named-argument list ("@name", value, ...).</summary>
        private static Guid Argument(object[] args, string name)
        {
            int index = Array.FindIndex(args, a => string.Equals(a as string, name, StringComparison.OrdinalIgnoreCase));
            return (Guid)args[index + 1];
        }

        private static DataSet Patient(DataSet database, Guid patientUid)
        {
            var result = new DataSet();
            result.Tables.Add(DataSetDataStore.Select(database, "Patient", "PersonUid = {0}", patientUid));
            result.Tables.Add(DataSetDataStore.Select(database, "Person", "PersonUid = {0}", patientUid));
            return result;
        }
    }
}
