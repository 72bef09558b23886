/*
 * Edits a model's name and manufacturer and hands the protocol lists to a nested
 * ProtocolSelectionControl. Initialize must run before ValidateControl, which reads the models
 * depot that Initialize stores. Names are read trimmed, so leading and trailing spaces never
 * count. Validation checks this control's own fields first and defers to the protocol control only
 * when they pass.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Seagull.Framework.Utility;
using Seagull.Scales.Configuration.Properties;

namespace Seagull.Scales.Configuration
{
    /// <summary>
    /// Edits a scale model: its name, manufacturer, the protocols it supports and the default one.
    /// </summary>
    public class ScaleModelPropertiesControl : UserControl
    {
        /// <summary>
        /// Set by Initialize and read here only to look up existing model names.
        /// </summary>
        private ScaleModelsDepot _scaleModelsDepot;

        /// <summary>
        /// The model being edited, or null for a new model; its current name is exempt from the
        /// duplicate check.
        /// </summary>
        private ScaleModel _scaleModel;

        private TableLayoutPanel mainTableLayoutPanel;
        private Label modelNameLabel;
        private TextBox modelNameTextBox;
        private Label manufacturerLabel;
        private TextBox manufacturerTextBox;
        private ProtocolSelectionControl protocolSelectionControl;

        public ScaleModelPropertiesControl()
        {
            this.InitializeComponent();
        }

        public string ModelName
        {
            get { return this.modelNameTextBox.Text.Trim(); }
        }

        public string ManufacturerName
        {
            get { return this.manufacturerTextBox.Text.Trim(); }
        }

        /// <summary>
        /// Gets the protocol chosen as the model's default, or null.
        /// </summary>
        public IScale DefaultProtocol
        {
            get { return this.protocolSelectionControl.DefaultProtocol; }
        }

        /// <summary>
        /// Fills the fields from the model, or leaves them empty for a new model (null).
        /// Protocols added or edited here go into the models depot.
        /// </summary>
        public void Initialize(ScalesDepot scalesDepot, ScaleModelsDepot scaleModelsDepot, ScaleModel scaleModel)
        {
            _scaleModelsDepot = scaleModelsDepot;
            _scaleModel = scaleModel;
            this.modelNameTextBox.Text = scaleModel == null ? string.Empty : scaleModel.Name;
            this.manufacturerTextBox.Text = scaleModel == null ? string.Empty : scaleModel.ManufacturerName;
            // A missing model or default protocol is passed on as an empty string rather than
            // null.
            this.protocolSelectionControl.Initialize(
                scaleModel == null ? string.Empty : (scaleModel.DefaultProtocol ?? string.Empty), scalesDepot, scaleModelsDepot, scaleModel);
        }

        public List<string> GetSupportedProtocols()
        {
            return this.protocolSelectionControl.GetSupportedProtocols();
        }

        /// <summary>
        /// Checks that the model has a name no other model has (case ignored), a manufacturer, and
        /// supported and default protocols. Messages tell the user what is wrong unless quiet.
        /// </summary>
        public bool ValidateControl(bool quiet)
        {
            string message = null;
            Control field = null;
            // Checks stop at the first failure (empty name, then empty manufacturer, then a
            // clashing name), so at most one message is shown.
            if (this.ModelName.Length == 0)
            {
                message = Resources.IdsEnterModelName;
                field = this.modelNameTextBox;
            }
            else if (this.ManufacturerName.Length == 0)
            {
                message = Resources.IdsEnterManufacturerName;
                field = this.manufacturerTextBox;
            }
            else
            {
                foreach (string name in _scaleModelsDepot.ModelsMap.Keys)
                {
                    // A match with the edited model's own name is skipped. Renaming "Scale A" to
                    // "SCALE A" therefore passes, while a new model (null) named "scale a" fails
                    // if "Scale A" already exists.
                    if (StringUtility.EqualInvariantCultureIgnoreCase(name, this.ModelName)
                        && (_scaleModel == null || !StringUtility.EqualInvariantCultureIgnoreCase(name, _scaleModel.Name)))
                    {
                        message = string.Format(Resources.IdsDuplicateModelName, this.ModelName);
                        field = this.modelNameTextBox;
                        break;
                    }
                }
            }

            if (message != null)
            {
                // In quiet mode nothing is shown and focus stays where it is; the caller just gets
                // false.
                if (!quiet)
                {
                    MessageBox.Show(message, Resources.IdsScaleModelProperties, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    field.Focus();
                }

                return false;
            }

            // Reached only when name and manufacturer pass, and the protocol control's answer
            // becomes this method's answer.
            return this.protocolSelectionControl.ValidateControl();
        }

        private void InitializeComponent()
        {
            this.mainTableLayoutPanel = new TableLayoutPanel();
            this.modelNameLabel = new Label();
            this.modelNameTextBox = new TextBox();
            this.manufacturerLabel = new Label();
            this.manufacturerTextBox = new TextBox();
            this.protocolSelectionControl = new ProtocolSelectionControl();
            this.mainTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();

            this.mainTableLayoutPanel.ColumnCount = 2;
            this.mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.mainTableLayoutPanel.RowCount = 3;
            this.mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.mainTableLayoutPanel.Dock = DockStyle.Fill;
            this.mainTableLayoutPanel.Controls.Add(this.modelNameLabel, 0, 0);
            this.mainTableLayoutPanel.Controls.Add(this.modelNameTextBox, 1, 0);
            this.mainTableLayoutPanel.Controls.Add(this.manufacturerLabel, 0, 1);
            this.mainTableLayoutPanel.Controls.Add(this.manufacturerTextBox, 1, 1);
            this.mainTableLayoutPanel.Controls.Add(this.protocolSelectionControl, 0, 2);
            this.mainTableLayoutPanel.SetColumnSpan(this.protocolSelectionControl, 2);

            this.modelNameLabel.AutoSize = true;
            this.modelNameLabel.Anchor = AnchorStyles.Left;
            this.modelNameLabel.Text = Resources.IdsModelNameLabel;
            this.modelNameTextBox.Dock = DockStyle.Fill;
            this.modelNameTextBox.Name = "modelNameTextBox";
            this.manufacturerLabel.AutoSize = true;
            this.manufacturerLabel.Anchor = AnchorStyles.Left;
            this.manufacturerLabel.Text = Resources.IdsManufacturerLabel;
            this.manufacturerTextBox.Dock = DockStyle.Fill;
            this.manufacturerTextBox.Name = "manufacturerTextBox";
            this.protocolSelectionControl.Dock = DockStyle.Fill;
            this.protocolSelectionControl.Name = "protocolSelectionControl";

            this.Controls.Add(this.mainTableLayoutPanel);
            this.Name = "ScaleModelPropertiesControl";
            this.Size = new System.Drawing.Size(420, 330);
            this.mainTableLayoutPanel.ResumeLayout(false);
            this.mainTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
