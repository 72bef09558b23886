namespace SupportCollector
{
	partial class HyperLinkTextControl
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

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HyperLinkTextControl));
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.footerTextLabel = new System.Windows.Forms.Label();
			this.hyperLinkLabel = new System.Windows.Forms.LinkLabel();
			this.customTextLabel = new System.Windows.Forms.Label();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.footerTextLabel, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.hyperLinkLabel, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.customTextLabel, 0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// footerTextLabel
			// 
			resources.ApplyResources(this.footerTextLabel, "footerTextLabel");
			this.footerTextLabel.Name = "footerTextLabel";
			// 
			// hyperLinkLabel
			// 
			resources.ApplyResources(this.hyperLinkLabel, "hyperLinkLabel");
			this.hyperLinkLabel.Name = "hyperLinkLabel";
			this.hyperLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.hyperLinkLabel_LinkClicked);
			// 
			// customTextLabel
			// 
			resources.ApplyResources(this.customTextLabel, "customTextLabel");
			this.customTextLabel.Name = "customTextLabel";
			// 
			// HyperLinkTextControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "HyperLinkTextControl";
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Label footerTextLabel;
		private System.Windows.Forms.LinkLabel hyperLinkLabel;
		private System.Windows.Forms.Label customTextLabel;
	}
}
