/*
 * Checks the codeDescription call that page script makes on the Admin external handler inside a
 * browser form. The call looks up a business-object row by type name and GUID and returns its
 * Name, or a named column. When the type or the row cannot be resolved, it returns #ERR#.
 */
using System;
using System.Threading.Tasks;
using cyviRix.Framework.NeoWrapper;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.Web.External;
using Prm.Client.Tests.PageHandlers;
using WebEngine;
using Xunit;

namespace Prm.Client.Tests.WebBrowser
{
    /// <summary>Admin.codeDescription, reached by page script in a form's browser.</summary>
    [Collection("WinForms")]
    public class AdminTests
    {
        /// <summary>
        /// Each test gets its own page data with one ViewFindTable row, which becomes the object
        /// store before the form is built. The form is disposed once the script has run.
        /// </summary>
        private static async Task Run(Func<WebView, Guid, Task> script)
        {
            var data = new PageData();
            Guid uid = data.Insert(typeof(ViewFindTable), "Id", "ViewFindAllergy", "Name", "Allergies");
            ObjectContextFactory.DataStore = data.Store;
            using (var form = new PrmFormBrowser())
            {
                form.WebBrowser.AddExternalHandler(new Admin(form, form.WebBrowser));
                await script(form.WebBrowser.axWebBrowser, uid);
            }
        }

        [Fact]
        public Task CodeDescriptionGivesTheNameOrTheColumnAsked()
        {
            return Run(async (page, uid) =>
            {
                Assert.Equal("Allergies", await page.RunScript("cyviRix.Admin.codeDescription('ViewFindTable', '" + uid + "')"));
                // With a column name between the type and the GUID, that column's value comes back
                // instead of Name.
                Assert.Equal("ViewFindAllergy", await page.RunScript("cyviRix.Admin.codeDescription('ViewFindTable', 'Id', '" + uid + "')"));
            });
        }

        [Fact]
        public Task CodeDescriptionTakesFullTypeNamesAndAnswersErrForTheRest()
        {
            return Run(async (page, uid) =>
            {
                Assert.Equal("Allergies", await page.RunScript("cyviRix.Admin.codeDescription('cyviRix.Prm.BusinessObject.ViewFindTable', '" + uid + "')"));
                // Each of these cases answers #ERR# rather than throwing: an unknown type, a type
                // that is not a business object, text that is not a GUID, and a GUID with no row.
                Assert.Equal("#ERR#", await page.RunScript("cyviRix.Admin.codeDescription('NoSuchTable', '" + uid + "')"));
                Assert.Equal("#ERR#", await page.RunScript("cyviRix.Admin.codeDescription('cyviRix.Prm.Client.UI.PrmFormBrowser', '" + uid + "')"));
                Assert.Equal("#ERR#", await page.RunScript("cyviRix.Admin.codeDescription('ViewFindTable', 'not a guid')"));
                Assert.Equal("#ERR#", await page.RunScript("cyviRix.Admin.codeDescription('ViewFindTable', '" + Guid.NewGuid() + "')"));
            });
        }
    }
}
