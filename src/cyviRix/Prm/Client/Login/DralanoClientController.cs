/*
 * Serves a login page hosted in the desktop form through Web API actions. They return product
 * info, load and edit two XML stores of database configurations, and forward login attempts to
 * LoginService on the main form's UI thread. GetSavedLogin loads both stores into static fields
 * and fills the logged-on user and domain. SaveDatabase and the save step of CallLoginService read
 * those fields, so GetSavedLogin is expected to run first. Database.xml sits in common storage and
 * is keyed by "section". DatabaseConnection.xml sits in personal storage and holds per-user
 * connection settings.
 */
using cyviRix.Framework;
using cyviRix.Framework.BaseEF;
using cyviRix.Framework.Security;
using cyviRix.Framework.Util;
using cyviRix.Framework.WindowEF;
using cyviRix.Framework.Xml;
using cyviRix.Prm.Client.Controlers;
using cyviRix.Prm.Client.Controlers.eRx;
using cyviRix.Prm.Client.Controlers.RemoteScan;
using cyviRix.Prm.Client.Controlers.System;
using cyviRix.Prm.Client.Controlers.Window;
using cyviRix.Prm.Client.UI.Behavior;
using cyviRix.Prm.Client.UI.BirthAnnouncementRoomControls;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.Desktop;
using cyviRix.Prm.Client.UI.eRxControls;
using cyviRix.Prm.Client.UI.FormsManager;
using cyviRix.Prm.Client.UI.FrameworkControls;
using cyviRix.Prm.Client.UI.HTML;
using cyviRix.Prm.Client.UI.IntraoperativeRoom;
using cyviRix.Prm.Client.UI.LabControls;
using cyviRix.Prm.Client.UI.MachineLearning;
using cyviRix.Prm.Client.UI.MainForms;
using cyviRix.Prm.Client.UI.MainForms.Build;
using cyviRix.Prm.Client.UI.Orders;
using cyviRix.Prm.Client.UI.PatientControls;
using cyviRix.Prm.Client.UI.PatientForms;
using cyviRix.Prm.Client.UI.PatientFormsManager;
using cyviRix.Prm.Client.UI.PrmBaseControls;
using cyviRix.Prm.Client.UI.PrmBaseForms;
using cyviRix.Prm.Client.UI.PrmControls;
using cyviRix.Prm.Client.UI.PrmFormsManager;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Find;
using cyviRix.Prm.Client.UI.PrmGeneralControls;
using cyviRix.Prm.Client.UI.PrmGeneralForms;
using cyviRix.Prm.Client.UI.PrmHospitalitiesControls;
using cyviRix.Prm.Client.UI.PrmMasterControls.ControlHospitalities;
using cyviRix.Prm.Client.UI.PrmMasterControls;
using cyviRix.Prm.Client.UI.PrmTemplateControls.Controls;
using cyviRix.Prm.Client.UI.PrmTemplateControls;
using cyviRix.Prm.Client.UI.PrmTemplateForms;
using cyviRix.Prm.Client.UI.Print;
using cyviRix.Prm.Client.UI.RemoteScan;
using cyviRix.Prm.Client.UI.SpinnerControls;
using cyviRix.Prm.Client.UI.Summary;
using cyviRix.Prm.Client.UI.Toolbox;
using cyviRix.Prm.Client.UI.Unlogon;
using cyviRix.Prm.Client.UI.VitalSignControls;
using cyviRix.Prm.Client.UI.VitalSignControls.VitalSignPortable;
using cyviRix.Prm.Client.UI.WorkFlow;
using cyviRix.Prm.Client.UI.Notification;
using cyviRix.Prm.Client.UI.Billing;
using cyviRix.Prm.Client.UI.HTMLControls;
using cyviRix.Prm.Client.UI.QuickLinks;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.Net.Http;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;
using System.IO;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UtilityLibrary;
using cyviRix.Prm.Client.Utility;
using System.Web.Http;
using Newtonsoft.Json;
using System.ServiceModel;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.Security;
using cyviRix.Prm.Client.UI.PrmSecurityControls;
using log4net;
using StructureMap.Configuration.DSL.Expressions;
using cyviRix.Prm.Client.UI.Iodine;
using AutoMapper.Configuration.Conventions;
using cyviRix.Prm.Client.UI.MessageDialog;

namespace cyviRix.Prm.Client.Login
{
	public class DralanoClientController : ApiController
	{
		/// <summary>
		/// Must be assigned before CallLoginService runs, which dereferences it to close the form,
		/// read LoginHostRoot and queue LoadHomepage.
		/// </summary>
		public static DesktopForm newDesktopForm;

		/// <summary>
		/// State is kept in statics so each request's controller instance works on the same loaded
		/// documents.
		/// </summary>
		public static XmlDoc DatabaseConnectionXML;
		public static XmlDoc DatabaseXML;

		/// <summary>
		/// Filled by reference in GetSavedLogin and copied into each connection entry that
		/// SaveDatabase creates with the New command.
		/// </summary>
		private static string loggedOnUser;
		private static string loggedOnDomain;

		[HttpGet]
		public IHttpActionResult OpenLogFolder()
		{
			// Starting a process on a folder path opens that folder in the shell of the machine
			// running this controller.
			Process.Start(Logging.LogFolder);

			return Ok();
		}

		[HttpGet]
		public IHttpActionResult GetBuildString()
		{
			XmlElement xml = new XmlDoc().Create("Info");

			// The values are joined into a string and parsed as markup, not inserted as escaped
			// text.
			xml.InnerXml = "<Name>" + PrmApplication._ProductNameShort + "</Name>" +
			               "<Copyright>" + PrmApplication._Copyright + "</Copyright>";

			return Ok(xml);
		}

		[HttpGet]
		public IHttpActionResult GetSavedLogin()
		{
			// Both files are reloaded from disk on every call, replacing the in-memory documents;
			// an empty document gets a root so later lookups and settings have a parent.
			DatabaseXML = CommonStorageLib.OpenXml("Database.xml");
			if (DatabaseXML.GetRootNode() == null)
			{
				DatabaseXML.Create("root");
			}

			DatabaseConnectionXML = PersonalStorageLib.OpenXml("DatabaseConnection.xml");
			if (DatabaseConnectionXML.GetRootNode() == null)
			{
				DatabaseConnectionXML.Create("root");
			}

			//
			// Fix DatabaseConnection.xml name
			//

			XmlNode databaseConnectionConfigurationNode = null;

			// Each configuration with a database attribute gets its name refreshed from
			// Database.xml using that database GUID as the key. A configuration without one is
			// remembered instead, and the variable keeps only the last such node.
			foreach (XmlNode configurationNode in DatabaseConnectionXML.GetNodes("//configuration"))
			{
				var attribNode = configurationNode.Attributes.GetNamedItem("database");
				if (attribNode == null)
				{
					databaseConnectionConfigurationNode = configurationNode;
					continue;
				}

				string databaseGuid = attribNode.InnerText;
				string databaseName = DatabaseXML.GetSetting(databaseGuid, "name");
				DatabaseConnectionXML.SetAttribute(configurationNode, "name", databaseName);

			}
			// Removal happens after the loop, so the node list is not changed while it is being
			// walked.
			if (databaseConnectionConfigurationNode != null)
			{
				DatabaseConnectionXML.GetRootNode().RemoveChild(databaseConnectionConfigurationNode);
			}

			ControlFindDatabase.GetLoggedOnUser(ref loggedOnUser, ref loggedOnDomain);

			// Adds an entry under a fresh GUID named LoggedOnUser with the current Windows
			// credentials. SaveConnectionXML strips it before writing, and the next GetSavedLogin
			// reloads from disk, so the entry lives only in memory.
			string newGuid = Guid.NewGuid().ToString();
			DatabaseConnectionXML.SetSetting(newGuid, "database", newGuid);
			DatabaseConnectionXML.SetSetting(newGuid, "UseCurrentUser", "True");
			DatabaseConnectionXML.SetSetting(newGuid, "Username", loggedOnUser);
			DatabaseConnectionXML.SetSetting(newGuid, "Domain", loggedOnDomain);
			DatabaseConnectionXML.SetSetting(newGuid, "name", "LoggedOnUser");

			return Ok(DatabaseConnectionXML.GetRootNode());
		}

		[HttpGet]
		public IHttpActionResult GetDatabaseList()
		{
			// Loads from disk only when nothing is loaded yet; otherwise it returns the document
			// already in memory.
			if (DatabaseXML == null)
			{			
				DatabaseXML = CommonStorageLib.OpenXml("Database.xml");
			}
			return Ok(DatabaseXML.GetRootNode());
		}

		[HttpPost]
		public IHttpActionResult SaveDatabase([FromBody] XmlElement Config)
		{
			if (Config == null)
			{
				return BadRequest("Config is null");
			}

			// The command comes from the query string, not the body. Any value other than New,
			// Modify or Delete, including a missing one, returns BadRequest before anything is
			// saved.
			string Cmd = HttpUtility.ParseQueryString(Request.RequestUri.Query).Get("cmd");

			string GUID = Config.GetAttribute("section");
			string Name = Config.GetAttribute("name");
			if (Cmd == "New")
			{
				// New ignores the incoming section and assigns a fresh GUID. ImportNode is needed
				// because Config belongs to the request's document, not DatabaseXML's.
				GUID = Guid.NewGuid().ToString();
				Config.SetAttribute("section", GUID);

				XmlNode newNode = DatabaseXML.GetRootNode().OwnerDocument.ImportNode(Config, true);
				DatabaseXML.GetRootNode().AppendChild(newNode);

				// A matching connection entry is created under the same GUID with the logged-on
				// user's credentials and the name from Config.
				DatabaseConnectionXML.SetSetting(GUID, "database", GUID);
				DatabaseConnectionXML.SetSetting(GUID, "UseCurrentUser", "True");
				DatabaseConnectionXML.SetSetting(GUID, "Username", loggedOnUser);
				DatabaseConnectionXML.SetSetting(GUID, "Domain", loggedOnDomain);
				DatabaseConnectionXML.SetSetting(GUID, "name", Name);
				SaveConnectionXML();
			}
			else if (Cmd == "Modify")
			{
				// The entry is found by its section GUID and replaced in place, keeping its
				// position among the root's children.
				XmlNode node = FindConfiguration(DatabaseXML, "section", GUID);

				XmlNode newNode = DatabaseXML.GetRootNode().OwnerDocument.ImportNode(Config, true);
				DatabaseXML.GetRootNode().ReplaceChild(newNode, node);

				// The connection name is updated only when a connection entry with that section
				// exists.
				XmlNode dbNode = FindConfiguration(DatabaseConnectionXML, "section", GUID);
				if (dbNode != null)
				{
					DatabaseConnectionXML.SetSetting(GUID, "name", Name);
				}
				SaveConnectionXML();
			}

			else if (Cmd == "Delete")
			{
				// Removes the first match in Database.xml, then the first connection entry
				// matching by section and the first matching by database attribute.
				XmlNode node = FindConfiguration(DatabaseXML, "section", GUID);
				if (node != null)
				{
					DatabaseXML.GetRootNode().RemoveChild(node);
				}

				node = FindConfiguration(DatabaseConnectionXML, "section", GUID);
				if (node != null)
				{
					DatabaseConnectionXML.GetRootNode().RemoveChild(node);
				}

				node = FindConfiguration(DatabaseConnectionXML, "database", GUID);
				if (node != null)
				{
					DatabaseConnectionXML.GetRootNode().RemoveChild(node);
				}

				SaveConnectionXML();
			}
			else
			{
				return BadRequest("Unknown cmd");
			}

			// Database.xml is written only after one of the three commands. The returned GUID is
			// the new one for New and the incoming one otherwise.
			CommonStorageLib.SaveXml("Database.xml", DatabaseXML);

			return Ok(GUID);
		}

		[HttpPost]
		public IHttpActionResult CallLoginService([FromBody] XmlElement PostData)
		{
			if (PostData == null)
			{
				return BadRequest("PostData is null");
			}

			// BeginInvoke queues Close on the form's thread, and the request returns without
			// waiting for the form to close.
			if (PostData.InnerText == "Cancel")
			{
				newDesktopForm.DialogResult = DialogResult.Cancel;
				newDesktopForm.BeginInvoke(new MethodInvoker(newDesktopForm.Close));

				return Ok("Cancel");
			}

			// Invoke runs the lambda on the main form's thread and blocks until it finishes, so
			// LoginMessage and loginResult hold their final values afterwards.
			Form ParentForm = PrmApplication.ApplicationContext.MainForm;

			string LoginMessage = "Login Failed";
			// Codes: 0 means success, 1 means MFA is required, 2 means failure. For example,
			// enableLogin true with a null RuntimeContext leaves 2, so BadRequest carries the
			// service's message.
			int loginResult = 2;
			ParentForm.Invoke(new Action(() =>
			{
				LoginService LoginService = new LoginService();
				LoginService.DBConnectionXml = PostData.InnerXml ?? "";
				LoginService.ParentForm = ParentForm;

				var (enableLogin, enableMFA) = LoginService.Login(newDesktopForm.LoginHostRoot);

				LoginMessage = LoginService.LoginMessage;

				// MFA is checked first, so it takes priority even when enableLogin is also true.
				if (enableMFA)
				{
					loginResult = 1;
				}
				else if (enableLogin)
				{
					if (PrmApplication.RuntimeContext != null)
					{
						loginResult = 0;

						//
						// Save Database Connection
						//

						SaveLoginConnection(LoginService.DBConnectionXml);

						newDesktopForm.DesktopTitle = LoginService.DesktopTitle;
						newDesktopForm.UserPrmUid = LoginService.UserPrmUid;

						newDesktopForm.DialogResult = DialogResult.OK;
						// Already running on the UI thread, so BeginInvoke makes LoadHomepage run
						// only after this lambda returns.
						newDesktopForm.BeginInvoke(new MethodInvoker(newDesktopForm.LoadHomepage));
					}
				}
			}));

			if (loginResult == 0)
			{
				return Ok("Success");
			}
			else if (loginResult == 1)
			{
				// The MFA case returns Ok so the client does not treat it as a failure, and the
				// message tells it what to do next.
				return Ok(LoginMessage);
			}

			return BadRequest(LoginMessage);
		}

		/// <summary>
		/// Returns the first configuration under root whose attribute exactly equals the value,
		/// using an ordinal string comparison. It returns null when nothing matches; the
		/// null-conditional skips nodes without attributes.
		/// </summary>
		private static XmlNode FindConfiguration(XmlDoc doc, string attributeName, string value)
		{
			foreach (XmlNode configurationNode in doc.GetNodes("//root/configuration"))
			{
				var attribNode = configurationNode.Attributes?.GetNamedItem(attributeName);
				if (attribNode != null && attribNode.Value == value)
				{
					return configurationNode;
				}
			}
			return null;
		}

		/// <summary>
		/// Entries with an empty section and the first entry named LoggedOnUser are removed before
		/// writing, so the logged-on-user entry from GetSavedLogin is not stored in
		/// DatabaseConnection.xml.
		/// </summary>
		private void SaveConnectionXML()
		{
			XmlDoc copyXML = new XmlDoc(DatabaseConnectionXML.XmlDocument);
			var badNode = copyXML.GetAll("//root/configuration[@section='']");
			foreach (XmlNode node in badNode)
			{
				copyXML.GetRootNode().RemoveChild(node);
			}

			var myConfiguration = copyXML.GetNode("//root/configuration[@name='LoggedOnUser']");
			if (myConfiguration != null)
			{
				copyXML.GetRootNode().RemoveChild(myConfiguration);
			}

			PersonalStorageLib.SaveXml("DatabaseConnection.xml", copyXML);
		}

		/// <summary>
		/// Reads the chosen connection's attributes from the posted XML root and stores them under
		/// its database key and again under the Guid.Empty key as the last-used login.
		/// </summary>
		private void SaveLoginConnection(string DBConnectionXml)
		{
			XDocument xml = XDocument.Parse(DBConnectionXml);

			string database = XUtil.GetAttributeValue(xml.Root, "database");
			// The flag is lowercased before comparing and rewritten through bool.ToString, so
			// "TRUE" becomes true and is stored as "True".
			bool UseCurrentUser = XUtil.GetAttributeValue(xml.Root, "UseCurrentUser").ToLower() == "true";
			string Username = XUtil.GetAttributeValue(xml.Root, "Username");
			string Domain = XUtil.GetAttributeValue(xml.Root, "Domain");
			string Name = XUtil.GetAttributeValue(xml.Root, "name");


			DatabaseConnectionXML.SetSetting(database, "database", database);
			DatabaseConnectionXML.SetSetting(database, "UseCurrentUser", UseCurrentUser.ToString());
			DatabaseConnectionXML.SetSetting(database, "Username", Username);
			DatabaseConnectionXML.SetSetting(database, "Domain", Domain);
			DatabaseConnectionXML.SetSetting(database, "name", Name);

			// Last used Login Connection Info
			DatabaseConnectionXML.SetSetting(Guid.Empty.ToString(), "database", database);
			DatabaseConnectionXML.SetSetting(Guid.Empty.ToString(), "UseCurrentUser", UseCurrentUser.ToString());
			DatabaseConnectionXML.SetSetting(Guid.Empty.ToString(), "Username", Username);
			DatabaseConnectionXML.SetSetting(Guid.Empty.ToString(), "Domain", Domain);
			DatabaseConnectionXML.SetSetting(Guid.Empty.ToString(), "name", Name);

			SaveConnectionXML();
		}
	}
}
