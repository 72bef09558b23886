#region Using Directives

using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

using Seagull.Framework.Controls;
using Seagull.Framework.Utility;
using Seagull.Scales.Configuration.Properties;

#endregion // Using Directives

namespace Seagull.Scales.Configuration
{
    /// <summary>
    /// Scale Properties dialog.
    /// </summary>
    public class ScalePropertiesForm : FrameworkForm
    {
        #region Properties

        /// <summary>
        /// Gets the scales depot.
        /// </summary>
        /// <value>The scales depot.</value>
        public ScalesDepot ScalesDepot
        {
            get
            {
                return _scalesDepot;
            }
        }


        /// <summary>
        /// Gets our scale models depot.  All models that the scale can be are in this.
        /// </summary>
        /// <value>The scale models depot.</value>
        public ScaleModelsDepot ScaleModelsDepot
        {
            get
            {
                return _scaleModelsDepot;
            }
        }


        /// <summary>
        /// This is the scale definition we're working on.
        /// </summary>
        public ScaleDefinition ScaleDefinition
        {
            // The same object the dialog edits: OK and Test write the accepted pages into it
            // directly.
            get
            {
                return _scaleDefinition;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="scaleName">Name of the scale.</param>
        /// <param name="scalesDepot">The scales depot.</param>
        /// <param name="scaleModelsDepot">Our models depot</param>
        /// <param name="initialTab">Index of the initial tab.</param>
        public ScalePropertiesForm(string scaleName, ScalesDepot scalesDepot,
            ScaleModelsDepot scaleModelsDepot, InitialTab initialTab)
        {
            _initialTab = initialTab;
            _originalScaleName = scaleName;
            _uniqueScaleNames = new List<string>();
            // Matching ignores case under the invariant culture. Every other scale's name goes
            // into _uniqueScaleNames for the duplicate check in generalTabPage_Validating. With no
            // match, _scaleDefinition stays null and Load reports it.
            foreach (ScaleDefinition aScale in scalesDepot.Scales)
            {
                // Find our scale definition.
                if (StringUtility.EqualInvariantCultureIgnoreCase(scaleName, aScale.ScaleName))
                {
                    _scaleDefinition = aScale;
                    _selectedProtocolName = _scaleDefinition.ProtocolName;
                }
                else
                {
                    // Collect the rest of the Unique Scale Names.
                    _uniqueScaleNames.Add(aScale.ScaleName);
                }
            }
            _scaleModelsDepot = scaleModelsDepot;
            _scalesDepot = scalesDepot;
            if (_scaleDefinition != null && _scaleModelsDepot != null && _scaleModelsDepot.ModelsMap.Count > 0)
            {
                // TryGetValue leaves _scaleModel null when the model is missing.
                _scaleModelsDepot.ModelsMap.TryGetValue(_scaleDefinition.ScaleModel, out _scaleModel);
            }
            InitializeComponent();
        }

        /// <summary>
        /// Component dispose.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Component init.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScalePropertiesForm));
            this.mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.bottomFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.helpButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.mainTabControl = new System.Windows.Forms.TabControl();
            this.generalTabPage = new System.Windows.Forms.TabPage();
            this.generalTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.scaleModelText = new System.Windows.Forms.Label();
            this.scaleNameLabel = new System.Windows.Forms.Label();
            this.scaleCommentTextBox = new System.Windows.Forms.TextBox();
            this.scaleCommentLabel = new System.Windows.Forms.Label();
            this.scaleNameTextBox = new System.Windows.Forms.TextBox();
            this.scaleModelLabel = new System.Windows.Forms.Label();
            this.connectionTabPage = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.testButton = new System.Windows.Forms.Button();
            this.advancedTabPage = new System.Windows.Forms.TabPage();
            this.propertiesGroupBox = new System.Windows.Forms.GroupBox();
            this.tareMethodLabel = new System.Windows.Forms.Label();
            this.pollingIntervalLabel = new System.Windows.Forms.Label();
            this.pollingIntervalNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.tareMethodComboBox = new System.Windows.Forms.ComboBox();
            this.protocolLabel = new System.Windows.Forms.Label();
            this.unitsOfMeasureLabel = new System.Windows.Forms.Label();
            this.protocolComboBox = new System.Windows.Forms.ComboBox();
            this.pollingIntervalUnitslabel = new System.Windows.Forms.Label();
            this.unitsOfMeasureComboBox = new System.Windows.Forms.ComboBox();
            this.stableWeightOptionsGroupBox = new System.Windows.Forms.GroupBox();
            this.stableWeightMethodComboBox = new System.Windows.Forms.ComboBox();
            this.stableWeightMethodLabel = new System.Windows.Forms.Label();
            this.maximumVarianceLabel = new System.Windows.Forms.Label();
            this.millisecondsLabel = new System.Windows.Forms.Label();
            this.percentLabel = new System.Windows.Forms.Label();
            this.minimumWeightLabel = new System.Windows.Forms.Label();
            this.minimumWeightTextBox = new System.Windows.Forms.TextBox();
            this.maximumVarianceTextBox = new System.Windows.Forms.TextBox();
            this.stableWeightPeriodLabel = new System.Windows.Forms.Label();
            this.stableWeightPeriodNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.minimumWeightUnitsComboBox = new System.Windows.Forms.ComboBox();
            this.selectConnectionControl = new Seagull.Scales.Configuration.SelectConnectionControl();
            this.mainTableLayoutPanel.SuspendLayout();
            this.bottomFlowLayoutPanel.SuspendLayout();
            this.mainTabControl.SuspendLayout();
            this.generalTabPage.SuspendLayout();
            this.generalTableLayoutPanel.SuspendLayout();
            this.connectionTabPage.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.advancedTabPage.SuspendLayout();
            this.propertiesGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pollingIntervalNumericUpDown)).BeginInit();
            this.stableWeightOptionsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.stableWeightPeriodNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // mainTableLayoutPanel
            // 
            resources.ApplyResources(this.mainTableLayoutPanel, "mainTableLayoutPanel");
            this.mainTableLayoutPanel.Controls.Add(this.bottomFlowLayoutPanel, 0, 1);
            this.mainTableLayoutPanel.Controls.Add(this.mainTabControl, 0, 0);
            this.mainTableLayoutPanel.Name = "mainTableLayoutPanel";
            // 
            // bottomFlowLayoutPanel
            // 
            resources.ApplyResources(this.bottomFlowLayoutPanel, "bottomFlowLayoutPanel");
            this.bottomFlowLayoutPanel.Controls.Add(this.helpButton);
            this.bottomFlowLayoutPanel.Controls.Add(this.cancelButton);
            this.bottomFlowLayoutPanel.Controls.Add(this.okButton);
            this.bottomFlowLayoutPanel.Name = "bottomFlowLayoutPanel";
            // 
            // helpButton
            // 
            resources.ApplyResources(this.helpButton, "helpButton");
            this.helpButton.Name = "helpButton";
            this.helpButton.UseVisualStyleBackColor = true;
            this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // mainTabControl
            // 
            this.mainTabControl.Controls.Add(this.generalTabPage);
            this.mainTabControl.Controls.Add(this.connectionTabPage);
            this.mainTabControl.Controls.Add(this.advancedTabPage);
            resources.ApplyResources(this.mainTabControl, "mainTabControl");
            this.mainTabControl.Name = "mainTabControl";
            this.mainTabControl.SelectedIndex = 0;
            this.mainTabControl.Deselecting += new System.Windows.Forms.TabControlCancelEventHandler(this.mainTabControl_Deselecting);
            // 
            // generalTabPage
            // 
            this.generalTabPage.Controls.Add(this.generalTableLayoutPanel);
            resources.ApplyResources(this.generalTabPage, "generalTabPage");
            this.generalTabPage.Name = "generalTabPage";
            this.generalTabPage.UseVisualStyleBackColor = true;
            this.generalTabPage.Enter += new System.EventHandler(this.generalTabPage_Enter);
            // 
            // generalTableLayoutPanel
            // 
            resources.ApplyResources(this.generalTableLayoutPanel, "generalTableLayoutPanel");
            this.generalTableLayoutPanel.Controls.Add(this.scaleModelText, 1, 2);
            this.generalTableLayoutPanel.Controls.Add(this.scaleNameLabel, 0, 0);
            this.generalTableLayoutPanel.Controls.Add(this.scaleCommentTextBox, 1, 1);
            this.generalTableLayoutPanel.Controls.Add(this.scaleCommentLabel, 0, 1);
            this.generalTableLayoutPanel.Controls.Add(this.scaleNameTextBox, 1, 0);
            this.generalTableLayoutPanel.Controls.Add(this.scaleModelLabel, 0, 2);
            this.generalTableLayoutPanel.Name = "generalTableLayoutPanel";
            // 
            // scaleModelText
            // 
            resources.ApplyResources(this.scaleModelText, "scaleModelText");
            this.scaleModelText.Name = "scaleModelText";
            this.scaleModelText.UseMnemonic = false;
            // 
            // scaleNameLabel
            // 
            resources.ApplyResources(this.scaleNameLabel, "scaleNameLabel");
            this.scaleNameLabel.Name = "scaleNameLabel";
            // 
            // scaleCommentTextBox
            // 
            resources.ApplyResources(this.scaleCommentTextBox, "scaleCommentTextBox");
            this.scaleCommentTextBox.Name = "scaleCommentTextBox";
            // 
            // scaleCommentLabel
            // 
            resources.ApplyResources(this.scaleCommentLabel, "scaleCommentLabel");
            this.scaleCommentLabel.Name = "scaleCommentLabel";
            // 
            // scaleNameTextBox
            // 
            resources.ApplyResources(this.scaleNameTextBox, "scaleNameTextBox");
            this.scaleNameTextBox.Name = "scaleNameTextBox";
            // 
            // scaleModelLabel
            // 
            resources.ApplyResources(this.scaleModelLabel, "scaleModelLabel");
            this.scaleModelLabel.Name = "scaleModelLabel";
            // 
            // connectionTabPage
            // 
            this.connectionTabPage.Controls.Add(this.tableLayoutPanel2);
            resources.ApplyResources(this.connectionTabPage, "connectionTabPage");
            this.connectionTabPage.Name = "connectionTabPage";
            this.connectionTabPage.UseVisualStyleBackColor = true;
            this.connectionTabPage.Enter += new System.EventHandler(this.connectionTabPage_Enter);
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.selectConnectionControl, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.testButton, 0, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // testButton
            // 
            resources.ApplyResources(this.testButton, "testButton");
            this.testButton.Name = "testButton";
            this.testButton.UseVisualStyleBackColor = true;
            this.testButton.Click += new System.EventHandler(this.testButton_Click);
            // 
            // advancedTabPage
            // 
            this.advancedTabPage.Controls.Add(this.propertiesGroupBox);
            this.advancedTabPage.Controls.Add(this.stableWeightOptionsGroupBox);
            resources.ApplyResources(this.advancedTabPage, "advancedTabPage");
            this.advancedTabPage.Name = "advancedTabPage";
            this.advancedTabPage.UseVisualStyleBackColor = true;
            this.advancedTabPage.Enter += new System.EventHandler(this.advancedTabPage_Enter);
            // 
            // propertiesGroupBox
            // 
            this.propertiesGroupBox.Controls.Add(this.tareMethodLabel);
            this.propertiesGroupBox.Controls.Add(this.pollingIntervalLabel);
            this.propertiesGroupBox.Controls.Add(this.pollingIntervalNumericUpDown);
            this.propertiesGroupBox.Controls.Add(this.tareMethodComboBox);
            this.propertiesGroupBox.Controls.Add(this.protocolLabel);
            this.propertiesGroupBox.Controls.Add(this.unitsOfMeasureLabel);
            this.propertiesGroupBox.Controls.Add(this.protocolComboBox);
            this.propertiesGroupBox.Controls.Add(this.pollingIntervalUnitslabel);
            this.propertiesGroupBox.Controls.Add(this.unitsOfMeasureComboBox);
            resources.ApplyResources(this.propertiesGroupBox, "propertiesGroupBox");
            this.propertiesGroupBox.Name = "propertiesGroupBox";
            this.propertiesGroupBox.TabStop = false;
            // 
            // tareMethodLabel
            // 
            resources.ApplyResources(this.tareMethodLabel, "tareMethodLabel");
            this.tareMethodLabel.Name = "tareMethodLabel";
            // 
            // pollingIntervalLabel
            // 
            resources.ApplyResources(this.pollingIntervalLabel, "pollingIntervalLabel");
            this.pollingIntervalLabel.Name = "pollingIntervalLabel";
            // 
            // pollingIntervalNumericUpDown
            // 
            resources.ApplyResources(this.pollingIntervalNumericUpDown, "pollingIntervalNumericUpDown");
            this.pollingIntervalNumericUpDown.Name = "pollingIntervalNumericUpDown";
            this.pollingIntervalNumericUpDown.ValueChanged += new System.EventHandler(this.pollingIntervalNumericUpDown_ValueChanged);
            // 
            // tareMethodComboBox
            // 
            resources.ApplyResources(this.tareMethodComboBox, "tareMethodComboBox");
            this.tareMethodComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tareMethodComboBox.FormattingEnabled = true;
            this.tareMethodComboBox.Name = "tareMethodComboBox";
            this.tareMethodComboBox.SelectedIndexChanged += new System.EventHandler(this.tareComboBox_SelectedIndexChanged);
            // 
            // protocolLabel
            // 
            resources.ApplyResources(this.protocolLabel, "protocolLabel");
            this.protocolLabel.Name = "protocolLabel";
            // 
            // unitsOfMeasureLabel
            // 
            resources.ApplyResources(this.unitsOfMeasureLabel, "unitsOfMeasureLabel");
            this.unitsOfMeasureLabel.Name = "unitsOfMeasureLabel";
            // 
            // protocolComboBox
            // 
            resources.ApplyResources(this.protocolComboBox, "protocolComboBox");
            this.protocolComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.protocolComboBox.FormattingEnabled = true;
            this.protocolComboBox.Name = "protocolComboBox";
            this.protocolComboBox.SelectedIndexChanged += new System.EventHandler(this.protocolComboBox_SelectedIndexChanged);
            // 
            // pollingIntervalUnitslabel
            // 
            resources.ApplyResources(this.pollingIntervalUnitslabel, "pollingIntervalUnitslabel");
            this.pollingIntervalUnitslabel.Name = "pollingIntervalUnitslabel";
            // 
            // unitsOfMeasureComboBox
            // 
            resources.ApplyResources(this.unitsOfMeasureComboBox, "unitsOfMeasureComboBox");
            this.unitsOfMeasureComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.unitsOfMeasureComboBox.FormattingEnabled = true;
            this.unitsOfMeasureComboBox.Name = "unitsOfMeasureComboBox";
            this.unitsOfMeasureComboBox.SelectedIndexChanged += new System.EventHandler(this.unitsOfMeasureComboBox_SelectedIndexChanged);
            // 
            // stableWeightOptionsGroupBox
            // 
            this.stableWeightOptionsGroupBox.Controls.Add(this.stableWeightMethodComboBox);
            this.stableWeightOptionsGroupBox.Controls.Add(this.stableWeightMethodLabel);
            this.stableWeightOptionsGroupBox.Controls.Add(this.maximumVarianceLabel);
            this.stableWeightOptionsGroupBox.Controls.Add(this.millisecondsLabel);
            this.stableWeightOptionsGroupBox.Controls.Add(this.percentLabel);
            this.stableWeightOptionsGroupBox.Controls.Add(this.minimumWeightLabel);
            this.stableWeightOptionsGroupBox.Controls.Add(this.minimumWeightTextBox);
            this.stableWeightOptionsGroupBox.Controls.Add(this.maximumVarianceTextBox);
            this.stableWeightOptionsGroupBox.Controls.Add(this.stableWeightPeriodLabel);
            this.stableWeightOptionsGroupBox.Controls.Add(this.stableWeightPeriodNumericUpDown);
            this.stableWeightOptionsGroupBox.Controls.Add(this.minimumWeightUnitsComboBox);
            resources.ApplyResources(this.stableWeightOptionsGroupBox, "stableWeightOptionsGroupBox");
            this.stableWeightOptionsGroupBox.Name = "stableWeightOptionsGroupBox";
            this.stableWeightOptionsGroupBox.TabStop = false;
            // 
            // stableWeightMethodComboBox
            // 
            resources.ApplyResources(this.stableWeightMethodComboBox, "stableWeightMethodComboBox");
            this.stableWeightMethodComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.stableWeightMethodComboBox.FormattingEnabled = true;
            this.stableWeightMethodComboBox.Name = "stableWeightMethodComboBox";
            this.stableWeightMethodComboBox.SelectedIndexChanged += new System.EventHandler(this.stableWeightComboBox_SelectedIndexChanged);
            // 
            // stableWeightMethodLabel
            // 
            resources.ApplyResources(this.stableWeightMethodLabel, "stableWeightMethodLabel");
            this.stableWeightMethodLabel.Name = "stableWeightMethodLabel";
            // 
            // maximumVarianceLabel
            // 
            resources.ApplyResources(this.maximumVarianceLabel, "maximumVarianceLabel");
            this.maximumVarianceLabel.Name = "maximumVarianceLabel";
            // 
            // millisecondsLabel
            // 
            resources.ApplyResources(this.millisecondsLabel, "millisecondsLabel");
            this.millisecondsLabel.Name = "millisecondsLabel";
            // 
            // percentLabel
            // 
            resources.ApplyResources(this.percentLabel, "percentLabel");
            this.percentLabel.Name = "percentLabel";
            // 
            // minimumWeightLabel
            // 
            resources.ApplyResources(this.minimumWeightLabel, "minimumWeightLabel");
            this.minimumWeightLabel.Name = "minimumWeightLabel";
            // 
            // minimumWeightTextBox
            // 
            resources.ApplyResources(this.minimumWeightTextBox, "minimumWeightTextBox");
            this.minimumWeightTextBox.Name = "minimumWeightTextBox";
            // 
            // maximumVarianceTextBox
            // 
            resources.ApplyResources(this.maximumVarianceTextBox, "maximumVarianceTextBox");
            this.maximumVarianceTextBox.Name = "maximumVarianceTextBox";
            this.maximumVarianceTextBox.TextChanged += new System.EventHandler(this.maximumVarianceTextBox_TextChanged);
            // 
            // stableWeightPeriodLabel
            // 
            resources.ApplyResources(this.stableWeightPeriodLabel, "stableWeightPeriodLabel");
            this.stableWeightPeriodLabel.Name = "stableWeightPeriodLabel";
            // 
            // stableWeightPeriodNumericUpDown
            // 
            resources.ApplyResources(this.stableWeightPeriodNumericUpDown, "stableWeightPeriodNumericUpDown");
            this.stableWeightPeriodNumericUpDown.Name = "stableWeightPeriodNumericUpDown";
            this.stableWeightPeriodNumericUpDown.ValueChanged += new System.EventHandler(this.stableWeightPeriodNumericUpDown_ValueChanged);
            // 
            // minimumWeightUnitsComboBox
            // 
            resources.ApplyResources(this.minimumWeightUnitsComboBox, "minimumWeightUnitsComboBox");
            this.minimumWeightUnitsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.minimumWeightUnitsComboBox.FormattingEnabled = true;
            this.minimumWeightUnitsComboBox.Name = "minimumWeightUnitsComboBox";
            this.minimumWeightUnitsComboBox.SelectedIndexChanged += new System.EventHandler(this.minimumWeightUnitsComboBox_SelectedIndexChanged);
            // 
            // selectConnectionControl
            // 
            resources.ApplyResources(this.selectConnectionControl, "selectConnectionControl");
            this.selectConnectionControl.Name = "selectConnectionControl";
            // 
            // ScalePropertiesForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.mainTableLayoutPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScalePropertiesForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.ScalePropertiesForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ScalePropertiesForm_HelpRequested);
            this.mainTableLayoutPanel.ResumeLayout(false);
            this.mainTableLayoutPanel.PerformLayout();
            this.bottomFlowLayoutPanel.ResumeLayout(false);
            this.mainTabControl.ResumeLayout(false);
            this.generalTabPage.ResumeLayout(false);
            this.generalTabPage.PerformLayout();
            this.generalTableLayoutPanel.ResumeLayout(false);
            this.generalTableLayoutPanel.PerformLayout();
            this.connectionTabPage.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.advancedTabPage.ResumeLayout(false);
            this.propertiesGroupBox.ResumeLayout(false);
            this.propertiesGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pollingIntervalNumericUpDown)).EndInit();
            this.stableWeightOptionsGroupBox.ResumeLayout(false);
            this.stableWeightOptionsGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.stableWeightPeriodNumericUpDown)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion Windows Form Designer generated code


        /// <summary>
        /// Event handler for the Scale Properties load.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScalePropertiesForm_Load(object sender, EventArgs e)
        {
            // Make sure we have what we need to proceed
            string standardMessageBoxCaption = string.Format(Resources.ScalePropertiesErrorCaption,
                _originalScaleName ?? Resources.IdsScale);
            // The definition is checked first because the model message below reads
            // _scaleDefinition.ScaleModel.
            if (_scaleDefinition == null)
            {
                MessageBox.Show(Resources.ScalePropertiesMissingScaleErrorMessage,
                    standardMessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
                return;
            }
            // _scaleModel is null when the constructor found no definition, an empty ModelsMap, or
            // no entry for the definition's model.
            if (_scaleModel == null)
            {
                string fullMessage = string.Format(Resources.ScalePropertiesMissingModelErrorMessage,
                    _scaleDefinition.ScaleModel);
                MessageBox.Show(fullMessage, standardMessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
                return;
            }

            Text = string.Format(Resources.IdsProperties, _scaleDefinition.ScaleName);
            // The General page is loaded at open, also before switching, so its fields hold the
            // stored name when the switch raises Deselecting on it and when OK later copies the
            // name back; focus may start outside the page, so its Enter need not come.
            generalTabPage_Enter(sender, e);
            if (_initialTab == InitialTab.ConnectionTab)
            {
                mainTabControl.SelectedTab = connectionTabPage;
            }
        }


        /// <summary>
        /// Event handler for the OK button click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void okButton_Click(object sender, EventArgs e)
        {
            // This will validate the last tab visited, or the current tab.

            // Have to create event args to use the main tab deselecting method.
            TabControlCancelEventArgs tabArgs = new TabControlCancelEventArgs(mainTabControl.SelectedTab, 
                mainTabControl.SelectedIndex, false, TabControlAction.Deselecting);
            // Only the tab now showing is checked here. Other tabs were checked by the Deselecting
            // event when the user left them, and tabs never opened are neither checked nor written
            // back.
            mainTabControl_Deselecting(null, tabArgs);
            // okButton carries DialogResult OK, so a failed check must reset DialogResult to None
            // or the dialog closes anyway.
            if (tabArgs.Cancel)
            {
                // Extra protection.
                DialogResult = DialogResult.None;
                return;
            }

            // Accept the changes in all of our pages.
            GeneralPage_Accept();
            // Each Accept writes only if its page was loaded, so pages never visited leave the
            // definition as it was.
            ConnectionPage_Accept();
            AdvancedPage_Accept();
        }


        /// <summary>
        /// Event handler for the main tab control deselecting event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mainTabControl_Deselecting(object sender, TabControlCancelEventArgs e)
        {
            // Delegate the Deselecting event to the Validating event on the selected tab (if it exists).
            CancelEventArgs cancelArgs = new CancelEventArgs();
            // During Deselecting, SelectedTab is still the tab being left, so that tab's own check
            // runs.
            if (mainTabControl.SelectedTab == generalTabPage)
            {
                generalTabPage_Validating(sender, cancelArgs);
            }
            else if (mainTabControl.SelectedTab == connectionTabPage)
            {
                connectionTabPage_Validating(sender, cancelArgs);
            }
            else if (mainTabControl.SelectedTab == advancedTabPage)
            {
                advancedTabPage_Validating(sender, cancelArgs);
            }
            // Only cancellation is passed back; the validators show their own messages.
            e.Cancel = cancelArgs.Cancel;
        }


        /// <summary>
        ///  Help button click event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void helpButton_Click(object sender, EventArgs e)
        {
            OnHelpRequested(new HelpEventArgs(MousePosition));
        }


        /// <summary>
        /// Context sensitive help support.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="hlpevent"></param>
        private void ScalePropertiesForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpUtility.ShowTopic(this, "ScaleProperties.html");
            hlpevent.Handled = true;
        }
        #endregion Methods


        #region events

        #region General

        /// <summary>
        /// This provides a workaround that I think is needed on W2K and below, if not all platforms.
        /// The issue is that the tab pages contents don't show up until you click the tab page.  This
        /// forces that to happen automatically the first time so it looks like all the tab pages will show
        /// right from the start.
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void generalTabPage_Enter(object sender, EventArgs e)
        {
            // Skipped when Load found no definition or model. The flag keeps a return visit from
            // overwriting the user's edits.
            if (_scaleModel != null && _scaleDefinition != null && !_generalPageLoaded)
            {
                GeneralPage_Load();
                _generalPageLoaded = true;
            }
        }


        /// <summary>
        /// Event handler for the General tab validating event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void generalTabPage_Validating(object sender, CancelEventArgs e)
        {
            // A page that was never loaded has nothing to check and is accepted.
            if (_generalPageLoaded)
            {
                string newScaleName = null; // To clean up scopes.
                if (scaleNameTextBox.Text != null)
                {
                    newScaleName = scaleNameTextBox.Text.Trim();
                }
                // Whitespace-only names trim to empty and are rejected.
                if (string.IsNullOrEmpty(newScaleName))
                {
                    e.Cancel = true;
                    MessageBox.Show(Resources.EmptyScaleNameErrorMessage, Resources.EmptyScaleNameErrorCaption,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    scaleNameTextBox.Focus();
                    return;
                }
                // This comparison is exact, so a change only in case skips the duplicate search.
                // That search compares with the current culture ignoring case. _uniqueScaleNames
                // never holds this scale's own name, so keeping the original name always passes.
                if (newScaleName != _originalScaleName)
                {
                    foreach (string scaleName in _uniqueScaleNames)
                    {
                        if (string.Compare(newScaleName, scaleName, StringComparison.CurrentCultureIgnoreCase) == 0)
                        {
                            e.Cancel = true;
                            MessageBox.Show(Resources.DuplicateScaleNameErrorMessage,
                                Resources.DuplicateScaleNameErrorCaption,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                            scaleNameTextBox.Focus();
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Load the General tab with data.
        /// </summary>
        private void GeneralPage_Load()
        {
            ScaleModel scaleModel;
            if (_scaleModelsDepot.ModelsMap.TryGetValue(_scaleDefinition.ScaleModel, out scaleModel))
            {
                scaleModelText.Text = scaleModel.Name;
            }
            else
            {
                scaleModelText.Text = "";
            }
            scaleNameTextBox.Text = _scaleDefinition.ScaleName;
            scaleCommentTextBox.Text = _scaleDefinition.Comment;
        }


        /// <summary>
        /// Accept any changes in the General tab to the data.
        /// </summary>
        private void GeneralPage_Accept()
        {
            if (_generalPageLoaded)
            {
                // Trimmed the same way the name was checked, so the stored name is the one that
                // passed validation.
                _scaleDefinition.ScaleName = scaleNameTextBox.Text.Trim();
                _scaleDefinition.Comment = scaleCommentTextBox.Text;
            }
        }
        #endregion General

        #region Connection

        /// <summary>
        /// Event handler for enter on the connection tab so we can do our lazy loading thing.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void connectionTabPage_Enter(object sender, EventArgs e)
        {
            // Loaded once only, so returning to the tab keeps the user's edits.
            if (!_connectionPageLoaded)
            {
                ConnectionPage_Load();
                _connectionPageLoaded = true;
            }
        }

        /// <summary>
        /// The event handler for the connection tab page validating event which fires
        /// before it loses focus.  This lets us cancel off the tab to do validations if 
        /// necessary.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void connectionTabPage_Validating(object sender, CancelEventArgs e)
        {
            // A page never opened is not checked.
            if (_connectionPageLoaded && !selectConnectionControl.ValidateUserInputs())
            {
                // Don't let go of the page.
                 e.Cancel = true;
            }
        }
            
        /// <summary>
        /// Retrieve the data for the tab and initialize the UI.
        /// </summary>
        private void ConnectionPage_Load()
        {
            // Set up our scale model.
            ScaleModel scaleModel = null;
            
            SerialPortSettings defaultSerialSettings = null;
            TcpPortSettings defaultTcpSettings = null;
            // If the model is not in the map, both defaults stay null and are passed on as such.
            if (_scaleModelsDepot.ModelsMap.TryGetValue(_scaleDefinition.ScaleModel, out scaleModel))
            {
                defaultSerialSettings = scaleModel.DefaultSerialPortSettings;
                defaultTcpSettings = scaleModel.DefaultTcpIpPortSettings;
            }
            selectConnectionControl.Initialize
                (_scaleDefinition.PortSettings, defaultSerialSettings, defaultTcpSettings);
        }

        #endregion Connection

        /// <summary>
        /// This will run the scale test dialog with a new scale defined with the information provided.
        /// 
        /// </summary>
        /// <remarks>I don't think the error messages will fly.  In order for that to work here
        /// we need to pass the scale name in.</remarks>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void testButton_Click(object sender, EventArgs e)
        {
            // This will validate the last tab visited, or the current tab.

            // Have to create event args to use the main tab deselect method.
            TabControlCancelEventArgs tabArgs = new TabControlCancelEventArgs(mainTabControl.SelectedTab, 
                mainTabControl.SelectedIndex, false, TabControlAction.Deselecting);
            mainTabControl_Deselecting(null, tabArgs);
            // Same check as OK, on the current tab only. On failure the test does not run.
            if (tabArgs.Cancel)
            {
                return;
            }
       
            // Accept the changes in all of our pages.
            GeneralPage_Accept();
            // The pages are accepted into _scaleDefinition before the test, so the test runs with
            // the values on screen.
            ConnectionPage_Accept();
            AdvancedPage_Accept();

            // Create a controller from our criteria.
            IScale scaleProtocol = GetScaleProtocol(_selectedProtocolName);

            // Run the test dialog.

            // Using _uniqueScaleNames, resulted in an untestable scale if the scale was unsaved.
            ScaleTestForm scaleTestForm = new ScaleTestForm(_scaleDefinition, scaleProtocol);
            // The test gets the same ScaleDefinition object and the protocol for
            // _selectedProtocolName, which is null when that name is not in ScaleProtocolsMap.
            scaleTestForm.ShowDialog(this);
        }

        #region Connection

        /// <summary>
        /// Perform the connection page's accept actions.
        /// </summary>
        private void ConnectionPage_Accept()
        {
            if (_connectionPageLoaded)
            {
                _scaleDefinition.PortSettings = selectConnectionControl.PortSettings;
            }
        }
        #endregion Connection

        #region Advanced
        /// <summary>
        /// This provides a workaround that I think is needed on W2K and below, if not all platforms.
        /// The issue is that the tab pages contents don't show up until you click the tab page.  This
        /// forces that to happen automatically the first time so it looks like all the tab pages will show
        /// right from the start.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void advancedTabPage_Enter(object sender, EventArgs e)
        {
            // While _loadingAdvancedPage is true, every change handler on this page returns early,
            // so filling the controls writes nothing into _protocolSettings or the definition. The
            // only writes during loading are the Simulated fallbacks in the reload methods, which
            // set _protocolSettings directly.
            if (!_advancedPageLoaded)
            {
                // We are loading data in such a way as to trigger combo boxes/etc event changed handlers, which
                // means that data may be put back into the scale as a result of this loading, so clear out the
                // dirty flag at the end.
                _loadingAdvancedPage = true;

                // Either load from our scale or create a new protocol settings object.
                if (_scaleDefinition.ProtocolSettings == null)
                {
                    // A definition without protocol settings starts from a fresh object. Either
                    // way, the definition only receives _protocolSettings in AdvancedPage_Accept.
                    _protocolSettings = new ProtocolSettings();
                }
                else
                {
                    // Use a clone so we don't directly edit the existing one either.
                    _protocolSettings = _scaleDefinition.ProtocolSettings.Clone() as ProtocolSettings;
                }

                // Initialize our model/protocol combo boxes
                bool protocolSelected = false;
                foreach (string protocolName in _scaleModel.SupportedProtocols)
                {
                    // We override ToString so the combo box has a friendlier name.
                    ProtocolComboBoxItem protocolItem = null;
                    if (protocolName == _scaleModel.DefaultProtocol)
                    {
                        // Only the displayed text carries the default marker. ProtocolName keeps
                        // the raw name used for lookups and comparisons.
                        string itemDisplayName = string.Format("{0} [{1}]", protocolName, Resources.IdsDefault);
                        protocolItem = new ProtocolComboBoxItem(protocolName, itemDisplayName);
                    }
                    else
                    {
                        protocolItem = new ProtocolComboBoxItem(protocolName, protocolName);
                    }
                    protocolComboBox.Items.Add(protocolItem);

                    // Set the initial selection based on the saved value.                    
                    if (!protocolSelected)
                    {
                        // No other protocol is selected, see if this is the one.
                        if (protocolName == _selectedProtocolName)
                        {
                            // The first item matching the saved name is selected.
                            protocolComboBox.SelectedItem = protocolItem;
                            protocolSelected = true;
                        }
                    }
                }
                // Make sure something was chosen as the default model.
                if (!protocolSelected)
                {
                    // Try to find the default one.
                    if (_scaleModel.DefaultProtocol != null)
                    {
                        ProtocolComboBoxItem protocolComboBoxItem;
                        foreach (object item in protocolComboBox.Items)
                        {
                            protocolComboBoxItem = item as ProtocolComboBoxItem;
                            Debug.Assert(protocolComboBoxItem != null);
                            if (protocolComboBoxItem.ProtocolName == _scaleModel.DefaultProtocol)
                            {
                                protocolComboBox.SelectedItem = protocolComboBoxItem;
                                _selectedProtocolName = protocolComboBoxItem.ProtocolName;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Hmmm... set it to the first one.
                        protocolComboBox.SelectedIndex = 0;
                        // The name is recorded as well, since later lookups use
                        // _selectedProtocolName rather than the combo box.
                        _selectedProtocolName = ((ProtocolComboBoxItem)protocolComboBox.SelectedItem).ProtocolName;
                    }
                }

                // The None entry is added ahead of the real units, so a saved None can be
                // selected.
                PopulateUnitsComboBox();
                SetUnitsComboBox();

                // Get the scale protocol implementation to initialize our combo boxes dependent upon
                // the selected protocol.
                IScale scaleProtocol = GetScaleProtocol(_selectedProtocolName);
                ReloadTareMethodComboBox(scaleProtocol);
                ReloadStableWeightMethodComboBox(scaleProtocol);
                
                // Minimum and Maximum are set before Value because NumericUpDown throws
                // ArgumentOutOfRangeException for a value outside its range. The saved polling
                // interval must lie within 10 to 10000.
                pollingIntervalNumericUpDown.Minimum = 10;
                pollingIntervalNumericUpDown.Maximum = 10000;
                pollingIntervalNumericUpDown.Value = _protocolSettings.PollingInterval;

                // Set up the minimum weight stuff.
                minimumWeightTextBox.Text = string.Format("{0, 0:f2}", _protocolSettings.MinimumStableWeight.Value);

                // Setup our units drop down.
                WeightUnitsItem[] unitsList = Weight.EnumerateWeightUnits(); 
                // The minimum weight above uses two decimals, so a value of 1.5 shows as 1.50 with
                // the current culture's separator, which Double.Parse reads back in
                // advancedTabPage_Validating. Unlike unitsOfMeasureComboBox, this list gets no
                // separate None entry.
                minimumWeightUnitsComboBox.Items.AddRange(unitsList);
                // If the saved units are not in the list, nothing is selected.
                foreach (WeightUnitsItem unitsItem in minimumWeightUnitsComboBox.Items)
                {
                    if (unitsItem.Units == _protocolSettings.MinimumStableWeight.Units)
                    {
                        minimumWeightUnitsComboBox.SelectedItem = unitsItem;
                        break;
                    }
                }

                // Set up the stable weight period stuff.
                stableWeightPeriodNumericUpDown.Minimum = 200;
                // Same order as the polling interval: range first, then the saved period, which
                // must lie within 200 to 20000.
                stableWeightPeriodNumericUpDown.Maximum = 20000;
                stableWeightPeriodNumericUpDown.Value = _protocolSettings.StableWeightPeriod;
                // Seeds the value that UpdateEmulationParameters restores into the control
                // whenever the stabilization options are enabled.
                _previousStableWeightPeriod = _protocolSettings.StableWeightPeriod;

                // Set up the maximum variance.
                _previousMaximumVarianceText = string.Format("{0, 0:f2}", _protocolSettings.MaximumPercentChange);

                // Setup the enabled stuff based on the stable wiehgt mode.
                UpdateEmulationParameters();

                // Done loading.
                _advancedPageLoaded = true;
                // Cleared last, after UpdateEmulationParameters has filled the period and variance
                // controls.
                _loadingAdvancedPage = false;
            }
        }

        private IScale GetScaleProtocol(string protocolName)
        {
            ProtocolBase scaleProtocol = null;
            // Returns null when the name is not in ScaleProtocolsMap. The reload methods then do
            // nothing, and UpdateEmulationParameters leaves the stabilization options enabled.
            _scaleModelsDepot.ScaleProtocolsMap.TryGetValue(protocolName, out scaleProtocol);
            return scaleProtocol;
        }

        /// <summary>
        /// Populate the units of measure combo box.
        /// </summary>
        private void PopulateUnitsComboBox()
        {
            // Set up our Use Scale Units.
            unitsOfMeasureComboBox.Items.Add(new WeightUnitsItem(global::Weight.WeightUnits.None, 
                Weight.GetLocalizedUnitName(global::Weight.WeightUnits.None)));

            // Enumerate the rest of the units and add them.
            unitsOfMeasureComboBox.Items.AddRange(Weight.EnumerateWeightUnits());
        }


        /// <summary>
        /// Set the selection in the weights combo box to match the scale definition.
        /// </summary>
        private void SetUnitsComboBox()
        {
            // Loop through all items and find the one with the match.
            foreach (WeightUnitsItem item in unitsOfMeasureComboBox.Items)
            {
                // No break: if several items share the units, the last one is selected. If none
                // match, the selection is left as it was.
                if (item.Units == _scaleDefinition.WeightUnits)
                {
                    unitsOfMeasureComboBox.SelectedItem = item;
                }
            }
        }

        /// <summary>
        /// Refresh the selection in the weights combo box based on the current protocol.
        /// </summary>
        private void RefreshUnitsComboBox(IScale selectedScaleProtocol)
        {
            // SetUnitsComboBox selects from _scaleDefinition.WeightUnits, so whatever
            // GuessWeightUnits does to the definition must happen first.
            _scaleDefinition.GuessWeightUnits(selectedScaleProtocol);
            SetUnitsComboBox();
        }

        /// <summary>
        /// Clear the contents of the tare method combo box and reload it based on the new protocol.
        /// 
        /// </summary>
        /// <param name="selectedScaleProtocol"></param>
        private void ReloadTareMethodComboBox(IScale selectedScaleProtocol)
        {
            // With no protocol, the existing items and selection are kept.
            if (selectedScaleProtocol != null)
            {
                // Clear the combo box and repopulate it.
                tareMethodComboBox.Items.Clear();
                    
                bool tareMethodFound = false;
                TareMethod[] commandList = (TareMethod[])Enum.GetValues(typeof(TareMethod));
                foreach (TareMethod method in commandList)
                {
                    // Figure out which items we can place in the combo box.
                    bool showItem = true;
                    // Every tare method is offered except ScaleTare, which depends on the
                    // protocol.
                    if(method == TareMethod.ScaleTare)
                    {
                        // Some protocols either can or can't use this.
                        showItem = selectedScaleProtocol.CanUseScaleTare();
                    }

                    if (showItem)
                    {
                        TareMethodItem tareItem = new TareMethodItem(
                            method, ScaleStrings.GetTareMethodName(method));
                        tareMethodComboBox.Items.Add(tareItem);

                        // Set the initial selection based on the saved value.                    
                        if (tareItem.TareMethod == _protocolSettings.TareMethod)
                        {
                            tareMethodComboBox.SelectedItem = tareItem;
                            tareMethodFound = true;
                        }
                    }
                }

                // Make sure one got selected.
                if (!tareMethodFound)
                {
                    // If none are selected, pick some arbitrary default.

                    // Walk the items until we find the simulated one.
                    foreach (TareMethodItem item in tareMethodComboBox.Items)
                    {
                        // When the saved method is no longer offered, Simulated is selected and
                        // written straight into _protocolSettings without the change handler, so
                        // the fallback holds even while loading.
                        if (item.TareMethod == TareMethod.Simulated)
                        {
                            tareMethodComboBox.SelectedItem = item;
                            break;
                        }
                    }

                    // Since nothing was selected, change the protocol data object.
                    _protocolSettings.TareMethod = TareMethod.Simulated;
                }
            }
        }

        /// <summary>
        /// Reload the stable weight method combo box.
        /// 
        /// </summary>
        /// <param name="selectedScaleProtocol"></param>
        private void ReloadStableWeightMethodComboBox(IScale selectedScaleProtocol)
        {
            if (selectedScaleProtocol != null)
            {
                // Clear the combo box and repopulate it.
                stableWeightMethodComboBox.Items.Clear();
                    
                bool methodFound = false;
                StableWeightMethod[] commandList = (StableWeightMethod[])Enum.GetValues(typeof(StableWeightMethod));
                foreach (StableWeightMethod method in commandList)
                {
                    // Figure out which items we can place in the combo box.
                    bool showItem = true;
                    // LiveProtocol and ImmediateProtocol appear only when the protocol has the
                    // matching command; other methods always appear.
                    if (method == StableWeightMethod.LiveProtocol)
                    {
                        showItem = selectedScaleProtocol.HasStableWeightCommand;
                    }
                    else if (method == StableWeightMethod.ImmediateProtocol)
                    {
                        showItem = selectedScaleProtocol.HasImmediateWeightCommand;
                    }

                    if (showItem)
                    {
                        StableWeightMethodItem stableWeightItem = new StableWeightMethodItem(
                            method, ScaleStrings.GetStableWeightMethodName(method));
                        stableWeightMethodComboBox.Items.Add(stableWeightItem);

                        // Set the initial selection based on the saved value.                    
                        if (stableWeightItem.StableWeightMethod == _protocolSettings.StableWeightMethod)
                        {
                            stableWeightMethodComboBox.SelectedItem = stableWeightItem;
                            methodFound = true;
                        }
                    }
                }

                // Make sure one got selected.
                if (!methodFound)
                {
                    // If none are selected, pick some arbitrary default.

                    // Walk the items until we find the simulated one.
                    foreach (StableWeightMethodItem item in stableWeightMethodComboBox.Items)
                    {
                        // Same fallback as the tare list: Simulated is selected and stored
                        // directly in _protocolSettings.
                        if (item.StableWeightMethod == StableWeightMethod.Simulated)
                        {
                            stableWeightMethodComboBox.SelectedItem = item;
                            break;
                        }
                    }

                    // Since nothing was selected, change the protocol data object.
                    _protocolSettings.StableWeightMethod = StableWeightMethod.Simulated;
                }
            }
        }

        /// <summary>
        /// Update the usage of the scale features based on the currently selected protocol.
        /// 
        /// </summary>
        private void RefreshScaleFeaturesUsage()
        {
            // Tare and stable weight lists are rebuilt before UpdateEmulationParameters, which
            // reads the stable weight selection.
            IScale selectedScaleProtocol = GetScaleProtocol(_selectedProtocolName);
            ReloadTareMethodComboBox(selectedScaleProtocol);
            ReloadStableWeightMethodComboBox(selectedScaleProtocol);
            RefreshUnitsComboBox(selectedScaleProtocol);

            UpdateEmulationParameters();
        }


        /// <summary>
        /// Update the enabled state of the UI based on the mode we're in.
        /// </summary>
        private void UpdateEmulationParameters()
        {
            // Updating the controls that affect our underlying data, so avoid updating it from these..
            _updatingEmulationParameters = true;

            // Get the protocol out of the protocol combo box since it is valid in all protocols, and we're using
            // its data for this now instead o the tab page which may not have loaded its data yet.
            IScale selectedScaleProtocol = GetScaleProtocol((protocolComboBox.SelectedItem as ProtocolComboBoxItem).ProtocolName);

            // The protocol above comes from the combo box selection, not from
            // _selectedProtocolName. If no protocol is found, the stabilization options stay
            // enabled.
            bool areStabilizationOptionsEnabled = true;
            bool areVarianceOptionsEnabled = false;
            if (selectedScaleProtocol != null)
            {
                // Simulated enables the stabilization options only when the protocol has no stable
                // weight command of its own. LiveProtocol always disables them, and every other
                // method leaves them enabled.
                switch((stableWeightMethodComboBox.SelectedItem as StableWeightMethodItem).StableWeightMethod)
                {
                    case StableWeightMethod.Simulated:
                        areStabilizationOptionsEnabled = !selectedScaleProtocol.HasStableWeightCommand;
                        break;
                    case StableWeightMethod.LiveProtocol:
                        areStabilizationOptionsEnabled = false;
                        break;
                    default:
                        break;
                }
            }

            // Now turn on/off the controls.
            minimumWeightLabel.Enabled = !areVarianceOptionsEnabled;
            minimumWeightTextBox.Enabled = !areVarianceOptionsEnabled;
            minimumWeightUnitsComboBox.Enabled = !areVarianceOptionsEnabled;

            stableWeightPeriodLabel.Enabled = areStabilizationOptionsEnabled;
            stableWeightPeriodNumericUpDown.Enabled = areStabilizationOptionsEnabled;
            millisecondsLabel.Enabled = areStabilizationOptionsEnabled;
            maximumVarianceTextBox.Enabled = areStabilizationOptionsEnabled;
            maximumVarianceLabel.Enabled = areStabilizationOptionsEnabled;
            percentLabel.Enabled = areStabilizationOptionsEnabled;
            // When the options come back on, the period and variance controls are refilled from
            // the saved values. When they go off, only the variance text is blanked, and the
            // period control keeps whatever it showed.
            if (areStabilizationOptionsEnabled)
            {
                // These writes raise the period and variance change handlers.
                // _updatingEmulationParameters, set at the top, keeps those handlers from copying
                // the restored or blanked value back into the saved fields.
                stableWeightPeriodNumericUpDown.Value = _previousStableWeightPeriod;
                maximumVarianceTextBox.Text = _previousMaximumVarianceText;
            }
            else
            {
                maximumVarianceTextBox.Text = "";
            }
            // Cleared only after every control write above, so none of them reaches the saved
            // period or variance text.
            _updatingEmulationParameters = false;
        }


        /// <summary>
        /// Event handler for the tareComboBox selection changing.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tareComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Tare changes go only to _protocolSettings; the definition receives them on Accept.
            if (!_loadingAdvancedPage)
            {
                _protocolSettings.TareMethod = ((TareMethodItem)tareMethodComboBox.SelectedItem).TareMethod;
            }
        }

        /// <summary>
        /// Event handler for the stable weight combo box selection changing.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void stableWeightComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_loadingAdvancedPage)
            {
                // Set the selected method in our settings.
                _protocolSettings.StableWeightMethod = ((StableWeightMethodItem)stableWeightMethodComboBox.SelectedItem).StableWeightMethod;

                // Enable the appropriate UI for this.
                UpdateEmulationParameters();
            }
        }

        /// <summary>
        /// The event handler for the polling interval value changing.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pollingIntervalNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (!_loadingAdvancedPage)
            {
                // Update our settings object with the value.
                _protocolSettings.PollingInterval = (int)pollingIntervalNumericUpDown.Value;
            }
        }

        /// <summary>
        /// The event handler for the minimum weight combo changing.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void minimumWeightUnitsComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_loadingAdvancedPage)
            {
                // Update our settings object with the value.
                _protocolSettings.MinimumStableWeight.Units = ((WeightUnitsItem)minimumWeightUnitsComboBox.SelectedItem).Units;
            }
        }

        /// <summary>
        /// The event handler for the stablization period changing.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void stableWeightPeriodNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (!_loadingAdvancedPage && !_updatingEmulationParameters)
            {
                // Saved only for user edits. UpdateEmulationParameters writes this control itself
                // and must not overwrite the saved period.
                _previousStableWeightPeriod = (int)stableWeightPeriodNumericUpDown.Value;
            }
        }

        /// <summary>
        /// The event handler for the stablization percent changing.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void maximumVarianceTextBox_TextChanged(object sender, EventArgs e)
        {
            if (!_loadingAdvancedPage && !_updatingEmulationParameters)
            {
                // Also records an emptied box, so a cleared field fails parsing when the tab is
                // left.
                _previousMaximumVarianceText = maximumVarianceTextBox.Text;
            }
        }

        /// <summary>
        /// Event handler for the protocol changing in the combo box.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void protocolComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_loadingAdvancedPage)
            {
                ProtocolComboBoxItem comboBoxItem = protocolComboBox.SelectedItem as ProtocolComboBoxItem;
                Debug.Assert(comboBoxItem != null);
                // Set before RefreshScaleFeaturesUsage, which looks the protocol up by
                // _selectedProtocolName.
                _selectedProtocolName = comboBoxItem.ProtocolName;
                RefreshScaleFeaturesUsage();
            }
        }

        /// <summary>
        /// Event handler for the units combo box changing.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void unitsOfMeasureComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_loadingAdvancedPage)
            {
                // Unlike the other options, units go straight into the definition rather than into
                // _protocolSettings.
                _scaleDefinition.WeightUnits = ((WeightUnitsItem)unitsOfMeasureComboBox.SelectedItem).Units;
            }
        }

        /// <summary>
        /// Use this function any time you need to get the name of a control out from
        /// behind the accelerator on a label.
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        private string GetNameOfControl(Control control)
        {
            // Example: "&Minimum weight: " becomes "Minimum weight". Trailing colons and spaces go
            // first, then every ampersand.
            string labelName = control.Text;
            // Trim off any ":" and spaces.
            labelName = labelName.TrimEnd(new char[] {':', ' '});
            // Trim off any double && for getting accelerator alteration.
            labelName = labelName.Replace("&", "");
            return labelName;
        }

        /// <summary>
        /// Event handler for the advanced tab deselecting.  This will do the parameter checking.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void advancedTabPage_Validating(object sender, CancelEventArgs e)
        {
            // labelName is updated before each step that can throw, so the message names the field
            // being read when the exception occurred.
            string labelName = "";
            try
            {
                // Update our settings from the advanced tab page.
                // Update the minimum stable weight.
                labelName = GetNameOfControl(minimumWeightLabel);
                // Double.Parse uses the current culture and throws on empty or unreadable text,
                // which the catch turns into the invalid-value message.
                double minWeightValue = Double.Parse(minimumWeightTextBox.Text);
                _protocolSettings.MinimumStableWeight.Value = minWeightValue;

                // Update the stable weight period.
                labelName = GetNameOfControl(maximumVarianceLabel);
                // Empty text is not copied, so the saved variance text survives the blanking done
                // by UpdateEmulationParameters.
                if (!string.IsNullOrEmpty(maximumVarianceTextBox.Text))
                {
                    _previousMaximumVarianceText = maximumVarianceTextBox.Text;
                }

                // A disabled period control leaves the stored period as it was.
                if (stableWeightPeriodNumericUpDown.Enabled)
                {
                    _protocolSettings.StableWeightPeriod = _previousStableWeightPeriod;
                }
                
                // Parsed from the saved text, which holds the user's last entry even while the box
                // shows something else.
                if (maximumVarianceTextBox.Enabled)
                {
                    // Update the percent change.
                    double maxVarianceValue = Double.Parse(_previousMaximumVarianceText);
                    _protocolSettings.MaximumPercentChange = maxVarianceValue;
                }

                // An exception from the protocol's own check is reported the same way and also
                // keeps the user on the tab.
                _protocolSettings.Validate(GetScaleProtocol(_selectedProtocolName));
            }
            catch (System.Exception)
            {
                MessageBox.Show(string.Format(Resources.InvalidValueMessage, labelName), Resources.InvalidValueCaption,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
                return;
            }

            // All parameters are good, continue.
        }

        /// <summary>
        /// Copy our advanced page settings out to our connection.
        /// </summary>
        private void AdvancedPage_Accept()
        {
            if (_advancedPageLoaded)
            {
                // The edited settings object replaces the definition's own only here, and only
                // when the page was visited. The protocol name goes with it.
                _scaleDefinition.ProtocolSettings = _protocolSettings;
                _scaleDefinition.ProtocolName = _selectedProtocolName;
            }
        }
        #endregion Advanced

        #endregion events

        #region types

        /// <summary>
        ///  Initial Tab. Using on-demand loading for all tabs so we can't just access the tab directly.
        ///  So we can't just specify this as the tab page to start on.
        /// </summary>
        public enum InitialTab
        {
            /// <summary>
            /// Load treats only ConnectionTab specially; any other value starts on the first tab.
            /// </summary>
            GeneralTab,
            ConnectionTab,
        };
        #endregion types

        #region fields

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel mainTableLayoutPanel;
        private System.Windows.Forms.FlowLayoutPanel bottomFlowLayoutPanel;
        private System.Windows.Forms.Button helpButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.TabControl mainTabControl;
        private System.Windows.Forms.TabPage generalTabPage;
        private System.Windows.Forms.TabPage advancedTabPage;
        private System.Windows.Forms.TabPage connectionTabPage;
        private System.Windows.Forms.TableLayoutPanel generalTableLayoutPanel;
        private System.Windows.Forms.Label scaleNameLabel;
        private System.Windows.Forms.TextBox scaleCommentTextBox;
        private System.Windows.Forms.Label scaleCommentLabel;
        private System.Windows.Forms.TextBox scaleNameTextBox;
        private SelectConnectionControl selectConnectionControl;
        private GroupBox propertiesGroupBox;
        private Label protocolLabel;
        private Label unitsOfMeasureLabel;
        private ComboBox unitsOfMeasureComboBox;
        private ComboBox protocolComboBox;
        private GroupBox stableWeightOptionsGroupBox;
        private Label minimumWeightLabel;
        private Label stableWeightPeriodLabel;
        private Label maximumVarianceLabel;
        private TextBox minimumWeightTextBox;
        private TextBox maximumVarianceTextBox;
        private ComboBox minimumWeightUnitsComboBox;
        private Label millisecondsLabel;
        private Label percentLabel;
        private NumericUpDown stableWeightPeriodNumericUpDown;
        private Label tareMethodLabel;
        private Label stableWeightMethodLabel;
        private Label pollingIntervalLabel;
        private ComboBox tareMethodComboBox;
        private ComboBox stableWeightMethodComboBox;
        private NumericUpDown pollingIntervalNumericUpDown;
        private Label scaleModelLabel;
        private Label pollingIntervalUnitslabel;
        private InitialTab _initialTab;
        private ScaleDefinition _scaleDefinition;
        private ScalesDepot _scalesDepot;
        private ScaleModelsDepot _scaleModelsDepot;
        private ScaleModel _scaleModel;
        private string _selectedProtocolName;
        private string _originalScaleName;
        private List<string> _uniqueScaleNames;
        private bool _generalPageLoaded;
        private bool _connectionPageLoaded;
        private bool _advancedPageLoaded;

        /// <summary>
        /// Holds our protocol data, this can either be a copy of our scale definition's protocol
        /// settings or a newly created one.
        /// </summary>
        private ProtocolSettings _protocolSettings;
        private TableLayoutPanel tableLayoutPanel2;
        private Button testButton;
        private Label scaleModelText;

        /// <summary>
        /// When true, don't pay attention to control event handlers.
        /// </summary>
        private bool _loadingAdvancedPage;

        /// <summary>
        /// The content of our maximum  variance timer control, so we can update the data behind it if we are
        /// in a time-based stabilization mode where not allowed to see the weight value used for this.
        /// </summary>
        private int _previousStableWeightPeriod;

        /// <summary>
        /// The content of our maximum variance percent text box so can we can update it's data from automaitc
        /// mode changes at run time.
        /// </summary>
        private string _previousMaximumVarianceText;

        /// <summary>
        /// When true, don't save off the selection changes happening for this control.
        /// </summary>
        private bool _updatingEmulationParameters;
        #endregion fields
    }
}
