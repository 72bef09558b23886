using DevExpress.XtraEditors;
using System.ComponentModel;
using System.Windows.Forms;

namespace Seagull.Forms.Controls
{
    partial class RecordPicker
    {
        private System.ComponentModel.IContainer components = null;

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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(RecordPicker));
            this.tableLayoutPanel_base = new TableLayoutPanel();
            this.gridControl = new DataEntryGridControl();
            this.gridView = new DataEntryGridView();
            this.tableLayoutPanelSelectedRows = new TableLayoutPanel();
            this.labelRowsSelected = new System.Windows.Forms.Label();
            this.textBoxRowsSelected = new DevExpress.XtraEditors.TextEdit();
            this.selectionTimer = new System.Windows.Forms.Timer();
            this.scrollTimer = new System.Windows.Forms.Timer();
            this.dxErrorProvider = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider();
            this.tableLayoutPanel_base.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            this.tableLayoutPanelSelectedRows.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxRowsSelected.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider)).BeginInit();
            this.SuspendLayout();
            //
            // tableLayoutPanel_base
            //
            resources.ApplyResources(this.tableLayoutPanel_base, "tableLayoutPanel_base");
            this.tableLayoutPanel_base.Controls.Add(this.gridControl, 0, 0);
            this.tableLayoutPanel_base.Controls.Add(this.tableLayoutPanelSelectedRows, 0, 1);
            this.tableLayoutPanel_base.Name = "tableLayoutPanel_base";
            //
            // gridControl
            //
            this.gridControl.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.gridControl, "gridControl");
            this.gridControl.EmbeddedNavigator.Buttons.Append.Visible = false;
            this.gridControl.EmbeddedNavigator.Buttons.CancelEdit.Visible = false;
            this.gridControl.EmbeddedNavigator.Buttons.Edit.Visible = false;
            this.gridControl.EmbeddedNavigator.Buttons.EndEdit.Visible = false;
            this.gridControl.EmbeddedNavigator.Buttons.Remove.Visible = false;
            this.gridControl.LookAndFeel.SkinName = "Office 2010 Silver";
            this.gridControl.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gridControl.MainView = this.gridView;
            this.gridControl.Name = "gridControl";
            this.gridControl.UseEmbeddedNavigator = true;
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            this.gridControl.Load += new System.EventHandler(this.gridControl_Load);
            this.gridControl.Resize += new System.EventHandler(this.gridControl_Resize);
            //
            // gridView
            //
            this.gridView.FieldsInUse = null;
            this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.gridView.GridControl = this.gridControl;
            this.gridView.Name = "gridView";
            this.gridView.OptionsBehavior.AutoPopulateColumns = false;
            this.gridView.OptionsSelection.CheckBoxSelectorColumnWidth = 32;
            this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView.ShowRefreshMenuItem = false;
            this.gridView.TopRowChanged += new System.EventHandler(this.gridView_TopRowChanged);
            this.gridView.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.gridView_SelectionChanged);
            this.gridView.ShownEditor += new System.EventHandler(this.gridView_ShownEditor);
            this.gridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView_FocusedRowChanged);
            this.gridView.KeyDown += new KeyEventHandler(this.gridView_KeyDown);
            this.gridView.MouseDown += new MouseEventHandler(this.gridView_MouseDown);
            this.gridView.MouseUp += new MouseEventHandler(this.gridView_MouseUp);
            this.gridView.MouseMove += new MouseEventHandler(this.gridView_MouseMove);
            this.gridView.MouseLeave += new System.EventHandler(this.gridView_MouseLeave);
            this.gridView.DoubleClick += new System.EventHandler(this.gridView_DoubleClick);
            //
            // tableLayoutPanelSelectedRows
            //
            resources.ApplyResources(this.tableLayoutPanelSelectedRows, "tableLayoutPanelSelectedRows");
            this.tableLayoutPanelSelectedRows.Controls.Add(this.labelRowsSelected, 0, 0);
            this.tableLayoutPanelSelectedRows.Controls.Add(this.textBoxRowsSelected, 1, 0);
            this.tableLayoutPanelSelectedRows.Name = "tableLayoutPanelSelectedRows";
            //
            // labelRowsSelected
            //
            resources.ApplyResources(this.labelRowsSelected, "labelRowsSelected");
            this.labelRowsSelected.Name = "labelRowsSelected";
            //
            // textBoxRowsSelected
            //
            resources.ApplyResources(this.textBoxRowsSelected, "textBoxRowsSelected");
            this.dxErrorProvider.SetIconAlignment(this.textBoxRowsSelected, System.Windows.Forms.ErrorIconAlignment.MiddleRight);
            this.textBoxRowsSelected.Name = "textBoxRowsSelected";
            this.textBoxRowsSelected.TextChanged += new System.EventHandler(this.textBoxRowsSelected_TextChanged);
            this.textBoxRowsSelected.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxRowsSelected_KeyPress);
            this.textBoxRowsSelected.Leave += new System.EventHandler(this.textBoxRowsSelected_TextChanged);
            //
            // selectionTimer
            //
            this.selectionTimer.Interval = 50;
            this.selectionTimer.Tick += new System.EventHandler(this.timer_Tick);
            //
            // scrollTimer
            //
            this.scrollTimer.Interval = 20;
            this.scrollTimer.Tick += new System.EventHandler(this.scrollTimer_Tick);
            //
            // dxErrorProvider
            //
            this.dxErrorProvider.ContainerControl = this;
            //
            // RecordPicker
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel_base);
            this.Name = "RecordPicker";
            this.tableLayoutPanel_base.ResumeLayout(false);
            this.tableLayoutPanel_base.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            this.tableLayoutPanelSelectedRows.ResumeLayout(false);
            this.tableLayoutPanelSelectedRows.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxRowsSelected.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private TableLayoutPanel tableLayoutPanel_base;
        private DataEntryGridControl gridControl;
        private DataEntryGridView gridView;
        private System.Windows.Forms.Label labelRowsSelected;
        private TextEdit textBoxRowsSelected;
        private System.Windows.Forms.Timer selectionTimer;
        private System.Windows.Forms.Timer scrollTimer;
        private TableLayoutPanel tableLayoutPanelSelectedRows;
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider dxErrorProvider;
    }
}
