/*
 * Lets the user pick serial or TCP/IP as the default connection and shows only the inputs that fit
 * that choice. The two items are created once and compared by reference, so callers must select
 * SerialConnectionItem or TcpIpConnectionItem rather than new items of the same type. The combo
 * box, the serial control and the port spinner are exposed so the caller can fill and read them;
 * the spinner allows ports 1 to 65535.
 */
using System;
using System.Windows.Forms;
using Seagull.Scales.Configuration.Properties;

namespace Seagull.Scales.Configuration
{
    /// <summary>
    /// Chooses how a new scale model is connected by default: its serial settings, or the TCP/IP
    /// port number.
    /// </summary>
    internal class DefaultConnectionControl : UserControl
    {
        private readonly ConnectionItem _serialConnectionItem = new ConnectionItem(ScaleDefinition.ConnectionType.Serial);
        private readonly ConnectionItem _tcpIpConnectionItem = new ConnectionItem(ScaleDefinition.ConnectionType.TcpIp);

        private TableLayoutPanel mainTableLayoutPanel;
        private Label connectionLabel;
        private ComboBox defaultConnectionComboBox;
        private SerialPortControl serialPortControl;
        private Label portNumberLabel;
        private NumericUpDown portNumberUpDown;

        public DefaultConnectionControl()
        {
            this.InitializeComponent();
            this.defaultConnectionComboBox.Items.Add(_serialConnectionItem);
            this.defaultConnectionComboBox.Items.Add(_tcpIpConnectionItem);
            // InitializeComponent has already wired the handler, so this selection runs it and
            // hides the port number row from the start.
            this.defaultConnectionComboBox.SelectedItem = _serialConnectionItem;
        }

        public ComboBox DefaultConnectionComboBox
        {
            get { return this.defaultConnectionComboBox; }
        }

        public ConnectionItem SerialConnectionItem
        {
            get { return _serialConnectionItem; }
        }

        public ConnectionItem TcpIpConnectionItem
        {
            get { return _tcpIpConnectionItem; }
        }

        public SerialPortControl SerialPortControl
        {
            get { return this.serialPortControl; }
        }

        public NumericUpDown PortNumberUpDown
        {
            get { return this.portNumberUpDown; }
        }

        /// <summary>
        /// Shows the serial settings for a serial connection and the port number for TCP/IP.
        /// </summary>
        private void defaultConnectionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any selection other than the TCP/IP item, including no selection, counts as serial.
            bool tcpIp = this.defaultConnectionComboBox.SelectedItem == _tcpIpConnectionItem;
            this.serialPortControl.Visible = !tcpIp;
            this.portNumberLabel.Visible = tcpIp;
            this.portNumberUpDown.Visible = tcpIp;
        }

        private void InitializeComponent()
        {
            this.mainTableLayoutPanel = new TableLayoutPanel();
            this.connectionLabel = new Label();
            this.defaultConnectionComboBox = new ComboBox();
            this.serialPortControl = new SerialPortControl();
            this.portNumberLabel = new Label();
            this.portNumberUpDown = new NumericUpDown();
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
            this.mainTableLayoutPanel.Controls.Add(this.connectionLabel, 0, 0);
            this.mainTableLayoutPanel.Controls.Add(this.defaultConnectionComboBox, 1, 0);
            this.mainTableLayoutPanel.Controls.Add(this.portNumberLabel, 0, 1);
            this.mainTableLayoutPanel.Controls.Add(this.portNumberUpDown, 1, 1);
            this.mainTableLayoutPanel.Controls.Add(this.serialPortControl, 0, 2);
            this.mainTableLayoutPanel.SetColumnSpan(this.serialPortControl, 2);

            this.connectionLabel.AutoSize = true;
            this.connectionLabel.Anchor = AnchorStyles.Left;
            this.connectionLabel.Text = Resources.IdsDefaultConnectionLabel;
            this.defaultConnectionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.defaultConnectionComboBox.Dock = DockStyle.Fill;
            this.defaultConnectionComboBox.Name = "defaultConnectionComboBox";
            this.defaultConnectionComboBox.SelectedIndexChanged += new EventHandler(this.defaultConnectionComboBox_SelectedIndexChanged);
            this.portNumberLabel.AutoSize = true;
            this.portNumberLabel.Anchor = AnchorStyles.Left;
            this.portNumberLabel.Text = Resources.IdsPortNumberLabel;
            this.portNumberUpDown.Minimum = 1;
            this.portNumberUpDown.Maximum = 65535;
            this.portNumberUpDown.Name = "portNumberUpDown";
            this.serialPortControl.Dock = DockStyle.Fill;
            this.serialPortControl.Name = "serialPortControl";

            this.Controls.Add(this.mainTableLayoutPanel);
            this.Name = "DefaultConnectionControl";
            this.Size = new System.Drawing.Size(400, 250);
            this.mainTableLayoutPanel.ResumeLayout(false);
            this.mainTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
