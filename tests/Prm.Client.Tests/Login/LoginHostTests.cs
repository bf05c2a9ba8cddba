/*
 * Exercises the login page's web API through one LoginHostFixture shared by the class. The tests
 * fetch the static page, GET build information, saved logins and the database list, and POST to
 * SaveDatabase. Each SaveDatabase sequence starts with a GetSavedLogin call. Restart drops the
 * controller's cached XML, so the list that follows is read back from storage. Answers are parsed
 * as XML; refusals come back as BadRequest with a Message element.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Xml;
using cyviRix.Framework.Util;
using Xunit;

namespace Prm.Client.Tests.Login
{
    /// <summary>The login page's API through the real Startup and controller over HTTP.</summary>
    [Collection("WinForms")]
    public class LoginHostTests : IClassFixture<LoginHostFixture>
    {
        /// <summary>
        /// Template with an empty section. New answers with a fresh GUID, and Modify reuses this
        /// text with that GUID filled in and the name changed.
        /// </summary>
        private const string NewDatabase = "<configuration section=\"\" name=\"Clinic\" applicationserver=\"127.0.0.1\" applicationserverport=\"8010\" userelay=\"false\" clientid=\"\" />";
        private readonly LoginHostFixture host;

        public LoginHostTests(LoginHostFixture host)
        {
            this.host = host;
        }

        [Fact]
        public void LoginPageIsServed()
        {
            string page = host.Client.GetStringAsync("login.html").Result;
            // The served page must refer to the controller route that every other call here uses.
            Assert.Contains("api/DralanoClient", page);
        }

        [Fact]
        public void BuildStringNamesProductAndCopyright()
        {
            XmlElement info = LoginHostFixture.Xml(host.Get("GetBuildString"));
            Assert.Equal("Dralano", info["Name"].InnerText);
            Assert.Contains("Copyright", info["Copyright"].InnerText);
        }

        [Fact]
        public void SavedLoginsEndWithTheLoggedOnUser()
        {
            XmlElement root = LoginHostFixture.Xml(host.Get("GetSavedLogin"));
            // The LoggedOnUser entry carries the Windows account the tests run under, with
            // UseCurrentUser set.
            XmlElement user = (XmlElement)root.SelectSingleNode("configuration[@name='LoggedOnUser']");
            Assert.Equal(Environment.UserName, user.GetAttribute("Username"));
            Assert.Equal("True", user.GetAttribute("UseCurrentUser"));

            // Another site's page in a browser may not read them.
            var request = new HttpRequestMessage(HttpMethod.Get, "api/DralanoClient/GetSavedLogin");
            request.Headers.Add("Origin", "http://example.test");
            // Without Access-Control-Allow-Origin in the answer, a browser keeps the other
            // origin's script from reading it.
            Assert.False(host.Client.SendAsync(request).Result.Headers.Contains("Access-Control-Allow-Origin"));
        }

        [Fact]
        public void DatabaseIsAddedRenamedListedAfterRestartAndDeleted()
        {
            host.Get("GetSavedLogin");
            var created = host.Post("SaveDatabase?cmd=New", NewDatabase);
            Assert.Equal(HttpStatusCode.OK, created.StatusCode);
            // The created entry's key comes back as the root's text and must parse as a GUID.
            string section = LoginHostFixture.Xml(created).InnerText;
            Assert.True(Guid.TryParse(section, out _));

            // Both Replace calls work on the template: the empty section becomes the new GUID and
            // "Clinic" becomes "Main clinic", so Modify renames the same entry.
            var modified = host.Post("SaveDatabase?cmd=Modify", NewDatabase.Replace("section=\"\"", "section=\"" + section + "\"").Replace("Clinic", "Main clinic"));
            Assert.Equal(HttpStatusCode.OK, modified.StatusCode);

            // With the cached XML cleared, GetDatabaseList must read the stored files, which shows
            // the rename was written out.
            host.Restart();
            XmlElement list = LoginHostFixture.Xml(host.Get("GetDatabaseList"));
            Assert.Equal("Main clinic", ((XmlElement)list.SelectSingleNode("configuration[@section='" + section + "']")).GetAttribute("name"));
            // Creating the database also wrote a personal DatabaseConnection.xml entry keyed by
            // the same GUID.
            Assert.NotNull(PersonalStorageLib.OpenXml("DatabaseConnection.xml").GetNode("//configuration[@database='" + section + "']"));

            host.Get("GetSavedLogin");
            var deleted = host.Post("SaveDatabase?cmd=Delete", "<configuration section=\"" + section + "\" />");
            Assert.Equal(HttpStatusCode.OK, deleted.StatusCode);
            // Delete removes the entry from the common Database.xml and the personal
            // DatabaseConnection.xml alike.
            Assert.Null(CommonStorageLib.OpenXml("Database.xml").GetNode("//configuration[@section='" + section + "']"));
            Assert.Null(PersonalStorageLib.OpenXml("DatabaseConnection.xml").GetNode("//configuration[@database='" + section + "']"));
        }

        [Fact]
        public void SaveDatabaseRefusesAnUnknownCommandAndAMissingBody()
        {
            host.Get("GetSavedLogin");
            var unknown = host.Post("SaveDatabase?cmd=Rename", NewDatabase);
            Assert.Equal(HttpStatusCode.BadRequest, unknown.StatusCode);
            // An unknown cmd value is refused before the body is used.
            Assert.Equal("Unknown cmd", LoginHostFixture.Xml(unknown)["Message"].InnerText);

            // Post sends a null body as empty content, which the controller reports as a null
            // config.
            var empty = host.Post("SaveDatabase?cmd=New", null);
            Assert.Equal(HttpStatusCode.BadRequest, empty.StatusCode);
            Assert.Equal("Config is null", LoginHostFixture.Xml(empty)["Message"].InnerText);
        }
    }
}
