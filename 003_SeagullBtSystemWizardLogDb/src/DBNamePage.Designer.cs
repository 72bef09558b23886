namespace Seagull.BtSystem.Wizard.LogDb
{
    partial class DBNamePage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DBNamePage));
            this.m_DbNameToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_rbSchema = new System.Windows.Forms.RadioButton();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.m_rbCreate = new System.Windows.Forms.RadioButton();
            this.m_tblSelectDb = new System.Windows.Forms.TableLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.m_lbxEmptyDbs = new System.Windows.Forms.ListBox();
            this.m_tblNewDb = new System.Windows.Forms.TableLayoutPanel();
            this.m_lblNewDatabase = new System.Windows.Forms.Label();
            this.m_textNewDbName = new System.Windows.Forms.TextBox();
            this.m_panelContent.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.m_tblSelectDb.SuspendLayout();
            this.m_tblNewDb.SuspendLayout();
            this.SuspendLayout();
            //
            // m_panelContent
            //
            this.m_panelContent.Controls.Add(this.tableLayoutPanel2);
            //
            // m_DbNameToolTip
            //
            this.m_DbNameToolTip.AutoPopDelay = 5000;
            this.m_DbNameToolTip.InitialDelay = 250;
            this.m_DbNameToolTip.IsBalloon = true;
            this.m_DbNameToolTip.ReshowDelay = 100;
            this.m_DbNameToolTip.ShowAlways = true;
            this.m_DbNameToolTip.UseAnimation = false;
            this.m_DbNameToolTip.UseFading = false;
            //
            // m_rbSchema
            //
            resources.ApplyResources(this.m_rbSchema, "m_rbSchema");
            this.m_rbSchema.Name = "m_rbSchema";
            this.m_rbSchema.TabStop = true;
            this.m_rbSchema.UseVisualStyleBackColor = true;
            this.m_rbSchema.CheckedChanged += new System.EventHandler(this.m_rbSchema_CheckedChanged);
            //
            // tableLayoutPanel2
            //
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.m_rbCreate, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.m_rbSchema, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.m_tblSelectDb, 0, 4);
            this.tableLayoutPanel2.Controls.Add(this.m_tblNewDb, 0, 2);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            //
            // m_rbCreate
            //
            resources.ApplyResources(this.m_rbCreate, "m_rbCreate");
            this.m_rbCreate.Name = "m_rbCreate";
            this.m_rbCreate.TabStop = true;
            this.m_rbCreate.UseVisualStyleBackColor = true;
            this.m_rbCreate.CheckedChanged += new System.EventHandler(this.m_rbCreate_CheckedChanged);
            //
            // m_tblSelectDb
            //
            resources.ApplyResources(this.m_tblSelectDb, "m_tblSelectDb");
            this.m_tblSelectDb.Controls.Add(this.label2, 0, 0);
            this.m_tblSelectDb.Controls.Add(this.m_lbxEmptyDbs, 0, 1);
            this.m_tblSelectDb.Name = "m_tblSelectDb";
            //
            // label2
            //
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            //
            // m_lbxEmptyDbs
            //
            resources.ApplyResources(this.m_lbxEmptyDbs, "m_lbxEmptyDbs");
            this.m_lbxEmptyDbs.FormattingEnabled = true;
            this.m_lbxEmptyDbs.Items.AddRange(new object[] {
            resources.GetString("m_lbxEmptyDbs.Items"),
            resources.GetString("m_lbxEmptyDbs.Items1"),
            resources.GetString("m_lbxEmptyDbs.Items2")});
            this.m_lbxEmptyDbs.Name = "m_lbxEmptyDbs";
            this.m_lbxEmptyDbs.SelectedIndexChanged += new System.EventHandler(this.m_lbxEmptyDbs_SelectedIndexChanged);
            //
            // m_tblNewDb
            //
            resources.ApplyResources(this.m_tblNewDb, "m_tblNewDb");
            this.m_tblNewDb.Controls.Add(this.m_lblNewDatabase, 0, 0);
            this.m_tblNewDb.Controls.Add(this.m_textNewDbName, 0, 1);
            this.m_tblNewDb.Name = "m_tblNewDb";
            //
            // m_lblNewDatabase
            //
            resources.ApplyResources(this.m_lblNewDatabase, "m_lblNewDatabase");
            this.m_lblNewDatabase.Name = "m_lblNewDatabase";
            //
            // m_textNewDbName
            //
            resources.ApplyResources(this.m_textNewDbName, "m_textNewDbName");
            this.m_textNewDbName.Name = "m_textNewDbName";
            this.m_textNewDbName.TextChanged += new System.EventHandler(this.DbNameChanged);
            this.m_textNewDbName.Enter += new System.EventHandler(this.m_textNewDbName_Enter);
            //
            // DBNamePage
            //
            this.Name = "DBNamePage";
            this.m_panelContent.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.m_tblSelectDb.ResumeLayout(false);
            this.m_tblSelectDb.PerformLayout();
            this.m_tblNewDb.ResumeLayout(false);
            this.m_tblNewDb.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ToolTip m_DbNameToolTip;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.RadioButton m_rbCreate;
        private System.Windows.Forms.RadioButton m_rbSchema;
        private System.Windows.Forms.TableLayoutPanel m_tblSelectDb;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ListBox m_lbxEmptyDbs;
        private System.Windows.Forms.TableLayoutPanel m_tblNewDb;
        private System.Windows.Forms.Label m_lblNewDatabase;
        private System.Windows.Forms.TextBox m_textNewDbName;
    }
}
