/*
 * Serves the login page's XML API: product info, the saved logins and the database list, edits to
 * that list, and the logon dialog for the desktop form. Database.xml is read through
 * CommonStorageLib and DatabaseConnection.xml through PersonalStorageLib. Both documents are
 * cached in static fields shared by every request. UpdateSavedLogin and SaveDatabase use those
 * cached documents, so GetSavedLogin should run first. In DatabaseConnection.xml, the entry whose
 * section is Guid.Empty stands for the current login choice.
 */
using System.Web;
using System.Web.Http;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Desktop;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Find;
using cyviRix.Prm.Client.UI.PrmGeneralForms.PrmSystem;
using cyviRix.Framework.Util;
using cyviRix.Framework.Xml;
using cyviRix.Prm.BusinessObject;
using System.Xml;
using System;


public class DralanoClientController : ApiController
{
    /// <summary>
    /// This field is not assigned in this class. CallLogonDialog dereferences it, so it must be set
    /// before that call.
    /// </summary>
    public static DesktopForm newDesktopForm;

    /// <summary>
    /// Web API creates a new controller for each request, so only static fields keep these
    /// documents between calls.
    /// </summary>
    public static XmlDoc DatabaseConnectionXML;
    public static XmlDoc DatabaseXML;
    /// <summary>
    /// Filled through out parameters by ControlFindDatabase.GetLoggedOnUser. They live for one
    /// request only.
    /// </summary>
    private string loggedOnUser;
    private string loggedOnDomain;

    [HttpGet]
    public IHttpActionResult Get(string id)
    {
        // Echo endpoint: an id of "5" returns "Test 5".
        return Ok("Test " + id);
    }

    [HttpGet]
    public IHttpActionResult GetBuildString()
    {
        XmlElement element = new XmlDoc().Create("Info");
        element.InnerXml = "<Name>" + PrmApplication._ProductNameShort + "</Name><Copyright>" + PrmApplication._Copyright + "</Copyright>";
        return Ok(element);
    }

    [HttpGet]
    public IHttpActionResult GetSavedLogin()
    {

        // Both documents are reloaded on every call, replacing the caches. A document without a
        // root gets a "root" element so later lookups and SetSetting calls have a parent.
        DatabaseXML = CommonStorageLib.OpenXml("Database.xml");
        if (DatabaseXML.GetRootNode() == null)
            DatabaseXML.Create("root");
        DatabaseConnectionXML = PersonalStorageLib.OpenXml("DatabaseConnection.xml");
        if (DatabaseConnectionXML.GetRootNode() == null)
            DatabaseConnectionXML.Create("root");

        foreach (XmlNode connectionNode in DatabaseConnectionXML.GetNodes("//configuration"))
        {
            // Each configuration node is expected to carry database and section attributes. The
            // database's display name is copied onto the connection node for the page.
            string database = connectionNode.Attributes.GetNamedItem("database").InnerText;
            string name = DatabaseXML.GetSetting(database, "name");

            DatabaseConnectionXML.SetAttribute(connectionNode, "name", name);

            string section = connectionNode.Attributes.GetNamedItem("section").InnerText;
            // The previous current entry has its section blanked. UpdateSavedLogin later finds it
            // again with section=''.
            if (section == Guid.Empty.ToString())
                DatabaseConnectionXML.SetAttribute(connectionNode, "section", "");
        }

        // Create logged on user
        ControlFindDatabase.GetLoggedOnUser(out loggedOnUser, out loggedOnDomain);
        // Adds a Guid.Empty entry for the Windows user. These edits stay in memory and are not
        // saved here.
        string sectionName = Guid.Empty.ToString();
        DatabaseConnectionXML.SetSetting(sectionName, "database", sectionName);
        DatabaseConnectionXML.SetSetting(sectionName, "UseCurrentUser", "True");
        DatabaseConnectionXML.SetSetting(sectionName, "Username", loggedOnUser);
        DatabaseConnectionXML.SetSetting(sectionName, "Domain", loggedOnDomain);
        DatabaseConnectionXML.SetSetting(sectionName, "name", "LoggedOnUser");

        return Ok(DatabaseConnectionXML.GetRootNode());
    }

    [HttpGet]
    public IHttpActionResult GetDatabaseList()
    {
        // Loads the document only if GetSavedLogin has not already cached it.
        if (DatabaseXML == null)
            DatabaseXML = CommonStorageLib.OpenXml("Database.xml");

        return Ok(DatabaseXML.GetRootNode());
    }


    [HttpPost]
    public IHttpActionResult SaveDatabase([FromBody] XmlElement Config)
    {
        string sGuid;

        if (Config == null)
            return BadRequest("Config is null");

        // The backup is written before any command is checked, so unknown commands also produce
        // one.
        CommonStorageLib.SaveXml("Database.xml.bak", DatabaseXML);

        // The operation comes from the query string, e.g. ?cmd=New.
        string command = HttpUtility.ParseQueryString(base.Request.RequestUri.Query).Get("cmd");
        sGuid = Config.GetAttribute("section");
        // The posted section is replaced by a new Guid. ImportNode is needed because Config
        // belongs to another XmlDocument. SaveFavorites then makes the new database the default
        // login.
        if (command == "New")
        {
            sGuid = Guid.NewGuid().ToString();
            Config.SetAttribute("section", sGuid); 
            XmlNode xmlNode = DatabaseXML.GetRootNode().OwnerDocument.ImportNode(Config, true);
            DatabaseXML.GetRootNode().AppendChild(xmlNode);

            SaveFavorites(sGuid);
        }
        else if (command == "Modify")
        {
            // Modify replaces the node in place, so its position in the list is kept.
            XmlNode nodeToRemove = DatabaseXML.GetNode("//root/configuration[@section='" + sGuid + "']");
            XmlNode xmlNode = DatabaseXML.GetRootNode().OwnerDocument.ImportNode(Config, true);
            DatabaseXML.GetRootNode().ReplaceChild(xmlNode, nodeToRemove);
        }
        else if (command == "Delete")
        {
            // Remove XML node from database.xml file
            XmlNode nodeToRemove = DatabaseXML.GetNode("//root/configuration[@section='" + sGuid + "']");
            // Delete removes one matching node per lookup: first from Database.xml, then from the
            // connections by section and again by database.
            if (nodeToRemove != null)
                DatabaseXML.GetRootNode().RemoveChild(nodeToRemove);


            //Remove the save database from DatabaseConnection.xml file
            PersonalStorageLib.SaveXml("DatabaseConnection.xml.bak", DatabaseConnectionXML);
            nodeToRemove = DatabaseConnectionXML.GetNode("//root/configuration[@section='" + sGuid + "']");
            if (nodeToRemove != null)
                DatabaseConnectionXML.GetRootNode().RemoveChild(nodeToRemove);

            nodeToRemove = DatabaseConnectionXML.GetNode("//root/configuration[@database='" + sGuid + "']");
            if (nodeToRemove != null)
                DatabaseConnectionXML.GetRootNode().RemoveChild(nodeToRemove);

            PersonalStorageLib.SaveXml("DatabaseConnection.xml", DatabaseConnectionXML);
        }
        else
            return BadRequest("Unknown cmd");

        CommonStorageLib.SaveXml("Database.xml", DatabaseXML);
        // For New this returns the generated Guid, so the page can refer to the new entry.
        return Ok(sGuid);
    }

    [HttpPost]
    public IHttpActionResult UpdateSavedLogin([FromBody] XmlElement LoginData)
    {
        if (LoginData == null)
            return BadRequest("LoginData is null");

        // Restores the blanked entry's section from its database attribute. Then the entry whose
        // section equals the posted text becomes the Guid.Empty entry.
        XmlElement element = (XmlElement)DatabaseConnectionXML.GetNode("//root/configuration[@section='']");
        DatabaseConnectionXML.SetAttribute(element, "section", element.GetAttribute("database"));
        element.RemoveAttribute(element.Attributes.GetNamedItem("name").InnerText);
        XmlNode node = DatabaseConnectionXML.GetNode("//root/configuration[@section='" + LoginData.InnerText + "']");
        DatabaseConnectionXML.SetAttribute(node, "section", Guid.Empty.ToString());
        PersonalStorageLib.SaveXml("DatabaseConnection.xml", DatabaseConnectionXML);

        return Ok();
    }


    [HttpPost]
    public IHttpActionResult CallLogonDialog([FromBody] XmlElement PostData)
    {
        if (PostData == null)
            return BadRequest("Data is null");

        // BeginInvoke queues Close on the form's own UI thread, because the request runs on a
        // different thread.
        if (PostData.InnerText == "Cancel")
        {
            newDesktopForm.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            newDesktopForm.BeginInvoke((System.Windows.Forms.MethodInvoker) newDesktopForm.Close);

            return Ok();
        }

        using (LogonDialog ld = new LogonDialog())
        {
            // The posted element's inner XML is passed as the connection name.
            ld.DBConnectName = PostData.InnerXml ?? "";
            ld.UseNewLogin = true;

            // Runs a message loop on the request thread, so the HTTP call blocks until the dialog
            // closes.
            System.Windows.Forms.Application.Run(new System.Windows.Forms.ApplicationContext(ld));

            if (ld.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                newDesktopForm.DesktopTitle = ld.DesktopTitle;
                newDesktopForm.UserPrmUid = ld.UserPrmUid;
                // On OK, LoadHomepage is queued on the desktop form's thread. Any other result
                // returns the dialog's last error as a 400.
                newDesktopForm.BeginInvoke((System.Windows.Forms.MethodInvoker) newDesktopForm.LoadHomepage);

                return Ok();
            }

            return BadRequest(ld.LastErrorMsg);
        }
    }


    private void SaveFavorites(string dbGuid)
    {
        // Loads the document only if GetSavedLogin has not already cached it.
        if (DatabaseConnectionXML == null)
            DatabaseConnectionXML = PersonalStorageLib.OpenXml("DatabaseConnection.xml");


        // Store logged on user
        ControlFindDatabase.GetLoggedOnUser(out loggedOnUser, out loggedOnDomain);

        // Saves the new database as a connection for the current Windows user and points the
        // Guid.Empty entry at it, then writes the file.
        DatabaseConnectionXML.SetSetting(dbGuid, "database", dbGuid);
        DatabaseConnectionXML.SetSetting(dbGuid, "UseCurrentUser", "True");
        DatabaseConnectionXML.SetSetting(dbGuid, "Username", loggedOnUser);
        DatabaseConnectionXML.SetSetting(dbGuid, "Domain", loggedOnDomain);

        DatabaseConnectionXML.SetSetting(Guid.Empty.ToString(), "database", dbGuid);
        DatabaseConnectionXML.SetSetting(Guid.Empty.ToString(), "UseCurrentUser", "True");
        DatabaseConnectionXML.SetSetting(Guid.Empty.ToString(), "Username", loggedOnUser);
        DatabaseConnectionXML.SetSetting(Guid.Empty.ToString(), "Domain", loggedOnDomain);

        PersonalStorageLib.SaveXml("DatabaseConnection.xml", DatabaseConnectionXML);
    }

}
