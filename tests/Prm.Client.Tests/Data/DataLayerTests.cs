/*
 * Runs the business-object factories' query strings and saves against an in-memory DataSet store
 * that the constructor installs as ObjectContextFactory.DataStore. Every context later made
 * through PrmApplication's default context factory then reads and writes that DataSet. Each test
 * seeds rows straight into the DataSet tables, then compares what the factories return, or, for
 * saves, what reaches the tables. The tables must exist before any row is added, so the
 * constructor creates them first.
 */
using System;
using System.Data;
using System.Linq;
using cyviRix.Framework.NeoWrapper;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using Neo.Core;
using Xunit;

namespace Prm.Client.Tests.Data
{
    /// <summary>The business objects' queries and saves as the program makes them, on the server's database.</summary>
    [Collection("WinForms")]
    public class DataLayerTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from its own empty
        /// DataSet named "Data".
        /// </summary>
        private readonly DataSetDataStore store = new DataSetDataStore(new DataSet("Data"));

        public DataLayerTests()
        {
            // Each table is created from its business-object type, so its columns carry the names
            // the seeding code and the queries use.
            store.EnsureTable(typeof(ViewFindTable));
            store.EnsureTable(typeof(UserSession));
            store.EnsureTable(typeof(Attachment));
            store.EnsureTable(typeof(ListEduForm));
            // The property is static, so it points at the store of whichever instance was built
            // last; the shared "WinForms" collection makes xUnit run these tests one at a time.
            ObjectContextFactory.DataStore = store;
        }

        /// <summary>
        /// Adds one ViewFindTable row with a fresh uid; the qualifier test reads these four
        /// columns.
        /// </summary>
        private void AddTable(string name, string folder, bool shown, bool inactive)
        {
            DataRow row = store.DataSet.Tables["ViewFindTable"].NewRow();
            row["ViewFindTableUid"] = Guid.NewGuid();
            row["Name"] = name;
            row["Folder"] = folder;
            row["ShowInListEditor"] = shown;
            row["Inactive"] = inactive;
            store.DataSet.Tables["ViewFindTable"].Rows.Add(row);
        }

        [Fact]
        public void QualifiersSelectTheRowsTheySay()
        {
            // Seed: Colors is listed and active, Sizes is listed but inactive, Codes is unlisted
            // and has no folder.
            AddTable("Colors", "Lists", true, false);
            AddTable("Sizes", "Lists", true, true);
            AddTable("Codes", null, false, false);
            Guid user = Guid.NewGuid();
            DataRow session = store.DataSet.Tables["UserSession"].NewRow();
            session["UserSessionUid"] = Guid.NewGuid();
            session["UserUid"] = user;
            store.DataSet.Tables["UserSession"].Rows.Add(session);
            Guid attachment = Guid.NewGuid();
            DataRow file = store.DataSet.Tables["Attachment"].NewRow();
            file["AttachmentUid"] = attachment;
            file["FileName"] = "form.xml";
            store.DataSet.Tables["Attachment"].Rows.Add(file);
            DataRow eduForm = store.DataSet.Tables["ListEduForm"].NewRow();
            eduForm["EduFormUid"] = Guid.NewGuid();
            eduForm["AttachmentUid"] = attachment;
            store.DataSet.Tables["ListEduForm"].Rows.Add(eduForm);

            // Disposing the context at the end of the block drops the objects it loaded.
            using (ObjectContext context = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
                var tables = new ViewFindTableFactory(context);
                // AND binds tighter than OR: Codes comes in through the OR alone.
                Assert.Equal(new[] { "Codes", "Colors" }, tables.Find("ShowInListEditor = {0} AND Inactive = {1} OR Name = {2}", true, false, "Codes").Select(t => t.Name).OrderBy(n => n));
                // With the parentheses the OR sits inside: Colors passes both parts; Sizes fails
                // the inactive check and the name; Codes is not listed, so only Colors is left.
                Assert.Equal(new[] { "Colors" }, tables.Find("ShowInListEditor = {0} AND (Inactive = {1} OR Name = {2})", true, false, "Codes").Select(t => t.Name));
                // Only Codes was given no folder, so the null comparison returns it alone.
                Assert.Equal("Codes", tables.FindFirst("Folder = null").Name);
                // Colors and Sizes have a folder and both end in "s"; Codes also ends in "s" but
                // has no folder, so the count is 2.
                Assert.Equal(2, tables.Find("Folder <> null AND Name LIKE {0}", "%s").Count);
                // The uid is passed as its string form and still matches the UserUid column.
                Assert.NotNull(new UserSessionFactory(context).FindFirst("UserUid={0}", user.ToString()));
                // The dotted path follows the form's Attachment relation, joined by AttachmentUid,
                // to test the file name.
                Assert.Equal(attachment, new ListEduFormFactory(context).FindFirst("Attachment.FileName = {0}", "form.xml").Attachment.AttachmentUid);
            }
        }

        [Fact]
        public void ChildContextSavesThroughItsParentToTheDatabase()
        {
            Guid user = Guid.NewGuid();
            using (ObjectContext parent = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
                // The child context keeps its changes apart from the parent until it saves.
                ObjectContext child = ObjectContextFactory.CreateChildContext(parent, "edit");
                UserSession session = new UserSessionFactory(child).CreateObject();
                session.UserUid = user;
                child.SaveChanges();
                Assert.NotNull(new UserSessionFactory(parent).FindFirst("UserUid = {0}", user));
                // Saving the child goes only into the parent: the parent finds the session while
                // the DataSet still has no row.
                Assert.Empty(store.DataSet.Tables["UserSession"].Select("UserUid = '" + user + "'"));

                parent.SaveChanges();
                // Only the parent's save writes to the store, and it writes exactly one row.
                Assert.Single(store.DataSet.Tables["UserSession"].Select("UserUid = '" + user + "'"));
            }
        }
    }
}
