namespace Seagull.BtSystem.Wizard.LogDb
{
	partial class MessagePage
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TableLayoutPanel _tlpMain;
		private System.Windows.Forms.Label _lblMessage;
		private System.Windows.Forms.Label _lblTitle;
		private System.Windows.Forms.PictureBox _picBoxTitle;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this._tlpMain = new System.Windows.Forms.TableLayoutPanel();
			this._picBoxTitle = new System.Windows.Forms.PictureBox();
			this._lblTitle = new System.Windows.Forms.Label();
			this._lblMessage = new System.Windows.Forms.Label();
			this._tlpMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._picBoxTitle)).BeginInit();
			this.SuspendLayout();
			// 
			// _tlpMain
			// 
			this._tlpMain.ColumnCount = 4;
			this._tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._tlpMain.Controls.Add(this._picBoxTitle, 1, 1);
			this._tlpMain.Controls.Add(this._lblTitle, 2, 1);
			this._tlpMain.Controls.Add(this._lblMessage, 2, 2);
			this._tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tlpMain.Location = new System.Drawing.Point(0, 0);
			this._tlpMain.Name = "_tlpMain";
			this._tlpMain.RowCount = 4;
			this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._tlpMain.Size = new System.Drawing.Size(500, 320);
			this._tlpMain.TabIndex = 0;
			// 
			// _picBoxTitle
			// 
			this._picBoxTitle.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._picBoxTitle.Image = Resources.Warning;
			this._picBoxTitle.Location = new System.Drawing.Point(23, 65);
			this._picBoxTitle.Name = "_picBoxTitle";
			this._picBoxTitle.Size = new System.Drawing.Size(32, 32);
			this._picBoxTitle.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this._picBoxTitle.TabIndex = 0;
			this._picBoxTitle.TabStop = false;
			// 
			// _lblTitle
			// 
			this._lblTitle.Dock = System.Windows.Forms.DockStyle.Fill;
			this._lblTitle.Font = new System.Drawing.Font("Segoe UI Semibold", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lblTitle.Location = new System.Drawing.Point(58, 51);
			this._lblTitle.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this._lblTitle.Name = "_lblTitle";
			this._lblTitle.Size = new System.Drawing.Size(419, 60);
			this._lblTitle.TabIndex = 2;
			this._lblTitle.Text = "Title";
			this._lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _lblMessage
			// 
			this._lblMessage.Dock = System.Windows.Forms.DockStyle.Fill;
			this._lblMessage.Location = new System.Drawing.Point(61, 114);
			this._lblMessage.Margin = new System.Windows.Forms.Padding(3);
			this._lblMessage.Name = "_lblMessage";
			this._lblMessage.Size = new System.Drawing.Size(416, 100);
			this._lblMessage.TabIndex = 1;
			this._lblMessage.Text = "Your Message Here";
			// 
			// MessagePage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._tlpMain);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.Name = "MessagePage";
			this.Size = new System.Drawing.Size(500, 320);
			this._tlpMain.ResumeLayout(false);
			this._tlpMain.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._picBoxTitle)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
