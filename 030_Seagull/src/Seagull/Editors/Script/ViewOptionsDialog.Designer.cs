namespace Seagull.Editors.Script
{
    partial class ViewOptionsDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewOptionsDialog));
            this._okCancelPanel = new DevExpress.XtraEditors.PanelControl();
            this._cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this._okButton = new DevExpress.XtraEditors.SimpleButton();
            this._showGuidesCheckbox = new System.Windows.Forms.CheckBox();
            this._tabSizeSpinEdit = new DevExpress.XtraEditors.SpinEdit();
            this._tabSizeLabel = new System.Windows.Forms.Label();
            this._viewOptionsTabControl = new DevExpress.XtraTab.XtraTabControl();
            this._viewOptionsTabSettingsPage = new DevExpress.XtraTab.XtraTabPage();
            this._keepTabsRadioButton = new System.Windows.Forms.RadioButton();
            this._insertSpacesRadioButton = new System.Windows.Forms.RadioButton();
            this._viewOptionsThemePage = new DevExpress.XtraTab.XtraTabPage();
            this._fontStyleLabel = new DevExpress.XtraEditors.LabelControl();
            this._fontStyleDropdown = new DevExpress.XtraEditors.ComboBoxEdit();
            this._colorThemeDropdown = new DevExpress.XtraEditors.ComboBoxEdit();
            this._colorThemeLabel = new DevExpress.XtraEditors.LabelControl();
            this._fontSizeDropdown = new DevExpress.XtraEditors.ComboBoxEdit();
            this._fontSizeLabel = new DevExpress.XtraEditors.LabelControl();
            this._fontLabel = new DevExpress.XtraEditors.LabelControl();
            this._fontTypefaceDropdown = new DevExpress.XtraEditors.FontEdit();
            ((System.ComponentModel.ISupportInitialize)(this._okCancelPanel)).BeginInit();
            this._okCancelPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._tabSizeSpinEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._viewOptionsTabControl)).BeginInit();
            this._viewOptionsTabControl.SuspendLayout();
            this._viewOptionsTabSettingsPage.SuspendLayout();
            this._viewOptionsThemePage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._fontStyleDropdown.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._colorThemeDropdown.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._fontSizeDropdown.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._fontTypefaceDropdown.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _okCancelPanel
            // 
            this._okCancelPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._okCancelPanel.Controls.Add(this._cancelButton);
            this._okCancelPanel.Controls.Add(this._okButton);
            resources.ApplyResources(this._okCancelPanel, "_okCancelPanel");
            this._okCancelPanel.Name = "_okCancelPanel";
            // 
            // _cancelButton
            // 
            resources.ApplyResources(this._cancelButton, "_cancelButton");
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.LookAndFeel.UseWindowsXPTheme = true;
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // _okButton
            // 
            resources.ApplyResources(this._okButton, "_okButton");
            this._okButton.Name = "_okButton";
            this._okButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // _showGuidesCheckbox
            // 
            resources.ApplyResources(this._showGuidesCheckbox, "_showGuidesCheckbox");
            this._showGuidesCheckbox.Name = "_showGuidesCheckbox";
            this._showGuidesCheckbox.UseVisualStyleBackColor = true;
            // 
            // _tabSizeSpinEdit
            // 
            resources.ApplyResources(this._tabSizeSpinEdit, "_tabSizeSpinEdit");
            this._tabSizeSpinEdit.Name = "_tabSizeSpinEdit";
            this._tabSizeSpinEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._tabSizeSpinEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this._tabSizeSpinEdit.Properties.IsFloatValue = false;
            this._tabSizeSpinEdit.Properties.Mask.EditMask = resources.GetString("_tabSizeSpinEdit.Properties.Mask.EditMask");
            this._tabSizeSpinEdit.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this._tabSizeSpinEdit.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // _tabSizeLabel
            // 
            resources.ApplyResources(this._tabSizeLabel, "_tabSizeLabel");
            this._tabSizeLabel.Name = "_tabSizeLabel";
            // 
            // _viewOptionsTabControl
            // 
            resources.ApplyResources(this._viewOptionsTabControl, "_viewOptionsTabControl");
            this._viewOptionsTabControl.Name = "_viewOptionsTabControl";
            this._viewOptionsTabControl.SelectedTabPage = this._viewOptionsTabSettingsPage;
            this._viewOptionsTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this._viewOptionsTabSettingsPage,
            this._viewOptionsThemePage});
            // 
            // _viewOptionsTabSettingsPage
            // 
            this._viewOptionsTabSettingsPage.Controls.Add(this._keepTabsRadioButton);
            this._viewOptionsTabSettingsPage.Controls.Add(this._insertSpacesRadioButton);
            this._viewOptionsTabSettingsPage.Controls.Add(this._showGuidesCheckbox);
            this._viewOptionsTabSettingsPage.Controls.Add(this._tabSizeSpinEdit);
            this._viewOptionsTabSettingsPage.Controls.Add(this._tabSizeLabel);
            this._viewOptionsTabSettingsPage.Name = "_viewOptionsTabSettingsPage";
            resources.ApplyResources(this._viewOptionsTabSettingsPage, "_viewOptionsTabSettingsPage");
            // 
            // _keepTabsRadioButton
            // 
            resources.ApplyResources(this._keepTabsRadioButton, "_keepTabsRadioButton");
            this._keepTabsRadioButton.Name = "_keepTabsRadioButton";
            this._keepTabsRadioButton.TabStop = true;
            this._keepTabsRadioButton.UseVisualStyleBackColor = true;
            // 
            // _insertSpacesRadioButton
            // 
            resources.ApplyResources(this._insertSpacesRadioButton, "_insertSpacesRadioButton");
            this._insertSpacesRadioButton.Name = "_insertSpacesRadioButton";
            this._insertSpacesRadioButton.TabStop = true;
            this._insertSpacesRadioButton.UseVisualStyleBackColor = true;
            // 
            // _viewOptionsThemePage
            // 
            this._viewOptionsThemePage.Controls.Add(this._fontStyleLabel);
            this._viewOptionsThemePage.Controls.Add(this._fontStyleDropdown);
            this._viewOptionsThemePage.Controls.Add(this._colorThemeDropdown);
            this._viewOptionsThemePage.Controls.Add(this._colorThemeLabel);
            this._viewOptionsThemePage.Controls.Add(this._fontSizeDropdown);
            this._viewOptionsThemePage.Controls.Add(this._fontSizeLabel);
            this._viewOptionsThemePage.Controls.Add(this._fontLabel);
            this._viewOptionsThemePage.Controls.Add(this._fontTypefaceDropdown);
            this._viewOptionsThemePage.Name = "_viewOptionsThemePage";
            resources.ApplyResources(this._viewOptionsThemePage, "_viewOptionsThemePage");
            // 
            // _fontStyleLabel
            // 
            resources.ApplyResources(this._fontStyleLabel, "_fontStyleLabel");
            this._fontStyleLabel.Name = "_fontStyleLabel";
            // 
            // _fontStyleDropdown
            // 
            resources.ApplyResources(this._fontStyleDropdown, "_fontStyleDropdown");
            this._fontStyleDropdown.Name = "_fontStyleDropdown";
            this._fontStyleDropdown.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._fontStyleDropdown.Properties.AutoComplete = false;
            this._fontStyleDropdown.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("_fontStyleDropdown.Properties.Buttons"))))});
            this._fontStyleDropdown.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // _colorThemeDropdown
            // 
            resources.ApplyResources(this._colorThemeDropdown, "_colorThemeDropdown");
            this._colorThemeDropdown.Name = "_colorThemeDropdown";
            this._colorThemeDropdown.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._colorThemeDropdown.Properties.AutoComplete = false;
            this._colorThemeDropdown.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("_colorThemeDropdown.Properties.Buttons"))))});
            this._colorThemeDropdown.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // _colorThemeLabel
            // 
            resources.ApplyResources(this._colorThemeLabel, "_colorThemeLabel");
            this._colorThemeLabel.Name = "_colorThemeLabel";
            // 
            // _fontSizeDropdown
            // 
            resources.ApplyResources(this._fontSizeDropdown, "_fontSizeDropdown");
            this._fontSizeDropdown.Name = "_fontSizeDropdown";
            this._fontSizeDropdown.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._fontSizeDropdown.Properties.AutoComplete = false;
            this._fontSizeDropdown.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("_fontSizeDropdown.Properties.Buttons"))))});
            this._fontSizeDropdown.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this._fontSizeDropdown.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this._fontSizeDropdown.Properties.Items.AddRange(new object[] {
            resources.GetString("_fontSizeDropdown.Properties.Items"),
            resources.GetString("_fontSizeDropdown.Properties.Items1"),
            resources.GetString("_fontSizeDropdown.Properties.Items2"),
            resources.GetString("_fontSizeDropdown.Properties.Items3"),
            resources.GetString("_fontSizeDropdown.Properties.Items4"),
            resources.GetString("_fontSizeDropdown.Properties.Items5"),
            resources.GetString("_fontSizeDropdown.Properties.Items6"),
            resources.GetString("_fontSizeDropdown.Properties.Items7"),
            resources.GetString("_fontSizeDropdown.Properties.Items8"),
            resources.GetString("_fontSizeDropdown.Properties.Items9"),
            resources.GetString("_fontSizeDropdown.Properties.Items10"),
            resources.GetString("_fontSizeDropdown.Properties.Items11"),
            resources.GetString("_fontSizeDropdown.Properties.Items12"),
            resources.GetString("_fontSizeDropdown.Properties.Items13"),
            resources.GetString("_fontSizeDropdown.Properties.Items14"),
            resources.GetString("_fontSizeDropdown.Properties.Items15")});
            this._fontSizeDropdown.Properties.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FontSizeDropdown_Properties_KeyPress);
            // 
            // _fontSizeLabel
            // 
            resources.ApplyResources(this._fontSizeLabel, "_fontSizeLabel");
            this._fontSizeLabel.Name = "_fontSizeLabel";
            // 
            // _fontLabel
            // 
            resources.ApplyResources(this._fontLabel, "_fontLabel");
            this._fontLabel.Name = "_fontLabel";
            // 
            // _fontTypefaceDropdown
            // 
            resources.ApplyResources(this._fontTypefaceDropdown, "_fontTypefaceDropdown");
            this._fontTypefaceDropdown.Name = "_fontTypefaceDropdown";
            this._fontTypefaceDropdown.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._fontTypefaceDropdown.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("_fontTypefaceDropdown.Properties.Buttons"))))});
            this._fontTypefaceDropdown.Properties.Sorted = true;
            // 
            // ViewOptionsDialog
            // 
            this.AcceptButton = this._okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._cancelButton;
            this.Controls.Add(this._viewOptionsTabControl);
            this.Controls.Add(this._okCancelPanel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.LookAndFeel.UseWindowsXPTheme = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ViewOptionsDialog";
            ((System.ComponentModel.ISupportInitialize)(this._okCancelPanel)).EndInit();
            this._okCancelPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._tabSizeSpinEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._viewOptionsTabControl)).EndInit();
            this._viewOptionsTabControl.ResumeLayout(false);
            this._viewOptionsTabSettingsPage.ResumeLayout(false);
            this._viewOptionsTabSettingsPage.PerformLayout();
            this._viewOptionsThemePage.ResumeLayout(false);
            this._viewOptionsThemePage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._fontStyleDropdown.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._colorThemeDropdown.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._fontSizeDropdown.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._fontTypefaceDropdown.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.PanelControl _okCancelPanel;
        private DevExpress.XtraEditors.SimpleButton _okButton;
        private DevExpress.XtraEditors.SimpleButton _cancelButton;
        private System.Windows.Forms.Label _tabSizeLabel;
        private System.Windows.Forms.CheckBox _showGuidesCheckbox;
        private DevExpress.XtraEditors.SpinEdit _tabSizeSpinEdit;
        private DevExpress.XtraTab.XtraTabControl _viewOptionsTabControl;
        private DevExpress.XtraTab.XtraTabPage _viewOptionsTabSettingsPage;
        private DevExpress.XtraTab.XtraTabPage _viewOptionsThemePage;
        private DevExpress.XtraEditors.FontEdit _fontTypefaceDropdown;
        private DevExpress.XtraEditors.LabelControl _fontLabel;
        private DevExpress.XtraEditors.LabelControl _fontSizeLabel;
        private System.Windows.Forms.RadioButton _keepTabsRadioButton;
        private System.Windows.Forms.RadioButton _insertSpacesRadioButton;
        private DevExpress.XtraEditors.ComboBoxEdit _fontSizeDropdown;
        private DevExpress.XtraEditors.LabelControl _colorThemeLabel;
        private DevExpress.XtraEditors.ComboBoxEdit _colorThemeDropdown;
        private DevExpress.XtraEditors.ComboBoxEdit _fontStyleDropdown;
        private DevExpress.XtraEditors.LabelControl _fontStyleLabel;
    }
}
