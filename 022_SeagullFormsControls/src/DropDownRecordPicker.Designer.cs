namespace Seagull.Forms.Controls
{
	partial class DropDownRecordPicker
	{
		private System.ComponentModel.IContainer components;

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
			this.searchLookUpEdit = new DataEntrySearchLookUpEdit();
			this.searchLookUpEditView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridLookUpEdit = new DevExpress.XtraEditors.GridLookUpEdit();
			this.gridLookUpEditView = new DevExpress.XtraGrid.Views.Grid.GridView();
			((System.ComponentModel.ISupportInitialize)(this.searchLookUpEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.searchLookUpEditView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridLookUpEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridLookUpEditView)).BeginInit();
			this.SuspendLayout();
			// 
			// searchLookUpEdit
			// 
			this.searchLookUpEdit.Dock = System.Windows.Forms.DockStyle.Fill;
			this.searchLookUpEdit.Location = new System.Drawing.Point(0, 0);
			this.searchLookUpEdit.Name = "searchLookUpEdit";
			this.searchLookUpEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.searchLookUpEdit.Properties.LookAndFeel.SkinName = "Office 2010 Silver";
			this.searchLookUpEdit.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
			this.searchLookUpEdit.Properties.NullText = "";
			this.searchLookUpEdit.Properties.ShowClearButton = false;
			this.searchLookUpEdit.Properties.View = this.searchLookUpEditView;
			this.searchLookUpEdit.Size = new System.Drawing.Size(150, 20);
			this.searchLookUpEdit.TabIndex = 0;
			this.searchLookUpEdit.Visible = false;
			this.searchLookUpEdit.Popup += new System.EventHandler(this.gridLookUpEdit_Popup);
			this.searchLookUpEdit.EditValueChanged += new System.EventHandler(this.gridLookUpEdit_EditValueChanged);
			// 
			// searchLookUpEditView
			// 
			this.searchLookUpEditView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
			this.searchLookUpEditView.Name = "searchLookUpEditView";
			this.searchLookUpEditView.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.searchLookUpEditView.OptionsView.ShowGroupPanel = false;
			// 
			// gridLookUpEdit
			// 
			this.gridLookUpEdit.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridLookUpEdit.Location = new System.Drawing.Point(0, 0);
			this.gridLookUpEdit.Name = "gridLookUpEdit";
			this.gridLookUpEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.gridLookUpEdit.Properties.LookAndFeel.SkinName = "Office 2010 Silver";
			this.gridLookUpEdit.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
			this.gridLookUpEdit.Properties.NullText = "";
			this.gridLookUpEdit.Properties.View = this.gridLookUpEditView;
			this.gridLookUpEdit.Size = new System.Drawing.Size(150, 20);
			this.gridLookUpEdit.TabIndex = 1;
			this.gridLookUpEdit.Popup += new System.EventHandler(this.gridLookUpEdit_Popup);
			this.gridLookUpEdit.EditValueChanged += new System.EventHandler(this.gridLookUpEdit_EditValueChanged);
			// 
			// gridLookUpEditView
			// 
			this.gridLookUpEditView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
			this.gridLookUpEditView.Name = "gridLookUpEditView";
			this.gridLookUpEditView.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.gridLookUpEditView.OptionsView.ShowGroupPanel = false;
			// 
			// DropDownRecordPicker
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gridLookUpEdit);
			this.Controls.Add(this.searchLookUpEdit);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "DropDownRecordPicker";
			this.Size = new System.Drawing.Size(150, 20);
			this.Load += new System.EventHandler(this.DropDownDataEntryTable_Load);
			((System.ComponentModel.ISupportInitialize)(this.searchLookUpEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.searchLookUpEditView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridLookUpEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridLookUpEditView)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private DataEntrySearchLookUpEdit searchLookUpEdit;
		private DevExpress.XtraGrid.Views.Grid.GridView searchLookUpEditView;
		private DevExpress.XtraEditors.GridLookUpEdit gridLookUpEdit;
		private DevExpress.XtraGrid.Views.Grid.GridView gridLookUpEditView;
	}
}
