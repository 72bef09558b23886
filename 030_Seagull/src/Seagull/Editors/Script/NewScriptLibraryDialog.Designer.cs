namespace Seagull.Editors.Script
{
    partial class NewScriptLibraryDialog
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this._scriptLibraryNamelabel = new System.Windows.Forms.Label();
            this._scriptLibraryName = new System.Windows.Forms.TextBox();
            this._ok = new System.Windows.Forms.Button();
            this._cancel = new System.Windows.Forms.Button();
            this._scriptLibraryInformationlabel = new System.Windows.Forms.Label();
            this._help = new System.Windows.Forms.Button();
            this._errorMessagelabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _scriptLibraryNamelabel
            // 
            this._scriptLibraryNamelabel.AutoSize = true;
            this._scriptLibraryNamelabel.Location = new System.Drawing.Point(8, 83);
            this._scriptLibraryNamelabel.Name = "_scriptLibraryNamelabel";
            this._scriptLibraryNamelabel.Size = new System.Drawing.Size(38, 13);
            this._scriptLibraryNamelabel.TabIndex = 1;
            this._scriptLibraryNamelabel.Text = Properties.Resources.Name;
            // 
            // _scriptLibraryName
            // 
            this._scriptLibraryName.Location = new System.Drawing.Point(52, 79);
            this._scriptLibraryName.Name = "_scriptLibraryName";
            this._scriptLibraryName.Size = new System.Drawing.Size(400, 20);
            this._scriptLibraryName.TabIndex = 2;
            this._scriptLibraryName.TextChanged += new System.EventHandler(this.ScriptLibraryName_TextChanged);
            // 
            // _ok
            // 
            this._ok.Location = new System.Drawing.Point(210, 148);
            this._ok.Name = "_ok";
            this._ok.Size = new System.Drawing.Size(75, 23);
            this._ok.TabIndex = 3;
            this._ok.Text = Properties.Resources.OK;
            this._ok.UseVisualStyleBackColor = true;
            this._ok.Click += new System.EventHandler(this.OK_Clicked);
            // 
            // _cancel
            // 
            this._cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancel.Location = new System.Drawing.Point(294, 148);
            this._cancel.Name = "_cancel";
            this._cancel.Size = new System.Drawing.Size(75, 23);
            this._cancel.TabIndex = 4;
            this._cancel.Text = Properties.Resources.Cancel;
            this._cancel.UseVisualStyleBackColor = true;
            this._cancel.Click += new System.EventHandler(this.Cancel_Clicked);
            // 
            // _scriptLibraryInformationlabel
            // 
            this._scriptLibraryInformationlabel.Location = new System.Drawing.Point(8, 13);
            this._scriptLibraryInformationlabel.Name = "_scriptLibraryInformationlabel";
            this._scriptLibraryInformationlabel.Size = new System.Drawing.Size(445, 61);
            this._scriptLibraryInformationlabel.TabIndex = 0;
            this._scriptLibraryInformationlabel.Text = Properties.Resources.NewScriptLibraryDialog_Label;
            // 
            // _help
            // 
            this._help.Location = new System.Drawing.Point(378, 148);
            this._help.Name = "_help";
            this._help.Size = new System.Drawing.Size(75, 23);
            this._help.TabIndex = 4;
            this._help.Text = Properties.Resources.Help;
            this._help.UseVisualStyleBackColor = true;
            this._help.Click += new System.EventHandler(this.Help_Clicked);
            // 
            // _errorMessagelabel
            // 
            this._errorMessagelabel.Location = new System.Drawing.Point(53, 102);
            this._errorMessagelabel.Name = "_errorMessagelabel";
            this._errorMessagelabel.Size = new System.Drawing.Size(400, 43);
            this._errorMessagelabel.TabIndex = 5;
            this._errorMessagelabel.Text = "Error Message";
            // 
            // NewScriptLibraryDialog
            // 
            this.AcceptButton = this._ok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._cancel;
            this.ClientSize = new System.Drawing.Size(467, 179);
            this.Controls.Add(this._errorMessagelabel);
            this.Controls.Add(this._help);
            this.Controls.Add(this._cancel);
            this.Controls.Add(this._ok);
            this.Controls.Add(this._scriptLibraryName);
            this.Controls.Add(this._scriptLibraryNamelabel);
            this.Controls.Add(this._scriptLibraryInformationlabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewScriptLibraryDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = Properties.Resources.NewScriptLibraryDialog_Title;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NewScriptLibraryDialog_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label _scriptLibraryNamelabel;
        private System.Windows.Forms.TextBox _scriptLibraryName;
        private System.Windows.Forms.Button _ok;
        private System.Windows.Forms.Button _cancel;
        private System.Windows.Forms.Label _scriptLibraryInformationlabel;
        private System.Windows.Forms.Button _help;
        private System.Windows.Forms.Label _errorMessagelabel;
    }
}
