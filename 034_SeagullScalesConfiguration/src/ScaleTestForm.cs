/*
 * `ScaleTestForm_Shown` first checks that the protocol has a stable or an immediate weight
 * command, then reads once and starts `pollTimer` only if that read succeeded. Each tick stops the
 * timer, reads again and restarts the timer only on success, so a failed connection ends polling
 * with its message left in the status label. `_connection` is opened by the first `ReadWeight` and
 * reused by every later one, until `Dispose` releases it with the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Seagull.Framework.Controls;
using Seagull.Scales.Configuration.Properties;
using Seagull.Scales.IO;
using Seagull.Scales.Protocol;

namespace Seagull.Scales.Configuration
{
    /// <summary>
    /// Tries a scale definition out: connects to the scale, asks for the weight every polling
    /// interval with the protocol's stable or immediate weight command, and shows the weight read
    /// from the reply, with the reply itself.
    /// </summary>
    public class ScaleTestForm : FrameworkForm
    {
        /// <summary>
        /// The longest wait, in milliseconds, for a reply.
        /// </summary>
        private const int ReplyTimeout = 1000;

        private readonly ScaleDefinition _scale;
        private readonly ProtocolBase _protocol;
        /// <summary>
        /// Null until the first read creates it; it stays null if creating it throws.
        /// </summary>
        private ScaleConnection _connection;

        private Label weightLabel;
        private TextBox replyTextBox;
        private Label statusLabel;
        private Button closeButton;
        private Timer pollTimer;

        public ScaleTestForm(ScaleDefinition scale, IScale protocol)
        {
            _scale = scale;
            // This is null when the given `IScale` is not a `ProtocolBase`; the form then only
            // shows the no-protocol message and never reads.
            _protocol = protocol as ProtocolBase;
            // `InitializeComponent` reads `_scale` for the title and creates `pollTimer`, so it
            // must come after `_scale` is set and before the interval is set.
            this.InitializeComponent();
            ProtocolSettings settings = scale.ProtocolSettings ?? new ProtocolSettings();
            // The interval is at least 10 ms, so a setting of 0 becomes 10; a Windows Forms timer
            // refuses intervals below 1.
            this.pollTimer.Interval = Math.Max(10, settings.PollingInterval);
        }

        /// <summary>
        /// Asks the scale for its weight once and shows the result. Returns false when the
        /// connection failed, and the failure is shown instead.
        /// </summary>
        private bool ReadWeight()
        {
            // The stable command is used when it exists and either the settings ask for
            // `LiveProtocol` or there is no immediate command. Example: with both commands and
            // another method, the immediate command is used. The command and its response pattern
            // are always taken from the same kind.
            bool stable = _protocol.HasStableWeightCommand
                && ((_scale.ProtocolSettings ?? new ProtocolSettings()).StableWeightMethod == StableWeightMethod.LiveProtocol || !_protocol.HasImmediateWeightCommand);
            byte[] command = stable ? _protocol.StableWeightCommand : _protocol.ImmediateWeightCommand;
            string pattern = stable ? _protocol.StableWeightResponsePattern : _protocol.ImmediateWeightResponsePattern;
            try
            {
                if (_connection == null)
                {
                    // A failure here or in `Query` lands in the catch below, so the connection is
                    // simply retried on the next call while `_connection` is still null.
                    _connection = new ScaleConnection(_scale.PortSettings);
                }

                string reply = ScaleStrings.ConvertToString(_connection.Query(command, ReplyTimeout));
                // The reply is parsed with the pattern of the command that was sent and the
                // scale's own units.
                Weight weight = ScaleResponse.ParseWeight(pattern, reply, _scale.WeightUnits);
                this.replyTextBox.Text = reply;
                this.weightLabel.Text = weight == null ? string.Empty : weight.ToString();
                // An empty reply and a reply without a weight are only reported; both return true,
                // so polling goes on.
                this.statusLabel.Text = reply.Length == 0 ? Resources.IdsScaleTestNoReply
                    : weight == null ? Resources.IdsScaleTestNoWeight : string.Empty;
                return true;
            }
            catch (Exception exception)
            {
                // Any exception, from connecting, querying or parsing, returns false, and both
                // callers then leave the timer stopped.
                this.statusLabel.Text = string.Format(Resources.IdsScaleTestConnectionError, exception.Message);
                return false;
            }
        }

        private void ScaleTestForm_Shown(object sender, EventArgs e)
        {
            if (_protocol == null || (!_protocol.HasStableWeightCommand && !_protocol.HasImmediateWeightCommand))
            {
                this.statusLabel.Text = Resources.IdsScaleTestNoProtocol;
                return;
            }

            if (this.ReadWeight())
            {
                this.pollTimer.Start();
            }
        }

        private void pollTimer_Tick(object sender, EventArgs e)
        {
            // The timer waits while the scale is asked, and stops for good once the connection
            // fails.
            this.pollTimer.Stop();
            if (this.ReadWeight())
            {
                this.pollTimer.Start();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.pollTimer.Dispose();
                // The connection exists only if a read was ever attempted and creating it
                // succeeded.
                if (_connection != null)
                {
                    _connection.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Docked controls are laid out from the last one added backwards. The close button
        /// therefore takes the bottom, the weight label the top with the reply box under it, and
        /// the status label fills what remains.
        /// </summary>
        private void InitializeComponent()
        {
            this.weightLabel = new Label();
            this.replyTextBox = new TextBox();
            this.statusLabel = new Label();
            this.closeButton = new Button();
            this.pollTimer = new Timer();
            this.SuspendLayout();

            this.weightLabel.Dock = DockStyle.Top;
            this.weightLabel.Font = new Font(FontFamily.GenericSansSerif, 24F, FontStyle.Bold);
            this.weightLabel.Height = 60;
            this.weightLabel.Name = "weightLabel";
            this.weightLabel.TextAlign = ContentAlignment.MiddleCenter;
            this.replyTextBox.Dock = DockStyle.Top;
            this.replyTextBox.Name = "replyTextBox";
            this.replyTextBox.ReadOnly = true;
            this.statusLabel.Dock = DockStyle.Fill;
            this.statusLabel.Name = "statusLabel";
            this.closeButton.DialogResult = DialogResult.Cancel;
            this.closeButton.Dock = DockStyle.Bottom;
            this.closeButton.Name = "closeButton";
            this.closeButton.Text = Resources.IdsClose;
            this.pollTimer.Tick += new EventHandler(this.pollTimer_Tick);

            this.CancelButton = this.closeButton;
            this.ClientSize = new Size(360, 180);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.replyTextBox);
            this.Controls.Add(this.weightLabel);
            this.Controls.Add(this.closeButton);
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.Name = "ScaleTestForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = string.Format(Resources.IdsScaleTestTitle, _scale.ScaleName);
            this.Shown += new EventHandler(this.ScaleTestForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
