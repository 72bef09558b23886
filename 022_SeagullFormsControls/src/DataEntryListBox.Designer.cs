namespace Seagull.Forms.Controls
{
	using System;
	using System.Windows.Forms;

	public partial class DataEntryListBox : UserControl
	{
		#region Local Fields
		/// <summary>Required designer variable.</summary>
		private System.ComponentModel.IContainer components;

		private TableLayoutPanel tableLayoutPanel1;
		private DataEntryTextBox dataEntryTextBox;
		private System.Windows.Forms.ListBox listBox;
		#endregion

		#region Local Methods
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.dataEntryTextBox = new Seagull.Forms.Controls.DataEntryTextBox();
			this.listBox = new System.Windows.Forms.ListBox();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.AutoSize = true;
			this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tableLayoutPanel1.Controls.Add(this.dataEntryTextBox, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.listBox, 0, 1);
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 2;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.Size = new System.Drawing.Size(108, 115);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// dataEntryTextBox
			// 
			this.dataEntryTextBox.Alignment = Seagull.Forms.Controls.DataEntryControlAlignment.Auto;
			this.dataEntryTextBox.BoundValue = "";
			this.dataEntryTextBox.ChangeFocusAfterScan = false;
			this.dataEntryTextBox.ChangeFocusAtMaxLength = false;
			this.dataEntryTextBox.ChangeFocusByArrowKeys = false;
			this.dataEntryTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataEntryTextBox.EnterMoveNextControl = false;
			this.dataEntryTextBox.FocusController = null;
			this.dataEntryTextBox.Location = new System.Drawing.Point(0, 0);
			this.dataEntryTextBox.Margin = new System.Windows.Forms.Padding(0, 0, 0, 2);
			this.dataEntryTextBox.Multiline = false;
			this.dataEntryTextBox.Name = "dataEntryTextBox";
			this.dataEntryTextBox.NumberOfLines = 0;
			this.dataEntryTextBox.PasswordCharacter = '\0';
			this.dataEntryTextBox.ReadOnly = false;
			this.dataEntryTextBox.ScrollBars = System.Windows.Forms.ScrollBars.None;
			this.dataEntryTextBox.Size = new System.Drawing.Size(108, 18);
			this.dataEntryTextBox.TabIndex = 0;
			this.dataEntryTextBox.ToolTip = "";
			this.dataEntryTextBox.UseSystemPasswordChar = false;
			this.dataEntryTextBox.Visible = false;
			this.dataEntryTextBox.WordWrap = true;
			// 
			// listBox
			// 
			this.listBox.FormattingEnabled = true;
			this.listBox.Location = new System.Drawing.Point(0, 20);
			this.listBox.Margin = new System.Windows.Forms.Padding(0);
			this.listBox.Name = "listBox";
			this.listBox.Size = new System.Drawing.Size(108, 95);
			this.listBox.TabIndex = 1;
			this.listBox.SelectedIndexChanged += new System.EventHandler(this.listBox_SelectedIndexChanged);
			// 
			// DataEntryListBox
			// 
			this.Controls.Add(this.tableLayoutPanel1);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "DataEntryListBox";
			this.Size = new System.Drawing.Size(108, 117);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
