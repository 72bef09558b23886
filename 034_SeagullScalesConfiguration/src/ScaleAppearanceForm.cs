/*
 * A dialog that edits a copy of the caller's scale appearance settings while showing a live
 * preview of the gauge. On load it fills the style and color theme lists from those ScaleInput
 * supports, preselects the entries matching the settings, puts the embedded ScaleInput into
 * preview view and builds the first gauge. UpdateGaugeAppearance is the shared path: it writes the
 * current property grid object back into the settings, reapplies the settings, colors and font to
 * the preview, then makes a new grid object for the active gauge, circular or digital, and shows
 * it. The combo box handlers change one setting and rerun that path, and _formLoading stops them
 * from running while Load preselects items. The OK button saves the grid object once more before
 * the caller reads AppearanceSettings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Seagull.Forms.Controls;
using Seagull.Framework.Controls;
using Weight;

namespace Seagull.Scales.Configuration
{
    /// <summary>
    /// Dialog form used to change the appearance of a scale control.
    /// </summary>
    public class ScaleAppearanceForm : FrameworkForm
    {
        #region Fields

        /// <summary>
        /// Holds the scale appearance settings.
        /// </summary>
        private ScaleAppearanceSettings _appearanceSettings;

        /// <summary>
        /// Holds the background color to use for the scales.
        /// </summary>
        private Color _backgroundColor;

        /// <summary>
        /// Holds the forecolor to use for the scales.
        /// </summary>
        private Color _foreColor;

        /// <summary>
        /// Holds the font to use for the scales.
        /// </summary>
        private Font _font;

        /// <summary>
        /// Holds the demo control displayed in this dialog.
        /// </summary>
        private ScaleInput _scaleInput;

        /// <summary>
        /// Holds the current weight units used in the demo.
        /// </summary>
        private WeightUnits _weightUnits;

        /// <summary>
        /// Holds the scale property grid data.
        /// </summary>
        private ScalePropertyGridData _scalePropertyGridData;

        /// <summary>
        /// Indicates whether or not the form is loading its controls with data.
        /// </summary>
        private bool _formLoading;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private Button okButton;
        private Button cancelButton;
        private TableLayoutPanel mainTableLayoutPanel;
        private FlowLayoutPanel flowLayoutPanel1;
        private GroupBox scaleGroupBox;
        private ComboBox scaleStyleComboBox;
        private Label scaleStyleLabel;
        private GroupBox previewGroupBox;
        private ComboBox colorThemeComboBox;
        private Label colorThemeLabel;
        private SplitContainer mainSplitContainer;
        /// <summary>
        /// A FilteredPropertyGrid, so single properties can be hidden by name through
        /// HiddenProperties.
        /// </summary>
        private FilteredPropertyGrid propertyGrid1;
        private TableLayoutPanel scalePropertiesTableLayoutPanel;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Public constructor
        /// </summary>
        /// <param name="settings">Current appearance settings</param>
        /// <param name="backgroundColor">Background color for the gauge control</param>
        /// <param name="foreColor">Forecolor for the gauge control</param>
        /// <param name="font">Font for the gauge control</param>
        /// <param name="weightUnits">Weight Units used by the gauge control.</param>
        public ScaleAppearanceForm(ScaleAppearanceSettings settings, 
            Color backgroundColor, Color foreColor, Font font, WeightUnits weightUnits)
        {
            // The dialog works on a clone, so edits made while it is open do not change the
            // caller's settings object; a null settings argument throws here.
            _appearanceSettings = settings.Clone() as ScaleAppearanceSettings;

            _backgroundColor = backgroundColor;
            _foreColor = foreColor;
            _font = font;

            // Must run before the preview is added, because previewGroupBox is created inside
            // InitializeComponent.
            this.InitializeComponent();

            // The preview control is built in code rather than by the designer and fills the
            // preview group box.
            _scaleInput = new ScaleInput();
            _scaleInput.Dock = DockStyle.Fill;
            previewGroupBox.Controls.Add(_scaleInput);
            _weightUnits = weightUnits;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Returns the newly selected scale appearance.
        /// </summary>
        public ScaleAppearanceSettings AppearanceSettings
        {
            // Returns the working clone, which holds the combo box choices and the grid values
            // saved when OK was clicked.
            get { return _appearanceSettings; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Updates the gauge appearance in the form.
        /// </summary>
        private void UpdateGaugeAppearance()
        {
            // Null on the first call from Load, since no grid object exists yet. On later calls
            // the grid object still wraps the previous gauge, so its edits are saved before the
            // gauge is rebuilt.
            if (_scalePropertyGridData != null)
            {
                _scalePropertyGridData.SavePropertyGridData(_appearanceSettings);
            }

            // Applying the settings can replace ActiveGaugeControl, so the colors and font are set
            // again afterwards.
            _scaleInput.SelectScaleAppearance(_appearanceSettings);
            _scaleInput.BackColor = _backgroundColor;
            _scaleInput.ForeColor = _foreColor;

            // A null font leaves the preview's current font unchanged.
            if (_font != null)
            {
                _scaleInput.Font = _font;
            }

            // A new grid object is made after every change so that it wraps the gauge now active.
            // Any gauge that is not a CircularScaleBaseControl is taken as digital, and the as
            // cast yields null if it is not a DigitalScaleBaseControl.
            if (_scaleInput.ActiveGaugeControl is CircularScaleBaseControl)
            {
                _scalePropertyGridData = new CircularScalePropertyGridData(
                    _scaleInput, _weightUnits, _scaleInput.ActiveGaugeControl as CircularScaleBaseControl);
            }
            else // DigitalScaleBaseControl
            {
                _scalePropertyGridData = new DigitalScalePropertyGridData(
                    _scaleInput, _weightUnits, _scaleInput.ActiveGaugeControl as DigitalScaleBaseControl);
            }

            // Hide the Show Capture Button property if Always Auto Captures is checked.
            if(_appearanceSettings.AlwaysAutoCaptureStableWeight)
            {
                // While auto-capture is forced on, the capture button setting is fixed at true and
                // its row is removed from the grid.
                _appearanceSettings.ShowCaptureButton = true;
                propertyGrid1.HiddenProperties = new string[] { "ShowCaptureButton" };
            }

            // Assigning SelectedObject makes the grid show the new object's properties, for
            // example DigitCount and DecimalDigits for a digital gauge.
            propertyGrid1.SelectedObject = _scalePropertyGridData;
        }

        /// <summary>
        /// Runs when the form is loaded.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void ScalesAppearanceForm_Load(object sender, EventArgs e)
        {
            // Selecting combo items below raises SelectedIndexChanged; this flag makes the
            // handlers ignore those events until the first gauge is built.
            _formLoading = true;

            // Each supported style is listed, and the one whose Type equals the saved ScaleType is
            // remembered; if several match, the last one wins.
            IList<ScaleStyle> supportedScaleStyles = ScaleInput.SupportedScaleStyles;
            ScaleStyle selectedScaleStyle = null;
            foreach (ScaleStyle style in supportedScaleStyles)
            {
                scaleStyleComboBox.Items.Add(style);
                if (style.Type == _appearanceSettings.ScaleType)
                {
                    selectedScaleStyle = style;
                }
            }
            // If no style matches, nothing is selected and the combo box stays blank.
            if (selectedScaleStyle != null)
            {
                scaleStyleComboBox.SelectedItem = selectedScaleStyle;
            }

            // Same pattern as the styles: each theme is listed and the one matching the saved
            // color theme is remembered.
            IList<ScaleColorTheme> supportedColorThemes = ScaleInput.SupportedScalesColorThemes;
            ScaleColorTheme selectedColorTheme = null;
            foreach (ScaleColorTheme theme in supportedColorThemes)
            {
                colorThemeComboBox.Items.Add(theme);
                if (theme.Theme == _appearanceSettings.ScaleColorTheme)
                {
                    selectedColorTheme = theme;
                }
            }
            if (selectedColorTheme != null)
            {
                colorThemeComboBox.SelectedItem = selectedColorTheme;
            }

            // Puts the preview in the preview view, which shows the gauge, with the buttons the
            // saved settings ask for, before the gauge is built.
            _scaleInput.SetViewMode(
                ScaleInput.ViewMode.Preview,
                _appearanceSettings.ShowCaptureButton,
                _appearanceSettings.ShowTareButton,
                _appearanceSettings.ShowClearTareWeightButton);
            // Builds the first gauge and sets _scalePropertyGridData, which the next line needs to
            // be non-null.
            this.UpdateGaugeAppearance();
            _scalePropertyGridData.UpdateSampleWeight();

            // From here on a change in either combo box rebuilds the preview.
            _formLoading = false;
        }

        /// <summary>
        /// Updates the gauge when the scale style has changed.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void scaleStyleComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_formLoading)
            {
                // Stores the chosen style's type in the working settings, then rebuilds the
                // preview and grid so the grid matches the new kind of gauge.
                _appearanceSettings.ScaleType = (scaleStyleComboBox.SelectedItem as ScaleStyle).Type;
                this.UpdateGaugeAppearance();
            }
        }

        /// <summary>
        /// Updates the gauge when the color theme has changed.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void colorThemeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_formLoading)
            {
                // Stores the chosen theme in the working settings and rebuilds the preview with
                // it.
                _appearanceSettings.ScaleColorTheme = (colorThemeComboBox.SelectedItem as ScaleColorTheme).Theme;
                this.UpdateGaugeAppearance();
            }
        }

        /// <summary>
        /// Saves the proeprty grid data.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void okButton_Click(object sender, EventArgs e)
        {
            // Saves the grid edits made since the last rebuild into the working settings that the
            // caller reads through AppearanceSettings.
            _scalePropertyGridData.SavePropertyGridData(_appearanceSettings);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Methods

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ScaleAppearanceForm));
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.mainTableLayoutPanel = new TableLayoutPanel();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.mainSplitContainer = new SplitContainer();
            this.scaleGroupBox = new GroupBox();
            this.scalePropertiesTableLayoutPanel = new TableLayoutPanel();
            this.scaleStyleLabel = new Label();
            this.colorThemeLabel = new Label();
            this.colorThemeComboBox = new ComboBox();
            this.scaleStyleComboBox = new ComboBox();
            this.propertyGrid1 = new FilteredPropertyGrid();
            this.previewGroupBox = new GroupBox();
            this.mainTableLayoutPanel.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.mainSplitContainer.Panel1.SuspendLayout();
            this.mainSplitContainer.Panel2.SuspendLayout();
            this.mainSplitContainer.SuspendLayout();
            this.scaleGroupBox.SuspendLayout();
            this.scalePropertiesTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // okButton
            // 
            this.okButton.DialogResult = DialogResult.OK;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // mainTableLayoutPanel
            // 
            resources.ApplyResources(this.mainTableLayoutPanel, "mainTableLayoutPanel");
            this.mainTableLayoutPanel.Controls.Add(this.flowLayoutPanel1, 0, 1);
            this.mainTableLayoutPanel.Controls.Add(this.mainSplitContainer, 0, 0);
            this.mainTableLayoutPanel.Name = "mainTableLayoutPanel";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.cancelButton);
            this.flowLayoutPanel1.Controls.Add(this.okButton);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // mainSplitContainer
            // 
            resources.ApplyResources(this.mainSplitContainer, "mainSplitContainer");
            this.mainSplitContainer.Name = "mainSplitContainer";
            // 
            // mainSplitContainer.Panel1
            // 
            this.mainSplitContainer.Panel1.Controls.Add(this.scaleGroupBox);
            // 
            // mainSplitContainer.Panel2
            // 
            this.mainSplitContainer.Panel2.Controls.Add(this.previewGroupBox);
            // 
            // scaleGroupBox
            // 
            this.scaleGroupBox.Controls.Add(this.scalePropertiesTableLayoutPanel);
            resources.ApplyResources(this.scaleGroupBox, "scaleGroupBox");
            this.scaleGroupBox.Name = "scaleGroupBox";
            this.scaleGroupBox.TabStop = false;
            // 
            // scalePropertiesTableLayoutPanel
            // 
            resources.ApplyResources(this.scalePropertiesTableLayoutPanel, "scalePropertiesTableLayoutPanel");
            this.scalePropertiesTableLayoutPanel.Controls.Add(this.scaleStyleLabel, 0, 0);
            this.scalePropertiesTableLayoutPanel.Controls.Add(this.colorThemeLabel, 0, 1);
            this.scalePropertiesTableLayoutPanel.Controls.Add(this.colorThemeComboBox, 1, 1);
            this.scalePropertiesTableLayoutPanel.Controls.Add(this.scaleStyleComboBox, 1, 0);
            this.scalePropertiesTableLayoutPanel.Controls.Add(this.propertyGrid1, 0, 2);
            this.scalePropertiesTableLayoutPanel.Name = "scalePropertiesTableLayoutPanel";
            // 
            // scaleStyleLabel
            // 
            resources.ApplyResources(this.scaleStyleLabel, "scaleStyleLabel");
            this.scaleStyleLabel.Name = "scaleStyleLabel";
            // 
            // colorThemeLabel
            // 
            resources.ApplyResources(this.colorThemeLabel, "colorThemeLabel");
            this.colorThemeLabel.Name = "colorThemeLabel";
            // 
            // colorThemeComboBox
            // 
            resources.ApplyResources(this.colorThemeComboBox, "colorThemeComboBox");
            this.colorThemeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.colorThemeComboBox.FormattingEnabled = true;
            this.colorThemeComboBox.Name = "colorThemeComboBox";
            this.colorThemeComboBox.SelectedIndexChanged += new EventHandler(this.colorThemeComboBox_SelectedIndexChanged);
            // 
            // scaleStyleComboBox
            // 
            resources.ApplyResources(this.scaleStyleComboBox, "scaleStyleComboBox");
            this.scaleStyleComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.scaleStyleComboBox.FormattingEnabled = true;
            this.scaleStyleComboBox.Name = "scaleStyleComboBox";
            this.scaleStyleComboBox.SelectedIndexChanged += new EventHandler(this.scaleStyleComboBox_SelectedIndexChanged);
            // 
            // propertyGrid1
            // 
            resources.ApplyResources(this.propertyGrid1, "propertyGrid1");
            this.scalePropertiesTableLayoutPanel.SetColumnSpan(this.propertyGrid1, 2);
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.ToolbarVisible = false;
            // 
            // previewGroupBox
            // 
            resources.ApplyResources(this.previewGroupBox, "previewGroupBox");
            this.previewGroupBox.Name = "previewGroupBox";
            this.previewGroupBox.TabStop = false;
            // 
            // ScaleAppearanceForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.SizeGripStyle = SizeGripStyle.Show;
            this.Controls.Add(this.mainTableLayoutPanel);
            this.MaximizeBox = false;
            this.Name = "ScaleAppearanceForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.ScalesAppearanceForm_Load);
            this.mainTableLayoutPanel.ResumeLayout(false);
            this.mainTableLayoutPanel.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.mainSplitContainer.Panel1.ResumeLayout(false);
            this.mainSplitContainer.Panel2.ResumeLayout(false);
            this.mainSplitContainer.ResumeLayout(false);
            this.scaleGroupBox.ResumeLayout(false);
            this.scalePropertiesTableLayoutPanel.ResumeLayout(false);
            this.scalePropertiesTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
