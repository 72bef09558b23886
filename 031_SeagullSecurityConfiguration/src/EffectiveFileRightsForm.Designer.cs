using System;
using System.Windows.Forms;

using Seagull.Security.Configuration.Properties;

namespace Seagull.Security.Configuration
{
    partial class EffectiveFileRightsForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EffectiveFileRightsForm));
            this.effectiveRightsReportControl = new PermissionReportControl();
            this.closeButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // effectiveRightsReportControl
            // 
            resources.ApplyResources(this.effectiveRightsReportControl, "effectiveRightsReportControl");
            this.effectiveRightsReportControl.Name = "effectiveRightsReportControl";
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.Name = "closeButton";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // EffectiveFileRightsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.effectiveRightsReportControl);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EffectiveFileRightsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

        }

        #endregion
        private PermissionReportControl effectiveRightsReportControl;
        private System.Windows.Forms.Button closeButton;
    }
}
