/*
 * Shows help text in a fixed, read-only dialog whose single button closes it from either Enter or
 * Escape.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace Seagull.Forms
{
	public class HelpForm : Form
	{
		private System.ComponentModel.IContainer components;
		private TextBox textBoxHelp;
		private Button buttonClose;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HelpForm));
			textBoxHelp = new TextBox();
			buttonClose = new Button();
			SuspendLayout();
			resources.ApplyResources(textBoxHelp, "textBoxHelp");
			textBoxHelp.Name = "textBoxHelp";
			textBoxHelp.ReadOnly = true;
			textBoxHelp.TabStop = false;
			resources.ApplyResources(buttonClose, "buttonClose");
			buttonClose.DialogResult = DialogResult.Cancel;
			buttonClose.Name = "buttonClose";
			buttonClose.UseVisualStyleBackColor = true;
			AcceptButton = buttonClose;
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = buttonClose;
			Controls.Add(buttonClose);
			Controls.Add(textBoxHelp);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "HelpForm";
			ShowIcon = false;
			ShowInTaskbar = false;
			ResumeLayout(false);
			PerformLayout();
		}

		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		public HelpForm() { InitializeComponent(); }
		/// <summary>
		/// Null or empty values keep the previous text; bare "\n" becomes "\r\n" so lines break in
		/// the Windows text box.
		/// </summary>
		public string HelpText { set { if (!string.IsNullOrEmpty(value)) { textBoxHelp.Text = value.Replace("\n", "\r\n"); } } }
	}
}
