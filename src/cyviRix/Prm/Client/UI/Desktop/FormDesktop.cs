using System;
using System.Windows.Forms;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.PrmGeneralControls;

namespace cyviRix.Prm.Client.UI.Desktop
{
    /// <summary>
    /// The classic desktop. Its resources hold the menu and toolbar image list
    /// (imageList.ImageStream) that the desktop forms share.
    /// </summary>
    public class FormDesktop : PrmDOForm, IMainForm
    {
        private System.ComponentModel.IContainer components;
        private ImageList imageList;

        public FormDesktop()
            : this(true)
        {
        }

        /// <summary>
        /// A desktop window. One without a start page of its own (the checkout) has the Start Page
        /// menu item too: it closes the window and brings its owner's start page forward.
        /// </summary>
        protected FormDesktop(bool startPage)
        {
            InitializeComponent();
            if (startPage)
            {
                InitializeStartPage();
            }
            else
            {
                MainMenu.mainMenu.Items.Insert(1, new ToolStripMenuItem("&Start Page", null, (sender, e) => ShowStartPage(), ApplicationToolStrip.StartPageButton(false).Name));
            }
        }

        /// <summary>The desktop's main menu, shown at the top of the window.</summary>
        public MainMenu MainMenu { get; private set; }

        /// <summary>True while the desktop is still being set up.</summary>
        public bool SettingUp { get; set; }

        public ImageList MenuToolbarImageList
        {
            get { return imageList; }
        }

        public int AllocatedFormsCount
        {
            get { return PrmForm.ResourceTracker.ResourceCount; }
        }

        public bool BackgroundSave { get; set; }

        public void SetDefaultBatch(IWin32Window parent)
        {
            ControlARBatchDefault.ShowARBatchDefault(parent);
        }

        public void SetSyncingCache(bool inSync, string message)
        {
            cacheMonitor.AddLog(message);
            cacheMonitor.RefreshDisplay(IDesktopControl_RefreshReasons.ExplicitRefresh);
        }

        public void RedrawDisplay()
        {
            throw new NotSupportedException();
        }

        public void ApplicationEndingException(Exception e)
        {
            throw new NotSupportedException();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDesktop));
            imageList = new ImageList(components);
            imageList.ImageStream = (ImageListStreamer)resources.GetObject("imageList.ImageStream");
            imageList.TransparentColor = System.Drawing.Color.Transparent;
            MainMenu = new MainMenu();
            var menuFile = new ToolStripMenuItem("&File") { Name = "menuFile" };
            menuFile.DropDownItems.Add(new ToolStripMenuItem("E&xit", null, (sender, e) => Close(), "menuFileExit"));
            var menuHelp = new ToolStripMenuItem("&Help") { Name = "menuHelp" };
            menuHelp.DropDownItems.Add(new ToolStripMenuItem("&About", null, (sender, e) => PrmAboutBox.ShowPrmAboutBox(this), "menuHelpAbout"));
            MainMenu.mainMenu.Items.AddRange(new ToolStripItem[] { menuFile, menuHelp });
            toolStripContainer.TopToolStripPanel.Controls.Add(MainMenu.mainMenu);
            Icon = PrmApplication._ProductIcon;
            Name = "FormDesktop";
            Text = "Desktop";
            Size = new System.Drawing.Size(1024, 768);
        }

        private Panel startPage;
        private ControlDesktopCacheMonitor cacheMonitor;

        /// <summary>The start page: the desktop panels.</summary>
        public Panel StartPage
        {
            get { return startPage; }
        }

        /// <summary>The panels of the start page.</summary>
        public ControlDesktopBrowser[] DesktopPanels { get; private set; } = new ControlDesktopBrowser[0];

        /// <summary>
        /// The start page with its panels, the Start Page menu item and the toolbar. The
        /// desktop is setting up until the panels have loaded their rows.
        /// </summary>
        private void InitializeStartPage()
        {
            SettingUp = true;
            cacheMonitor = new ControlDesktopCacheMonitor(this);
            DesktopPanels = new ControlDesktopBrowser[]
            {
                new ControlDesktopMessage(this), new ControlDesktopMessageCount(this), new ControlNote(this), new ControlDesktopVisitFilter(this),
                new ControlDesktopExternalPatient(this), new ControlDesktopDocumentLinking(this), new ControlDesktopMeaningfulUse(this), cacheMonitor,
                new ControlDesktopCalendar(this)
            };
            var layout = new TableLayoutPanel { Name = "layoutStartPage", Dock = DockStyle.Fill, ColumnCount = 2, RowCount = (DesktopPanels.Length + 1) / 2 };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            for (int i = 0; i < layout.RowCount; i++)
            {
                layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f / layout.RowCount));
            }
            foreach (ControlDesktopBrowser panel in DesktopPanels)
            {
                panel.Dock = DockStyle.Fill;
                layout.Controls.Add(panel);
            }
            startPage = new Panel { Name = "startPage", Dock = DockStyle.Fill };
            startPage.Controls.Add(layout);
            toolStripContainer.ContentPanel.Controls.Add(startPage);

            MainMenu.mainMenu.Items.Insert(1, new ToolStripMenuItem("&Start Page", null, (sender, e) => ShowStartPage(), ApplicationToolStrip.StartPageButton(false).Name));
            var toolStrip = new PrmToolStrip { Name = "toolStripDesktop" };
            toolStrip.Items.Add(ApplicationToolStrip.StartPageButton(true));
            toolStripContainer.TopToolStripPanel.Join(toolStrip, 1);
        }

        /// <summary>Brings the start page in front of the screens the desktop shows.</summary>
        public void ShowStartPage()
        {
            if (startPage == null)
            {
                Close();
                (Owner as FormDesktop)?.ShowStartPage();
                return;
            }
            startPage.Visible = true;
            startPage.BringToFront();
        }

        /// <summary>
        /// Once the desktop shows (so whoever opens it does not wait for the data), the panels load
        /// their rows; then the desktop is set up and their pages show the rows.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            // Queued before Shown is raised, so it runs before what the ones waiting for Shown ask next.
            BeginInvoke(new MethodInvoker(SetUpPanels));
            base.OnShown(e);
        }

        private void SetUpPanels()
        {
            foreach (ControlDesktopBrowser panel in DesktopPanels)
            {
                panel.RefreshDisplay(IDesktopControl_RefreshReasons.Startup);
            }
            SettingUp = false;
            foreach (ControlDesktopBrowser panel in DesktopPanels)
            {
                panel.WebBrowser.RefreshWebPage();
            }
        }
    }
}
