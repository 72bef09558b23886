namespace Seagull.Editors.Script
{
    partial class ScriptLibrariesFolderOptionsUserControl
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
            this._scriptLibrariesInfoLabel = new System.Windows.Forms.Label();
            this._addNewScriptLibraryLinkLabel = new System.Windows.Forms.LinkLabel();
            this._addExistingScriptLibraryLinkLabel = new System.Windows.Forms.LinkLabel();
            this.scriptLibraryOptionsGroupBox = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.scriptLibraryOptionsGroupBox.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _scriptLibrariesInfoLabel
            // 
            this._scriptLibrariesInfoLabel.AutoSize = true;
            this._scriptLibrariesInfoLabel.Location = new System.Drawing.Point(3, 0);
            this._scriptLibrariesInfoLabel.Name = "_scriptLibrariesInfoLabel";
            this._scriptLibrariesInfoLabel.Size = new System.Drawing.Size(355, 26);
            this._scriptLibrariesInfoLabel.TabIndex = 0;
            this._addNewScriptLibraryLinkLabel.TabStop = false;
            this._scriptLibrariesInfoLabel.Text = global::Seagull.Editors.Script.Properties.Resources.ScriptLibraryDescription;
            // 
            // _addNewScriptLibraryLinkLabel
            // 
            this._addNewScriptLibraryLinkLabel.AutoSize = true;
            this._addNewScriptLibraryLinkLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this._addNewScriptLibraryLinkLabel.Location = new System.Drawing.Point(3, 26);
            this._addNewScriptLibraryLinkLabel.Name = "_addNewScriptLibraryLinkLabel";
            this._addNewScriptLibraryLinkLabel.Size = new System.Drawing.Size(366, 13);
            this._addNewScriptLibraryLinkLabel.TabIndex = 1;
            this._addNewScriptLibraryLinkLabel.TabStop = true;
            this._addNewScriptLibraryLinkLabel.Text = global::Seagull.Editors.Script.Properties.Resources.AddNewScriptLibrary;
            this._addNewScriptLibraryLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.AddNewScriptLibrary_LinkClicked);
            // 
            // _addExistingScriptLibraryLinkLabel
            // 
            this._addExistingScriptLibraryLinkLabel.AutoSize = true;
            this._addExistingScriptLibraryLinkLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this._addExistingScriptLibraryLinkLabel.Location = new System.Drawing.Point(3, 39);
            this._addExistingScriptLibraryLinkLabel.Name = "_addExistingScriptLibraryLinkLabel";
            this._addExistingScriptLibraryLinkLabel.Size = new System.Drawing.Size(366, 13);
            this._addExistingScriptLibraryLinkLabel.TabIndex = 2;
            this._addExistingScriptLibraryLinkLabel.TabStop = true;
            this._addExistingScriptLibraryLinkLabel.Text = global::Seagull.Editors.Script.Properties.Resources.AddExistingScriptLibrary;
            this._addExistingScriptLibraryLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.AddExistingScriptLibrary_LinkClicked);
            // 
            // scriptLibraryOptionsGroupBox
            // 
            this.scriptLibraryOptionsGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.scriptLibraryOptionsGroupBox.Controls.Add(this.tableLayoutPanel);
            this.scriptLibraryOptionsGroupBox.Location = new System.Drawing.Point(4, 0);
            this.scriptLibraryOptionsGroupBox.Name = "scriptLibraryOptionsGroupBox";
            this.scriptLibraryOptionsGroupBox.Size = new System.Drawing.Size(382, 88);
            this.scriptLibraryOptionsGroupBox.TabIndex = 3;
            this.scriptLibraryOptionsGroupBox.TabStop = false;
            this.scriptLibraryOptionsGroupBox.Text = global::Seagull.Editors.Script.Properties.Resources.ScriptLibrary;
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel.ColumnCount = 1;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.Controls.Add(this._addExistingScriptLibraryLinkLabel, 0, 2);
            this.tableLayoutPanel.Controls.Add(this._scriptLibrariesInfoLabel, 0, 0);
            this.tableLayoutPanel.Controls.Add(this._addNewScriptLibraryLinkLabel, 0, 1);
            this.tableLayoutPanel.Location = new System.Drawing.Point(4, 16);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 3;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.Size = new System.Drawing.Size(372, 60);
            this.tableLayoutPanel.TabIndex = 0;
            // 
            // ScriptLibrariesFolderOptionsUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.scriptLibraryOptionsGroupBox);
            this.Name = "ScriptLibrariesFolderOptionsUserControl";
            this.Size = new System.Drawing.Size(402, 441);
            this.scriptLibraryOptionsGroupBox.ResumeLayout(false);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label _scriptLibrariesInfoLabel;
        private System.Windows.Forms.LinkLabel _addNewScriptLibraryLinkLabel;
        private System.Windows.Forms.LinkLabel _addExistingScriptLibraryLinkLabel;
        private System.Windows.Forms.GroupBox scriptLibraryOptionsGroupBox;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
    }
}
