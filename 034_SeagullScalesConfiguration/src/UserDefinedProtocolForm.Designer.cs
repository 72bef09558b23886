namespace Seagull.Scales.Configuration
{
    partial class UserDefinedProtocolForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserDefinedProtocolForm));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.protocolNameLabel = new System.Windows.Forms.Label();
            this.protocolNameTextBox = new System.Windows.Forms.TextBox();
            this.copyButton = new System.Windows.Forms.Button();
            this.bottomFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.helpButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.commandsGroupBox = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.immediateWeightResponseTextBox = new System.Windows.Forms.TextBox();
            this.commandLabel = new System.Windows.Forms.Label();
            this.stableWeightCommandLabel = new System.Windows.Forms.Label();
            this.responsePatternLabel = new System.Windows.Forms.Label();
            this.immediateWeightCommandLabel = new System.Windows.Forms.Label();
            this.clearTareWeightLabel = new System.Windows.Forms.Label();
            this.clearTareWeightCommandTextBox = new System.Windows.Forms.TextBox();
            this.clearTareWeightResponseTextBox = new System.Windows.Forms.TextBox();
            this.tareLabel = new System.Windows.Forms.Label();
            this.tareCommandTextBox = new System.Windows.Forms.TextBox();
            this.tareResponseTextBox = new System.Windows.Forms.TextBox();
            this.getTareWeightLabel = new System.Windows.Forms.Label();
            this.getTareWeightCommandTextBox = new System.Windows.Forms.TextBox();
            this.getTareWeightResponseTextBox = new System.Windows.Forms.TextBox();
            this.immediateWeightCommandTextBox = new System.Windows.Forms.TextBox();
            this.stableWeightCommandTextBox = new System.Windows.Forms.TextBox();
            this.stableWeightResponseTextBox = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.bottomFlowLayoutPanel.SuspendLayout();
            this.commandsGroupBox.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.protocolNameLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.protocolNameTextBox, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.copyButton, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.bottomFlowLayoutPanel, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.commandsGroupBox, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // protocolNameLabel
            // 
            resources.ApplyResources(this.protocolNameLabel, "protocolNameLabel");
            this.protocolNameLabel.Name = "protocolNameLabel";
            // 
            // protocolNameTextBox
            // 
            resources.ApplyResources(this.protocolNameTextBox, "protocolNameTextBox");
            this.protocolNameTextBox.Name = "protocolNameTextBox";
            // 
            // copyButton
            // 
            resources.ApplyResources(this.copyButton, "copyButton");
            this.copyButton.Name = "copyButton";
            this.copyButton.UseVisualStyleBackColor = true;
            this.copyButton.Click += new System.EventHandler(this.copyButton_Click);
            // 
            // bottomFlowLayoutPanel
            // 
            resources.ApplyResources(this.bottomFlowLayoutPanel, "bottomFlowLayoutPanel");
            this.bottomFlowLayoutPanel.Controls.Add(this.helpButton);
            this.bottomFlowLayoutPanel.Controls.Add(this.cancelButton);
            this.bottomFlowLayoutPanel.Controls.Add(this.okButton);
            this.bottomFlowLayoutPanel.Name = "bottomFlowLayoutPanel";
            // 
            // helpButton
            // 
            resources.ApplyResources(this.helpButton, "helpButton");
            this.helpButton.Name = "helpButton";
            this.helpButton.UseVisualStyleBackColor = true;
            this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // commandsGroupBox
            // 
            resources.ApplyResources(this.commandsGroupBox, "commandsGroupBox");
            this.tableLayoutPanel1.SetColumnSpan(this.commandsGroupBox, 2);
            this.commandsGroupBox.Controls.Add(this.tableLayoutPanel3);
            this.commandsGroupBox.Name = "commandsGroupBox";
            this.commandsGroupBox.TabStop = false;
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.immediateWeightResponseTextBox, 2, 1);
            this.tableLayoutPanel3.Controls.Add(this.commandLabel, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.stableWeightCommandLabel, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.responsePatternLabel, 2, 0);
            this.tableLayoutPanel3.Controls.Add(this.immediateWeightCommandLabel, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.clearTareWeightLabel, 0, 5);
            this.tableLayoutPanel3.Controls.Add(this.clearTareWeightCommandTextBox, 1, 5);
            this.tableLayoutPanel3.Controls.Add(this.clearTareWeightResponseTextBox, 2, 5);
            this.tableLayoutPanel3.Controls.Add(this.tareLabel, 0, 4);
            this.tableLayoutPanel3.Controls.Add(this.tareCommandTextBox, 1, 4);
            this.tableLayoutPanel3.Controls.Add(this.tareResponseTextBox, 2, 4);
            this.tableLayoutPanel3.Controls.Add(this.getTareWeightLabel, 0, 3);
            this.tableLayoutPanel3.Controls.Add(this.getTareWeightCommandTextBox, 1, 3);
            this.tableLayoutPanel3.Controls.Add(this.getTareWeightResponseTextBox, 2, 3);
            this.tableLayoutPanel3.Controls.Add(this.immediateWeightCommandTextBox, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this.stableWeightCommandTextBox, 1, 2);
            this.tableLayoutPanel3.Controls.Add(this.stableWeightResponseTextBox, 2, 2);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // immediateWeightResponseTextBox
            // 
            resources.ApplyResources(this.immediateWeightResponseTextBox, "immediateWeightResponseTextBox");
            this.immediateWeightResponseTextBox.Name = "immediateWeightResponseTextBox";
            // 
            // commandLabel
            // 
            resources.ApplyResources(this.commandLabel, "commandLabel");
            this.commandLabel.Name = "commandLabel";
            // 
            // stableWeightCommandLabel
            // 
            resources.ApplyResources(this.stableWeightCommandLabel, "stableWeightCommandLabel");
            this.stableWeightCommandLabel.Name = "stableWeightCommandLabel";
            // 
            // responsePatternLabel
            // 
            resources.ApplyResources(this.responsePatternLabel, "responsePatternLabel");
            this.responsePatternLabel.Name = "responsePatternLabel";
            // 
            // immediateWeightCommandLabel
            // 
            resources.ApplyResources(this.immediateWeightCommandLabel, "immediateWeightCommandLabel");
            this.immediateWeightCommandLabel.Name = "immediateWeightCommandLabel";
            // 
            // clearTareWeightLabel
            // 
            resources.ApplyResources(this.clearTareWeightLabel, "clearTareWeightLabel");
            this.clearTareWeightLabel.Name = "clearTareWeightLabel";
            // 
            // clearTareWeightCommandTextBox
            // 
            resources.ApplyResources(this.clearTareWeightCommandTextBox, "clearTareWeightCommandTextBox");
            this.clearTareWeightCommandTextBox.Name = "clearTareWeightCommandTextBox";
            // 
            // clearTareWeightResponseTextBox
            // 
            resources.ApplyResources(this.clearTareWeightResponseTextBox, "clearTareWeightResponseTextBox");
            this.clearTareWeightResponseTextBox.Name = "clearTareWeightResponseTextBox";
            // 
            // tareLabel
            // 
            resources.ApplyResources(this.tareLabel, "tareLabel");
            this.tareLabel.Name = "tareLabel";
            // 
            // tareCommandTextBox
            // 
            resources.ApplyResources(this.tareCommandTextBox, "tareCommandTextBox");
            this.tareCommandTextBox.Name = "tareCommandTextBox";
            // 
            // tareResponseTextBox
            // 
            resources.ApplyResources(this.tareResponseTextBox, "tareResponseTextBox");
            this.tareResponseTextBox.Name = "tareResponseTextBox";
            // 
            // getTareWeightLabel
            // 
            resources.ApplyResources(this.getTareWeightLabel, "getTareWeightLabel");
            this.getTareWeightLabel.Name = "getTareWeightLabel";
            // 
            // getTareWeightCommandTextBox
            // 
            resources.ApplyResources(this.getTareWeightCommandTextBox, "getTareWeightCommandTextBox");
            this.getTareWeightCommandTextBox.Name = "getTareWeightCommandTextBox";
            // 
            // getTareWeightResponseTextBox
            // 
            resources.ApplyResources(this.getTareWeightResponseTextBox, "getTareWeightResponseTextBox");
            this.getTareWeightResponseTextBox.Name = "getTareWeightResponseTextBox";
            // 
            // immediateWeightCommandTextBox
            // 
            resources.ApplyResources(this.immediateWeightCommandTextBox, "immediateWeightCommandTextBox");
            this.immediateWeightCommandTextBox.Name = "immediateWeightCommandTextBox";
            // 
            // stableWeightCommandTextBox
            // 
            resources.ApplyResources(this.stableWeightCommandTextBox, "stableWeightCommandTextBox");
            this.stableWeightCommandTextBox.Name = "stableWeightCommandTextBox";
            // 
            // stableWeightResponseTextBox
            // 
            resources.ApplyResources(this.stableWeightResponseTextBox, "stableWeightResponseTextBox");
            this.stableWeightResponseTextBox.Name = "stableWeightResponseTextBox";
            // 
            // UserDefinedProtocolForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.tableLayoutPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserDefinedProtocolForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.UserDefinedProtocolForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.UserDefinedProtocolForm_HelpRequested);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.bottomFlowLayoutPanel.ResumeLayout(false);
            this.commandsGroupBox.ResumeLayout(false);
            this.commandsGroupBox.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TextBox immediateWeightResponseTextBox;
        private System.Windows.Forms.Button helpButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Label protocolNameLabel;
        private System.Windows.Forms.TextBox protocolNameTextBox;
        private System.Windows.Forms.GroupBox commandsGroupBox;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.TextBox clearTareWeightCommandTextBox;
        private System.Windows.Forms.TextBox tareCommandTextBox;
        private System.Windows.Forms.TextBox stableWeightCommandTextBox;
        private System.Windows.Forms.TextBox getTareWeightCommandTextBox;
        private System.Windows.Forms.Label commandLabel;
        private System.Windows.Forms.Label responsePatternLabel;
        private System.Windows.Forms.TextBox getTareWeightResponseTextBox;
        private System.Windows.Forms.TextBox tareResponseTextBox;
        private System.Windows.Forms.TextBox clearTareWeightResponseTextBox;
        private System.Windows.Forms.Label stableWeightCommandLabel;
        private System.Windows.Forms.Label immediateWeightCommandLabel;
        private System.Windows.Forms.TextBox immediateWeightCommandTextBox;
        private System.Windows.Forms.Label tareLabel;
        private System.Windows.Forms.Label getTareWeightLabel;
        private System.Windows.Forms.Label clearTareWeightLabel;
        private System.Windows.Forms.Button copyButton;
        private System.Windows.Forms.FlowLayoutPanel bottomFlowLayoutPanel;
        private System.Windows.Forms.TextBox stableWeightResponseTextBox;
    }
}
