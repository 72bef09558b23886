namespace Seagull.BtSystem.Wizard.LogDb
{
    partial class SQLConnectOrInstallPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SQLConnectOrInstallPage));
            this.m_lblDistribution = new System.Windows.Forms.Label();
            this.m_rbNewInstance = new System.Windows.Forms.RadioButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_rbExistingInstance = new System.Windows.Forms.RadioButton();
            this.m_lblInstallHint = new System.Windows.Forms.Label();
            this.m_panelContent.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            //
            // m_panelContent
            //
            this.m_panelContent.Controls.Add(this.tableLayoutPanel1);
            //
            // m_lblDistribution
            //
            resources.ApplyResources(this.m_lblDistribution, "m_lblDistribution");
            this.tableLayoutPanel1.SetColumnSpan(this.m_lblDistribution, 2);
            this.m_lblDistribution.Name = "m_lblDistribution";
            //
            // m_rbNewInstance
            //
            resources.ApplyResources(this.m_rbNewInstance, "m_rbNewInstance");
            this.tableLayoutPanel1.SetColumnSpan(this.m_rbNewInstance, 2);
            this.m_rbNewInstance.Name = "m_rbNewInstance";
            this.m_rbNewInstance.TabStop = true;
            this.m_rbNewInstance.UseVisualStyleBackColor = true;
            //
            // tableLayoutPanel1
            //
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.m_lblDistribution, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_rbNewInstance, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.m_rbExistingInstance, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.m_lblInstallHint, 2, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            //
            // m_rbExistingInstance
            //
            resources.ApplyResources(this.m_rbExistingInstance, "m_rbExistingInstance");
            this.m_rbExistingInstance.Checked = true;
            this.tableLayoutPanel1.SetColumnSpan(this.m_rbExistingInstance, 2);
            this.m_rbExistingInstance.Name = "m_rbExistingInstance";
            this.m_rbExistingInstance.TabStop = true;
            this.m_rbExistingInstance.UseVisualStyleBackColor = true;
            //
            // m_lblInstallHint
            //
            resources.ApplyResources(this.m_lblInstallHint, "m_lblInstallHint");
            this.m_lblInstallHint.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.m_lblInstallHint.Name = "m_lblInstallHint";
            //
            // SQLConnectOrInstallPage
            //
            this.Name = "SQLConnectOrInstallPage";
            this.m_panelContent.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label m_lblDistribution;
        private System.Windows.Forms.RadioButton m_rbNewInstance;
        private System.Windows.Forms.RadioButton m_rbExistingInstance;
        private System.Windows.Forms.Label m_lblInstallHint;
    }
}
