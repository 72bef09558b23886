using Seagull.Scales.Configuration.Properties;
namespace Seagull.Scales.Configuration
{
    using Seagull.Scales.Configuration.Properties;
    partial class ProtocolSelectionControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProtocolSelectionControl));
            this.protocolGroupBox = new System.Windows.Forms.GroupBox();
            this.protocolTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.newProtocolButton = new System.Windows.Forms.Button();
            this.removeProtocolButton = new System.Windows.Forms.Button();
            this.editProtocolButton = new System.Windows.Forms.Button();
            this.defaultProtocolLabel = new System.Windows.Forms.Label();
            this.defaultProtocolCombo = new System.Windows.Forms.ComboBox();
            this.protocolGridControl = new DevExpress.XtraGrid.GridControl();
            this.protocolGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.protocolCheckGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.protocolNameGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.protocolGroupBox.SuspendLayout();
            this.protocolTableLayoutPanel.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.protocolGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.protocolGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // protocolGroupBox
            // 
            this.protocolGroupBox.Controls.Add(this.protocolTableLayoutPanel);
            resources.ApplyResources(this.protocolGroupBox, "protocolGroupBox");
            this.protocolGroupBox.Name = "protocolGroupBox";
            this.protocolGroupBox.TabStop = false;
            // 
            // protocolTableLayoutPanel
            // 
            resources.ApplyResources(this.protocolTableLayoutPanel, "protocolTableLayoutPanel");
            this.protocolTableLayoutPanel.Controls.Add(this.flowLayoutPanel1, 0, 2);
            this.protocolTableLayoutPanel.Controls.Add(this.defaultProtocolLabel, 0, 1);
            this.protocolTableLayoutPanel.Controls.Add(this.defaultProtocolCombo, 1, 1);
            this.protocolTableLayoutPanel.Controls.Add(this.protocolGridControl, 0, 0);
            this.protocolTableLayoutPanel.Name = "protocolTableLayoutPanel";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.protocolTableLayoutPanel.SetColumnSpan(this.flowLayoutPanel1, 2);
            this.flowLayoutPanel1.Controls.Add(this.newProtocolButton);
            this.flowLayoutPanel1.Controls.Add(this.removeProtocolButton);
            this.flowLayoutPanel1.Controls.Add(this.editProtocolButton);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // newProtocolButton
            // 
            resources.ApplyResources(this.newProtocolButton, "newProtocolButton");
            this.newProtocolButton.Name = "newProtocolButton";
            this.newProtocolButton.UseVisualStyleBackColor = true;
            this.newProtocolButton.Click += new System.EventHandler(this.newProtocolButton_Click);
            // 
            // removeProtocolButton
            // 
            resources.ApplyResources(this.removeProtocolButton, "removeProtocolButton");
            this.removeProtocolButton.Name = "removeProtocolButton";
            this.removeProtocolButton.UseVisualStyleBackColor = true;
            this.removeProtocolButton.Click += new System.EventHandler(this.removeProtocolButton_Click);
            // 
            // editProtocolButton
            // 
            resources.ApplyResources(this.editProtocolButton, "editProtocolButton");
            this.editProtocolButton.Name = "editProtocolButton";
            this.editProtocolButton.UseVisualStyleBackColor = true;
            this.editProtocolButton.Click += new System.EventHandler(this.editProtocolButton_Click);
            // 
            // defaultProtocolLabel
            // 
            resources.ApplyResources(this.defaultProtocolLabel, "defaultProtocolLabel");
            this.defaultProtocolLabel.Name = "defaultProtocolLabel";
            // 
            // defaultProtocolCombo
            // 
            resources.ApplyResources(this.defaultProtocolCombo, "defaultProtocolCombo");
            this.defaultProtocolCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.defaultProtocolCombo.FormattingEnabled = true;
            this.defaultProtocolCombo.Name = "defaultProtocolCombo";
            this.defaultProtocolCombo.SelectedIndexChanged += new System.EventHandler(this.defaultProtocolCombo_SelectedIndexChanged);
            // 
            // protocolGridControl
            // 
            this.protocolTableLayoutPanel.SetColumnSpan(this.protocolGridControl, 2);
            resources.ApplyResources(this.protocolGridControl, "protocolGridControl");
            this.protocolGridControl.LookAndFeel.UseDefaultLookAndFeel = false;
            this.protocolGridControl.LookAndFeel.UseWindowsXPTheme = true;
            this.protocolGridControl.MainView = this.protocolGridView;
            this.protocolGridControl.Name = "protocolGridControl";
            this.protocolGridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit1});
            this.protocolGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.protocolGridView});
            // 
            // protocolGridView
            // 
            this.protocolGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.protocolCheckGridColumn,
            this.protocolNameGridColumn});
            this.protocolGridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.protocolGridView.GridControl = this.protocolGridControl;
            this.protocolGridView.Name = "protocolGridView";
            this.protocolGridView.OptionsCustomization.AllowColumnMoving = false;
            this.protocolGridView.OptionsCustomization.AllowColumnResizing = false;
            this.protocolGridView.OptionsCustomization.AllowFilter = false;
            this.protocolGridView.OptionsCustomization.AllowGroup = false;
            this.protocolGridView.OptionsCustomization.AllowSort = false;
            this.protocolGridView.OptionsMenu.EnableColumnMenu = false;
            this.protocolGridView.OptionsNavigation.UseTabKey = false;
            this.protocolGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.protocolGridView.OptionsView.ShowColumnHeaders = false;
            this.protocolGridView.OptionsView.ShowGroupPanel = false;
            this.protocolGridView.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.True;
            this.protocolGridView.OptionsView.ShowIndicator = false;
            this.protocolGridView.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.True;
            this.protocolGridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.protocolGridView_FocusedRowChanged);
            this.protocolGridView.CellValueChanging += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.protocolGridView_CellValueChanging);
            // 
            // protocolCheckGridColumn
            // 
            resources.ApplyResources(this.protocolCheckGridColumn, "protocolCheckGridColumn");
            this.protocolCheckGridColumn.ColumnEdit = this.repositoryItemCheckEdit1;
            this.protocolCheckGridColumn.FieldName = "Selected";
            this.protocolCheckGridColumn.Name = "protocolCheckGridColumn";
            this.protocolCheckGridColumn.OptionsColumn.AllowMove = false;
            this.protocolCheckGridColumn.OptionsColumn.AllowShowHide = false;
            this.protocolCheckGridColumn.OptionsColumn.AllowSize = false;
            this.protocolCheckGridColumn.OptionsColumn.ShowCaption = false;
            this.protocolCheckGridColumn.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.AllowFocused = false;
            resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // protocolNameGridColumn
            // 
            resources.ApplyResources(this.protocolNameGridColumn, "protocolNameGridColumn");
            this.protocolNameGridColumn.FieldName = "Protocol";
            this.protocolNameGridColumn.Name = "protocolNameGridColumn";
            this.protocolNameGridColumn.OptionsColumn.AllowEdit = false;
            this.protocolNameGridColumn.OptionsColumn.AllowFocus = false;
            this.protocolNameGridColumn.OptionsColumn.AllowMove = false;
            this.protocolNameGridColumn.OptionsColumn.AllowShowHide = false;
            this.protocolNameGridColumn.OptionsColumn.AllowSize = false;
            this.protocolNameGridColumn.OptionsColumn.ReadOnly = true;
            this.protocolNameGridColumn.OptionsColumn.ShowCaption = false;
            // 
            // ProtocolSelectionControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.protocolGroupBox);
            this.Name = "ProtocolSelectionControl";
            resources.ApplyResources(this, "$this");
            this.protocolGroupBox.ResumeLayout(false);
            this.protocolTableLayoutPanel.ResumeLayout(false);
            this.protocolTableLayoutPanel.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.protocolGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.protocolGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox protocolGroupBox;
        private System.Windows.Forms.TableLayoutPanel protocolTableLayoutPanel;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button newProtocolButton;
        private System.Windows.Forms.Button removeProtocolButton;
        private System.Windows.Forms.Button editProtocolButton;
        private System.Windows.Forms.Label defaultProtocolLabel;
        private System.Windows.Forms.ComboBox defaultProtocolCombo;
        private DevExpress.XtraGrid.GridControl protocolGridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView protocolGridView;
        private DevExpress.XtraGrid.Columns.GridColumn protocolNameGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn protocolCheckGridColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;

    }
}
