namespace Seagull.Scales.Configuration
{
    partial class SelectScaleModelControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectScaleModelControl));
            this.mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.modelListView = new System.Windows.Forms.ListView();
            this.modelColumnHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.manufacturerListView = new System.Windows.Forms.ListView();
            this.manufactureColumnHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.mainTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainTableLayoutPanel
            // 
            resources.ApplyResources(this.mainTableLayoutPanel, "mainTableLayoutPanel");
            this.mainTableLayoutPanel.Controls.Add(this.modelListView, 1, 0);
            this.mainTableLayoutPanel.Controls.Add(this.manufacturerListView, 0, 0);
            this.mainTableLayoutPanel.Name = "mainTableLayoutPanel";
            // 
            // modelListView
            // 
            this.modelListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.modelColumnHeader});
            resources.ApplyResources(this.modelListView, "modelListView");
            this.modelListView.FullRowSelect = true;
            this.modelListView.HideSelection = false;
            this.modelListView.MultiSelect = false;
            this.modelListView.Name = "modelListView";
            this.modelListView.Sorting = System.Windows.Forms.SortOrder.None;
            this.modelListView.UseCompatibleStateImageBehavior = false;
            this.modelListView.View = System.Windows.Forms.View.Details;
            // 
            // modelColumnHeader
            // 
            resources.ApplyResources(this.modelColumnHeader, "modelColumnHeader");
            // 
            // manufacturerListView
            // 
            this.manufacturerListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.manufactureColumnHeader});
            resources.ApplyResources(this.manufacturerListView, "manufacturerListView");
            this.manufacturerListView.FullRowSelect = true;
            this.manufacturerListView.HideSelection = false;
            this.manufacturerListView.MultiSelect = false;
            this.manufacturerListView.Name = "manufacturerListView";
            this.manufacturerListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.manufacturerListView.UseCompatibleStateImageBehavior = false;
            this.manufacturerListView.View = System.Windows.Forms.View.Details;
            this.manufacturerListView.SelectedIndexChanged += new System.EventHandler(this.manufacturerListView_SelectedIndexChanged);
            // 
            // manufactureColumnHeader
            // 
            resources.ApplyResources(this.manufactureColumnHeader, "manufactureColumnHeader");
            // 
            // SelectScaleModelControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.mainTableLayoutPanel);
            this.Name = "SelectScaleModelControl";
            resources.ApplyResources(this, "$this");
            this.mainTableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel mainTableLayoutPanel;
        private System.Windows.Forms.ListView modelListView;
        private System.Windows.Forms.ColumnHeader modelColumnHeader;
        private System.Windows.Forms.ListView manufacturerListView;
        private System.Windows.Forms.ColumnHeader manufactureColumnHeader;

    }
}
