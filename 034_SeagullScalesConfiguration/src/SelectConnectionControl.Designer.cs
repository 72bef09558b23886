namespace Seagull.Scales.Configuration
{
    partial class SelectConnectionControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectConnectionControl));
            this.connectionsGroupBox = new System.Windows.Forms.GroupBox();
            this.mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.hostNameTextBox = new System.Windows.Forms.TextBox();
            this.portNumberLabel = new System.Windows.Forms.Label();
            this.portComboBox = new System.Windows.Forms.ComboBox();
            this.hostNameLabel = new System.Windows.Forms.Label();
            this.connectionLabel = new System.Windows.Forms.Label();
            this.connectionComboBox = new System.Windows.Forms.ComboBox();
            this.portLabel = new System.Windows.Forms.Label();
            this.serialPortControl = new Seagull.Scales.Configuration.SerialPortControl();
            this.addressSampleLabel = new System.Windows.Forms.Label();
            this.portNumberUpDown = new System.Windows.Forms.NumericUpDown();
            this.connectionsGroupBox.SuspendLayout();
            this.mainTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.portNumberUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // connectionsGroupBox
            // 
            resources.ApplyResources(this.connectionsGroupBox, "connectionsGroupBox");
            this.connectionsGroupBox.Controls.Add(this.mainTableLayoutPanel);
            this.connectionsGroupBox.Name = "connectionsGroupBox";
            this.connectionsGroupBox.TabStop = false;
            // 
            // mainTableLayoutPanel
            // 
            resources.ApplyResources(this.mainTableLayoutPanel, "mainTableLayoutPanel");
            this.mainTableLayoutPanel.Controls.Add(this.hostNameTextBox, 1, 2);
            this.mainTableLayoutPanel.Controls.Add(this.portNumberLabel, 0, 4);
            this.mainTableLayoutPanel.Controls.Add(this.portComboBox, 1, 1);
            this.mainTableLayoutPanel.Controls.Add(this.hostNameLabel, 0, 2);
            this.mainTableLayoutPanel.Controls.Add(this.connectionLabel, 0, 0);
            this.mainTableLayoutPanel.Controls.Add(this.connectionComboBox, 1, 0);
            this.mainTableLayoutPanel.Controls.Add(this.portLabel, 0, 1);
            this.mainTableLayoutPanel.Controls.Add(this.serialPortControl, 0, 5);
            this.mainTableLayoutPanel.Controls.Add(this.addressSampleLabel, 1, 3);
            this.mainTableLayoutPanel.Controls.Add(this.portNumberUpDown, 1, 4);
            this.mainTableLayoutPanel.Name = "mainTableLayoutPanel";
            // 
            // hostNameTextBox
            // 
            resources.ApplyResources(this.hostNameTextBox, "hostNameTextBox");
            this.hostNameTextBox.Name = "hostNameTextBox";
            this.hostNameTextBox.TextChanged += new System.EventHandler(this.hostNameTextBox_TextChanged);
            // 
            // portNumberLabel
            // 
            resources.ApplyResources(this.portNumberLabel, "portNumberLabel");
            this.portNumberLabel.Name = "portNumberLabel";
            // 
            // portComboBox
            // 
            this.portComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.portComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.portComboBox, "portComboBox");
            this.portComboBox.Name = "portComboBox";
            this.portComboBox.SelectedIndexChanged += new System.EventHandler(this.portComboBox_SelectedIndexChanged);
            // 
            // hostNameLabel
            // 
            resources.ApplyResources(this.hostNameLabel, "hostNameLabel");
            this.hostNameLabel.Name = "hostNameLabel";
            // 
            // connectionLabel
            // 
            resources.ApplyResources(this.connectionLabel, "connectionLabel");
            this.connectionLabel.Name = "connectionLabel";
            // 
            // connectionComboBox
            // 
            this.connectionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.connectionComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.connectionComboBox, "connectionComboBox");
            this.connectionComboBox.Name = "connectionComboBox";
            this.connectionComboBox.SelectedIndexChanged += new System.EventHandler(this.connectionComboBox_SelectedIndexChanged);
            // 
            // portLabel
            // 
            resources.ApplyResources(this.portLabel, "portLabel");
            this.portLabel.Name = "portLabel";
            // 
            // serialPortControl
            // 
            resources.ApplyResources(this.serialPortControl, "serialPortControl");
            this.mainTableLayoutPanel.SetColumnSpan(this.serialPortControl, 2);
            this.serialPortControl.Name = "serialPortControl";
            this.serialPortControl.PortName = null;
            // 
            // addressSampleLabel
            // 
            resources.ApplyResources(this.addressSampleLabel, "addressSampleLabel");
            this.addressSampleLabel.Name = "addressSampleLabel";
            // 
            // portNumberUpDown
            // 
            resources.ApplyResources(this.portNumberUpDown, "portNumberUpDown");
            this.portNumberUpDown.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.portNumberUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.portNumberUpDown.Name = "portNumberUpDown";
            this.portNumberUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.portNumberUpDown.ValueChanged += new System.EventHandler(this.portNumberUpDown_ValueChanged);
            // 
            // SelectConnectionControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.connectionsGroupBox);
            this.Name = "SelectConnectionControl";
            this.connectionsGroupBox.ResumeLayout(false);
            this.connectionsGroupBox.PerformLayout();
            this.mainTableLayoutPanel.ResumeLayout(false);
            this.mainTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.portNumberUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }


        #endregion

        private System.Windows.Forms.GroupBox connectionsGroupBox;
        private System.Windows.Forms.TableLayoutPanel mainTableLayoutPanel;
        private System.Windows.Forms.ComboBox portComboBox;
        private System.Windows.Forms.Label hostNameLabel;
        private System.Windows.Forms.Label portNumberLabel;
        private System.Windows.Forms.TextBox hostNameTextBox;
        private System.Windows.Forms.Label connectionLabel;
        private System.Windows.Forms.ComboBox connectionComboBox;
        private System.Windows.Forms.Label portLabel;
        private System.Windows.Forms.Label addressSampleLabel;
        private Seagull.Scales.Configuration.SerialPortControl serialPortControl;
        private System.Windows.Forms.NumericUpDown portNumberUpDown;

    }
}
