/*
 * A view model that exposes the settings of a SerialInterfacePort to a view. Every setter goes
 * through the undo/redo operation resolved from IoC. It passes the current value, the new value
 * and a lambda that writes a value to the port and raises change notification. Bits per second and
 * data bits are limited to the port class's valid lists. Their getters fall back to the first list
 * entry when the port holds a value outside the list. Parity, stop bits and handshake are written
 * through without checks.
 */
using System;
using System.Collections.Generic;
using Caliburn.Micro;
using System.IO.Ports;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    public class SerialPortSettingViewModel : PropertyChangedBase
    {
        /// <summary>
        /// All settings are read from and written to this port. The view model keeps no copies of
        /// them.
        /// </summary>
        private SerialInterfacePort _port;
        private bool _isEnabled;

        /// <summary>
        /// Initializes a new instance of the <see cref="SerialPortSettingViewModel"/> class.
        /// </summary>
        /// <param name="port">Data port info.</param>
        public SerialPortSettingViewModel(SerialInterfacePort port)
        {
            _port = port;
            // Starts enabled. IsEnabled only raises notification and has no effect on the port.
            _isEnabled = true;
        }

        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }

            set
            {
                _isEnabled = value;
                NotifyOfPropertyChange(() => IsEnabled);
            }
        }

        public List<int> BitsPerSecondItems
        {
            get { return SerialInterfacePort.ValidBaudRateList; }
        }

        public int BitsPerSecond
        {
            get
            {
                // If the port holds a rate missing from the valid list, the view shows the list's
                // first entry instead. The port itself is not changed until a setter writes to it.
                if (BitsPerSecondItems.Contains(_port.BaudRate))
                {
                    return _port.BaudRate;
                }
                else
                {
                    return BitsPerSecondItems[0];
                }
            }

            set
            {
                // The old value handed to the undo operation is the displayed value, which may be
                // the fallback rather than the port's raw rate.
                UndoRedoOperation.SubmitAndExecute(BitsPerSecond, value, settingValue =>
                {
                    // The lambda ignores a value the port already holds or one outside the valid
                    // list. No notification is raised in either case.
                    if (_port.BaudRate != settingValue && BitsPerSecondItems.Contains(settingValue))
                    {
                        _port.BaudRate = settingValue;
                        NotifyOfPropertyChange(() => BitsPerSecond);
                    }
                });
            }
        }

        public List<int> DataBitsItems
        {
            get { return SerialInterfacePort.ValidDataBitsList; }
        }

        public int DataBits
        {
            get
            {
                if (DataBitsItems.Contains(_port.DataBits))
                {
                    return _port.DataBits;
                }
                else
                {
                    return DataBitsItems[0];
                }
            }

            set
            {
                // This follows the same pattern as BitsPerSecond: the current value may be the
                // fallback, and values outside DataBitsItems are ignored.
                UndoRedoOperation.SubmitAndExecute(DataBits, value, settingValue =>
                {
                    if (_port.DataBits != settingValue && DataBitsItems.Contains(settingValue))
                    {
                        _port.DataBits = settingValue;
                        NotifyOfPropertyChange(() => DataBits);
                    }
                 });
            }
        }

        public Parity ParityType
        {
            get
            {
                return _port.Parity;
            }

            set
            {
                // No validation is done here. Any Parity value is written to the port and then
                // notified.
                UndoRedoOperation.SubmitAndExecute(ParityType, value, settingValue =>
                {
                    _port.Parity = settingValue;
                    NotifyOfPropertyChange(() => ParityType);
                });
            }
        }

        public StopBits StopBitsType
        {
            get
            {
                return _port.StopBits;
            }

            set
            {
                UndoRedoOperation.SubmitAndExecute(StopBitsType, value, settingValue =>
                {
                    _port.StopBits = settingValue;
                    NotifyOfPropertyChange(() => StopBitsType);
                });
            }
        }

        public Handshake HandshakeType
        {
            get
            {
                return _port.Handshake;
            }

            set
            {
                UndoRedoOperation.SubmitAndExecute(HandshakeType, value, settingValue =>
                 {
                     _port.Handshake = settingValue;
                     NotifyOfPropertyChange(() => HandshakeType);
                 });
            }
        }

        /// <summary>
        /// The operation is fetched from IoC on every access rather than cached, so each setter
        /// uses whatever instance the container returns at that moment.
        /// </summary>
        private Framework.Undo.UndoRedoOperation UndoRedoOperation
        {
            get { return IoC.Get<Framework.Undo.UndoRedoOperation>(); }
        }
    }
}
