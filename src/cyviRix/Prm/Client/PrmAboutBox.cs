/*
 * Builds a diagnostic About window whose tabs show product branding, a version and environment
 * report, client, server and database statistics, a resource tree and graph, running jobs and
 * tasks, application server threads and properties, and the current user's security settings as
 * HTML. Changing tabs is the single refresh path: prmTabControl_SelectedIndexChanged works out
 * which page is showing and calls only that page's Refresh or Load method. The 30-second timer and
 * the Refresh button call the same handler. The timer passes itself as sender, which is how the
 * User Settings page is skipped on automatic refreshes. Grid pages go through FillSpread, which
 * rebuilds a sheet from a DataTable. The round-trip counter and server icon are updated by the
 * SyncTaskManager handlers, which Dispose detaches from SyncTaskManagerClient's static events.
 */
using System;
using System.Deployment.Application;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;

using Microsoft.Win32;

using Neo.Core;

using cyviRix.FrameworkBO;
using cyviRix.FrameworkBO.Interfaces;
using cyviRix.FrameworkBO.Util;
using cyviRix.FrameworkBO.WebServices;
using cyviRix.FrameworkBO.WebServices.RestClients.PlatformServices.Terminology;

using cyviRix.Framework.Context;
using cyviRix.Framework.Interfaces;
using cyviRix.Framework.Service;
using cyviRix.Framework.Util;

using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.BusinessObject.ErrorReportBase;

using cyviRix.Prm.Client.Data;

using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.BaseControls.Standard;
using cyviRix.Prm.Client.UI.BaseControls.Window;
using cyviRix.Prm.Client.UI.Desktop;
using cyviRix.Prm.Client.UtilityLibrary;

using Framework;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.Model;

using XmlRender;

using Activation = Framework.Activation;

using WCFExtensions = Framework.WCFExtensions;

using Certificate = FrameworkBO.WebServices.Certificate;

namespace cyviRix.Prm.Client
{
    /// <summary>
    /// Owns every control on the form and all refresh logic; there is no separate model, and each
    /// page's data is fetched again whenever that page is refreshed.
    /// </summary>
    public class PrmAboutBox : PrmForm
    {
        /// <summary>
        /// Extra pixels added to a header's measured text width in FillSpread. A header measuring
        /// 60 px needs a column at least 100 px wide, so a narrower column is widened to 100.
        /// </summary>
        const int borderWidthForSortArrow = 40;

        private PrmButton OKButton;
        private PrmTabControl prmTabControl;
        private PrmTabPage tabPageAbout;
        private PrmTabPage tabPageVersions;
        private PrmTextBox prmTextBoxVersion;
        private PrmButton Logbutton;
        private System.Windows.Forms.PictureBox logoPicture;
        private System.Windows.Forms.Label labelCopyright;
        private PrmTabPage tabPageClientTasks;
        private PrmTabPage tabPageServerTasks;
        private PrmTabPage tabPageJobs;
        private PrmSpread spreadClientTasks;
        private SheetView spreadClientTasks_sheetView;
        private PrmSpread spreadServerTasks;
        private SheetView spreadServerTasks_sheetView;
        private PrmSpread spreadJobs;
        private SheetView spreadJobs_sheetView;
        private PrmTabPage tabPageApplicationServer;
        private PrmSpread spreadThreads;
        private SheetView spreadThreads_Sheet1;
        private PrmSpread spreadPropertyValue;
        private SheetView spreadPropertyValue_Sheet1;
        /// <summary>
        /// Shows an image only between the Beginning and Completed server-call handlers; Completed
        /// clears it to null.
        /// </summary>
        protected PrmToolStripStatusLabel statusLabelServer;
        protected PrmToolStripStatusLabel statusLabelRoundTrips;
        /// <summary>
        /// Number of completed server calls counted since this form was created; only
        /// SyncTaskManager_CompletedCallToServer increments it.
        /// </summary>
        protected int roundTrip;
        private System.Windows.Forms.ImageList imagesStatusBar_PrmAboutBox;
        private PrmTabPage tabPageStatistics;
        private PrmButton buttonRefreshAll;
        private PrmTextBox prmTextBoxStatistics;
        private PrmTabPage tabPageResources;
        private cyviRix.Prm.Client.UI.BaseControls.PrmTreeView prmTreeViewResources;
        private PrmTabPage tabPageResourcesGraph;
        private PrmChartControl chartResource;
        /// <summary>
        /// Fires every 30000 ms (set in InitializeComponent) and re-runs the current tab's refresh;
        /// the auto-refresh check box starts and stops it.
        /// </summary>
        private PrmTimer timerRefresh;
        private PrmCheckBox prmCheckBoxAutoRefresh;
        private PrmButton buttonViewAppFolder;
        private PrmTabPage pageUserSettings;
        private System.Windows.Forms.PictureBox pictureBoxcyviRix;
        private PrmWebBrowserNet webUserSettings;
        private PrmButton buttonViewInstall;
        private PrmButton buttonReloadUser;
        private PrmButton prmButtonSendReport;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Inserted into the window caption on Load; when it is null the caption uses "About"
        /// instead.
        /// </summary>
        public string DesktopTitle { get; set; }

        /// <summary>
        /// Builds the controls, wires the tree double-click, and then hides the folder buttons this
        /// deployment cannot use.
        /// </summary>
        public PrmAboutBox()
        {
            // Must run first, because every line after it touches controls that this call creates.
            InitializeComponent();

            // Wired here rather than in the designer code, so Dispose removes it by hand.
            this.prmTreeViewResources.DoubleClick += new EventHandler(this.prmTreeViewResources_DoubleClick);

            if (!ApplicationDeployment.IsNetworkDeployed)
            {
                // Hide this button because on ClickOnce you don't have access to install folder.
                this.buttonViewInstall.Visible = false;
            }

            // Checked after the network-deployment test, so LimitFileAccess hides the install
            // button whatever the deployment type, and also hides the app-folder and log buttons.
            if (PrmApplication.ApplicationContext.LimitFileAccess)
            {
                // Hide this button because on ClickOnce you don't have access to install folder or user folder.
                this.buttonViewInstall.Visible = false;
                this.buttonViewAppFolder.Visible = false;
                this.Logbutton.Visible = false;
            }
        }

        /// <summary>
        /// Releases designer components and detaches handlers. The SyncTaskManagerClient events are
        /// static, so a handler left attached would keep this form reachable after it closes;
        /// removing a handler that was never added does nothing.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            SyncTaskManagerClient.BeginningCallToServer -= new EventHandler(SyncTaskManager_BeginningCallToServer);
            SyncTaskManagerClient.CompletedCallToServer -= new EventHandler(SyncTaskManager_CompletedCallToServer);
            this.prmTreeViewResources.DoubleClick -= new EventHandler(this.prmTreeViewResources_DoubleClick);
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            FarPoint.Win.Spread.DefaultFocusIndicatorRenderer defaultFocusIndicatorRenderer1 = new FarPoint.Win.Spread.DefaultFocusIndicatorRenderer();
            FarPoint.Win.Spread.DefaultScrollBarRenderer defaultScrollBarRenderer1 = new FarPoint.Win.Spread.DefaultScrollBarRenderer();
            FarPoint.Win.Spread.DefaultScrollBarRenderer defaultScrollBarRenderer2 = new FarPoint.Win.Spread.DefaultScrollBarRenderer();
            FarPoint.Win.Spread.DefaultScrollBarRenderer defaultScrollBarRenderer3 = new FarPoint.Win.Spread.DefaultScrollBarRenderer();
            FarPoint.Win.Spread.DefaultScrollBarRenderer defaultScrollBarRenderer4 = new FarPoint.Win.Spread.DefaultScrollBarRenderer();
            FarPoint.Win.Spread.DefaultScrollBarRenderer defaultScrollBarRenderer5 = new FarPoint.Win.Spread.DefaultScrollBarRenderer();
            FarPoint.Win.Spread.DefaultScrollBarRenderer defaultScrollBarRenderer6 = new FarPoint.Win.Spread.DefaultScrollBarRenderer();
            FarPoint.Win.Spread.DefaultScrollBarRenderer defaultScrollBarRenderer7 = new FarPoint.Win.Spread.DefaultScrollBarRenderer();
            FarPoint.Win.Spread.DefaultScrollBarRenderer defaultScrollBarRenderer8 = new FarPoint.Win.Spread.DefaultScrollBarRenderer();
            FarPoint.Win.Spread.DefaultScrollBarRenderer defaultScrollBarRenderer9 = new FarPoint.Win.Spread.DefaultScrollBarRenderer();
            FarPoint.Win.Spread.DefaultScrollBarRenderer defaultScrollBarRenderer10 = new FarPoint.Win.Spread.DefaultScrollBarRenderer();
            this.imagesStatusBar_PrmAboutBox = new System.Windows.Forms.ImageList(this.components);
            this.statusLabelServer = new PrmToolStripStatusLabel();
            this.statusLabelRoundTrips = new PrmToolStripStatusLabel();
            this.logoPicture = new System.Windows.Forms.PictureBox();
            this.labelCopyright = new System.Windows.Forms.Label();
            this.OKButton = new PrmButton(this.components);
            this.prmTabControl = new PrmTabControl();
            this.tabPageAbout = new PrmTabPage();
            this.pictureBoxcyviRix = new System.Windows.Forms.PictureBox();
            this.tabPageVersions = new PrmTabPage();
            this.prmTextBoxVersion = new PrmTextBox();
            this.tabPageStatistics = new PrmTabPage();
            this.prmTextBoxStatistics = new PrmTextBox();
            this.tabPageResources = new PrmTabPage();
            this.prmTreeViewResources = new PrmTreeView();
            this.tabPageResourcesGraph = new PrmTabPage();
            this.chartResource = new PrmChartControl();
            this.tabPageJobs = new PrmTabPage();
            this.spreadJobs = new PrmSpread();
            this.spreadJobs_sheetView = new FarPoint.Win.Spread.SheetView();
            this.tabPageClientTasks = new PrmTabPage();
            this.spreadClientTasks = new PrmSpread();
            this.spreadClientTasks_sheetView = new FarPoint.Win.Spread.SheetView();
            this.tabPageServerTasks = new PrmTabPage();
            this.spreadServerTasks = new PrmSpread();
            this.spreadServerTasks_sheetView = new FarPoint.Win.Spread.SheetView();
            this.tabPageApplicationServer = new PrmTabPage();
            this.spreadThreads = new PrmSpread();
            this.spreadThreads_Sheet1 = new FarPoint.Win.Spread.SheetView();
            this.spreadPropertyValue = new PrmSpread();
            this.spreadPropertyValue_Sheet1 = new FarPoint.Win.Spread.SheetView();
            this.pageUserSettings = new PrmTabPage();
            this.webUserSettings = new PrmWebBrowserNet();
            this.buttonRefreshAll = new PrmButton(this.components);
            this.Logbutton = new PrmButton(this.components);
            this.timerRefresh = new cyviRix.Prm.Client.UI.BaseControls.Standard.PrmTimer(this.components);
            this.prmCheckBoxAutoRefresh = new PrmCheckBox();
            this.buttonViewAppFolder = new PrmButton(this.components);
            this.buttonViewInstall = new PrmButton(this.components);
            this.buttonReloadUser = new PrmButton(this.components);
            this.prmButtonSendReport = new PrmButton(this.components);
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logoPicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.prmTabControl)).BeginInit();
            this.prmTabControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabPageAbout)).BeginInit();
            this.tabPageAbout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxcyviRix)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabPageVersions)).BeginInit();
            this.tabPageVersions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.prmTextBoxVersion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabPageStatistics)).BeginInit();
            this.tabPageStatistics.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.prmTextBoxStatistics)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabPageResources)).BeginInit();
            this.tabPageResources.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabPageResourcesGraph)).BeginInit();
            this.tabPageResourcesGraph.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabPageJobs)).BeginInit();
            this.tabPageJobs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spreadJobs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spreadJobs_sheetView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabPageClientTasks)).BeginInit();
            this.tabPageClientTasks.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spreadClientTasks)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spreadClientTasks_sheetView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabPageServerTasks)).BeginInit();
            this.tabPageServerTasks.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spreadServerTasks)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spreadServerTasks_sheetView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabPageApplicationServer)).BeginInit();
            this.tabPageApplicationServer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spreadThreads)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spreadThreads_Sheet1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spreadPropertyValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spreadPropertyValue_Sheet1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pageUserSettings)).BeginInit();
            this.pageUserSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer
            // 
            this.toolStripContainer.BottomToolStripPanelVisible = true;
            // 
            // toolStripContainer.ContentPanel
            // 
            this.toolStripContainer.ContentPanel.Controls.Add(this.prmButtonSendReport);
            this.toolStripContainer.ContentPanel.Controls.Add(this.buttonReloadUser);
            this.toolStripContainer.ContentPanel.Controls.Add(this.buttonViewInstall);
            this.toolStripContainer.ContentPanel.Controls.Add(this.OKButton);
            this.toolStripContainer.ContentPanel.Controls.Add(this.Logbutton);
            this.toolStripContainer.ContentPanel.Controls.Add(this.buttonRefreshAll);
            this.toolStripContainer.ContentPanel.Controls.Add(this.buttonViewAppFolder);
            this.toolStripContainer.ContentPanel.Controls.Add(this.prmCheckBoxAutoRefresh);
            this.toolStripContainer.ContentPanel.Margin = new System.Windows.Forms.Padding(2);
            this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(734, 471);
            this.toolStripContainer.LeftToolStripPanelVisible = true;
            this.toolStripContainer.Margin = new System.Windows.Forms.Padding(2);
            this.toolStripContainer.RightToolStripPanelVisible = true;
            this.toolStripContainer.Size = new System.Drawing.Size(734, 519);
            this.toolStripContainer.TopToolStripPanelVisible = true;
            // 
            // imagesStatusBar_PrmAboutBox
            // 
            this.imagesStatusBar_PrmAboutBox.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imagesStatusBar_PrmAboutBox.ImageSize = new System.Drawing.Size(16, 16);
            this.imagesStatusBar_PrmAboutBox.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // statusLabelServer
            // 
            this.statusLabelServer.AutoSize = false;
            this.statusLabelServer.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.statusLabelServer.Max = 100;
            this.statusLabelServer.Name = "statusLabelServer";
            this.statusLabelServer.Pos = -1;
            this.statusLabelServer.Size = new System.Drawing.Size(0, 17);
            // 
            // statusLabelRoundTrips
            // 
            this.statusLabelRoundTrips.AutoSize = false;
            this.statusLabelRoundTrips.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.statusLabelRoundTrips.Max = 100;
            this.statusLabelRoundTrips.Name = "statusLabelRoundTrips";
            this.statusLabelRoundTrips.Pos = -1;
            this.statusLabelRoundTrips.Size = new System.Drawing.Size(75, 17);
            this.statusLabelRoundTrips.Text = "RT";
            // 
            // logoPicture
            // 
            this.logoPicture.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.logoPicture.BackColor = System.Drawing.Color.White;
            this.logoPicture.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.logoPicture.Location = new System.Drawing.Point(0, 4);
            this.logoPicture.Name = "logoPicture";
            this.logoPicture.Size = new System.Drawing.Size(726, 202);
            this.logoPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.logoPicture.TabIndex = 0;
            this.logoPicture.TabStop = false;
            // 
            // labelCopyright
            // 
            this.labelCopyright.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelCopyright.BackColor = System.Drawing.Color.White;
            this.labelCopyright.Location = new System.Drawing.Point(1, 212);
            this.labelCopyright.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelCopyright.Name = "labelCopyright";
            this.labelCopyright.Size = new System.Drawing.Size(725, 204);
            this.labelCopyright.TabIndex = 1;
            this.labelCopyright.Text = "Copyright Notice";
            this.labelCopyright.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // OKButton
            // 
            this.OKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OKButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.OKButton.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.OKButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.OKButton.Image = null;
            this.OKButton.IsDefault = true;
            this.OKButton.Location = new System.Drawing.Point(641, 441);
            this.OKButton.Margin = new System.Windows.Forms.Padding(2);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(82, 22);
            this.OKButton.TabIndex = 2;
            this.OKButton.Text = "Close";
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // prmTabControl
            // 
            this.prmTabControl.AllowDragReorder = false;
            this.prmTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.prmTabControl.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
            this.prmTabControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.prmTabControl.IDE2005HeaderBorder = true;
            this.prmTabControl.Location = new System.Drawing.Point(0, 0);
            this.prmTabControl.Margin = new System.Windows.Forms.Padding(2);
            this.prmTabControl.Name = "prmTabControl";
            this.prmTabControl.OfficeDockSides = false;
            this.prmTabControl.SelectedIndex = 0;
            this.prmTabControl.ShowClose = false;
            this.prmTabControl.ShowDropSelect = false;
            this.prmTabControl.Size = new System.Drawing.Size(732, 447);
            this.prmTabControl.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE2005;
            this.prmTabControl.TabIndex = 0;
            this.prmTabControl.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabPageAbout,
            this.tabPageVersions,
            this.tabPageStatistics,
            this.tabPageResources,
            this.tabPageResourcesGraph,
            this.tabPageJobs,
            this.tabPageClientTasks,
            this.tabPageServerTasks,
            this.tabPageApplicationServer,
            this.pageUserSettings});
            this.prmTabControl.TextTips = true;
            this.prmTabControl.SelectedIndexChanged += new System.EventHandler(this.prmTabControl_SelectedIndexChanged);
            // 
            // tabPageAbout
            // 
            this.tabPageAbout.BackColor = System.Drawing.Color.White;
            this.tabPageAbout.Controls.Add(this.logoPicture);
            this.tabPageAbout.Controls.Add(this.pictureBoxcyviRix);
            this.tabPageAbout.Controls.Add(this.labelCopyright);
            this.tabPageAbout.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabPageAbout.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabPageAbout.InactiveTextColor = System.Drawing.Color.Empty;
            this.tabPageAbout.Location = new System.Drawing.Point(1, 24);
            this.tabPageAbout.Margin = new System.Windows.Forms.Padding(2);
            this.tabPageAbout.Name = "tabPageAbout";
            this.tabPageAbout.SelectBackColor = System.Drawing.Color.Empty;
            this.tabPageAbout.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabPageAbout.SelectTextColor = System.Drawing.Color.Empty;
            this.tabPageAbout.Size = new System.Drawing.Size(730, 422);
            this.tabPageAbout.TabIndex = 0;
            this.tabPageAbout.Text = "About";
            this.tabPageAbout.Title = "About";
            this.tabPageAbout.ToolTip = "Page";
            this.tabPageAbout.UseVisualStyleBackColor = false;
            // 
            // pictureBoxcyviRix
            // 
            this.pictureBoxcyviRix.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxcyviRix.BackColor = System.Drawing.Color.White;
            this.pictureBoxcyviRix.Location = new System.Drawing.Point(197, 421);
            this.pictureBoxcyviRix.Margin = new System.Windows.Forms.Padding(2);
            this.pictureBoxcyviRix.Name = "pictureBoxcyviRix";
            this.pictureBoxcyviRix.Size = new System.Drawing.Size(444, 74);
            this.pictureBoxcyviRix.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBoxcyviRix.TabIndex = 17;
            this.pictureBoxcyviRix.TabStop = false;
            this.pictureBoxcyviRix.Visible = false;
            // 
            // tabPageVersions
            // 
            this.tabPageVersions.BackColor = System.Drawing.Color.White;
            this.tabPageVersions.Controls.Add(this.prmTextBoxVersion);
            this.tabPageVersions.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabPageVersions.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabPageVersions.InactiveTextColor = System.Drawing.Color.Empty;
            this.tabPageVersions.Location = new System.Drawing.Point(1, 24);
            this.tabPageVersions.Margin = new System.Windows.Forms.Padding(2);
            this.tabPageVersions.Name = "tabPageVersions";
            this.tabPageVersions.SelectBackColor = System.Drawing.Color.Empty;
            this.tabPageVersions.Selected = false;
            this.tabPageVersions.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabPageVersions.SelectTextColor = System.Drawing.Color.Empty;
            this.tabPageVersions.Size = new System.Drawing.Size(730, 422);
            this.tabPageVersions.TabIndex = 1;
            this.tabPageVersions.Text = "Versions";
            this.tabPageVersions.Title = "Versions";
            this.tabPageVersions.ToolTip = "Page";
            this.tabPageVersions.UseVisualStyleBackColor = false;
            // 
            // prmTextBoxVersion
            // 
            this.prmTextBoxVersion.AutoScroll = true;
            this.prmTextBoxVersion.BackColor = System.Drawing.Color.White;
            this.prmTextBoxVersion.ColumnName = null;
            this.prmTextBoxVersion.ControlContextKey = null;
            this.prmTextBoxVersion.Dock = System.Windows.Forms.DockStyle.Fill;
            this.prmTextBoxVersion.Font = new System.Drawing.Font("Courier New", 10F);
            this.prmTextBoxVersion.Location = new System.Drawing.Point(0, 0);
            this.prmTextBoxVersion.Margin = new System.Windows.Forms.Padding(2);
            this.prmTextBoxVersion.Mask = null;
            this.prmTextBoxVersion.MaximumSize = new System.Drawing.Size(32000, 32000);
            this.prmTextBoxVersion.Multiline = true;
            this.prmTextBoxVersion.Name = "prmTextBoxVersion";
            this.prmTextBoxVersion.Padding = new System.Windows.Forms.Padding(3);
            this.prmTextBoxVersion.ReadOnly = true;
            this.prmTextBoxVersion.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.prmTextBoxVersion.Size = new System.Drawing.Size(730, 422);
            this.prmTextBoxVersion.TabIndex = 0;
            this.prmTextBoxVersion.WordWrap = false;
            // 
            // tabPageStatistics
            // 
            this.tabPageStatistics.BackColor = System.Drawing.Color.White;
            this.tabPageStatistics.Controls.Add(this.prmTextBoxStatistics);
            this.tabPageStatistics.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabPageStatistics.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabPageStatistics.InactiveTextColor = System.Drawing.Color.Empty;
            this.tabPageStatistics.Location = new System.Drawing.Point(1, 24);
            this.tabPageStatistics.Margin = new System.Windows.Forms.Padding(2);
            this.tabPageStatistics.Name = "tabPageStatistics";
            this.tabPageStatistics.SelectBackColor = System.Drawing.Color.Empty;
            this.tabPageStatistics.Selected = false;
            this.tabPageStatistics.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabPageStatistics.SelectTextColor = System.Drawing.Color.Empty;
            this.tabPageStatistics.Size = new System.Drawing.Size(730, 422);
            this.tabPageStatistics.TabIndex = 4;
            this.tabPageStatistics.Text = "Statistics";
            this.tabPageStatistics.Title = "Statistics";
            this.tabPageStatistics.ToolTip = "Statistics";
            this.tabPageStatistics.UseVisualStyleBackColor = false;
            // 
            // prmTextBoxStatistics
            // 
            this.prmTextBoxStatistics.AutoScroll = true;
            this.prmTextBoxStatistics.BackColor = System.Drawing.SystemColors.Control;
            this.prmTextBoxStatistics.ColumnName = null;
            this.prmTextBoxStatistics.ControlContextKey = null;
            this.prmTextBoxStatistics.Dock = System.Windows.Forms.DockStyle.Fill;
            this.prmTextBoxStatistics.Font = new System.Drawing.Font("Courier New", 10F);
            this.prmTextBoxStatistics.Location = new System.Drawing.Point(0, 0);
            this.prmTextBoxStatistics.Margin = new System.Windows.Forms.Padding(2);
            this.prmTextBoxStatistics.Mask = null;
            this.prmTextBoxStatistics.MaximumSize = new System.Drawing.Size(25600, 25600);
            this.prmTextBoxStatistics.Multiline = true;
            this.prmTextBoxStatistics.Name = "prmTextBoxStatistics";
            this.prmTextBoxStatistics.Padding = new System.Windows.Forms.Padding(3);
            this.prmTextBoxStatistics.ReadOnly = true;
            this.prmTextBoxStatistics.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.prmTextBoxStatistics.Size = new System.Drawing.Size(730, 422);
            this.prmTextBoxStatistics.TabIndex = 1;
            this.prmTextBoxStatistics.WordWrap = false;
            // 
            // tabPageResources
            // 
            this.tabPageResources.BackColor = System.Drawing.Color.White;
            this.tabPageResources.Controls.Add(this.prmTreeViewResources);
            this.tabPageResources.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabPageResources.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabPageResources.InactiveTextColor = System.Drawing.Color.Empty;
            this.tabPageResources.Location = new System.Drawing.Point(1, 24);
            this.tabPageResources.Margin = new System.Windows.Forms.Padding(2);
            this.tabPageResources.Name = "tabPageResources";
            this.tabPageResources.SelectBackColor = System.Drawing.Color.Empty;
            this.tabPageResources.Selected = false;
            this.tabPageResources.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabPageResources.SelectTextColor = System.Drawing.Color.Empty;
            this.tabPageResources.Size = new System.Drawing.Size(730, 422);
            this.tabPageResources.TabIndex = 5;
            this.tabPageResources.Text = "Resources";
            this.tabPageResources.Title = "Resources";
            this.tabPageResources.ToolTip = "Page";
            this.tabPageResources.UseVisualStyleBackColor = false;
            // 
            // prmTreeViewResources
            // 
            this.prmTreeViewResources.BackColor = System.Drawing.Color.White;
            this.prmTreeViewResources.Dock = System.Windows.Forms.DockStyle.Fill;
            this.prmTreeViewResources.Location = new System.Drawing.Point(0, 0);
            this.prmTreeViewResources.Margin = new System.Windows.Forms.Padding(2);
            this.prmTreeViewResources.Name = "prmTreeViewResources";
            this.prmTreeViewResources.ShowNodeToolTips = true;
            this.prmTreeViewResources.Size = new System.Drawing.Size(730, 422);
            this.prmTreeViewResources.TabIndex = 0;
            // 
            // tabPageResourcesGraph
            // 
            this.tabPageResourcesGraph.BackColor = System.Drawing.Color.White;
            this.tabPageResourcesGraph.Controls.Add(this.chartResource);
            this.tabPageResourcesGraph.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabPageResourcesGraph.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabPageResourcesGraph.InactiveTextColor = System.Drawing.Color.Empty;
            this.tabPageResourcesGraph.Location = new System.Drawing.Point(1, 24);
            this.tabPageResourcesGraph.Margin = new System.Windows.Forms.Padding(2);
            this.tabPageResourcesGraph.Name = "tabPageResourcesGraph";
            this.tabPageResourcesGraph.SelectBackColor = System.Drawing.Color.Empty;
            this.tabPageResourcesGraph.Selected = false;
            this.tabPageResourcesGraph.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabPageResourcesGraph.SelectTextColor = System.Drawing.Color.Empty;
            this.tabPageResourcesGraph.Size = new System.Drawing.Size(730, 422);
            this.tabPageResourcesGraph.TabIndex = 6;
            this.tabPageResourcesGraph.Text = "Resources Graph";
            this.tabPageResourcesGraph.Title = "Resources Graph";
            this.tabPageResourcesGraph.ToolTip = "A Graph of Resource Utilization";
            this.tabPageResourcesGraph.UseVisualStyleBackColor = false;
            // 
            // chartResource
            // 
            this.chartResource.BackColor = System.Drawing.Color.White;
            this.chartResource.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chartResource.IsEnableHZoom = false;
            this.chartResource.IsEnableVZoom = false;
            this.chartResource.Location = new System.Drawing.Point(0, 0);
            this.chartResource.Margin = new System.Windows.Forms.Padding(4);
            this.chartResource.Name = "chartResource";
            this.chartResource.ScrollMaxX = 0D;
            this.chartResource.ScrollMaxY = 0D;
            this.chartResource.ScrollMaxY2 = 0D;
            this.chartResource.ScrollMinX = 0D;
            this.chartResource.ScrollMinY = 0D;
            this.chartResource.ScrollMinY2 = 0D;
            this.chartResource.Size = new System.Drawing.Size(730, 422);
            this.chartResource.TabIndex = 0;
            // 
            // tabPageJobs
            // 
            this.tabPageJobs.BackColor = System.Drawing.Color.White;
            this.tabPageJobs.Controls.Add(this.spreadJobs);
            this.tabPageJobs.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabPageJobs.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabPageJobs.InactiveTextColor = System.Drawing.Color.Empty;
            this.tabPageJobs.Location = new System.Drawing.Point(1, 24);
            this.tabPageJobs.Margin = new System.Windows.Forms.Padding(2);
            this.tabPageJobs.Name = "tabPageJobs";
            this.tabPageJobs.SelectBackColor = System.Drawing.Color.Empty;
            this.tabPageJobs.Selected = false;
            this.tabPageJobs.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabPageJobs.SelectTextColor = System.Drawing.Color.Empty;
            this.tabPageJobs.Size = new System.Drawing.Size(730, 422);
            this.tabPageJobs.TabIndex = 1;
            this.tabPageJobs.Text = "Running Jobs";
            this.tabPageJobs.Title = "Running Jobs";
            this.tabPageJobs.ToolTip = "Running Jobs";
            this.tabPageJobs.UseVisualStyleBackColor = false;
            // 
            // spreadJobs
            // 
            this.spreadJobs.AccessibleDescription = "";
            this.spreadJobs.BackColor = System.Drawing.Color.White;
            this.spreadJobs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.spreadJobs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spreadJobs.FocusRenderer = defaultFocusIndicatorRenderer1;
            // 
            // 
            // 
            this.spreadJobs.HorizontalScrollBar.Buttons = new FarPoint.Win.Spread.FpScrollBarButtonCollection("BackwardLineButton,ThumbTrack,ForwardLineButton");
            this.spreadJobs.HorizontalScrollBar.Name = "";
            this.spreadJobs.HorizontalScrollBar.Renderer = defaultScrollBarRenderer1;
            this.spreadJobs.HorizontalScrollBar.TabIndex = 2;
            this.spreadJobs.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.spreadJobs.Location = new System.Drawing.Point(0, 0);
            this.spreadJobs.Margin = new System.Windows.Forms.Padding(2);
            this.spreadJobs.Name = "spreadJobs";
            this.spreadJobs.SelectionBlockOptions = FarPoint.Win.Spread.SelectionBlockOptions.Cells;
            this.spreadJobs.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.spreadJobs_sheetView});
            this.spreadJobs.Size = new System.Drawing.Size(730, 422);
            this.spreadJobs.Skin = FarPoint.Win.Spread.DefaultSpreadSkins.Classic;
            this.spreadJobs.SortList = true;
            this.spreadJobs.TabIndex = 6;
            this.spreadJobs.TextTipPolicy = FarPoint.Win.Spread.TextTipPolicy.Floating;
            // 
            // 
            // 
            this.spreadJobs.VerticalScrollBar.Buttons = new FarPoint.Win.Spread.FpScrollBarButtonCollection("BackwardLineButton,ThumbTrack,ForwardLineButton");
            this.spreadJobs.VerticalScrollBar.Name = "";
            this.spreadJobs.VerticalScrollBar.Renderer = defaultScrollBarRenderer2;
            this.spreadJobs.VerticalScrollBar.TabIndex = 3;
            this.spreadJobs.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.spreadJobs.VisualStyles = FarPoint.Win.VisualStyles.Off;
            // 
            // 
            // 
            this.spreadJobs_sheetView.Reset();
            this.spreadJobs_sheetView.SheetName = "Sheet1";
            // Formulas and custom names must be loaded with R1C1 reference style
            this.spreadJobs_sheetView.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.spreadJobs_sheetView.ColumnCount = 6;
            this.spreadJobs_sheetView.RowCount = 5;
            this.spreadJobs_sheetView.AlternatingRows.Get(0).BackColor = System.Drawing.Color.WhiteSmoke;
            this.spreadJobs_sheetView.Cells.Get(0, 1).Locked = true;
            this.spreadJobs_sheetView.ColumnFooter.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.spreadJobs_sheetView.ColumnFooter.DefaultStyle.Parent = "HeaderDefault";
            this.spreadJobs_sheetView.ColumnFooterSheetCornerStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.spreadJobs_sheetView.ColumnFooterSheetCornerStyle.Parent = "CornerDefault";
            this.spreadJobs_sheetView.ColumnHeader.Cells.Get(0, 0).Value = "DB Server";
            this.spreadJobs_sheetView.ColumnHeader.Cells.Get(0, 1).Value = "Database";
            this.spreadJobs_sheetView.ColumnHeader.Cells.Get(0, 2).Value = "Type";
            this.spreadJobs_sheetView.ColumnHeader.Cells.Get(0, 3).Value = "Start Time";
            this.spreadJobs_sheetView.ColumnHeader.Cells.Get(0, 4).Value = "Duration";
            this.spreadJobs_sheetView.ColumnHeader.Cells.Get(0, 5).Value = "Workstation";
            this.spreadJobs_sheetView.ColumnHeader.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.spreadJobs_sheetView.ColumnHeader.DefaultStyle.Parent = "HeaderDefault";
            this.spreadJobs_sheetView.Columns.Get(0).Label = "DB Server";
            this.spreadJobs_sheetView.Columns.Get(0).Locked = true;
            this.spreadJobs_sheetView.Columns.Get(0).Width = 93F;
            this.spreadJobs_sheetView.Columns.Get(1).Label = "Database";
            this.spreadJobs_sheetView.Columns.Get(1).Locked = true;
            this.spreadJobs_sheetView.Columns.Get(1).Width = 93F;
            this.spreadJobs_sheetView.Columns.Get(2).Label = "Type";
            this.spreadJobs_sheetView.Columns.Get(2).Locked = true;
            this.spreadJobs_sheetView.Columns.Get(2).Width = 61F;
            this.spreadJobs_sheetView.Columns.Get(3).Label = "Start Time";
            this.spreadJobs_sheetView.Columns.Get(3).Locked = true;
            this.spreadJobs_sheetView.Columns.Get(3).Width = 93F;
            this.spreadJobs_sheetView.Columns.Get(4).Label = "Duration";
            this.spreadJobs_sheetView.Columns.Get(4).Locked = true;
            this.spreadJobs_sheetView.Columns.Get(5).Label = "Workstation";
            this.spreadJobs_sheetView.Columns.Get(5).Locked = true;
            this.spreadJobs_sheetView.Columns.Get(5).Width = 93F;
            this.spreadJobs_sheetView.GrayAreaBackColor = System.Drawing.Color.White;
            this.spreadJobs_sheetView.RowHeader.Columns.Default.Resizable = false;
            this.spreadJobs_sheetView.RowHeader.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.spreadJobs_sheetView.RowHeader.DefaultStyle.Parent = "RowHeaderDefault";
            this.spreadJobs_sheetView.RowHeader.Visible = false;
            this.spreadJobs_sheetView.SelectionPolicy = FarPoint.Win.Spread.Model.SelectionPolicy.Single;
            this.spreadJobs_sheetView.SelectionUnit = FarPoint.Win.Spread.Model.SelectionUnit.Row;
            this.spreadJobs_sheetView.SheetCornerStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.spreadJobs_sheetView.SheetCornerStyle.Parent = "CornerDefault";
            this.spreadJobs_sheetView.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            // 
            // tabPageClientTasks
            // 
            this.tabPageClientTasks.BackColor = System.Drawing.Color.White;
            this.tabPageClientTasks.Controls.Add(this.spreadClientTasks);
            this.tabPageClientTasks.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabPageClientTasks.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabPageClientTasks.InactiveTextColor = System.Drawing.Color.Empty;
            this.tabPageClientTasks.Location = new System.Drawing.Point(1, 24);
            this.tabPageClientTasks.Margin = new System.Windows.Forms.Padding(2);
            this.tabPageClientTasks.Name = "tabPageClientTasks";
            this.tabPageClientTasks.SelectBackColor = System.Drawing.Color.Empty;
            this.tabPageClientTasks.Selected = false;
            this.tabPageClientTasks.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabPageClientTasks.SelectTextColor = System.Drawing.Color.Empty;
            this.tabPageClientTasks.Size = new System.Drawing.Size(730, 422);
            this.tabPageClientTasks.TabIndex = 1;
            this.tabPageClientTasks.Text = "Running Client Tasks";
            this.tabPageClientTasks.Title = "Running Client Tasks";
            this.tabPageClientTasks.ToolTip = "Page";
            this.tabPageClientTasks.UseVisualStyleBackColor = false;
            // 
            // spreadClientTasks
            // 
            this.spreadClientTasks.AccessibleDescription = "";
            this.spreadClientTasks.BackColor = System.Drawing.Color.White;
            this.spreadClientTasks.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.spreadClientTasks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spreadClientTasks.FocusRenderer = defaultFocusIndicatorRenderer1;
            // 
            // 
            // 
            this.spreadClientTasks.HorizontalScrollBar.Buttons = new FarPoint.Win.Spread.FpScrollBarButtonCollection("BackwardLineButton,ThumbTrack,ForwardLineButton");
            this.spreadClientTasks.HorizontalScrollBar.Name = "";
            this.spreadClientTasks.HorizontalScrollBar.Renderer = defaultScrollBarRenderer3;
            this.spreadClientTasks.HorizontalScrollBar.TabIndex = 2;
            this.spreadClientTasks.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.spreadClientTasks.Location = new System.Drawing.Point(0, 0);
            this.spreadClientTasks.Margin = new System.Windows.Forms.Padding(2);
            this.spreadClientTasks.Name = "spreadClientTasks";
            this.spreadClientTasks.SelectionBlockOptions = FarPoint.Win.Spread.SelectionBlockOptions.Cells;
            this.spreadClientTasks.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.spreadClientTasks_sheetView});
            this.spreadClientTasks.Size = new System.Drawing.Size(730, 422);
            this.spreadClientTasks.Skin = FarPoint.Win.Spread.DefaultSpreadSkins.Classic;
            this.spreadClientTasks.SortList = true;
            this.spreadClientTasks.TabIndex = 6;
            this.spreadClientTasks.TextTipPolicy = FarPoint.Win.Spread.TextTipPolicy.Floating;
            // 
            // 
            // 
            this.spreadClientTasks.VerticalScrollBar.Buttons = new FarPoint.Win.Spread.FpScrollBarButtonCollection("BackwardLineButton,ThumbTrack,ForwardLineButton");
            this.spreadClientTasks.VerticalScrollBar.Name = "";
            this.spreadClientTasks.VerticalScrollBar.Renderer = defaultScrollBarRenderer4;
            this.spreadClientTasks.VerticalScrollBar.TabIndex = 3;
            this.spreadClientTasks.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.spreadClientTasks.VisualStyles = FarPoint.Win.VisualStyles.Off;
            // 
            // 
            // 
            this.spreadClientTasks_sheetView.Reset();
            this.spreadClientTasks_sheetView.SheetName = "Sheet1";
            // Formulas and custom names must be loaded with R1C1 reference style
            this.spreadClientTasks_sheetView.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.spreadClientTasks_sheetView.ColumnCount = 6;
            this.spreadClientTasks_sheetView.RowCount = 5;
            this.spreadClientTasks_sheetView.AlternatingRows.Get(0).BackColor = System.Drawing.Color.WhiteSmoke;
            this.spreadClientTasks_sheetView.Cells.Get(0, 1).Locked = true;
            this.spreadClientTasks_sheetView.ColumnFooter.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.spreadClientTasks_sheetView.ColumnFooter.DefaultStyle.Parent = "HeaderDefault";
            this.spreadClientTasks_sheetView.ColumnFooterSheetCornerStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.spreadClientTasks_sheetView.ColumnFooterSheetCornerStyle.Parent = "CornerDefault";
            this.spreadClientTasks_sheetView.ColumnHeader.Cells.Get(0, 0).Value = "DB Server";
            this.spreadClientTasks_sheetView.ColumnHeader.Cells.Get(0, 1).Value = "Database";
            this.spreadClientTasks_sheetView.ColumnHeader.Cells.Get(0, 2).Value = "Type";
            this.spreadClientTasks_sheetView.ColumnHeader.Cells.Get(0, 3).Value = "Start Time";
            this.spreadClientTasks_sheetView.ColumnHeader.Cells.Get(0, 4).Value = "Duration";
            this.spreadClientTasks_sheetView.ColumnHeader.Cells.Get(0, 5).Value = "Workstation";
            this.spreadClientTasks_sheetView.ColumnHeader.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.spreadClientTasks_sheetView.ColumnHeader.DefaultStyle.Parent = "HeaderDefault";
            this.spreadClientTasks_sheetView.Columns.Get(0).Label = "DB Server";
            this.spreadClientTasks_sheetView.Columns.Get(0).Locked = true;
            this.spreadClientTasks_sheetView.Columns.Get(0).Width = 93F;
            this.spreadClientTasks_sheetView.Columns.Get(1).Label = "Database";
            this.spreadClientTasks_sheetView.Columns.Get(1).Locked = true;
            this.spreadClientTasks_sheetView.Columns.Get(1).Width = 93F;
            this.spreadClientTasks_sheetView.Columns.Get(2).Label = "Type";
            this.spreadClientTasks_sheetView.Columns.Get(2).Locked = true;
            this.spreadClientTasks_sheetView.Columns.Get(2).Width = 61F;
            this.spreadClientTasks_sheetView.Columns.Get(3).Label = "Start Time";
            this.spreadClientTasks_sheetView.Columns.Get(3).Locked = true;
            this.spreadClientTasks_sheetView.Columns.Get(3).Width = 93F;
            this.spreadClientTasks_sheetView.Columns.Get(4).Label = "Duration";
            this.spreadClientTasks_sheetView.Columns.Get(4).Locked = true;
            this.spreadClientTasks_sheetView.Columns.Get(5).Label = "Workstation";
            this.spreadClientTasks_sheetView.Columns.Get(5).Locked = true;
            this.spreadClientTasks_sheetView.Columns.Get(5).Width = 93F;
            this.spreadClientTasks_sheetView.GrayAreaBackColor = System.Drawing.Color.White;
            this.spreadClientTasks_sheetView.RowHeader.Columns.Default.Resizable = false;
            this.spreadClientTasks_sheetView.RowHeader.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.spreadClientTasks_sheetView.RowHeader.DefaultStyle.Parent = "RowHeaderDefault";
            this.spreadClientTasks_sheetView.RowHeader.Visible = false;
            this.spreadClientTasks_sheetView.SelectionPolicy = FarPoint.Win.Spread.Model.SelectionPolicy.Single;
            this.spreadClientTasks_sheetView.SelectionUnit = FarPoint.Win.Spread.Model.SelectionUnit.Row;
            this.spreadClientTasks_sheetView.SheetCornerStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.spreadClientTasks_sheetView.SheetCornerStyle.Parent = "CornerDefault";
            this.spreadClientTasks_sheetView.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            // 
            // tabPageServerTasks
            // 
            this.tabPageServerTasks.BackColor = System.Drawing.Color.White;
            this.tabPageServerTasks.Controls.Add(this.spreadServerTasks);
            this.tabPageServerTasks.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabPageServerTasks.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabPageServerTasks.InactiveTextColor = System.Drawing.Color.Empty;
            this.tabPageServerTasks.Location = new System.Drawing.Point(1, 24);
            this.tabPageServerTasks.Margin = new System.Windows.Forms.Padding(2);
            this.tabPageServerTasks.Name = "tabPageServerTasks";
            this.tabPageServerTasks.SelectBackColor = System.Drawing.Color.Empty;
            this.tabPageServerTasks.Selected = false;
            this.tabPageServerTasks.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabPageServerTasks.SelectTextColor = System.Drawing.Color.Empty;
            this.tabPageServerTasks.Size = new System.Drawing.Size(730, 422);
            this.tabPageServerTasks.TabIndex = 2;
            this.tabPageServerTasks.Text = "Running Server Tasks";
            this.tabPageServerTasks.Title = "Running Server Tasks";
            this.tabPageServerTasks.ToolTip = "Page";
            this.tabPageServerTasks.UseVisualStyleBackColor = false;
            // 
            // spreadServerTasks
            // 
            this.spreadServerTasks.AccessibleDescription = "";
            this.spreadServerTasks.BackColor = System.Drawing.Color.White;
            this.spreadServerTasks.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.spreadServerTasks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spreadServerTasks.FocusRenderer = defaultFocusIndicatorRenderer1;
            // 
            // 
            // 
            this.spreadServerTasks.HorizontalScrollBar.Buttons = new FarPoint.Win.Spread.FpScrollBarButtonCollection("BackwardLineButton,ThumbTrack,ForwardLineButton");
            this.spreadServerTasks.HorizontalScrollBar.Name = "";
            this.spreadServerTasks.HorizontalScrollBar.Renderer = defaultScrollBarRenderer5;
            this.spreadServerTasks.HorizontalScrollBar.TabIndex = 2;
            this.spreadServerTasks.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.spreadServerTasks.Location = new System.Drawing.Point(0, 0);
            this.spreadServerTasks.Margin = new System.Windows.Forms.Padding(2);
            this.spreadServerTasks.Name = "spreadServerTasks";
            this.spreadServerTasks.SelectionBlockOptions = FarPoint.Win.Spread.SelectionBlockOptions.Cells;
            this.spreadServerTasks.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.spreadServerTasks_sheetView});
            this.spreadServerTasks.Size = new System.Drawing.Size(730, 422);
            this.spreadServerTasks.Skin = FarPoint.Win.Spread.DefaultSpreadSkins.Classic;
            this.spreadServerTasks.SortList = true;
            this.spreadServerTasks.TabIndex = 6;
            this.spreadServerTasks.TextTipPolicy = FarPoint.Win.Spread.TextTipPolicy.Floating;
            // 
            // 
            // 
            this.spreadServerTasks.VerticalScrollBar.Buttons = new FarPoint.Win.Spread.FpScrollBarButtonCollection("BackwardLineButton,ThumbTrack,ForwardLineButton");
            this.spreadServerTasks.VerticalScrollBar.Name = "";
            this.spreadServerTasks.VerticalScrollBar.Renderer = defaultScrollBarRenderer6;
            this.spreadServerTasks.VerticalScrollBar.TabIndex = 3;
            this.spreadServerTasks.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.spreadServerTasks.VisualStyles = FarPoint.Win.VisualStyles.Off;
            // 
            // 
            // 
            this.spreadServerTasks_sheetView.Reset();
            this.spreadServerTasks_sheetView.SheetName = "Sheet1";
            // Formulas and custom names must be loaded with R1C1 reference style
            this.spreadServerTasks_sheetView.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.spreadServerTasks_sheetView.ColumnCount = 6;
            this.spreadServerTasks_sheetView.RowCount = 5;
            this.spreadServerTasks_sheetView.AlternatingRows.Get(0).BackColor = System.Drawing.Color.WhiteSmoke;
            this.spreadServerTasks_sheetView.Cells.Get(0, 1).Locked = true;
            this.spreadServerTasks_sheetView.ColumnFooter.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.spreadServerTasks_sheetView.ColumnFooter.DefaultStyle.Parent = "HeaderDefault";
            this.spreadServerTasks_sheetView.ColumnFooterSheetCornerStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.spreadServerTasks_sheetView.ColumnFooterSheetCornerStyle.Parent = "CornerDefault";
            this.spreadServerTasks_sheetView.ColumnHeader.Cells.Get(0, 0).Value = "DB Server";
            this.spreadServerTasks_sheetView.ColumnHeader.Cells.Get(0, 1).Value = "Database";
            this.spreadServerTasks_sheetView.ColumnHeader.Cells.Get(0, 2).Value = "Type";
            this.spreadServerTasks_sheetView.ColumnHeader.Cells.Get(0, 3).Value = "Start Time";
            this.spreadServerTasks_sheetView.ColumnHeader.Cells.Get(0, 4).Value = "Duration";
            this.spreadServerTasks_sheetView.ColumnHeader.Cells.Get(0, 5).Value = "Workstation";
            this.spreadServerTasks_sheetView.ColumnHeader.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.spreadServerTasks_sheetView.ColumnHeader.DefaultStyle.Parent = "HeaderDefault";
            this.spreadServerTasks_sheetView.Columns.Get(0).Label = "DB Server";
            this.spreadServerTasks_sheetView.Columns.Get(0).Locked = true;
            this.spreadServerTasks_sheetView.Columns.Get(0).Width = 93F;
            this.spreadServerTasks_sheetView.Columns.Get(1).Label = "Database";
            this.spreadServerTasks_sheetView.Columns.Get(1).Locked = true;
            this.spreadServerTasks_sheetView.Columns.Get(1).Width = 93F;
            this.spreadServerTasks_sheetView.Columns.Get(2).Label = "Type";
            this.spreadServerTasks_sheetView.Columns.Get(2).Locked = true;
            this.spreadServerTasks_sheetView.Columns.Get(2).Width = 61F;
            this.spreadServerTasks_sheetView.Columns.Get(3).Label = "Start Time";
            this.spreadServerTasks_sheetView.Columns.Get(3).Locked = true;
            this.spreadServerTasks_sheetView.Columns.Get(3).Width = 93F;
            this.spreadServerTasks_sheetView.Columns.Get(4).Label = "Duration";
            this.spreadServerTasks_sheetView.Columns.Get(4).Locked = true;
            this.spreadServerTasks_sheetView.Columns.Get(5).Label = "Workstation";
            this.spreadServerTasks_sheetView.Columns.Get(5).Locked = true;
            this.spreadServerTasks_sheetView.Columns.Get(5).Width = 93F;
            this.spreadServerTasks_sheetView.GrayAreaBackColor = System.Drawing.Color.White;
            this.spreadServerTasks_sheetView.RowHeader.Columns.Default.Resizable = false;
            this.spreadServerTasks_sheetView.RowHeader.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.spreadServerTasks_sheetView.RowHeader.DefaultStyle.Parent = "RowHeaderDefault";
            this.spreadServerTasks_sheetView.RowHeader.Visible = false;
            this.spreadServerTasks_sheetView.SelectionPolicy = FarPoint.Win.Spread.Model.SelectionPolicy.Single;
            this.spreadServerTasks_sheetView.SelectionUnit = FarPoint.Win.Spread.Model.SelectionUnit.Row;
            this.spreadServerTasks_sheetView.SheetCornerStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.spreadServerTasks_sheetView.SheetCornerStyle.Parent = "CornerDefault";
            this.spreadServerTasks_sheetView.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            // 
            // tabPageApplicationServer
            // 
            this.tabPageApplicationServer.BackColor = System.Drawing.Color.White;
            this.tabPageApplicationServer.Controls.Add(this.spreadThreads);
            this.tabPageApplicationServer.Controls.Add(this.spreadPropertyValue);
            this.tabPageApplicationServer.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabPageApplicationServer.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabPageApplicationServer.InactiveTextColor = System.Drawing.Color.Empty;
            this.tabPageApplicationServer.Location = new System.Drawing.Point(1, 24);
            this.tabPageApplicationServer.Margin = new System.Windows.Forms.Padding(2);
            this.tabPageApplicationServer.Name = "tabPageApplicationServer";
            this.tabPageApplicationServer.SelectBackColor = System.Drawing.Color.Empty;
            this.tabPageApplicationServer.Selected = false;
            this.tabPageApplicationServer.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabPageApplicationServer.SelectTextColor = System.Drawing.Color.Empty;
            this.tabPageApplicationServer.Size = new System.Drawing.Size(730, 422);
            this.tabPageApplicationServer.TabIndex = 3;
            this.tabPageApplicationServer.Text = "Application Server";
            this.tabPageApplicationServer.Title = "Application Server";
            this.tabPageApplicationServer.ToolTip = "Page";
            this.tabPageApplicationServer.UseVisualStyleBackColor = false;
            // 
            // spreadThreads
            // 
            this.spreadThreads.AccessibleDescription = "";
            this.spreadThreads.BackColor = System.Drawing.Color.White;
            this.spreadThreads.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.spreadThreads.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spreadThreads.FocusRenderer = defaultFocusIndicatorRenderer1;
            // 
            // 
            // 
            this.spreadThreads.HorizontalScrollBar.Buttons = new FarPoint.Win.Spread.FpScrollBarButtonCollection("BackwardLineButton,ThumbTrack,ForwardLineButton");
            this.spreadThreads.HorizontalScrollBar.Name = "";
            this.spreadThreads.HorizontalScrollBar.Renderer = defaultScrollBarRenderer7;
            this.spreadThreads.HorizontalScrollBar.TabIndex = 2;
            this.spreadThreads.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.spreadThreads.Location = new System.Drawing.Point(0, 165);
            this.spreadThreads.Margin = new System.Windows.Forms.Padding(2);
            this.spreadThreads.Name = "spreadThreads";
            this.spreadThreads.SelectionBlockOptions = FarPoint.Win.Spread.SelectionBlockOptions.Cells;
            this.spreadThreads.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.spreadThreads_Sheet1});
            this.spreadThreads.Size = new System.Drawing.Size(730, 257);
            this.spreadThreads.Skin = FarPoint.Win.Spread.DefaultSpreadSkins.Classic;
            this.spreadThreads.SortList = true;
            this.spreadThreads.TabIndex = 8;
            this.spreadThreads.TextTipPolicy = FarPoint.Win.Spread.TextTipPolicy.Floating;
            // 
            // 
            // 
            this.spreadThreads.VerticalScrollBar.Buttons = new FarPoint.Win.Spread.FpScrollBarButtonCollection("BackwardLineButton,ThumbTrack,ForwardLineButton");
            this.spreadThreads.VerticalScrollBar.Name = "";
            this.spreadThreads.VerticalScrollBar.Renderer = defaultScrollBarRenderer8;
            this.spreadThreads.VerticalScrollBar.TabIndex = 3;
            this.spreadThreads.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.spreadThreads.VisualStyles = FarPoint.Win.VisualStyles.Off;
            // 
            // 
            // 
            this.spreadThreads_Sheet1.Reset();
            this.spreadThreads_Sheet1.SheetName = "Sheet1";
            // Formulas and custom names must be loaded with R1C1 reference style
            this.spreadThreads_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.spreadThreads_Sheet1.ColumnCount = 6;
            this.spreadThreads_Sheet1.RowCount = 5;
            this.spreadThreads_Sheet1.AlternatingRows.Get(0).BackColor = System.Drawing.Color.WhiteSmoke;
            this.spreadThreads_Sheet1.Cells.Get(0, 1).Locked = true;
            this.spreadThreads_Sheet1.ColumnFooter.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.spreadThreads_Sheet1.ColumnFooter.DefaultStyle.Parent = "HeaderDefault";
            this.spreadThreads_Sheet1.ColumnFooterSheetCornerStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.spreadThreads_Sheet1.ColumnFooterSheetCornerStyle.Parent = "CornerDefault";
            this.spreadThreads_Sheet1.ColumnHeader.Cells.Get(0, 0).Value = "DB Server";
            this.spreadThreads_Sheet1.ColumnHeader.Cells.Get(0, 1).Value = "Database";
            this.spreadThreads_Sheet1.ColumnHeader.Cells.Get(0, 2).Value = "Type";
            this.spreadThreads_Sheet1.ColumnHeader.Cells.Get(0, 3).Value = "Start Time";
            this.spreadThreads_Sheet1.ColumnHeader.Cells.Get(0, 4).Value = "Duration";
            this.spreadThreads_Sheet1.ColumnHeader.Cells.Get(0, 5).Value = "Workstation";
            this.spreadThreads_Sheet1.ColumnHeader.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.spreadThreads_Sheet1.ColumnHeader.DefaultStyle.Parent = "HeaderDefault";
            this.spreadThreads_Sheet1.Columns.Get(0).Label = "DB Server";
            this.spreadThreads_Sheet1.Columns.Get(0).Locked = true;
            this.spreadThreads_Sheet1.Columns.Get(0).Width = 93F;
            this.spreadThreads_Sheet1.Columns.Get(1).Label = "Database";
            this.spreadThreads_Sheet1.Columns.Get(1).Locked = true;
            this.spreadThreads_Sheet1.Columns.Get(1).Width = 93F;
            this.spreadThreads_Sheet1.Columns.Get(2).Label = "Type";
            this.spreadThreads_Sheet1.Columns.Get(2).Locked = true;
            this.spreadThreads_Sheet1.Columns.Get(2).Width = 61F;
            this.spreadThreads_Sheet1.Columns.Get(3).Label = "Start Time";
            this.spreadThreads_Sheet1.Columns.Get(3).Locked = true;
            this.spreadThreads_Sheet1.Columns.Get(3).Width = 93F;
            this.spreadThreads_Sheet1.Columns.Get(4).Label = "Duration";
            this.spreadThreads_Sheet1.Columns.Get(4).Locked = true;
            this.spreadThreads_Sheet1.Columns.Get(5).Label = "Workstation";
            this.spreadThreads_Sheet1.Columns.Get(5).Locked = true;
            this.spreadThreads_Sheet1.Columns.Get(5).Width = 93F;
            this.spreadThreads_Sheet1.GrayAreaBackColor = System.Drawing.Color.White;
            this.spreadThreads_Sheet1.RowHeader.Columns.Default.Resizable = false;
            this.spreadThreads_Sheet1.RowHeader.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.spreadThreads_Sheet1.RowHeader.DefaultStyle.Parent = "RowHeaderDefault";
            this.spreadThreads_Sheet1.RowHeader.Visible = false;
            this.spreadThreads_Sheet1.SelectionPolicy = FarPoint.Win.Spread.Model.SelectionPolicy.Single;
            this.spreadThreads_Sheet1.SelectionUnit = FarPoint.Win.Spread.Model.SelectionUnit.Row;
            this.spreadThreads_Sheet1.SheetCornerStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.spreadThreads_Sheet1.SheetCornerStyle.Parent = "CornerDefault";
            this.spreadThreads_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            // 
            // spreadPropertyValue
            // 
            this.spreadPropertyValue.AccessibleDescription = "";
            this.spreadPropertyValue.BackColor = System.Drawing.Color.White;
            this.spreadPropertyValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.spreadPropertyValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.spreadPropertyValue.FocusRenderer = defaultFocusIndicatorRenderer1;
            // 
            // 
            // 
            this.spreadPropertyValue.HorizontalScrollBar.Buttons = new FarPoint.Win.Spread.FpScrollBarButtonCollection("BackwardLineButton,ThumbTrack,ForwardLineButton");
            this.spreadPropertyValue.HorizontalScrollBar.Name = "";
            this.spreadPropertyValue.HorizontalScrollBar.Renderer = defaultScrollBarRenderer9;
            this.spreadPropertyValue.HorizontalScrollBar.TabIndex = 2;
            this.spreadPropertyValue.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.spreadPropertyValue.Location = new System.Drawing.Point(0, 0);
            this.spreadPropertyValue.Margin = new System.Windows.Forms.Padding(2);
            this.spreadPropertyValue.Name = "spreadPropertyValue";
            this.spreadPropertyValue.SelectionBlockOptions = FarPoint.Win.Spread.SelectionBlockOptions.Cells;
            this.spreadPropertyValue.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.spreadPropertyValue_Sheet1});
            this.spreadPropertyValue.Size = new System.Drawing.Size(730, 165);
            this.spreadPropertyValue.Skin = FarPoint.Win.Spread.DefaultSpreadSkins.Classic;
            this.spreadPropertyValue.SortList = true;
            this.spreadPropertyValue.TabIndex = 10;
            this.spreadPropertyValue.TextTipPolicy = FarPoint.Win.Spread.TextTipPolicy.Floating;
            // 
            // 
            // 
            this.spreadPropertyValue.VerticalScrollBar.Buttons = new FarPoint.Win.Spread.FpScrollBarButtonCollection("BackwardLineButton,ThumbTrack,ForwardLineButton");
            this.spreadPropertyValue.VerticalScrollBar.Name = "";
            this.spreadPropertyValue.VerticalScrollBar.Renderer = defaultScrollBarRenderer10;
            this.spreadPropertyValue.VerticalScrollBar.TabIndex = 3;
            this.spreadPropertyValue.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.spreadPropertyValue.VisualStyles = FarPoint.Win.VisualStyles.Off;
            // 
            // 
            // 
            this.spreadPropertyValue_Sheet1.Reset();
            this.spreadPropertyValue_Sheet1.SheetName = "Sheet1";
            // Formulas and custom names must be loaded with R1C1 reference style
            this.spreadPropertyValue_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.spreadPropertyValue_Sheet1.ColumnCount = 2;
            this.spreadPropertyValue_Sheet1.RowCount = 5;
            this.spreadPropertyValue_Sheet1.AlternatingRows.Get(0).BackColor = System.Drawing.Color.WhiteSmoke;
            this.spreadPropertyValue_Sheet1.Cells.Get(0, 1).Locked = true;
            this.spreadPropertyValue_Sheet1.ColumnFooter.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.spreadPropertyValue_Sheet1.ColumnFooter.DefaultStyle.Parent = "HeaderDefault";
            this.spreadPropertyValue_Sheet1.ColumnFooterSheetCornerStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.spreadPropertyValue_Sheet1.ColumnFooterSheetCornerStyle.Parent = "CornerDefault";
            this.spreadPropertyValue_Sheet1.ColumnHeader.Cells.Get(0, 0).Value = "Property";
            this.spreadPropertyValue_Sheet1.ColumnHeader.Cells.Get(0, 1).Value = "Value";
            this.spreadPropertyValue_Sheet1.ColumnHeader.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.spreadPropertyValue_Sheet1.ColumnHeader.DefaultStyle.Parent = "HeaderDefault";
            this.spreadPropertyValue_Sheet1.Columns.Get(0).Label = "Property";
            this.spreadPropertyValue_Sheet1.Columns.Get(0).Locked = true;
            this.spreadPropertyValue_Sheet1.Columns.Get(0).Width = 155F;
            this.spreadPropertyValue_Sheet1.Columns.Get(1).Label = "Value";
            this.spreadPropertyValue_Sheet1.Columns.Get(1).Locked = true;
            this.spreadPropertyValue_Sheet1.Columns.Get(1).Width = 129F;
            this.spreadPropertyValue_Sheet1.GrayAreaBackColor = System.Drawing.Color.White;
            this.spreadPropertyValue_Sheet1.RowHeader.Columns.Default.Resizable = true;
            this.spreadPropertyValue_Sheet1.RowHeader.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.spreadPropertyValue_Sheet1.RowHeader.DefaultStyle.Parent = "RowHeaderDefault";
            this.spreadPropertyValue_Sheet1.RowHeader.Visible = false;
            this.spreadPropertyValue_Sheet1.SelectionPolicy = FarPoint.Win.Spread.Model.SelectionPolicy.Single;
            this.spreadPropertyValue_Sheet1.SelectionUnit = FarPoint.Win.Spread.Model.SelectionUnit.Row;
            this.spreadPropertyValue_Sheet1.SheetCornerStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.spreadPropertyValue_Sheet1.SheetCornerStyle.Parent = "CornerDefault";
            this.spreadPropertyValue_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            // 
            // pageUserSettings
            // 
            this.pageUserSettings.BackColor = System.Drawing.Color.White;
            this.pageUserSettings.Controls.Add(this.webUserSettings);
            this.pageUserSettings.InactiveBackColor = System.Drawing.Color.Empty;
            this.pageUserSettings.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.pageUserSettings.InactiveTextColor = System.Drawing.Color.Empty;
            this.pageUserSettings.Location = new System.Drawing.Point(1, 24);
            this.pageUserSettings.Margin = new System.Windows.Forms.Padding(2);
            this.pageUserSettings.Name = "pageUserSettings";
            this.pageUserSettings.SelectBackColor = System.Drawing.Color.Empty;
            this.pageUserSettings.Selected = false;
            this.pageUserSettings.SelectTextBackColor = System.Drawing.Color.Empty;
            this.pageUserSettings.SelectTextColor = System.Drawing.Color.Empty;
            this.pageUserSettings.Size = new System.Drawing.Size(730, 422);
            this.pageUserSettings.TabIndex = 7;
            this.pageUserSettings.Text = "User Settings";
            this.pageUserSettings.Title = "User Settings";
            this.pageUserSettings.ToolTip = "Page";
            this.pageUserSettings.UseVisualStyleBackColor = false;
            // 
            // webUserSettings
            // 
            this.webUserSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webUserSettings.Location = new System.Drawing.Point(0, 0);
            this.webUserSettings.Margin = new System.Windows.Forms.Padding(2);
            this.webUserSettings.Name = "webUserSettings";
            this.webUserSettings.Size = new System.Drawing.Size(730, 422);
            this.webUserSettings.TabIndex = 0;
            // 
            // buttonRefreshAll
            // 
            this.buttonRefreshAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRefreshAll.CausesValidation = false;
            this.buttonRefreshAll.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonRefreshAll.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonRefreshAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonRefreshAll.Image = null;
            this.buttonRefreshAll.Location = new System.Drawing.Point(479, 441);
            this.buttonRefreshAll.Margin = new System.Windows.Forms.Padding(2);
            this.buttonRefreshAll.Name = "buttonRefreshAll";
            this.buttonRefreshAll.Size = new System.Drawing.Size(62, 22);
            this.buttonRefreshAll.TabIndex = 6;
            this.buttonRefreshAll.Text = "&Refresh";
            this.buttonRefreshAll.Click += new System.EventHandler(this.buttonRefreshAll_Click);
            // 
            // Logbutton
            // 
            this.Logbutton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Logbutton.CausesValidation = false;
            this.Logbutton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Logbutton.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.Logbutton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Logbutton.Image = null;
            this.Logbutton.Location = new System.Drawing.Point(10, 441);
            this.Logbutton.Margin = new System.Windows.Forms.Padding(2);
            this.Logbutton.Name = "Logbutton";
            this.Logbutton.Size = new System.Drawing.Size(80, 22);
            this.Logbutton.TabIndex = 4;
            this.Logbutton.Text = "LogFiles";
            this.Logbutton.ToolTipText = "Click here to open the client log files folder.";
            this.Logbutton.Click += new System.EventHandler(this.Logbutton_Click);
            // 
            // timerRefresh
            // 
            this.timerRefresh.Interval = 30000;
            this.timerRefresh.Tick += new System.EventHandler(this.timerRefresh_Tick);
            // 
            // prmCheckBoxAutoRefresh
            // 
            this.prmCheckBoxAutoRefresh.Actions = null;
            this.prmCheckBoxAutoRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.prmCheckBoxAutoRefresh.AutoSize = true;
            this.prmCheckBoxAutoRefresh.ColumnName = null;
            this.prmCheckBoxAutoRefresh.ControlContextKey = null;
            this.prmCheckBoxAutoRefresh.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.prmCheckBoxAutoRefresh.Location = new System.Drawing.Point(551, 443);
            this.prmCheckBoxAutoRefresh.Margin = new System.Windows.Forms.Padding(2);
            this.prmCheckBoxAutoRefresh.Name = "prmCheckBoxAutoRefresh";
            this.prmCheckBoxAutoRefresh.Size = new System.Drawing.Size(85, 17);
            this.prmCheckBoxAutoRefresh.TabIndex = 0;
            this.prmCheckBoxAutoRefresh.Text = "AutoRefresh";
            this.prmCheckBoxAutoRefresh.UseVisualStyleBackColor = true;
            this.prmCheckBoxAutoRefresh.CheckedChanged += new System.EventHandler(this.prmCheckBoxAutoRefresh_CheckedChanged);
            // 
            // buttonViewAppFolder
            // 
            this.buttonViewAppFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonViewAppFolder.CausesValidation = false;
            this.buttonViewAppFolder.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonViewAppFolder.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonViewAppFolder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonViewAppFolder.Image = null;
            this.buttonViewAppFolder.Location = new System.Drawing.Point(94, 441);
            this.buttonViewAppFolder.Margin = new System.Windows.Forms.Padding(2);
            this.buttonViewAppFolder.Name = "buttonViewAppFolder";
            this.buttonViewAppFolder.Size = new System.Drawing.Size(82, 22);
            this.buttonViewAppFolder.TabIndex = 7;
            this.buttonViewAppFolder.Text = "App Folder";
            this.buttonViewAppFolder.ToolTipText = "Click here to open the client application files folder.";
            this.buttonViewAppFolder.Click += new System.EventHandler(this.buttonViewAppFolder_Click);
            // 
            // buttonViewInstall
            // 
            this.buttonViewInstall.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonViewInstall.CausesValidation = false;
            this.buttonViewInstall.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonViewInstall.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonViewInstall.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonViewInstall.Image = null;
            this.buttonViewInstall.Location = new System.Drawing.Point(181, 441);
            this.buttonViewInstall.Margin = new System.Windows.Forms.Padding(2);
            this.buttonViewInstall.Name = "buttonViewInstall";
            this.buttonViewInstall.Size = new System.Drawing.Size(85, 22);
            this.buttonViewInstall.TabIndex = 8;
            this.buttonViewInstall.Text = "Install Folder";
            this.buttonViewInstall.ToolTipText = "Click here to open the client installation folder from the ClickOnce install.";
            this.buttonViewInstall.Click += new System.EventHandler(this.buttonViewInstall_Click);
            // 
            // buttonReloadUser
            // 
            this.buttonReloadUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonReloadUser.CausesValidation = false;
            this.buttonReloadUser.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonReloadUser.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonReloadUser.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonReloadUser.Image = null;
            this.buttonReloadUser.Location = new System.Drawing.Point(270, 441);
            this.buttonReloadUser.Margin = new System.Windows.Forms.Padding(2);
            this.buttonReloadUser.Name = "buttonReloadUser";
            this.buttonReloadUser.Size = new System.Drawing.Size(73, 22);
            this.buttonReloadUser.TabIndex = 9;
            this.buttonReloadUser.Text = "Reload User";
            this.buttonReloadUser.ToolTipText = "Click here to reload the settings for the current user";
            this.buttonReloadUser.Click += new System.EventHandler(this.buttonReloadUser_Click);
            // 
            // prmButtonSendReport
            // 
            this.prmButtonSendReport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.prmButtonSendReport.CausesValidation = false;
            this.prmButtonSendReport.Cursor = System.Windows.Forms.Cursors.Hand;
            this.prmButtonSendReport.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.prmButtonSendReport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.prmButtonSendReport.Image = null;
            this.prmButtonSendReport.Location = new System.Drawing.Point(391, 441);
            this.prmButtonSendReport.Margin = new System.Windows.Forms.Padding(2);
            this.prmButtonSendReport.Name = "prmButtonSendReport";
            this.prmButtonSendReport.Size = new System.Drawing.Size(85, 22);
            this.prmButtonSendReport.TabIndex = 10;
            this.prmButtonSendReport.Text = "&Send Report";
            this.prmButtonSendReport.ToolTipText = "Click here to send the Resource Report to Dralano.";
            this.prmButtonSendReport.Click += new System.EventHandler(this.prmButtonSendReport_Click);
            // 
            // PrmAboutBox
            // 
            this.AcceptButton = this.OKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.ClientSize = new System.Drawing.Size(734, 519);
            this.Controls.Add(this.prmTabControl);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MinimumSize = new System.Drawing.Size(750, 558);
            this.Name = "PrmAboutBox";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "About";
            this.Load += new System.EventHandler(this.PrmAboutBox_Load);
            this.Controls.SetChildIndex(this.toolStripContainer, 0);
            this.Controls.SetChildIndex(this.prmTabControl, 0);
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.ContentPanel.PerformLayout();
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logoPicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.prmTabControl)).EndInit();
            this.prmTabControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabPageAbout)).EndInit();
            this.tabPageAbout.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxcyviRix)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabPageVersions)).EndInit();
            this.tabPageVersions.ResumeLayout(false);
            this.tabPageVersions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.prmTextBoxVersion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabPageStatistics)).EndInit();
            this.tabPageStatistics.ResumeLayout(false);
            this.tabPageStatistics.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.prmTextBoxStatistics)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabPageResources)).EndInit();
            this.tabPageResources.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabPageResourcesGraph)).EndInit();
            this.tabPageResourcesGraph.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabPageJobs)).EndInit();
            this.tabPageJobs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spreadJobs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spreadJobs_sheetView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabPageClientTasks)).EndInit();
            this.tabPageClientTasks.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spreadClientTasks)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spreadClientTasks_sheetView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabPageServerTasks)).EndInit();
            this.tabPageServerTasks.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spreadServerTasks)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spreadServerTasks_sheetView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabPageApplicationServer)).EndInit();
            this.tabPageApplicationServer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spreadThreads)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spreadThreads_Sheet1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spreadPropertyValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spreadPropertyValue_Sheet1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pageUserSettings)).EndInit();
            this.pageUserSettings.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        #region Shell

        /// <summary>
        /// Owner is not used; the form is requested by its full type name through
        /// StartThreadedForm.
        /// </summary>
        public static void ShowPrmAboutBox(IWin32Window Owner)
        {
            StartThreadedForm("cyviRix.Prm.Client.PrmAboutBox");
        }

        private void PrmAboutBox_Load(object sender, EventArgs e)
        {
            this.Text = String.Format("{0} {1} - {2} - {3}", PrmApplication._ProductNameShort, PrmApplication.ApplicationContext.ReleaseName ?? "", DesktopTitle ?? "About", PrmApplication.ClientVersion);
            labelCopyright.Text = PrmApplication._Copyright;
            pictureBoxcyviRix.Image = PrmApplication._ProductLogoSmall;
            logoPicture.Image = PrmApplication._ProductMainLogo;

            // Auto-refresh is switched on every time the form loads, whatever state the check box
            // was left in before.
            prmCheckBoxAutoRefresh.Checked = true;
            timerRefresh.Start();
        }
        #endregion
        #region Events

        private void OKButton_Click(object sender, EventArgs e)
        {
            // Posts Close to the message queue, so the form closes after the click handler has
            // returned rather than inside it.
            BeginInvoke(new MethodInvoker(Close));
        }

        private void Logbutton_Click(object sender, EventArgs e)
        {
            // Passing a folder path to Process.Start opens that folder in the Windows shell.
            System.Diagnostics.Process.Start(Logging.LogFolder);
        }

        /// <summary>
        /// Event handlers must return void, so this async void wrapper awaits the Task version.
        /// Callers such as the timer and the Refresh button therefore do not wait for it, and a new
        /// tick can begin while LoadVersions is still waiting on the terminology call.
        /// </summary>
        private async void prmTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            await prmTabControl_SelectedIndexChangedAsync(sender, e);
        }
        /// <summary>
        /// Tab names are compared one by one, and at most one branch runs. The About tab has no
        /// branch, so it only shows "Refreshing Data" and then clears it.
        /// </summary>
        async Task prmTabControl_SelectedIndexChangedAsync(object sender, EventArgs e)
        {
            this.statusLabelText.Text = "Refreshing Data";
            // Only the Versions and Statistics pages set this flag. Errors on the other pages are
            // logged and reported in the status text, but no error dialog is shown.
            bool ShowException = false;
            try
            {
                if (this.prmTabControl.SelectedTab.Name == this.tabPageVersions.Name)
                {
                    ShowException = true;
                    await LoadVersions();
                }
                else if (this.prmTabControl.SelectedTab.Name == this.tabPageStatistics.Name)
                {
                    ShowException = true;
                    RefreshStatistics();
                }
                else if (this.prmTabControl.SelectedTab.Name == this.tabPageResources.Name)
                {
                    RefreshResources();
                }
                else if (this.prmTabControl.SelectedTab.Name == this.tabPageJobs.Name)
                {
                    RefreshJobs();
                }
                else if (this.prmTabControl.SelectedTab.Name == this.tabPageClientTasks.Name)
                {
                    RefreshClient();
                }
                else if (this.prmTabControl.SelectedTab.Name == this.tabPageServerTasks.Name)
                {
                    RefreshServer();
                }
                else if (this.prmTabControl.SelectedTab.Name == this.tabPageApplicationServer.Name)
                {
                    RefreshApplicationServer();
                }
                else if (this.prmTabControl.SelectedTab.Name == this.tabPageResourcesGraph.Name)
                {
                    RefreshResourceGraph();
                }
                else if (this.prmTabControl.SelectedTab.Name == this.pageUserSettings.Name)
                {
                    if (sender != (object)this.timerRefresh) // If Refresh via a Timer, do not process this last tab
                    {
                        RefreshUserSettings();
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogException("AboutBox refresh exception on page " + this.prmTabControl.SelectedTab.Name, ex);
                this.statusLabelText.Text = "An error occured on the page: " + this.prmTabControl.SelectedTab.Name;
                if (ShowException)
                {
                    ExceptionUI.FilteredDisplayException(ex);
                }
                // Returning here leaves the error text in the status label; only a successful
                // refresh clears it on the line below.
                return;
            }
            this.statusLabelText.Text = "";
        }

        private void timerRefresh_Tick(object sender, EventArgs e)
        {
            // The timer object is passed as sender so the dispatcher can recognise a timed refresh
            // by reference and skip re-rendering the User Settings browser page.
            prmTabControl_SelectedIndexChanged(timerRefresh, EventArgs.Empty);
        }

        private void buttonRefreshAll_Click(object sender, EventArgs e)
        {
            // Forces a full collection and waits for finalizers before refreshing, so memory
            // figures on the Statistics and Resources pages reflect freed objects; any exception
            // from this step is swallowed.
            try
            {
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
            }
            catch (Exception)
            {}
            // Refreshes only the currently selected tab, with the button as sender, so the User
            // Settings page is refreshed too.
            prmTabControl_SelectedIndexChanged(sender, e);
        }
        #endregion
        #region Methods
        /// <summary>
        /// May be raised from a non-UI thread, so it re-enters itself through a synchronous Invoke
        /// before touching the status label. The refresh methods also call it directly on the UI
        /// thread with a null sender.
        /// </summary>
        void SyncTaskManager_BeginningCallToServer(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler(SyncTaskManager_BeginningCallToServer), new object[] { sender, e });
            }
            else
            {
                // Looks up the icon by the key "ApplicationServer" in the form's image list.
                this.statusLabelServer.Image = this.imagesStatusBar_PrmAboutBox.Images["ApplicationServer"];
            }
        }
        void SyncTaskManager_CompletedCallToServer(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler(SyncTaskManager_CompletedCallToServer), new object[] { sender, e });
            }
            else
            {
                // After three completed calls the label reads "RT (3)"; the count only increases
                // while the form exists.
                roundTrip++;
                statusLabelRoundTrips.Text = string.Format("RT ({0})", roundTrip.ToString());
                statusLabelServer.Image = null;
            }
        }

        /// <summary>
        /// Asks the telehealth configuration service for the server URL inside a short-lived object
        /// context. Any exception, including a failed service lookup, leaves the value "NOT FOUND".
        /// </summary>
        private string GetTelehealthServerURL()
        {
            string value = "NOT FOUND";
            try
            {
                using (ObjectContext objectContext = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
                {
                    IEmdsTelehealthConfigService emdsTelehealthConfigService = PrmApplication.ApplicationContext.DependencyService.GetInstance<IEmdsTelehealthConfigService>();
                    value = emdsTelehealthConfigService.GetTelehealthServerUrl(objectContext);
                }
            }
            catch (Exception)
            {
            }
            return value;
        }

        /// <summary>
        /// Returns the licence flag as "True" or "False". An exception leaves the default false, so
        /// a failed lookup also reads "False".
        /// </summary>
        private string GetIsTelehealthLicensed()
        {
            bool value = false;
            try
            {
                using (ObjectContext objectContext = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
                {
                    IEmdsTelehealthConfigService emdsTelehealthConfigService = PrmApplication.ApplicationContext.DependencyService.GetInstance<IEmdsTelehealthConfigService>();
                    value = emdsTelehealthConfigService.IsTelehealthLicensed(objectContext);
                }
            }
            catch (Exception)
            {
            }
            return value.ToString();
        }

        /// <summary>
        /// Calls the terminology echo endpoint through MobileClient and deserialises the body as
        /// EchoResponse. ConfigureAwait(false) lets these continuations run off the UI thread,
        /// which is acceptable because this method touches no controls.
        /// </summary>
        private async Task<string> GetTerminologyApiInfo()
        {
            string strInfo;

            try
            {
                HttpResponseMessage response = await MobileClient.GetInstance().GetAsync("v1/terminology/echo").ConfigureAwait(false);
                EchoResponse result = await response.Content.ReadAsAsync<EchoResponse>().ConfigureAwait(false);
                strInfo = FormatApiInfo(result);
            }
            catch (Exception)
            {
                // Any failure, whether network, HTTP or deserialisation, still produces the two
                // labelled lines, with blank values.
                strInfo = FormatApiInfo(null);
            }

            return strInfo;
        }

        /// <summary>
        /// The null-conditional operators turn a null response into empty placeholders, giving
        /// "Terminology URL: " and "Terminology Version: " on two lines.
        /// </summary>
        private static string FormatApiInfo(EchoResponse apiInfo)
        {
            return string.Format("Terminology URL: {0}{1}Terminology Version: {2}", apiInfo?.BaseUri, Environment.NewLine, apiInfo?.ApplicationVersion);
        }

        /// <summary>
        /// Builds the whole Versions report in a StringBuilder and assigns it to the text box once
        /// at the end. If any step throws, the box keeps its previous text and the tab handler
        /// shows the error. The wait cursor stays up across the awaited terminology call because
        /// that await is inside the using block.
        /// </summary>
        async Task LoadVersions()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder("");
            using (PrmCursor cursor = new PrmCursor(this))
            {
                sb.AppendLine(PrmApplication.ApplicationContext.GetConnectedAppserver());
                sb.AppendLine(string.Format("SecurityProtocol = {0} -- EncryptionPolicy = {1}", ServicePointManager.SecurityProtocol.ToString(), ServicePointManager.EncryptionPolicy.ToString()));
                sb.AppendLine(string.Format("IsTelehealthLicensed = {0}", GetIsTelehealthLicensed()));
                sb.AppendLine(string.Format("Telehealth Server URL = {0}", GetTelehealthServerURL()));
                // Awaited without ConfigureAwait, so execution resumes on the UI thread before the
                // text box is written at the end.
                sb.AppendLine(await GetTerminologyApiInfo());

                // The mobile section appears only when a mobile port is configured; a port of 0
                // omits it completely.
                if (PrmApplication.RuntimeContext.MobilePort != 0)
                {
                    sb.AppendFormat("Mobile URL: {0} with session {1}", 
                        PrmApplication.RuntimeContext.MobileUrl, 
                        WCFExtensions.ExceptionMarshallingMessageInspector.CustomSessionId).AppendLine();
                    // Synchronous server call that names the target class and method as strings. A
                    // null, empty or whitespace result is shown as "None".
                    var clientId = SyncTaskManagerClient.StartSyncTaskWithMethod<string>(PrmApplication.RuntimeContext.Server, "cyviRix.FrameworkBO.Util.MobileUtils.MobileUtil", "GetClientIdFromPrm");
                    sb.Append($"Client ID: {(string.IsNullOrWhiteSpace(clientId) ? "None" : clientId)}");
                    sb.AppendLine();
                }

                // A certificate validation error is added only when one has been recorded;
                // otherwise this line is left out.
                if (!string.IsNullOrEmpty(Certificate.ValidationError))
                {
                    sb.AppendFormat("{0}", Certificate.ValidationError).AppendLine();
                }

                sb.AppendLine("");
                sb.AppendLine("Database");
                sb.Append("DataBase Version: ");
                sb.AppendLine(PrmApplication.ApplicationContext.DBVersion);
                sb.Append("Common DataBase: ");
                sb.AppendLine(PrmApplication.ApplicationContext.CommonDatabaseString);

                sb.AppendLine(PrmApplication.ApplicationContext.ExtraVersion);

                sb.AppendLine(PrmApplication.ApplicationContext.SQLVersion);

                sb.AppendLine("");
                sb.AppendLine("Server");
                sb.AppendLine(PrmApplication.ApplicationContext.AppserverVersions);

                sb.AppendLine("Client");
                sb.AppendLine(PrmApplication.ApplicationContext.GetMainVersions());

                sb.AppendLine("Compression is " + WCFExtensions.CustomMessageHandler.CompressionType);
                sb.AppendLine("Current Directory: " + Environment.CurrentDirectory);
                sb.AppendLine("Install location: " + System.Reflection.Assembly.GetEntryAssembly().Location);
                sb.AppendLine("User Data location: " + PersonalStorageLib.BaseFolder);
                sb.AppendLine("Common Data location: " + CommonStorageLib.BaseFolder);
                // ClickOnce details and the update location are listed only for network-deployed
                // installs.
                if (ApplicationDeployment.IsNetworkDeployed)
                {
                    sb.AppendLine("IsClickOnce - " + PrmApplication.ApplicationContext.IsClickOnce.ToString() + ", - IsNetworkDeployed - " + PrmApplication.ApplicationContext.IsNetworkDeployed.ToString());
                    ApplicationDeployment currentDeployment = ApplicationDeployment.CurrentDeployment;
                    if (currentDeployment != null)
                    {
                        sb.AppendLine("Update location: " + currentDeployment.UpdateLocation.LocalPath);
                    }
                }

                sb.AppendLine("Current User Browser Emulation Value: " + CurrentUserBrowserEmulationValue());

                sb.AppendLine("");
                sb.AppendLine("Database Product Versions");
                sb.Append(VersionInformation.GetFDBIssueDateInfo(PrmApplication.RuntimeContext.Server));

                sb.AppendLine("");
                sb.Append(VersionInformation.GetDBUpdatesInformation(PrmApplication.RuntimeContext.Server));

                sb.AppendLine("");
                sb.AppendLine("Client Loaded Assemblies");
                sb.Append(EnvironmentLib.GetLoadedAssembliesWithPath(false));

                sb.AppendLine("");
                sb.AppendLine("Server Loaded Assemblies");
                sb.Append(VersionInformation.GetServerLoadedAssembliesWithPath(PrmApplication.RuntimeContext.Server, false));

                sb.AppendLine("");
                sb.AppendLine("Third Party");
                sb.Append(PrmApplication._ThirdPartyCopyrights);

                this.prmTextBoxVersion.Text = sb.ToString();
            }
        }

        /// <summary>
        /// Reads the Internet Explorer browser-emulation value for the client executable under
        /// HKEY_CURRENT_USER. It returns a descriptive string instead of throwing: a missing key, a
        /// missing value, a non-integer value or an exception each map to their own message.
        /// </summary>
        private static string CurrentUserBrowserEmulationValue()
        {
            const string keyName = @"SOFTWARE\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION";
            const string valueName = "Prm.Client.exe";

            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyName))
                {
                    if (key == null)
                    {
                        return "Key Not Found.";
                    }

                    object value = key.GetValue(valueName);
                    if (value == null)
                    {
                        return "Value Not Found.";
                    }

                    // A REG_DWORD value is returned as a boxed Int32, so any other registry type,
                    // such as a string, is reported as the wrong type.
                    if (value.GetType() != 0.GetType())
                    {
                        return "Value Wrong Type.";
                    }

                    return value.ToString();
                }
            }
            catch (UnauthorizedAccessException)
            {
                return "Unauthorized Access Exception";
            }
            catch (System.Security.SecurityException)
            {
                return "Security Exception";
            }
            catch
            {
                return "There was an error.";
            }
        }

        /// <summary>
        /// Lists client-side running tasks (false flag). It calls the status handlers around the
        /// request by hand so the round-trip counter also counts these calls.
        /// </summary>
        private void RefreshClient()
        {
            using (PrmCursor cursor = new PrmCursor(this))
            {
                SyncTaskManager_BeginningCallToServer(null, EventArgs.Empty);
                System.Data.DataTable dt = TaskManager.GetRunningTasks(PrmApplication.RuntimeContext, false);
                SyncTaskManager_CompletedCallToServer(null, EventArgs.Empty);
                FillSpread(this.spreadClientTasks, dt);
            }
        }

        /// <summary>
        /// Same as RefreshClient, except the true flag requests the server's running tasks.
        /// </summary>
        private void RefreshServer()
        {
            using (PrmCursor cursor = new PrmCursor(this))
            {
                SyncTaskManager_BeginningCallToServer(null, EventArgs.Empty);
                System.Data.DataTable dt = TaskManager.GetRunningTasks(PrmApplication.RuntimeContext, true);
                SyncTaskManager_CompletedCallToServer(null, EventArgs.Empty);
                FillSpread(this.spreadServerTasks, dt);
            }
        }

        /// <summary>
        /// Does not touch the round-trip counter. If the result is not a DataTable, the as-cast
        /// yields null and FillSpread clears the grid.
        /// </summary>
        private void RefreshJobs()
        {
            using (PrmCursor cursor = new PrmCursor(this))
            {
                // we know that jobs will always run on appserver.
                System.Data.DataTable dt = SyncTaskManagerClient.StartSyncTask(PrmApplication.RuntimeContext.Server, "cyviRix.PRMAppServer.RunningJobs") as System.Data.DataTable;
                FillSpread(this.spreadJobs, dt);
            }
        }

        /// <summary>
        /// Chart contents are produced by ClientProfiler; this form only supplies the chart control
        /// and the wait cursor.
        /// </summary>
        private void RefreshResourceGraph()
        {
            using (PrmCursor cursor = new PrmCursor(this))
            {
                ClientProfiler.RefreshResourceGraphView(this.chartResource);
            }
        }

        /// <summary>
        /// Merges the current user's XML with the security access control XML and renders the
        /// result to HTML for the embedded browser.
        /// </summary>
        private void RefreshUserSettings()
        {
            using (PrmCursor cursor = new PrmCursor(this))
            {
                XmlDocument secDoc = new XmlDocument();
                // Works on a copy built from the user's OuterXml, so appending the security node
                // below does not change the in-memory user XML.
                secDoc.LoadXml(PrmApplication.ApplicationContext.CurrentUser.Xml.OuterXml);
                // ImportNode with deep=true is needed because the node belongs to another
                // XmlDocument; appending it without importing would throw.
                XmlNode child = secDoc.ImportNode(PrmApplication.ApplicationContext.SecurityAccessControl.Xml.FirstChild, true);
                secDoc.FirstChild.AppendChild(child);
                string transformed = RenderXmlToHtml.Render(secDoc, RenderXmlToHtml.XslTransformType.Original);
                this.webUserSettings.DisplayHtml(transformed);
            }
        }

        /// <summary>
        /// Fills the thread grid from the statistics' ThreadTable, then rebuilds the two-column
        /// property grid from its name/value pairs.
        /// </summary>
        private void RefreshApplicationServer()
        {
            using (PrmCursor cursor = new PrmCursor(this))
            {
                SyncTaskManager_BeginningCallToServer(null, EventArgs.Empty);
                AppServerStatistics appServerStatistics = TaskManager.GetAppServerStatistics(PrmApplication.RuntimeContext);
                SyncTaskManager_CompletedCallToServer(null, EventArgs.Empty);
                FillSpread(this.spreadThreads, appServerStatistics.ThreadTable);

                SheetView sheetView = this.spreadPropertyValue.ActiveSheet;
                // Cleared first so keys from a previous refresh do not remain. RowCount then grows
                // by one per key, so five keys end with rows 0 to 4.
                sheetView.RowCount = 0;
                //Leverage name/value pairs here
                int counter = 0;
                foreach (string propertyName in appServerStatistics.PropertyValues.Keys)
                {
                    sheetView.RowCount = counter + 1;
                    sheetView.Cells[counter, 0].Value = propertyName;
                    // Each value is cast to string; a value of any other type throws
                    // InvalidCastException, which the tab handler logs.
                    sheetView.Cells[counter, 1].Text = (string)appServerStatistics.PropertyValues[propertyName];
                    counter++;
                }
            }
        }

        /// <summary>
        /// Collects client statistics locally, then server and database statistics through one
        /// synchronous server call each, and writes the combined text once at the end.
        /// </summary>
        private void RefreshStatistics()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder("");
            using (PrmCursor cursor = new PrmCursor(this))
            {
                sb.AppendLine("-- Client Statistics --");
                sb.AppendLine(PrmApplication.ApplicationContext.GetUptime());
                sb.AppendLine(PrmApplication.ApplicationContext.GetMemoryStats(false));
                sb.AppendLine(PrmApplication.ApplicationContext.GetSystemInformation(false));
                sb.AppendLine(""); // Required to have a blank line at the end.
                sb.AppendLine("-- Server Statistics --");

                // Adds the application server response time reported by ChannelLib.SpeedCheck.
                sb.AppendLine("PrmAppServer response time: " + Activation.ChannelLib.SpeedCheck(PrmApplication.RuntimeContext.Server));

                // The as-cast turns a non-string result into null, and AppendLine(null) adds just
                // an empty line.
                sb.AppendLine(SyncTaskManagerClient.StartSyncTask(PrmApplication.RuntimeContext.Server, typeof(FrameworkBO.Util.SystemInfo), SystemInfo.SystemInfoAction.Uptime) as string);
                sb.AppendLine(SyncTaskManagerClient.StartSyncTask(PrmApplication.RuntimeContext.Server, typeof(FrameworkBO.Util.SystemInfo), SystemInfo.SystemInfoAction.MemoryStats) as string);
                sb.AppendLine(SyncTaskManagerClient.StartSyncTask(PrmApplication.RuntimeContext.Server, typeof(FrameworkBO.Util.SystemInfo), SystemInfo.SystemInfoAction.SystemEnvironment) as string);

                //Collect Database Stats
                sb.AppendLine(""); // Required to have a blank line at the end.
                sb.AppendLine("-- Database Statistics --");
                sb.AppendLine(SyncTaskManagerClient.StartSyncTask(PrmApplication.RuntimeContext.Server, typeof(FrameworkBO.Util.SystemInfo), SystemInfo.SystemInfoAction.DatabaseCPU) as string);

                this.prmTextBoxStatistics.Text = sb.ToString();
            }
        }

        private void RefreshResources()
        {
            using (PrmCursor cursor = new PrmCursor(this))
            {
                ClientProfiler.RefreshResourceTreeView(this.prmTreeViewResources);
            }
        }

        /// <summary>
        /// Shows the stack for the double-clicked resource node through ClientProfiler, with the
        /// form passed as owner.
        /// </summary>
        private void prmTreeViewResources_DoubleClick(object sender, EventArgs e)
        {
            using (PrmCursor cursor = new PrmCursor(this))
            {
                ClientProfiler.DisplayStack(this, this.prmTreeViewResources);
            }
        }

        /// <summary>
        /// Replaces a sheet's columns and rows with a DataTable's contents. A null table clears the
        /// sheet to zero columns and zero rows.
        /// </summary>
        protected void FillSpread(PrmSpread spread, System.Data.DataTable dt)
        {
            FarPoint.Win.Spread.SheetView sheetView = spread.ActiveSheet;
            if (dt == null)
            {
                sheetView.ColumnCount = 0;
                sheetView.RowCount = 0;
                return;
            }
            sheetView.ColumnCount = dt.Columns.Count;
            // A single Graphics object from this form measures every header and is disposed after
            // the column loop.
            using (Graphics g = CreateGraphics())
            {
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    System.Data.DataColumn col = dt.Columns[i];
                    FarPoint.Win.Spread.Column viewCol = sheetView.Columns[i];
                    string headerText = col.ColumnName;
                    viewCol.Label = headerText;
                    viewCol.Locked = true;
                    //Need to compensate for up / down header sort cues
                    //When sorting columns, Spread will automatically add sort symbols to the header text.
                    //If the default column width is used, the sort symbols will overflow the width of the column.
                    //So we need to compensate for this by adjusting the column width if it's going to be too small.
                    //borderWidthForSortArrow provides enough room for this symbol.
                    SizeF theSize = g.MeasureString(headerText, this.spreadClientTasks.Font);
                    if (theSize.ToSize().Width + borderWidthForSortArrow > viewCol.Width)
                    {
                        viewCol.Width = theSize.ToSize().Width + borderWidthForSortArrow;
                    }
                }
            }

            // Cells are copied one by one as raw objects, so each table cell's type is kept in the
            // grid.
            sheetView.RowCount = dt.Rows.Count;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                System.Data.DataRow row = dt.Rows[i];
                for (int columnIndex = 0; columnIndex < dt.Columns.Count; columnIndex++)
                {
                    sheetView.Cells[i, columnIndex].Value = row[columnIndex];
                }
            }
        }
        #endregion

        /// <summary>
        /// Restores the tab page layout from the current user's setting keyed by this form's Name
        /// and "tabPages"; name is only passed to the base class.
        /// </summary>
        public override void LoadConfiguration(string name)
        {
            base.LoadConfiguration(name);
            string tabPages = PrmApplication.ApplicationContext.CurrentUser.GetSetting(this.Name, "tabPages");
            this.prmTabControl.LoadConfiguration(tabPages);
        }

        /// <summary>
        /// Mirror of LoadConfiguration: writes the tab layout back under the same user setting key.
        /// </summary>
        public override void SaveConfiguration(string name)
        {
            base.SaveConfiguration(name);
            string tabPages = this.prmTabControl.SaveConfiguration();
            PrmApplication.ApplicationContext.CurrentUser.SetSetting(this.Name, "tabPages", tabPages);
        }

        /// <summary>
        /// Also fires when Load sets Checked to true, which starts the timer before Load's own
        /// Start call.
        /// </summary>
        private void prmCheckBoxAutoRefresh_CheckedChanged(object sender, EventArgs e)
        {
            if (this.prmCheckBoxAutoRefresh.Checked)
            {
                this.timerRefresh.Start();
            }
            else
            {
                this.timerRefresh.Stop();
            }
        }

        /// <summary>
        /// Holding Ctrl while a mobile port is configured opens the Activity Monitor page, for
        /// Administrators group members only. A plain click opens the client's current directory.
        /// </summary>
        private void buttonViewAppFolder_Click(object sender, EventArgs e)
        {
            if (UtilityLibrary.Utility.IsKeyPressed(Keys.ControlKey) && PrmApplication.RuntimeContext.MobilePort != 0)
            {
                if (!PrmApplication.ApplicationContext.CurrentUser.IsMemberOfGroup(SystemGuid.USERGROUP_ADMINISTRATORS))
                {
                    MessageBox.Show(this, "You must be a member of the Administrators Group in order to display Activity Monitor", "Access Denied", MessageBoxButtons.OK);
                    return;
                }

                using (var formBrowser = new FormBrowserCloseNet())
                {
                    // Only the login is passed; the password is an empty string.
                    formBrowser.SetUserNamePassword(PrmApplication.RuntimeContext.User.Login, String.Empty);
                    var pageUrl = $"{PrmApplication.RuntimeContext.MobileUrl}/ActivityMonitor";
                    formBrowser.NavigateUrl(pageUrl, null);
                    formBrowser.ShowDialog(this);
                }
            }
            else
            {
                Process.Start(EnvironmentLib.GetCurrentDirectory());
            }
        }

        /// <summary>
        /// Opens the OptionalDrivers subfolder of the ClickOnce update location when it exists,
        /// otherwise the update folder itself. If neither exists it shows the missing path; when
        /// not network-deployed it does nothing.
        /// </summary>
        private void buttonViewInstall_Click(object sender, EventArgs e)
        {
            if (ApplicationDeployment.IsNetworkDeployed)
            {
                ApplicationDeployment currentDeployment = ApplicationDeployment.CurrentDeployment;
                if (currentDeployment != null)
                {
                    string installFolder = System.IO.Path.GetDirectoryName(currentDeployment.UpdateLocation.LocalPath);
                    string optionalInstallFolder = installFolder + @"\OptionalDrivers";
                    if (Directory.Exists(optionalInstallFolder))
                    {
                        Process.Start(optionalInstallFolder);
                    }
                    else
                    {
                        if (Directory.Exists(installFolder))
                        {
                            Process.Start(installFolder);
                        }
                        else
                        {
                            MessageBox.Show("Cannot find the path for the ClickOnce install. Value = " + installFolder, "View Install Folder");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reloads the current user from the application context, discards the returned message,
        /// and re-renders the User Settings page even when another tab is showing.
        /// </summary>
        private void buttonReloadUser_Click(object sender, EventArgs e)
        {
            using (PrmCursor cursor = new PrmCursor(this))
            {
                string message;
                PrmApplication.ApplicationContext.LoadCurrentUser(out message, false);
                this.RefreshUserSettings();
            }
        }

        /// <summary>
        /// Sends a Resource Report through the exception-reporting path, using a synthetic
        /// exception to carry the generated report. Failures are only logged, so the user then sees
        /// no confirmation.
        /// </summary>
        private void prmButtonSendReport_Click(object sender, EventArgs e)
        {
            try
            {
                var exception = new ApplicationException("Resource Report - See Notes column for data.");
                ExceptionUI.ReportException(exception, null, ExceptionUI.GenerateResourceReport(), Origins.Native);
                MessageBox.Show("Resource Report has been saved.", "Send Report");
            }
            catch (Exception ex)
            {
                Logging.LogException("Resource Report", ex);
            }
        }

    }
}
