/*
 * Lets the user edit a SerialPortSettings object through five drop-down lists: baud rate, data
 * bits, parity, stop bits and flow control. The constructor fills each list with a fixed set of
 * choices. InitializeSerialPortSettings then binds a settings object and selects the entries that
 * match its values. From then on, each selection change writes straight back into that same
 * object, which PortSettings returns, so callers read the edits from the instance they passed in.
 * A settings object must be bound before any selection changes, because every handler dereferences
 * it.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace Seagull.Scales.Configuration
{
    /// <summary>
    /// This User Control allow to configure the serial port
    /// </summary>
    internal partial class SerialPortControl : UserControl
    {
        /// <summary>
        /// Pairs a localized display name with a Parity value; ToString returns the name so the
        /// combo box shows text while the handler reads the enum.
        /// </summary>
        internal class ParityItem
        {
            public string _name;
            public Parity _parity;

            public ParityItem(string name, Parity parity)
            {
                _name = name;
                _parity = parity;
            }
            public override string ToString()
            {
                return _name;
            }
        }

        /// <summary>
        /// Same pairing, for the Handshake values offered in the flow control list.
        /// </summary>
        internal class FlowControlItem
        {
            public string _name;
            public Handshake _handShake;

            public FlowControlItem(string name, Handshake hs)
            {
                _name = name;
                _handShake = hs;
            }
            public override string ToString()
            {
                return _name;
            }
        }

        /// <summary>
        /// Same pairing, for the StopBits values.
        /// </summary>
        internal class StopBitsItem
        {
            public string _name;
            public StopBits _stopBits;

            public StopBitsItem(string name, StopBits stopBits)
            {
                _name = name;
                _stopBits = stopBits;
            }
            public override string ToString()
            {
                return _name;
            }
        }

        /// <summary>
        /// Serial port settings
        /// </summary>
        private SerialPortSettings m_serialPortSettings;

        /// <summary>
        /// Contructor
        /// </summary>
        public SerialPortControl()
        {
            // The combo boxes are created by InitializeComponent, so it must run before
            // PopulateControls adds items to them.
            InitializeComponent();
            PopulateControls();
        }

        /// <summary>
        /// Property called by the designer to get and set the name of the serial port
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string PortName
        {
            get
            {
                // Until InitializeSerialPortSettings binds a settings object, the getter returns
                // null and the setter does nothing.
                if (m_serialPortSettings == null)
                    return null;

                return m_serialPortSettings.PortName;
            }
            set
            {
                if (m_serialPortSettings != null)
                    m_serialPortSettings.PortName = value;
            }
        }

        /// <summary>
        /// Property to get the serial port setting
        /// </summary>
        public SerialPortSettings PortSettings
        {
            get { return m_serialPortSettings; }
        }

        /// <summary>
        /// Initialization method
        /// </summary>
        /// <param name="initialPortSettings">serial port settings</param>
        public void InitializeSerialPortSettings(SerialPortSettings initialPortSettings)
        {
            // Stored first because setting SelectedItem below raises SelectedIndexChanged, and
            // those handlers write into m_serialPortSettings; for a value present in the list, the
            // handler writes back the same value it was selected from.
            m_serialPortSettings = initialPortSettings;
            PortName = initialPortSettings.PortName;
            // Baud and data-bit entries are boxed ints, so selection matches by value: a BaudRate
            // of 9600 selects the 9600 entry.
            baudComboBox.SelectedItem = m_serialPortSettings.BaudRate;
            dataBitsComboBox.SelectedItem = m_serialPortSettings.DataBits;

            // Parity entries are wrapper objects, so the matching wrapper is found by comparing
            // its enum; the first match is selected, and with no match the current selection is
            // left as it was.
            foreach (ParityItem item in parityComboBox.Items)
            {
                if (item._parity == m_serialPortSettings.Parity)
                {
                    parityComboBox.SelectedItem = item;
                    break;
                }
            }

            foreach (StopBitsItem item in stopBitsComboBox.Items)
            {
                if (item._stopBits == m_serialPortSettings.StopBits)
                {
                    stopBitsComboBox.SelectedItem = item;
                    break;
                }
            }

            foreach (FlowControlItem item in flowControlComboBox.Items)
            {
                if (item._handShake == m_serialPortSettings.Handshake)
                {
                    flowControlComboBox.SelectedItem = item;
                    break;
                }
            }
        }

        /// <summary>
        /// Method to populate the combobox
        /// </summary>
        private void PopulateControls()
        {
            // The baud rates offered to the user; a rate not in this array has no entry to select.
            int[] baudRateItems = { 110, 300, 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200, 230400, 460800, 921600 };

            foreach (int value in baudRateItems)
            {
                baudComboBox.Items.Add(value);
            }

            dataBitsComboBox.Items.Add(5);
            dataBitsComboBox.Items.Add(6);
            dataBitsComboBox.Items.Add(7);
            dataBitsComboBox.Items.Add(8);

            parityComboBox.Items.Add(new ParityItem(Properties.Resources.IdsEven, Parity.Even));
            parityComboBox.Items.Add(new ParityItem(Properties.Resources.IdsOdd, Parity.Odd));
            parityComboBox.Items.Add(new ParityItem(Properties.Resources.IdsNone, Parity.None));
            parityComboBox.Items.Add(new ParityItem(Properties.Resources.IdsMark, Parity.Mark));
            parityComboBox.Items.Add(new ParityItem(Properties.Resources.IdsSpace, Parity.Space));

            stopBitsComboBox.Items.Add(new StopBitsItem(Properties.Resources.IdsOne, StopBits.One));
            stopBitsComboBox.Items.Add(new StopBitsItem(Properties.Resources.IdsOnePointFive, StopBits.OnePointFive));
            stopBitsComboBox.Items.Add(new StopBitsItem(Properties.Resources.IdsTwo, StopBits.Two));

            flowControlComboBox.Items.Add(new FlowControlItem(Properties.Resources.IdsNone, Handshake.None));
            flowControlComboBox.Items.Add(new FlowControlItem(Properties.Resources.IdsXOnXOff, Handshake.XOnXOff));
            // The Hardware choice maps to RequestToSend, and the Both choice maps to
            // RequestToSendXOnXOff, which combines it with XOn/XOff.
            flowControlComboBox.Items.Add(new FlowControlItem(Properties.Resources.IdsHardware, Handshake.RequestToSend));
            flowControlComboBox.Items.Add(new FlowControlItem(Properties.Resources.IdsBoth, Handshake.RequestToSendXOnXOff));
        }

        #region Combobox notification
        /// <summary>
        /// Baudrate combobox notification
        /// </summary>
        private void baudComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The entries are boxed ints, so the cast unboxes the selected rate directly into the
            // bound settings.
            m_serialPortSettings.BaudRate =(int) baudComboBox.SelectedItem;
        }

        /// <summary>
        /// DataBits combobox notification
        /// </summary>
        private void dataBitsComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_serialPortSettings.DataBits = (int)dataBitsComboBox.SelectedItem;
        }

        /// <summary>
        /// Parity combobox notification
        /// </summary>
        private void parityComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The list holds only ParityItem objects added by PopulateControls, so the cast yields
            // the item whose enum is copied.
            m_serialPortSettings.Parity = (parityComboBox.SelectedItem as ParityItem)._parity;
        }

        /// <summary>
        /// Stop bits combobox notification
        /// </summary>
        private void stopBitsComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Copies the StopBits enum carried by the selected wrapper.
            m_serialPortSettings.StopBits = (stopBitsComboBox.SelectedItem as StopBitsItem)._stopBits;
        }

        /// <summary>
        /// Flow Control combobox notification
        /// </summary>
        private void flowControlComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Copies the Handshake enum carried by the selected wrapper.
            m_serialPortSettings.Handshake = (flowControlComboBox.SelectedItem as FlowControlItem)._handShake;
        }
        #endregion
    }
}
