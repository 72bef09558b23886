namespace Seagull.Editors.Script
{
    partial class ScriptAssistantUserControl
    {
        private DevExpress.Utils.Design.DXTreeView _scriptAssistantObjectTree;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList _scriptAssistantImageList;
        private DevExpress.XtraEditors.SplitContainerControl _scriptAssistantSplitContainer;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarManager _scriptAssistantToolbarManager;
        private DevExpress.XtraBars.Bar _scriptAssistantToolbar;
        private DevExpress.XtraBars.BarButtonItem _scriptAssistantInsertScriptButton;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit _scriptAssistantSearchEditor;
        private DevExpress.XtraEditors.MemoEdit _scriptAssistantItemDescription;
        private DevExpress.XtraEditors.LabelControl _descriptionLabel;
        private DevExpress.XtraBars.BarEditItem _searchEditBar;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit _searchEditBox;
        private DevExpress.XtraBars.BarAndDockingController _scriptAssistantBarAndDockingController;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScriptAssistantUserControl));
            this._scriptAssistantSplitContainer = new DevExpress.XtraEditors.SplitContainerControl();
            this._scriptAssistantObjectTree = new DevExpress.Utils.Design.DXTreeView();
            this._scriptAssistantImageList = new System.Windows.Forms.ImageList(this.components);
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this._scriptAssistantItemDescription = new DevExpress.XtraEditors.MemoEdit();
            this._scriptAssistantToolbarManager = new DevExpress.XtraBars.BarManager(this.components);
            this._scriptAssistantToolbar = new DevExpress.XtraBars.Bar();
            this._scriptAssistantInsertScriptButton = new DevExpress.XtraBars.BarButtonItem();
            this._searchEditBar = new DevExpress.XtraBars.BarEditItem();
            this._searchEditBox = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this._scriptAssistantBarAndDockingController = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this._scriptAssistantSearchEditor = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this._descriptionLabel = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this._scriptAssistantSplitContainer)).BeginInit();
            this._scriptAssistantSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._scriptAssistantItemDescription.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._scriptAssistantToolbarManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._searchEditBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._scriptAssistantBarAndDockingController)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._scriptAssistantSearchEditor)).BeginInit();
            this.SuspendLayout();
            // 
            // _scriptAssistantSplitContainer
            // 
            resources.ApplyResources(this._scriptAssistantSplitContainer, "_scriptAssistantSplitContainer");
            this._scriptAssistantSplitContainer.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this._scriptAssistantSplitContainer.Horizontal = false;
            this._scriptAssistantSplitContainer.Name = "_scriptAssistantSplitContainer";
            this._scriptAssistantSplitContainer.Panel1.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("_scriptAssistantSplitContainer.Panel1.Appearance.BackColor")));
            this._scriptAssistantSplitContainer.Panel1.Appearance.Options.UseBackColor = true;
            this._scriptAssistantSplitContainer.Panel1.Controls.Add(this._scriptAssistantObjectTree);
            this._scriptAssistantSplitContainer.Panel1.Controls.Add(this.barDockControlLeft);
            this._scriptAssistantSplitContainer.Panel1.Controls.Add(this.barDockControlRight);
            this._scriptAssistantSplitContainer.Panel1.Controls.Add(this.barDockControlBottom);
            this._scriptAssistantSplitContainer.Panel1.Controls.Add(this.barDockControlTop);
            resources.ApplyResources(this._scriptAssistantSplitContainer.Panel1, "_scriptAssistantSplitContainer.Panel1");
            this._scriptAssistantSplitContainer.Panel2.Controls.Add(this._scriptAssistantItemDescription);
            this._scriptAssistantSplitContainer.Panel2.Controls.Add(this._descriptionLabel);
            resources.ApplyResources(this._scriptAssistantSplitContainer.Panel2, "_scriptAssistantSplitContainer.Panel2");
            this._scriptAssistantSplitContainer.SplitterPosition = 152;
            // 
            // _scriptAssistantObjectTree
            // 
            this._scriptAssistantObjectTree.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._scriptAssistantObjectTree.DefaultExpandCollapseButtonOffset = 5;
            resources.ApplyResources(this._scriptAssistantObjectTree, "_scriptAssistantObjectTree");
            this._scriptAssistantObjectTree.HideSelection = false;
            this._scriptAssistantObjectTree.ImageList = this._scriptAssistantImageList;
            this._scriptAssistantObjectTree.Name = "_scriptAssistantObjectTree";
            this._scriptAssistantObjectTree.SelectionMode = DevExpress.Utils.Design.DXTreeSelectionMode.SingleSelect;
            this._scriptAssistantObjectTree.ShowNodeToolTips = true;
            this._scriptAssistantObjectTree.ShowRootLines = false;
            this._scriptAssistantObjectTree.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.ScriptAssistantObjectTree_BeforeCollapse);
            this._scriptAssistantObjectTree.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.ScriptAssistantObjectTree_BeforeExpand);
            this._scriptAssistantObjectTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ScriptAssistantObjectTree_AfterSelect);
            this._scriptAssistantObjectTree.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.ScriptAssistantObjectTree_NodeMouseDoubleClick);
            this._scriptAssistantObjectTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ScriptAssistantObjectTree_MouseDown);
            this._scriptAssistantObjectTree.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ScriptAssistantObjectTree_MouseUp);
            // 
            // _scriptAssistantImageList
            // 
            this._scriptAssistantImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_scriptAssistantImageList.ImageStream")));
            this._scriptAssistantImageList.TransparentColor = System.Drawing.Color.Transparent;
            this._scriptAssistantImageList.Images.SetKeyName(0, "folder-close.png");
            this._scriptAssistantImageList.Images.SetKeyName(1, "folder-open.png");
            this._scriptAssistantImageList.Images.SetKeyName(2, "Script.png");
            this._scriptAssistantImageList.Images.SetKeyName(3, "AddScript.png");
            this._scriptAssistantImageList.Images.SetKeyName(4, "DeleteHS.png");
            this._scriptAssistantImageList.Images.SetKeyName(5, "Property.png");
            this._scriptAssistantImageList.Images.SetKeyName(6, "Method.png");
            this._scriptAssistantImageList.Images.SetKeyName(7, "enum.png");
            this._scriptAssistantImageList.Images.SetKeyName(8, "dbfield.png");
            this._scriptAssistantImageList.Images.SetKeyName(9, "DataSource_NamedDataSource.png");
            this._scriptAssistantImageList.Images.SetKeyName(10, "expression.png");
            this._scriptAssistantImageList.Images.SetKeyName(11, "global-data-field.png");
            this._scriptAssistantImageList.Images.SetKeyName(12, "class.png");
            this._scriptAssistantImageList.Images.SetKeyName(13, "enumfolder.png");
            this._scriptAssistantImageList.Images.SetKeyName(14, "SharedScript.png");
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            // 
            // _scriptAssistantItemDescription
            // 
            resources.ApplyResources(this._scriptAssistantItemDescription, "_scriptAssistantItemDescription");
            this._scriptAssistantItemDescription.MenuManager = this._scriptAssistantToolbarManager;
            this._scriptAssistantItemDescription.Name = "_scriptAssistantItemDescription";
            this._scriptAssistantItemDescription.Properties.ReadOnly = true;
            this._scriptAssistantItemDescription.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this._scriptAssistantItemDescription.SizeChanged += new System.EventHandler(this.ScriptAssistantItemDescription_SizeChanged);
            this._scriptAssistantItemDescription.TextChanged += new System.EventHandler(this.ScriptAssistantItemDescription_TextChanged);
            // 
            // _scriptAssistantToolbarManager
            // 
            this._scriptAssistantToolbarManager.AllowCustomization = false;
            this._scriptAssistantToolbarManager.AllowMoveBarOnToolbar = false;
            this._scriptAssistantToolbarManager.AllowQuickCustomization = false;
            this._scriptAssistantToolbarManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this._scriptAssistantToolbar});
            this._scriptAssistantToolbarManager.Controller = this._scriptAssistantBarAndDockingController;
            this._scriptAssistantToolbarManager.DockControls.Add(this.barDockControlTop);
            this._scriptAssistantToolbarManager.DockControls.Add(this.barDockControlBottom);
            this._scriptAssistantToolbarManager.DockControls.Add(this.barDockControlLeft);
            this._scriptAssistantToolbarManager.DockControls.Add(this.barDockControlRight);
            this._scriptAssistantToolbarManager.Form = this;
            this._scriptAssistantToolbarManager.Images = this._scriptAssistantImageList;
            this._scriptAssistantToolbarManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this._scriptAssistantInsertScriptButton,
            this._searchEditBar});
            this._scriptAssistantToolbarManager.MaxItemId = 4;
            this._scriptAssistantToolbarManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this._scriptAssistantSearchEditor,
            this._searchEditBox});
            // 
            // _scriptAssistantToolbar
            // 
            this._scriptAssistantToolbar.BarName = "Tools";
            this._scriptAssistantToolbar.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this._scriptAssistantToolbar.DockCol = 0;
            this._scriptAssistantToolbar.DockRow = 0;
            this._scriptAssistantToolbar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this._scriptAssistantToolbar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._scriptAssistantInsertScriptButton),
            new DevExpress.XtraBars.LinkPersistInfo(this._searchEditBar)});
            this._scriptAssistantToolbar.OptionsBar.AllowQuickCustomization = false;
            this._scriptAssistantToolbar.OptionsBar.DisableClose = true;
            this._scriptAssistantToolbar.OptionsBar.DisableCustomization = true;
            this._scriptAssistantToolbar.OptionsBar.DrawDragBorder = false;
            resources.ApplyResources(this._scriptAssistantToolbar, "_scriptAssistantToolbar");
            // 
            // _scriptAssistantInsertScriptButton
            // 
            resources.ApplyResources(this._scriptAssistantInsertScriptButton, "_scriptAssistantInsertScriptButton");
            this._scriptAssistantInsertScriptButton.Id = 0;
            this._scriptAssistantInsertScriptButton.ImageIndex = 3;
            this._scriptAssistantInsertScriptButton.Name = "_scriptAssistantInsertScriptButton";
            this._scriptAssistantInsertScriptButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ScriptAssistantInsertButton_ItemClick);
            // 
            // _searchEditBar
            // 
            this._searchEditBar.AutoFillWidth = true;
            resources.ApplyResources(this._searchEditBar, "_searchEditBar");
            this._searchEditBar.Edit = this._searchEditBox;
            this._searchEditBar.EditValue = "";
            this._searchEditBar.Id = 3;
            this._searchEditBar.Name = "_searchEditBar";
            // 
            // _searchEditBox
            // 
            this._searchEditBox.AllowFocused = false;
            this._searchEditBox.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            resources.ApplyResources(this._searchEditBox, "_searchEditBox");
            this._searchEditBox.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("_searchEditBox.Buttons"))))});
            this._searchEditBox.Name = "_searchEditBox";
            this._searchEditBox.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.SearchEditBox_ButtonClick);
            this._searchEditBox.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.SearchEditBox_EditValueChanging);
            this._searchEditBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SearchEditBox_KeyDown);
            // 
            // _scriptAssistantBarAndDockingController
            // 
            this._scriptAssistantBarAndDockingController.LookAndFeel.SkinName = "Seven Classic";
            this._scriptAssistantBarAndDockingController.PaintStyleName = "Skin";
            this._scriptAssistantBarAndDockingController.PropertiesBar.AllowLinkLighting = false;
            this._scriptAssistantBarAndDockingController.PropertiesBar.DefaultGlyphSize = new System.Drawing.Size(16, 16);
            this._scriptAssistantBarAndDockingController.PropertiesBar.DefaultLargeGlyphSize = new System.Drawing.Size(32, 32);
            // 
            // _scriptAssistantSearchEditor
            // 
            this._scriptAssistantSearchEditor.Name = "_scriptAssistantSearchEditor";
            // 
            // _descriptionLabel
            // 
            resources.ApplyResources(this._descriptionLabel, "_descriptionLabel");
            this._descriptionLabel.Name = "_descriptionLabel";
            // 
            // ScriptAssistantUserControl
            // 
            this.Controls.Add(this._scriptAssistantSplitContainer);
            this.DoubleBuffered = true;
            this.Name = "ScriptAssistantUserControl";
            resources.ApplyResources(this, "$this");
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ScriptAssistantUserControl_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this._scriptAssistantSplitContainer)).EndInit();
            this._scriptAssistantSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._scriptAssistantItemDescription.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._scriptAssistantToolbarManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._searchEditBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._scriptAssistantBarAndDockingController)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._scriptAssistantSearchEditor)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
