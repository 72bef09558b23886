namespace Seagull.Security.Encryptor
{
	partial class EncryptionForm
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EncryptionForm));
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonRemove = new System.Windows.Forms.Button();
			this.buttonSelectAll = new System.Windows.Forms.Button();
			this.listViewFormats = new System.Windows.Forms.ListView();
			this.columnFormat = new System.Windows.Forms.ColumnHeader();
			this.columnKey = new System.Windows.Forms.ColumnHeader();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.modifyLabelTableLayout = new System.Windows.Forms.TableLayoutPanel();
			this.comboNewKey = new System.Windows.Forms.ComboBox();
			this.labelNewKey = new System.Windows.Forms.Label();
			this.buttonEncrypt = new System.Windows.Forms.Button();
			this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.tableLayoutPanel1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.modifyLabelTableLayout.SuspendLayout();
			this.flowLayoutPanel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.groupBox1, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.groupBox2, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel2, 0, 2);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.tableLayoutPanel2);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel1, 0, 1);
			this.tableLayoutPanel2.Controls.Add(this.listViewFormats, 0, 0);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.Controls.Add(this.buttonAdd);
			this.flowLayoutPanel1.Controls.Add(this.buttonRemove);
			this.flowLayoutPanel1.Controls.Add(this.buttonSelectAll);
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// buttonAdd
			// 
			resources.ApplyResources(this.buttonAdd, "buttonAdd");
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.UseVisualStyleBackColor = true;
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// buttonRemove
			// 
			resources.ApplyResources(this.buttonRemove, "buttonRemove");
			this.buttonRemove.Name = "buttonRemove";
			this.buttonRemove.UseVisualStyleBackColor = true;
			this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			// 
			// buttonSelectAll
			// 
			resources.ApplyResources(this.buttonSelectAll, "buttonSelectAll");
			this.buttonSelectAll.Name = "buttonSelectAll";
			this.buttonSelectAll.UseVisualStyleBackColor = true;
			this.buttonSelectAll.Click += new System.EventHandler(this.buttonSelectAll_Click);
			// 
			// listViewFormats
			// 
			this.listViewFormats.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnFormat,
			this.columnKey});
			resources.ApplyResources(this.listViewFormats, "listViewFormats");
			this.listViewFormats.FullRowSelect = true;
			this.listViewFormats.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listViewFormats.HideSelection = false;
			this.listViewFormats.Name = "listViewFormats";
			this.listViewFormats.UseCompatibleStateImageBehavior = false;
			this.listViewFormats.View = System.Windows.Forms.View.Details;
			this.listViewFormats.SelectedIndexChanged += new System.EventHandler(this.listViewFormats_SelectedIndexChanged);
			// 
			// columnFormat
			// 
			resources.ApplyResources(this.columnFormat, "columnFormat");
			// 
			// columnKey
			// 
			resources.ApplyResources(this.columnKey, "columnKey");
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.modifyLabelTableLayout);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// modifyLabelTableLayout
			// 
			this.modifyLabelTableLayout.Controls.Add(this.comboNewKey, 1, 0);
			this.modifyLabelTableLayout.Controls.Add(this.labelNewKey, 0, 0);
			this.modifyLabelTableLayout.Controls.Add(this.buttonEncrypt, 0, 1);
			resources.ApplyResources(this.modifyLabelTableLayout, "modifyLabelTableLayout");
			this.modifyLabelTableLayout.Name = "modifyLabelTableLayout";
			// 
			// comboNewKey
			// 
			resources.ApplyResources(this.comboNewKey, "comboNewKey");
			this.comboNewKey.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboNewKey.FormattingEnabled = true;
			this.comboNewKey.Name = "comboNewKey";
			// 
			// labelNewKey
			// 
			resources.ApplyResources(this.labelNewKey, "labelNewKey");
			this.labelNewKey.Name = "labelNewKey";
			// 
			// buttonEncrypt
			// 
			resources.ApplyResources(this.buttonEncrypt, "buttonEncrypt");
			this.modifyLabelTableLayout.SetColumnSpan(this.buttonEncrypt, 2);
			this.buttonEncrypt.Name = "buttonEncrypt";
			this.buttonEncrypt.UseVisualStyleBackColor = true;
			this.buttonEncrypt.Click += new System.EventHandler(this.buttonEncrypt_Click);
			// 
			// flowLayoutPanel2
			// 
			this.flowLayoutPanel2.Controls.Add(this.buttonHelp);
			this.flowLayoutPanel2.Controls.Add(this.buttonClose);
			resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
			this.flowLayoutPanel2.Name = "flowLayoutPanel2";
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.UseVisualStyleBackColor = true;
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// buttonClose
			// 
			resources.ApplyResources(this.buttonClose, "buttonClose");
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// EncryptionForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "EncryptionForm";
			this.ShowIcon = false;
			this.tableLayoutPanel1.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.tableLayoutPanel2.ResumeLayout(false);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.modifyLabelTableLayout.ResumeLayout(false);
			this.modifyLabelTableLayout.PerformLayout();
			this.flowLayoutPanel2.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private System.Windows.Forms.ListView listViewFormats;
		private System.Windows.Forms.ColumnHeader columnFormat;
		private System.Windows.Forms.ColumnHeader columnKey;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.Button buttonSelectAll;
		private System.Windows.Forms.Button buttonRemove;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Button buttonEncrypt;
		private System.Windows.Forms.Label labelNewKey;
		private System.Windows.Forms.ComboBox comboNewKey;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.TableLayoutPanel modifyLabelTableLayout;
	}
}
