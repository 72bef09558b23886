/*
 * The constructor adds the depot's protocol objects themselves to a sorted list, which orders and
 * shows them by their display text, and selects the first one if any. Double-clicking a selected
 * entry clicks OK, which closes the form with OK, and the caller then reads `SelectedProtocol`
 * back from the list's selection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Seagull.Framework.Controls;
using Seagull.Scales.Configuration.Properties;

namespace Seagull.Scales.Configuration
{
    /// <summary>
    /// Picks one of the depot's protocols, listed by name.
    /// </summary>
    public class SelectProtocolForm : FrameworkForm
    {
        private ListBox protocolListBox;
        private FlowLayoutPanel buttonsFlowLayoutPanel;
        private Button okButton;
        private Button cancelButton;

        public SelectProtocolForm(ScaleModelsDepot scaleModelsDepot)
        {
            this.InitializeComponent();
            foreach (KeyValuePair<string, ProtocolBase> protocol in scaleModelsDepot.ScaleProtocolsMap)
            {
                this.protocolListBox.Items.Add(protocol.Value);
            }

            if (this.protocolListBox.Items.Count > 0)
            {
                this.protocolListBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Gets the chosen protocol, or null when none is selected.
        /// </summary>
        public ProtocolBase SelectedProtocol
        {
            get { return this.protocolListBox.SelectedItem as ProtocolBase; }
        }

        private void InitializeComponent()
        {
            this.protocolListBox = new ListBox();
            this.buttonsFlowLayoutPanel = new FlowLayoutPanel();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.buttonsFlowLayoutPanel.SuspendLayout();
            this.SuspendLayout();

            this.protocolListBox.Dock = DockStyle.Fill;
            this.protocolListBox.Name = "protocolListBox";
            this.protocolListBox.Sorted = true;
            this.protocolListBox.DoubleClick += (sender, e) => { if (this.SelectedProtocol != null) this.okButton.PerformClick(); };
            this.buttonsFlowLayoutPanel.AutoSize = true;
            this.buttonsFlowLayoutPanel.Dock = DockStyle.Bottom;
            this.buttonsFlowLayoutPanel.FlowDirection = FlowDirection.RightToLeft;
            this.buttonsFlowLayoutPanel.Controls.Add(this.cancelButton);
            this.buttonsFlowLayoutPanel.Controls.Add(this.okButton);
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.Text = Resources.IdsOK;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Text = Resources.IdsCancelText;

            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(300, 300);
            this.Controls.Add(this.protocolListBox);
            this.Controls.Add(this.buttonsFlowLayoutPanel);
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.Name = "SelectProtocolForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = Resources.IdsSelectProtocolTitle;
            this.buttonsFlowLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
