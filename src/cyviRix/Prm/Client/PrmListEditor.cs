/*
 * Shows a tree of list editors on the left and hosts the editor for the selected node on the
 * right. OnLoad fills the tree from find-table records flagged for the list editor, then adds
 * fixed folders whose nodes name a control type, and only then hooks the selection events.
 * BeforeSelect offers to save the current editor and tears it down together with its object
 * context. AfterSelect then builds either a generic find control over the node's table or an
 * instance of the named control type and docks it in the right panel. Closing the form runs the
 * same save prompt as changing the selection.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Framework.Activation;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.BaseControls.Standard;
using cyviRix.Prm.Client.UtilityLibrary;
using Neo.Core;
using Neo.Framework;

namespace cyviRix.Prm.Client
{

    public class PrmListEditor : FormClose
    {
        #region ControlMembers

        private PrmTreeView treeList;
        private System.ComponentModel.IContainer components;
        private PrmPanelUserControl panelFind;
        private Control editControl;
        private PrmButton buttonSave;
        private ControlFind fControl;
        private PrmSplitContainer splitContainerListEditor;
        /// <summary>
        /// Object context owned by the current find control. It is separate from the form's
        /// ObjectContext, is created in AfterSelect, and is disposed in BeforeSelect and in
        /// Dispose.
        /// </summary>
        protected ObjectContext panelObjectContext;
        /// <summary>
        /// Title of the node to select the first time the form is shown; set only by the title
        /// constructor and cleared after use.
        /// </summary>
        private string _preloadedTitleContext;
        /// <summary>
        /// Text of the last selected node; GetHelpTopic returns it, mapping "CPP" to a longer topic
        /// name.
        /// </summary>
        private string _helpTopic = string.Empty;

        #endregion

        #region Constructor/Destructor
        public PrmListEditor()
        {
            InitializeComponent();
            SetCaption("List Editor", "");
        }

        /// <summary>
        /// The node is selected in Shown rather than here because the tree is only filled in
        /// OnLoad, which runs before Shown. Unlike the default constructor, this one sets no
        /// caption until a node is selected.
        /// </summary>
        public PrmListEditor(string title)
        {
            InitializeComponent();
            this.splitContainerListEditor.HideSplitter();
            _preloadedTitleContext = title;
            this.Shown += PrmListEditor_Shown;
        }

        private void PrmListEditor_Shown(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(_preloadedTitleContext))
            {
                SelectNode(_preloadedTitleContext);
                // Cleared so a later Shown event cannot select the node again.
                _preloadedTitleContext = null;
            }
        }

        /// <summary>
        /// Tears down the tree handlers, the panel object context and the hosted editor along with
        /// the designer components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                if (panelObjectContext != null)
                {
                    panelObjectContext.Dispose();
                    panelObjectContext = null;
                }

                if (treeList != null)
                {
                    // Removing with new delegate instances works because delegates compare equal
                    // when their target and method match.
                    treeList.AfterSelect -= new TreeViewEventHandler(treeList_AfterSelect);
                    treeList.BeforeSelect -= new TreeViewCancelEventHandler(treeList_BeforeSelect);
                    treeList.Dispose();
                    treeList = null;
                }

                if (editControl != null)
                {
                    editControl.Dispose();
                    editControl = null;
                }

                this.Shown -= PrmListEditor_Shown;
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Exclude Find
        /// <summary>
        /// Returns true if the find table should be excluded from the editor.
        /// </summary>
        /// <param name="objectContext"></param>
        /// <param name="findTableId"></param>
        /// <returns></returns>
        private bool excludeFindFromEditor(ObjectContext objectContext, string findTableId)
        {
            // Exclusion is an exact, case-sensitive match on the find-table id; every other id is
            // kept.
            if (findTableId == "ViewBookingTime")
            {
                return true;
            }
            return false;
        }
        #endregion

        #region FillTreeDB
        /// <summary>
        /// Rebuilds the whole tree: database find tables grouped under their Folder, followed by
        /// the fixed KDB, Questionnaire and Demographics folders.
        /// </summary>
        private void FillTreeDB()
        {
            // The current editor is dropped without the save prompt, so any unsaved edits in it
            // are not offered for saving here.
            if (this.editControl != null)
            {
                this.panelFind.RemoveControl();
                this.editControl = null;
            }

            ViewFindTableFactory factory = new ViewFindTableFactory(this.ObjectContext);
            FetchSpecification spec = new FetchSpecification(factory.EntityMap);

            // Only records with ShowInListEditor true and Inactive false are returned.
            spec.Qualifier
                = Qualifier.Format("ShowInListEditor = {0} AND Inactive = {1}",
                    true,
                    false);
            spec.SortOrderings = new PropertyComparer[] {
                new PropertyComparer("Folder", SortDirection.Ascending),
                new PropertyComparer("Name", SortDirection.Ascending) };

            IEntityObjectList<ViewFindTable> findTableList
                = factory.Find(spec);

            // With Sorted on, the tree orders sibling nodes by their text, whatever order the
            // query returns them in.
            this.treeList.Sorted = true;
            // SaveState is called before the nodes are cleared and RestoreState after EndUpdate,
            // so that the rebuild happens between them.
            this.treeList.SaveState();
            this.treeList.BeginUpdate();
            this.treeList.Nodes.Clear();
            foreach (ViewFindTable record in findTableList)
            {
                if (!excludeFindFromEditor(this.ObjectContext, record.Id))
                {
                    // Records that share a Folder value go under the node GetGroupNode returns for
                    // that name.
                    TreeNode folderNode1 = this.treeList.GetGroupNode(record.Folder);
                    folderNode1.Name = record.Folder;
                    // TableName gets the record id and ControlFQN stays null, so AfterSelect shows
                    // a ControlFind over this table. This constructor leaves AllowSave false, so
                    // the Save button stays hidden for these nodes.
                    ListEditorTreeNode node = new ListEditorTreeNode(record.Name, record.Name, record.Id, null);
                    node.Tag = record.Id;
                    folderNode1.Nodes.Add(node);
                }
            }

#region KDB Folder
            // Each fixed node has no table name, has a full type name and has AllowSave true.
            // AfterSelect therefore creates that type by name and shows the Save button for it.
            TreeNode folderNode = this.treeList.GetGroupNode("KDB");

            ListEditorTreeNode tableNode
                = new ListEditorTreeNode("CC System/Symptom", 
                "CC System/Symptom",
                null,
                "cyviRix.Prm.Client.UI.PrmGeneralControls.Find.ControlFindKdbCCSystemSymptom",
                true);
            folderNode.Nodes.Add( tableNode );
            //
            tableNode = new ListEditorTreeNode("HPI Category/Description", 
                "HPI Category/Description",
                null,
                "cyviRix.Prm.Client.UI.PrmGeneralControls.Find.ControlFindKdbHpi",
                true);
            folderNode.Nodes.Add( tableNode );
            //
            tableNode = new ListEditorTreeNode("CC and HPI Designer", 
                "CC and Hpi",
                null,
                "cyviRix.Prm.Client.UI.Kdb.ControlKdbDesignerCCHpi",
                true);
            folderNode.Nodes.Add( tableNode );
            //
            tableNode = new ListEditorTreeNode("ROS System/Symptom", 
                "ROS System/Symptom",
                null,
                "cyviRix.Prm.Client.UI.PrmGeneralControls.Find.ControlFindKdbRosSystemSymptom",
                true);
            folderNode.Nodes.Add( tableNode );
            //
            tableNode = new ListEditorTreeNode("ROS Designer",
                "ROS",
                null,
                "cyviRix.Prm.Client.UI.Kdb.ControlKdbDesignerRos",
                true);
            folderNode.Nodes.Add( tableNode );
            //
            tableNode = new ListEditorTreeNode("PE Type/Parent System", 
                "PE Type/Parent System",
                null,
                "cyviRix.Prm.Client.UI.PrmGeneralControls.Find.ControlFindKdbPEParentSystem",
                true);
            folderNode.Nodes.Add( tableNode );
            //
            tableNode = new ListEditorTreeNode("PE Parent System/System", 
                "PE Parent System/System",
                null,
                "cyviRix.Prm.Client.UI.PrmGeneralControls.Find.ControlFindKdbPESystem",
                true);
            folderNode.Nodes.Add( tableNode );
            //
            tableNode = new ListEditorTreeNode("PE Finding/Description",
                "PE Finding/Description",
                null,
                "cyviRix.Prm.Client.UI.PrmGeneralControls.Find.ControlFindKdbPESymptomDescription",
                true);
            folderNode.Nodes.Add( tableNode );
            tableNode = new ListEditorTreeNode("PE Designer",
                "PE",
                null,
                "cyviRix.Prm.Client.UI.Kdb.ControlKdbDesignerPE",
                true);
            folderNode.Nodes.Add( tableNode );
            //
            tableNode = new ListEditorTreeNode("History Designer",
                "History",
                null,
                "cyviRix.Prm.Client.UI.Kdb.ControlKdbDesignerHistory",
                true);
            folderNode.Nodes.Add( tableNode );
            //
            tableNode = new ListEditorTreeNode("History Group/Questions",
                "History Group/Questions",
                null,
                "cyviRix.Prm.Client.UI.PrmGeneralControls.Find.ControlFindKdbHistoryQuestion",
                true);
            folderNode.Nodes.Add( tableNode );
            //
            tableNode = new ListEditorTreeNode("History Questions/Answers",
                "History Questions/Answers",
                null,
                "cyviRix.Prm.Client.UI.PrmGeneralControls.Find.ControlFindKdbQuestionAnswer",
                true);
            folderNode.Nodes.Add( tableNode );
            //
            tableNode = new ListEditorTreeNode("Dynamic Procedure Note Designer",
                "Dynamic Procedure Note Designer",
                null,
                "cyviRix.Prm.Client.UI.Kdb.ControlDpnDesignerNode",
                true);
            folderNode.Nodes.Add( tableNode );
            //
            tableNode = new ListEditorTreeNode("Diagnosis Plan Designer", 
                "Diagnosis Plan Designer",
                null,
                "cyviRix.Prm.Client.UI.Kdb.ControlPlanDesignerNode",
                true);
            folderNode.Nodes.Add(tableNode);
#endregion

#region Questionnaire Folder
            // Questionnaire folder nodes

            folderNode = this.treeList.GetGroupNode( "Questionnaire" );
            // Same pattern as the KDB folder: each node names a find control type and allows
            // saving.
            tableNode = new ListEditorTreeNode("Questionnaires/Sections",
                "Questionnaires/Sections", 
                null, 
                "cyviRix.Prm.Client.UI.PrmGeneralControls.Find.ControlFindSurveySurveySection",
                true);
            folderNode.Nodes.Add(tableNode);
            tableNode = new ListEditorTreeNode("Sections/Questions",
                "Sections/Questions", 
                null, 
                "cyviRix.Prm.Client.UI.PrmGeneralControls.Find.ControlFindSurveySectionSurveyQuestion",
                true);
            folderNode.Nodes.Add(tableNode);
            tableNode = new ListEditorTreeNode("Questions/Answers",
                "Questions/Answers",
                null, 
                "cyviRix.Prm.Client.UI.PrmGeneralControls.Find.ControlFindSurveyQuestionSurveyAnswer",
                true);
            folderNode.Nodes.Add(tableNode);
#endregion

#region Demographics folder
            // Demographics folder nodes
            folderNode = this.treeList.GetGroupNode( "Demographics" );
            // The Demographics folder holds a single node, whose control type name is given in
            // full.
            tableNode = new ListEditorTreeNode(
                "Insurance Networks",
                "Insurance Networks",
                null,
                "cyviRix.Prm.Client.UI.PrmGeneralControls.Map.InsuranceNetworkProvider.ControlMapInsuranceNetworkProvider",
                true);
            folderNode.Nodes.Add( tableNode );
#endregion

            // EndUpdate comes before RestoreState, so the restored state is applied to the
            // finished tree.
            this.treeList.EndUpdate();
            this.treeList.RestoreState();
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.treeList = new PrmTreeView();
            this.panelFind = new PrmPanelUserControl(components);
            this.buttonSave = new PrmButton(components);
            this.splitContainerListEditor = new cyviRix.Prm.Client.UI.BaseControls.Standard.PrmSplitContainer();
            this.panelClose.SuspendLayout();
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerListEditor)).BeginInit();
            this.splitContainerListEditor.Panel1.SuspendLayout();
            this.splitContainerListEditor.Panel2.SuspendLayout();
            this.splitContainerListEditor.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            this.buttonClose.Location = new System.Drawing.Point(700, 3);
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // panelClose
            // 
            this.panelClose.Controls.Add(this.buttonSave);
            this.panelClose.Location = new System.Drawing.Point(0, 430);
            this.panelClose.Size = new System.Drawing.Size(778, 26);
            this.panelClose.Controls.SetChildIndex(this.buttonSave, 0);
            this.panelClose.Controls.SetChildIndex(this.buttonClose, 0);
            // 
            // toolStripContainer
            // 
            // 
            // toolStripContainer.ContentPanel
            // 
            this.toolStripContainer.BottomToolStripPanelVisible = true;
            this.toolStripContainer.ContentPanel.Controls.Add(this.splitContainerListEditor);
            this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(778, 456);
            this.toolStripContainer.LeftToolStripPanelVisible = true;
            this.toolStripContainer.RightToolStripPanelVisible = true;
            this.toolStripContainer.Size = new System.Drawing.Size(778, 514);
            this.toolStripContainer.TopToolStripPanelVisible = true;
            this.toolStripContainer.ContentPanel.Controls.SetChildIndex( this.panelClose, 0 );
            this.toolStripContainer.ContentPanel.Controls.SetChildIndex( this.splitContainerListEditor, 0 );
            // 
            // treeList
            // 
            this.treeList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeList.HideSelection = false;
            this.treeList.Location = new System.Drawing.Point(0, 0);
            this.treeList.Name = "treeList";
            this.treeList.ShowNodeToolTips = true;
            this.treeList.Size = new System.Drawing.Size(242, 430);
            this.treeList.TabIndex = 0;
            // 
            // panelFind
            // 
            this.panelFind.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFind.ImplementStandardInit = true;
            this.panelFind.Location = new System.Drawing.Point(0, 0);
            this.panelFind.Name = "panelFind";
            this.panelFind.Size = new System.Drawing.Size(528, 430);
            this.panelFind.TabIndex = 1;
            // 
            // buttonSave
            // 
            this.buttonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSave.Location = new System.Drawing.Point(619, 3);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(75, 22);
            this.buttonSave.TabIndex = 2;
            this.buttonSave.Text = "&Save";
            this.buttonSave.Visible = false;
            this.buttonSave.Click += new System.EventHandler( this.buttonSave_Click );
            // 
            // splitContainerListEditor
            // 
            this.splitContainerListEditor.AnimationDelay = 20;
            this.splitContainerListEditor.AnimationStep = 20;
            this.splitContainerListEditor.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
            this.splitContainerListEditor.Cursor = System.Windows.Forms.Cursors.Default;
            this.splitContainerListEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerListEditor.ExpandParentForm = false;
            this.splitContainerListEditor.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerListEditor.Location = new System.Drawing.Point(0, 0);
            this.splitContainerListEditor.Name = "splitContainerListEditor";
            // 
            // splitContainerListEditor.Panel1
            // 
            this.splitContainerListEditor.Panel1.Controls.Add(this.treeList);
            this.splitContainerListEditor.Panel1MinSize = 0;
            // 
            // splitContainerListEditor.Panel2
            // 
            this.splitContainerListEditor.Panel2.Controls.Add(this.panelFind);
            this.splitContainerListEditor.Size = new System.Drawing.Size(778, 430);
            this.splitContainerListEditor.SplitterDistance = 242;
            this.splitContainerListEditor.SplitterWidth = 8;
            this.splitContainerListEditor.TabIndex = 4;
            this.splitContainerListEditor.UseAnimations = false;
            this.splitContainerListEditor.VisualStyle = PrmSplitter.VisualStyles.Default;
            // 
            // PrmListEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(778, 514);
            this.MinimumSize = new System.Drawing.Size( 794, 550 );
            this.Name = "PrmListEditor";
            this.panelClose.ResumeLayout(false);
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            this.splitContainerListEditor.Panel1.ResumeLayout(false);
            this.splitContainerListEditor.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerListEditor)).EndInit();
            this.splitContainerListEditor.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region OnLoad
        /// <summary>
        /// The early returns leave the tree empty and the selection handlers unhooked. The
        /// DesignMode check keeps the database query from running in the designer.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (FormSwitched)
            {
                return;
            }

            if (DesignMode)
            {
                return;
            }

            FillTreeDB();
            // The handlers are hooked only after the tree is filled, so building the tree runs no
            // editor logic.
            this.treeList.AfterSelect += new TreeViewEventHandler(treeList_AfterSelect);
            this.treeList.BeforeSelect += new TreeViewCancelEventHandler(treeList_BeforeSelect);
        }
        #endregion

        #region OnClosing
        /// <summary>
        /// Closing is cancelled only when the user chose to save and the save failed. Answering No
        /// lets the form close without saving.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (!SaveControl())
            {
                e.Cancel = true;
                return;
            }
            base.OnClosing(e);
        }
        #endregion

        #region AfterSelect
        private void treeList_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Any other node type only resets the caption; BeforeSelect has already removed the
            // previous editor.
            if (e.Node is ListEditorTreeNode )
            {
                Control ec;
                ListEditorTreeNode pinNode = (ListEditorTreeNode)e.Node;

                string tableName = pinNode.TableName;
                string controlFQN = pinNode.ControlFQN;

                // is no control fqn then we use the find table+dbaccess
                if (Uty.IsStringEmpty(controlFQN))
                {
                    // create our own object context, so that we don't abandon the object context for the 
                    // main panel.
                    panelObjectContext = PrmApplication.ApplicationContext.CreateDefaultObjectContext();

                    this.ControlContext.Clear();

                    // The find control is bound to the panel's own context and to the node's table
                    // name; OK/Cancel buttons and multi-select are turned off for in-place
                    // editing.
                    fControl
                        = new ControlFind(panelObjectContext,
                                                            tableName,
                                                            true);
                    fControl.ShowOKCancel = false;
                    fControl.MultiSelect = false;

                    // Values the node collected through AddControlContextValue are passed on to
                    // the find control's data access. "ListEditor" is added as true only when the
                    // node did not supply its own value.
                    pinNode.ControlContext.Copy( fControl.FindDBAccess.ControlContext, true );
                    // Set "ListEditor" to true as default
                    if (!fControl.FindDBAccess.ControlContext.Contains("ListEditor"))
                    {
                        fControl.FindDBAccess.ControlContext.Add("ListEditor", true);
                    }
                    ec = fControl;

                }
                else     // use the control
                {
                    PrmUserControl control = null;
                    try
                    {
                        // The type is created by name with no constructor arguments. A failure to
                        // create it, or a type that is not a PrmUserControl, is rethrown as an
                        // ApplicationException naming the type.
                        control = (PrmUserControl)TypeResolver.CreateInstance(controlFQN, new object[] { });
                    }
					catch (Exception ex)
                    {
						throw new ApplicationException("Enable to create a control of type '" + controlFQN + "'. You may need to update your ListEditor.xml file.", ex);
                    }
                    ec = control;
                }
                this.SetCaption("List Editor", e.Node.Text);
                // Save starts disabled and is enabled by ic_ModifiedChanged once the control
                // reports changes. Nodes without AllowSave hide the button.
                if (pinNode.AllowSave)
                {
                    this.buttonSave.Visible = true;
                    this.buttonSave.Enabled = false;
                    IPrmControl prmControl = ec as IPrmControl;
                    prmControl.ModifiedChanged += ic_ModifiedChanged;
                }
                else
                {
                    this.buttonSave.Visible = false;
                }

                SetEditControl(ec);
            }
            else
            {
                this.SetCaption("List Editor", "");
            }
            // Set for every selected node, folder nodes included.
            this._helpTopic = e.Node.Text;
        }

        private void ic_ModifiedChanged(object sender, EventArgs e)
        {
            // Only a visible Save button follows the control's Modified flag; a hidden one is left
            // alone.
            if (this.buttonSave.Visible)
            {
                this.buttonSave.Enabled = ((IPrmControl)sender).Modified;
            }
        }
        #endregion

        #region BeforeSelect
        /// <summary>
        /// Runs before the selection moves. If there is no editor there is nothing to save or
        /// remove.
        /// </summary>
        private void treeList_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (this.editControl == null)
            {
                return;
            }

            // A failed save cancels the selection, which keeps the user on the editor with the
            // unsaved edits.
            if (!SaveControl())
            {
                e.Cancel = true;
                return;
            }

            // The editor is removed and both references are cleared so that F3 and the save paths
            // no longer reach the old control.
            this.panelFind.RemoveControl();
            this.editControl = null;
            this.fControl = null;

            if (this.panelObjectContext != null)
            {
                this.panelObjectContext.Dispose();
                this.panelObjectContext = null;
            }
        }
        #endregion

        #region ProcessDialogKey
        /// <summary>
        /// Handles F3 so the search button of the find control responds
        /// </summary>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // F3 runs the search only while a find control is shown; otherwise the key goes to the
            // base handling.
            if (keyData == Keys.F3)
            {
                if (this.fControl != null)
                {
                    this.fControl.ButtonSearch.PerformClick();
                    return true;
                }
            }
            return base.ProcessDialogKey(keyData);
        }

        #endregion

        #region buttonSave_Click
        /// <summary>
        /// Saves the information from the editing control 
        /// and, when the save succeeds, clears its modified state.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            // Only PrmDOUserControl editors are saved here. Clicking Save with any other kind of
            // editor does nothing.
            using (new PrmCursor(this))
            {
                if (editControl is PrmDOUserControl)
                {
                    PrmDOUserControl control = (PrmDOUserControl)editControl;
                    // Clearing Modified raises the change that disables Save again; a failed
                    // save keeps the edits modified.
                    if (control.SaveData(true))
                    {
                        DOControlUtility.ClearModified(control);
                    }
                }
            }
        }
        #endregion

        #region buttonClose
        private void buttonClose_Click(object sender, System.EventArgs e)
        {
            using (new PrmCursor(this))
            {
                base.Close();
            }
        }
        #endregion

        #region Configuration

        /// <summary>
        /// The split container's layout is loaded and saved under its own Name, alongside the
        /// form's configuration.
        /// </summary>
        public override void LoadConfiguration(string name)
        {
            base.LoadConfiguration(name);
            this.splitContainerListEditor.LoadConfiguration(splitContainerListEditor.Name);
        }

        public override void SaveConfiguration(string name)
        {
            base.SaveConfiguration(name);
            this.splitContainerListEditor.SaveConfiguration(splitContainerListEditor.Name);
        }
        #endregion

	/// <summary>
	/// Selects the node with the text that matches the title specified.
	/// </summary>
	/// <param name="title"></param>
	public void SelectNode(string title)
	{
		// BeginInvoke queues the call on the UI thread and returns at once, so the node is
		// selected later from a call made on another thread.
		if (InvokeRequired)
		{
			BeginInvoke(new SelectNodeDelegate( SelectNode ), new object[] {title});
		}
		else
		{
			SelectLeafTreeNode(title, this.treeList.Nodes);
		}
	}

	// Create a delegate to run on the control thread for Select node
	private delegate void SelectNodeDelegate(string nodeTitle);

	/// <summary>
	/// This function iterates the treeview control's nodes, scanning for the node
	/// matching the Text or Name property of the node specified in the 'text' parameter.
	/// When a non-root node is found, it is selected and made visible.  The scan halts.
	/// </summary>
	/// <param name="text"></param>
	/// <param name="nodes"></param>
	/// <returns></returns>
	public bool SelectLeafTreeNode(string text, TreeNodeCollection nodes)
	{
		// Depth-first search in tree order that stops at the first match. A root node that matches
		// is not selected, but its children are still searched. For example, "KDB" matches only
		// its own folder node, while "ROS Designer" selects the node under KDB. Setting
		// SelectedNode raises BeforeSelect and AfterSelect, so the matching editor is built just
		// as if the user had clicked the node.
		foreach (TreeNode node in nodes)
		{
			if ( node.Text == text || node.Name == text )
			{
				if (node.Parent != null)
				{
					this.treeList.SelectedNode = node;
					this.treeList.SelectedNode.EnsureVisible();
					return true;
				}
			}

			if ( node.Nodes.Count > 0 && SelectLeafTreeNode(text, node.Nodes) )
			{
				return true;
			}
		}

		return false;
	}

	protected override string GetHelpTopic()
	{
        // Only the exact text "CPP" is mapped; every other node text is used as the help topic
        // unchanged.
        if ("CPP" == _helpTopic)
            return "Common Problem Palette";
        else
            return this._helpTopic;
	}

    /// <summary>
    /// Layout is suspended while the control is replaced. editControl is set afterwards so
    /// BeforeSelect and the save paths see the new control.
    /// </summary>
    private void SetEditControl(Control c)
    {
        c.Dock = DockStyle.Fill;
        c.Visible = true;
        this.panelFind.SuspendLayout();
        try
        {
            this.panelFind.ReplaceControl(c);
        }
        finally
        {
            this.panelFind.ResumeLayout();
        }
        this.editControl = c;
    }
    #region SaveControl



    /// <summary>
    /// Saves the control, and prompts the user first
    /// if the usercontrol returns as having
    /// any modified changes.
    /// </summary>
    protected bool SaveControl()
    {
        // Returns true for editors that are not PrmDOUserControl, for unmodified editors and when
        // the user answers No. It returns false only when the user answers Yes and SaveData fails.
        if( editControl is PrmDOUserControl )
        {
            PrmDOUserControl control = (PrmDOUserControl)editControl;
            
            if (control.Modified)
            {
                // prompt the user with a save question
                if (MessageBox.Show(this, 
                    "Are you sure you want to save?", "Save", MessageBoxButtons.YesNo)
                    == DialogResult.Yes)
                {
                    if (control.SaveData(false) == false)
                    {
                        return false;
                    }
                }
            }
        }

        return true;
    }
    #endregion
    }
}
