/*
 * A dialog that edits an existing scale model in place. OK first validates the fields and shows
 * messages; on failure the DialogResult is reset to None so the dialog stays open. On success the
 * model is overwritten from the control, and the scales depot is asked to move references from the
 * old name to the new one. Cancel changes nothing, because the model is written only on OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Seagull.Framework.Controls;
using Seagull.Scales.Configuration.Properties;

namespace Seagull.Scales.Configuration
{
    /// <summary>
    /// Edits a user-defined scale model. On OK, ScaleModel holds the edited model, and the scales
    /// of the depot that used the model's old name use the new one.
    /// </summary>
    public class ScaleModelPropertiesForm : FrameworkForm
    {
        private readonly ScalesDepot _scalesDepot;
        private readonly ScaleModelsDepot _scaleModelsDepot;
        private readonly ScaleModel _scaleModel;

        private ScaleModelPropertiesControl scaleModelPropertiesControl;
        private FlowLayoutPanel buttonsFlowLayoutPanel;
        private Button okButton;
        private Button cancelButton;

        public ScaleModelPropertiesForm(ScalesDepot scalesDepot, ScaleModelsDepot scaleModelsDepot, ScaleModel scaleModel)
        {
            _scalesDepot = scalesDepot;
            _scaleModelsDepot = scaleModelsDepot;
            _scaleModel = scaleModel;
            this.InitializeComponent();
            this.scaleModelPropertiesControl.Initialize(scalesDepot, scaleModelsDepot, scaleModel);
        }

        public ScaleModel ScaleModel
        {
            get { return _scaleModel; }
        }

        public ScalesDepot ScalesDepot
        {
            get { return _scalesDepot; }
        }

        public ScaleModelsDepot ScaleModelsDepot
        {
            get { return _scaleModelsDepot; }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (!this.scaleModelPropertiesControl.ValidateControl(false))
            {
                this.DialogResult = DialogResult.None;
                return;
            }

            // The old name has to be captured before it is overwritten, since
            // UpdateScaleModelReferences needs both the old and the new name.
            string oldName = _scaleModel.Name;
            _scaleModel.Name = this.scaleModelPropertiesControl.ModelName;
            _scaleModel.ManufacturerName = this.scaleModelPropertiesControl.ManufacturerName;
            _scaleModel.SupportedProtocols = this.scaleModelPropertiesControl.GetSupportedProtocols();
            IScale defaultProtocol = this.scaleModelPropertiesControl.DefaultProtocol;
            // Having no default protocol is stored as an empty string, which Initialize reads back
            // as empty.
            _scaleModel.DefaultProtocol = defaultProtocol == null ? string.Empty : defaultProtocol.Name;
            ScalesDepot.UpdateScaleModelReferences(oldName, _scaleModel.Name, _scalesDepot, _scaleModelsDepot);
        }

        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            base.OnHelpRequested(hevent);
            HelpUtility.ShowTopic(this, "ScaleModelProperties.html");
            // F1 opens this dialog's help topic, and Handled stops any further help processing of
            // the event.
            hevent.Handled = true;
        }

        /// <summary>
        /// The buttons flow right to left and Cancel is added first, so OK sits to the left of
        /// Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.scaleModelPropertiesControl = new ScaleModelPropertiesControl();
            this.buttonsFlowLayoutPanel = new FlowLayoutPanel();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.buttonsFlowLayoutPanel.SuspendLayout();
            this.SuspendLayout();

            this.scaleModelPropertiesControl.Dock = DockStyle.Fill;
            this.scaleModelPropertiesControl.Name = "scaleModelPropertiesControl";
            this.buttonsFlowLayoutPanel.AutoSize = true;
            this.buttonsFlowLayoutPanel.Dock = DockStyle.Bottom;
            this.buttonsFlowLayoutPanel.FlowDirection = FlowDirection.RightToLeft;
            this.buttonsFlowLayoutPanel.Controls.Add(this.cancelButton);
            this.buttonsFlowLayoutPanel.Controls.Add(this.okButton);
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.Text = Resources.IdsOK;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Text = Resources.IdsCancelText;

            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(440, 400);
            this.Controls.Add(this.scaleModelPropertiesControl);
            this.Controls.Add(this.buttonsFlowLayoutPanel);
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.Name = "ScaleModelPropertiesForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = Resources.IdsScaleModelProperties;
            this.buttonsFlowLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
