using System;
using System.Collections;
using System.Data;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Edit
{
    /// <summary>
    /// Edits a person. A person who may already be on file (same first and last name) is shown in
    /// the duplicate-persons dialog, where one of them can be chosen instead. The person's columns
    /// are edited in the property grid.
    /// </summary>
    public class ControlPerson : ControlEditDataObject
    {
        /// <summary>The person edited.</summary>
        public Person Person { get; set; }

        /// <summary>Edits the person given.</summary>
        public override void InitDOControl(IPrmDataObject dataObject)
        {
            base.InitDOControl(dataObject);
            Person = (Person)dataObject.GO;
        }

        /// <summary>
        /// Saves the person; a new person who may already be on file is first shown in the
        /// duplicate-persons dialog.
        /// </summary>
        public override bool SaveData(bool refresh)
        {
            if (Person != null && Person.Row.RowState == DataRowState.Added)
            {
                CheckDuplicatePersons();
            }
            return base.SaveData(refresh);
        }

        /// <summary>
        /// The other persons with the edited person's first and last name.
        /// </summary>
        public IList DuplicatePersons
        {
            get
            {
                ArrayList duplicates = new ArrayList();
                foreach (Person person in new PersonFactory(ObjectContext).Find("FirstName = {0} AND LastName = {1}", Person.FirstName, Person.LastName))
                {
                    if (person != Person)
                    {
                        duplicates.Add(person);
                    }
                }
                return duplicates;
            }
        }

        /// <summary>
        /// Shows the duplicate-persons dialog when the person may already be on file.
        /// </summary>
        public void CheckDuplicatePersons()
        {
            if (DuplicatePersons.Count > 0)
            {
                using (FormDuplicatePerson dialog = new FormDuplicatePerson())
                {
                    dialog.ShowDialog(FindForm());
                }
            }
        }

        /// <summary>
        /// Edits the person chosen in the duplicate-persons dialog instead; a new person not yet
        /// saved is dropped.
        /// </summary>
        public void HandleDuplicatePersonClick(Guid personUid)
        {
            Person chosen = new PersonFactory(ObjectContext).FindObject(personUid);
            if (Person.Row.RowState == DataRowState.Added)
            {
                Person.Delete();
            }
            Person = chosen;
        }
    }
}
