/*
 * Turns business objects into XmlDocuments in two shapes. The list overload writes one element per
 * object, named after its row's table, with each non-null column as an attribute. The named
 * overload looks the export up in a static table of builders and creates a root element named
 * after the export. The builder then adds the object and its related rows through Add, AddAll and
 * AddValues: each row becomes an element whose non-null columns are child elements, and linked
 * rows nest inside their owner's element. Each call builds a new document, and the two overloads
 * share only the builder table, which no method here changes.
 */
using System;
using System.Collections;
using System.Data;
using System.Xml;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Neo.Core;
using cyviRix.Prm.BusinessObject;

namespace cyviRix.FrameworkBO
{
    /// <summary>
    /// Exports business objects as XML for the pages: one element per object, named after its
    /// table, with an attribute per column that holds a value.
    /// </summary>
    public class InterfaceExport
    {
        /// <summary>
        /// A document whose root <paramref name="rootName"/> holds the objects of the list in order.
        /// </summary>
        public XmlDocument Export(string rootName, IList list)
        {
            var document = new XmlDocument();
            XmlElement root = document.CreateElement(rootName);
            document.AppendChild(root);
            // Each item is cast to EntityObject, and an item of another type throws
            // InvalidCastException. An empty list gives only the root.
            foreach (EntityObject entity in list)
            {
                // Objects from different tables get different element names in the same document.
                XmlElement element = document.CreateElement(entity.Row.Table.TableName);
                foreach (DataColumn column in entity.Row.Table.Columns)
                {
                    object value = entity.Row[column];
                    if (value != DBNull.Value)
                    {
                        // Dates use the sortable pattern yyyy-MM-ddTHH:mm:ss with no zone. Other
                        // values go through Convert.ToString, which uses the current culture,
                        // unlike Add below.
                        element.SetAttribute(column.ColumnName, value is DateTime ? ((DateTime)value).ToString("s") : Convert.ToString(value));
                    }
                }
                root.AppendChild(element);
            }
            return document;
        }

        /// <summary>
        /// Maps each export name to a builder that gets the root element and the object passed to
        /// Export. The builders cast that object to Person, or to Patient for PatientPharmacy and
        /// PatientNote, so the caller must pass the type the named builder expects.
        /// </summary>
        private static readonly Dictionary<string, Action<XmlElement, EntityObject>> exports = new Dictionary<string, Action<XmlElement, EntityObject>>
        {
            { "PatientDemographics", (root, o) =>
                {
                    Person person = (Person)o;
                    Add(root, "Person", person);
                    // The Patient row is found by the person's PersonUid. If none is found, Add
                    // writes no Patient element.
                    Add(root, "Patient", new PatientFactory(person.Context).FindObject(person.PersonUid));
                    Address address = person.Address1;
                    // The arguments pair up as name and value. The Address element is always
                    // written, even when it is empty, because empty parts are dropped.
                    AddValues(root, "Address", "Address1", address.Address1, "Address2", address.Address2, "City", address.City, "State", address.State, "Zip", address.Zip);
                    foreach (Phone phone in new[] { person.Phone1, person.Phone2, person.Phone3, person.Phone4 })
                    {
                        // A phone slot with neither a number nor a type is skipped, so only filled
                        // slots appear, in slot order.
                        if (phone.PhoneNumber.Length > 0 || phone.PhoneType.Length > 0)
                        {
                            AddValues(root, "Phone", "PhoneNumber", phone.PhoneNumber, "PhoneType", phone.PhoneType);
                        }
                    }
                }
            },
            { "PatientAccount", (root, o) => AddAll(root, "Account", new AccountFactory(o.Context).Find("PersonUid = {0}", ((Person)o).PersonUid)) },
            { "PatientContact", (root, o) =>
                {
                    // Each Contact element gets its linked person nested inside it. When the
                    // contact has no linked person, Add writes nothing for it.
                    foreach (PersonContact contact in new PersonContactFactory(o.Context).Find("PersonUid = {0}", ((Person)o).PersonUid))
                    {
                        XmlElement element = Add(root, "Contact", contact);
                        Add(element, "ContactPerson", contact.ContactPerson);
                    }
                }
            },
            { "PatientEmployer", (root, o) =>
                {
                    // Each Employment element nests its employer corporation in the same way.
                    foreach (PersonEmployer employment in new PersonEmployerFactory(o.Context).Find("PersonUid = {0}", ((Person)o).PersonUid))
                    {
                        XmlElement element = Add(root, "Employment", employment);
                        Add(element, "Employer", employment.Corporation);
                    }
                }
            },
            { "PatientPharmacy", (root, o) =>
                {
                    // Pharmacies are written in DisplayOrder order, so the XML keeps that ranking.
                    foreach (PatientPharmacy pharmacy in ((Patient)o).PatientPharmacyPatient.GetSortedList("DisplayOrder"))
                    {
                        XmlElement element = Add(root, "PatientPharmacy", pharmacy);
                        Add(element, "Pharmacy", pharmacy.Pharmacy);
                    }
                }
            },
            { "PatientNote", (root, o) => AddAll(root, "PatientNote", ((Patient)o).PatientNotePatient.GetSortedList("CreatedDateTime", SortDirection.Descending)) },
            { "PatientSurvey", (root, o) =>
                {
                    // Survey and program links are looked up by PatientUid, compared with the
                    // person's PersonUid.
                    foreach (RelSurveyPatient survey in new RelSurveyPatientFactory(o.Context).Find("PatientUid = {0}", ((Person)o).PersonUid))
                    {
                        XmlElement element = Add(root, "PatientSurvey", survey);
                        Add(element, "Survey", survey.Survey);
                    }
                }
            },
            { "PatientPrograms", (root, o) =>
                {
                    foreach (RelPatientProgram program in new RelPatientProgramFactory(o.Context).Find("PatientUid = {0}", ((Person)o).PersonUid))
                    {
                        XmlElement element = Add(root, "PatientProgram", program);
                        Add(element, "Program", program.Program);
                    }
                }
            },
            { "PatientPracticeForms", (root, o) => AddAll(root, "PracticeForm", new RelPracticeFormPatientFactory(o.Context).Find("PersonUid = {0}", ((Person)o).PersonUid)) },
        };

        /// <summary>The export <paramref name="exportName"/> of <paramref name="root"/>; an unknown export name throws.</summary>
        public XmlDocument Export(string exportName, object root)
        {
            Action<XmlElement, EntityObject> export;
            // Names match exactly and case-sensitively, because the dictionary uses the default
            // string comparer.
            if (!exports.TryGetValue(exportName, out export))
            {
                throw new ArgumentException("There is no export named " + exportName + ".", "exportName");
            }
            var document = new XmlDocument();
            XmlElement element = document.CreateElement(exportName);
            document.AppendChild(element);
            // A root of the wrong type throws InvalidCastException here or in the builder. A null
            // root reaches the builder and fails at its first member access.
            export(element, (EntityObject)root);
            return document;
        }

        /// <summary>
        /// Adds one element per row, all named name, in enumeration order. An empty sequence adds
        /// nothing.
        /// </summary>
        private static void AddAll(XmlElement parent, string name, IEnumerable<EntityObject> rows)
        {
            foreach (EntityObject row in rows)
            {
                Add(parent, name, row);
            }
        }

        /// <summary>An element of the values given (name, value, ...), added to the parent; empty values are left out.</summary>
        private static void AddValues(XmlElement parent, string name, params string[] values)
        {
            XmlElement element = parent.OwnerDocument.CreateElement(name);
            parent.AppendChild(element);
            // The arguments are read two at a time, for example ("City", city) then ("Zip", ""),
            // where the empty zip is dropped. The count must be even, or values[i + 1] runs past
            // the end of the array.
            for (int i = 0; i < values.Length; i += 2)
            {
                if (!string.IsNullOrEmpty(values[i + 1]))
                {
                    XmlElement value = parent.OwnerDocument.CreateElement(values[i]);
                    value.InnerText = values[i + 1];
                    element.AppendChild(value);
                }
            }
        }

        /// <summary>The object's element (its columns), added to the parent; nothing for null.</summary>
        private static XmlElement Add(XmlElement parent, string name, EntityObject entity)
        {
            if (entity == null)
            {
                return null;
            }
            XmlElement element = parent.OwnerDocument.CreateElement(name);
            parent.AppendChild(element);
            foreach (DataColumn column in entity.Row.Table.Columns)
            {
                // A null column leaves no element at all, rather than an empty one.
                if (!entity.IsDBNullValue(column.ColumnName))
                {
                    XmlElement value = parent.OwnerDocument.CreateElement(column.ColumnName);
                    // The invariant culture keeps output the same on every machine: 1234.5 stays
                    // "1234.5", and dates come out as MM/dd/yyyy HH:mm:ss, not the "s" pattern of
                    // the list export.
                    value.InnerText = Convert.ToString(entity.Row[column], CultureInfo.InvariantCulture);
                    element.AppendChild(value);
                }
            }
            // The element is returned so that builders can nest related rows inside it.
            return element;
        }
    }
}
