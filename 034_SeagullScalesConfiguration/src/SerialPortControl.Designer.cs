namespace Seagull.Scales.Configuration
{
    using System.ComponentModel;
    using System.Windows.Forms;

    partial class SerialPortControl
    {
        /// <summary>Required designer variable.</summary>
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

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SerialPortControl));
            tableLayoutPanel1 = new TableLayoutPanel();
            baudComboBox = new ComboBox();
            flowControlLabel = new Label();
            stopBitsLabel = new Label();
            baudLabel = new Label();
            flowControlComboBox = new ComboBox();
            dataBitsLabel = new Label();
            dataBitsComboBox = new ComboBox();
            parityComboBox = new ComboBox();
            parityLabel = new Label();
            stopBitsComboBox = new ComboBox();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(baudComboBox, 1, 0);
            tableLayoutPanel1.Controls.Add(flowControlLabel, 0, 4);
            tableLayoutPanel1.Controls.Add(stopBitsLabel, 0, 3);
            tableLayoutPanel1.Controls.Add(baudLabel, 0, 0);
            tableLayoutPanel1.Controls.Add(flowControlComboBox, 1, 4);
            tableLayoutPanel1.Controls.Add(dataBitsLabel, 0, 1);
            tableLayoutPanel1.Controls.Add(dataBitsComboBox, 1, 1);
            tableLayoutPanel1.Controls.Add(parityComboBox, 1, 2);
            tableLayoutPanel1.Controls.Add(parityLabel, 0, 2);
            tableLayoutPanel1.Controls.Add(stopBitsComboBox, 1, 3);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // baudComboBox
            // 
            resources.ApplyResources(baudComboBox, "baudComboBox");
            baudComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            baudComboBox.FormattingEnabled = true;
            baudComboBox.Name = "baudComboBox";
            baudComboBox.SelectedIndexChanged += new System.EventHandler(baudComboBox_SelectedIndexChanged);
            // 
            // flowControlLabel
            // 
            resources.ApplyResources(flowControlLabel, "flowControlLabel");
            flowControlLabel.Name = "flowControlLabel";
            // 
            // stopBitsLabel
            // 
            resources.ApplyResources(stopBitsLabel, "stopBitsLabel");
            stopBitsLabel.Name = "stopBitsLabel";
            // 
            // baudLabel
            // 
            resources.ApplyResources(baudLabel, "baudLabel");
            baudLabel.Name = "baudLabel";
            // 
            // flowControlComboBox
            // 
            resources.ApplyResources(flowControlComboBox, "flowControlComboBox");
            flowControlComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            flowControlComboBox.FormattingEnabled = true;
            flowControlComboBox.Name = "flowControlComboBox";
            flowControlComboBox.SelectedIndexChanged += new System.EventHandler(flowControlComboBox_SelectedIndexChanged);
            // 
            // dataBitsLabel
            // 
            resources.ApplyResources(dataBitsLabel, "dataBitsLabel");
            dataBitsLabel.Name = "dataBitsLabel";
            // 
            // dataBitsComboBox
            // 
            resources.ApplyResources(dataBitsComboBox, "dataBitsComboBox");
            dataBitsComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            dataBitsComboBox.FormattingEnabled = true;
            dataBitsComboBox.Name = "dataBitsComboBox";
            dataBitsComboBox.SelectedIndexChanged += new System.EventHandler(dataBitsComboBox_SelectedIndexChanged);
            // 
            // parityComboBox
            // 
            resources.ApplyResources(parityComboBox, "parityComboBox");
            parityComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            parityComboBox.FormattingEnabled = true;
            parityComboBox.Name = "parityComboBox";
            parityComboBox.SelectedIndexChanged += new System.EventHandler(parityComboBox_SelectedIndexChanged);
            // 
            // parityLabel
            // 
            resources.ApplyResources(parityLabel, "parityLabel");
            parityLabel.Name = "parityLabel";
            // 
            // stopBitsComboBox
            // 
            resources.ApplyResources(stopBitsComboBox, "stopBitsComboBox");
            stopBitsComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            stopBitsComboBox.FormattingEnabled = true;
            stopBitsComboBox.Name = "stopBitsComboBox";
            stopBitsComboBox.SelectedIndexChanged += new System.EventHandler(stopBitsComboBox_SelectedIndexChanged);
            // 
            // SerialPortControl
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            Controls.Add(tableLayoutPanel1);
            Name = "SerialPortControl";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox flowControlComboBox;
        private System.Windows.Forms.ComboBox dataBitsComboBox;
        private System.Windows.Forms.ComboBox baudComboBox;
        private System.Windows.Forms.Label stopBitsLabel;
        private System.Windows.Forms.Label dataBitsLabel;
        private System.Windows.Forms.Label baudLabel;
        private System.Windows.Forms.Label flowControlLabel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ComboBox parityComboBox;
        private System.Windows.Forms.Label parityLabel;
        private System.Windows.Forms.ComboBox stopBitsComboBox;
    }
}
