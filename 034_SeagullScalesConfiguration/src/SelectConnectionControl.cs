using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Seagull.Framework.Utility;
using Seagull.Scales.Configuration.Properties;

namespace Seagull.Scales.Configuration
{
    /// <summary>
    /// Provides the ability to select and configure a connection.
    /// </summary>
    public partial class SelectConnectionControl : UserControl
    {

        #region Public members

        /// <summary>
        /// Delegate defined for the OnUpdateButtonStates event.
        /// </summary>
        public delegate void UpdateButtonHandler(object sender, EventArgs e);

        /// <summary>
        /// Raised by the UpdateButtonStates() method so that dependent button states can be updated.
        /// </summary>
        public event UpdateButtonHandler OnUpdateButtonStates;

        #endregion

        #region Private variables declaration

        /// <summary>
        /// These two items are compared by reference elsewhere, so they must stay the same
        /// instances for the life of the control.
        /// </summary>
        ConnectionItem _serialConnectionItem = new ConnectionItem(ScaleDefinition.ConnectionType.Rs232);
        ConnectionItem _tcpIpConnectionItem = new ConnectionItem(ScaleDefinition.ConnectionType.TcpIp);

        /// <summary>
        /// Read once in the constructor, so ports that appear later are not listed until the
        /// control is created again.
        /// </summary>
        string[] _localSerialPortNames;                  // Holds the local serial port names

        // Connection settings
        SerialPortSettings _serialPortSettings;          // Holds a copy of selected local serial port configuration
        TcpPortSettings _tcpPortSettings;                // Holds a copy of selected remote port configuration

        /// <summary>
        /// True while Initialize fills the lists, so the SelectedIndexChanged handlers do not react
        /// to items being added or selected in code.
        /// </summary>
        bool _initializingControls;                      // Notes whether the controls are being initialized.

        #endregion

        #region Constructor

        /// <summary>
        /// The initializer for the Connection control class.
        /// </summary>
        public SelectConnectionControl()
        {
            InitializeComponent();

            //get the list of the serial ports supported on this machine.
            _localSerialPortNames = System.IO.Ports.SerialPort.GetPortNames();
        }

        #endregion

        #region Public properties

        /// <summary>
        /// The type of connection selection.
        /// </summary>
        [Browsable(false)]
        public ScaleDefinition.ConnectionType SelectedConnectionType
        {
            get
            {
                // Throws NullReferenceException when nothing is selected, for example before
                // Initialize or when no connection type was added.
                return (connectionComboBox.SelectedItem as ConnectionItem).PortType;
            }
        }

        /// <summary>
        /// The port settings that are currently being displayed.
        /// </summary>
        [Browsable(false)]
        public PortSettings PortSettings
        {
            get
            {
                // May return null when Initialize had no settings for the selected type.
                if (SelectedConnectionType == ScaleDefinition.ConnectionType.Rs232)
                {
                    return _serialPortSettings;
                }
                else
                {
                    return _tcpPortSettings;
                }
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Initializes the connection control for the specified view.
        /// </summary>
        /// <param name="portSettings">Current PortSettings</param>
        /// <param name="defaultSerialPortSettings">The settings to use if no serial port exists.</param>
        /// <param name="defaultTcpIpPortSettings">The settings to use if no TCP/IP port exists.</param>
        public void Initialize(PortSettings portSettings, SerialPortSettings defaultSerialPortSettings, TcpPortSettings defaultTcpIpPortSettings)
        {
            _initializingControls = true;

            connectionComboBox.Items.Clear();
 
            // With null portSettings, both fields keep whatever an earlier call left, and the
            // defaults are ignored.
            if (portSettings != null)
            {
                if (portSettings is SerialPortSettings)
                {
                    _serialPortSettings = portSettings as SerialPortSettings;
                    if (defaultTcpIpPortSettings != null)
                    {
                        // The default is cloned so that edits made here never change the caller's
                        // default object.
                        _tcpPortSettings = defaultTcpIpPortSettings.Clone() as TcpPortSettings;
                    }
                }
                else
                {
                    // The caller's object is stored as is, not copied, so host and port edits
                    // write straight into it.
                    _tcpPortSettings = portSettings as TcpPortSettings;
                    if (defaultSerialPortSettings != null)
                    {
                        _serialPortSettings = defaultSerialPortSettings.Clone() as SerialPortSettings;
                    }
                }
            }

            // local serial port information
            if (_serialPortSettings != null)
            {
                serialPortControl.InitializeSerialPortSettings(_serialPortSettings);

                portComboBox.Items.Clear();

                // Serial is offered only when this machine has at least one serial port. Otherwise
                // the serial settings are held but cannot be selected.
                if ((_localSerialPortNames != null) && (_localSerialPortNames.Length > 0))
                {
                    // Sorts the field in place, so later calls see the sorted order too.
                    Array.Sort(_localSerialPortNames);
                    connectionComboBox.Items.Add(_serialConnectionItem);

                    portComboBox.Items.AddRange(_localSerialPortNames);

                    foreach (string serialPortName in _localSerialPortNames)
                    {
                        // The match ignores case, so a stored "com1" selects "COM1". If nothing
                        // matches, no port is selected and the serial settings control stays
                        // hidden.
                        if (StringUtility.EqualInvariantCultureIgnoreCase(_serialPortSettings.PortName, serialPortName))
                        {
                            portComboBox.SelectedItem = serialPortName;
                            break;
                        }
                    }
                }
            }

            // remote port information
            if (_tcpPortSettings != null)
            {
                // TCP settings always carry the fixed port name "TCP/IP".
                if (_tcpPortSettings.PortName != "TCP/IP")
                {
                    _tcpPortSettings.PortName = "TCP/IP";
                }

                connectionComboBox.Items.Add(_tcpIpConnectionItem);

                // Setting Text raises hostNameTextBox_TextChanged, which is not guarded by
                // _initializingControls and writes the same value back.
                hostNameTextBox.Text = _tcpPortSettings.HostNameOrIpAddress;
                // The up-down only accepts 1 to 65535. A stored PortNumber outside that range
                // makes this throw ArgumentOutOfRangeException.
                portNumberUpDown.Value = _tcpPortSettings.PortNumber;
            }

            // If the requested item was not added (serial with no local ports), SelectedItem stays
            // null and the fallback below applies.
            if (portSettings is SerialPortSettings)
            {
                connectionComboBox.SelectedItem = _serialConnectionItem;
            }
            else
            {
                connectionComboBox.SelectedItem = _tcpIpConnectionItem;
            }

            // Falls back to the first available type. With an empty list nothing is selected.
            if ((connectionComboBox.SelectedItem == null) && (connectionComboBox.Items.Count > 0))
            {
                connectionComboBox.SelectedIndex = 0;
            }
            
            // Called directly because the change handlers are suppressed while
            // _initializingControls is true.
            UpdateButtonStates();

            _initializingControls = false;
        }

        /// <summary>
        /// Validates that the user selection is a valid connection.
        /// </summary>
        /// <returns>A boolean indicating whether the current settings are valid.</returns>
        public bool ValidateUserInputs()
        {
            // Get the events data from the controls
            int portNumber = (int)portNumberUpDown.Value;

            ConnectionItem selectedConnection = connectionComboBox.SelectedItem as ConnectionItem;

            if (selectedConnection != null)
            {
                if (selectedConnection.PortType == ScaleDefinition.ConnectionType.Rs232)
                {
                    if (portComboBox.SelectedItem as string == null)
                    {
                        MessageBox.Show(Resources.IdsSelectCOMPort, Resources.IdsCOMPortSetup, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        portComboBox.Focus();
                        return false;
                    }
                }
                else
                {
                    // A host name of only whitespace counts as empty, but the untrimmed text is
                    // what gets stored.
                    if (string.IsNullOrEmpty(hostNameTextBox.Text.Trim()))
                    {
                        MessageBox.Show(Resources.IdsEnterValidHostName, Resources.IdsTcpPortSetup, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        hostNameTextBox.Focus();
                        return false;
                    }

                    if (portNumber == 0)
                    {
                        MessageBox.Show(Resources.IdsEnterValidPort, Resources.IdsTcpPortSetup, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        portNumberUpDown.Focus();
                        return false;
                    }
                }
            }
            else
            {
                MessageBox.Show(Resources.IdsSelectConnectionType, Resources.IdsConnectionOptions, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        #endregion
        
        #region Private Functions

        /// <summary>
        /// Updates the button states when the selected port changes.
        /// </summary>
        private void UpdateButtonStates()
        {
            bool isNetworkConnection = connectionComboBox.SelectedItem == _tcpIpConnectionItem;
            
            // Batches the visibility changes below into a single layout pass.
            mainTableLayoutPanel.SuspendLayout();

            // Handle the ports related controls
            portLabel.Visible = !isNetworkConnection;
            portComboBox.Visible = !isNetworkConnection;
            // The serial settings are shown only once a port has been picked.
            serialPortControl.Visible = !isNetworkConnection && portComboBox.SelectedIndex >= 0;

            // Handle the TCP/IP related controls
            hostNameLabel.Visible = isNetworkConnection;
            hostNameTextBox.Visible = isNetworkConnection;
            addressSampleLabel.Visible = isNetworkConnection;
            portNumberLabel.Visible = isNetworkConnection;
            portNumberUpDown.Visible = isNetworkConnection;

            mainTableLayoutPanel.ResumeLayout();

            if (OnUpdateButtonStates != null)
            {
                // Raised on every call, including from Initialize while _initializingControls is
                // still true.
                OnUpdateButtonStates(this, new EventArgs());
            }
        }

        /// <summary>
        /// Event handler for when the user selects a new port.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The event data associated with this event.</param>
        private void connectionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_initializingControls)
            {
                UpdateButtonStates();
            }
        }
        
        /// <summary>
        /// Updates the serial port settings when the portComboBox selection changes.
        /// </summary>
        /// <param name="sender">The object doing the sending.</param>
        /// <param name="e">The event data associated with this event.</param>
        private void portComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_initializingControls)
            {
                string port = portComboBox.SelectedItem as string;

                if (port != null && _serialPortSettings != null)
                {
                    // The choice goes to serialPortControl, which was given _serialPortSettings in
                    // Initialize.
                    serialPortControl.PortName = port;
                }

                UpdateButtonStates();
            }
        }

        /// <summary>
        /// Updates the TCP/IP port settings when the address changes.
        /// </summary>
        /// <param name="sender">The object doing the sending.</param>
        /// <param name="e">The event data associated with this event.</param>
        private void hostNameTextBox_TextChanged(object sender, EventArgs e)
        {
            if (_tcpPortSettings != null)
            {
                _tcpPortSettings.HostNameOrIpAddress = hostNameTextBox.Text;
            }
        }

        /// <summary>
        /// Updates the TCP/IP port settings when the port number changes.
        /// </summary>
        /// <param name="sender">The object doing the sending.</param>
        /// <param name="e">The event data associated with this event.</param>
        private void portNumberUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (_tcpPortSettings != null)
            {
                int port = (int)portNumberUpDown.Value;

                // Zero is never stored, which keeps the last positive port number.
                if (port > 0)
                {
                    _tcpPortSettings.PortNumber = port;
                }
            }
        }
        #endregion

    }
}
