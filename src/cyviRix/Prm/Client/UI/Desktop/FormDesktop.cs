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
        {
            InitializeComponent();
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
            throw new NotSupportedException();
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
    }
}
