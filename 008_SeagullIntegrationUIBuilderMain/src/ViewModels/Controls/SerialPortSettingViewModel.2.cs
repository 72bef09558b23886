/*
 * Exposes one serial port's settings (baud rate, data bits, parity, stop bits and handshake) as
 * bindable properties for a settings view. Each setter hands the old and new values to the
 * undo/redo service from IoC, which runs the matching private Set method. That method writes to
 * the wrapped port object and raises the change notification, so a direct edit, an undo and a redo
 * all take the same path. Baud rate and data bits are limited to the port type's lists of valid
 * values.
 */
using System;
using System.Collections.Generic;
using Caliburn.Micro;
using PortInterface = BarTender.Services.Integrations.Integrations.SerialInterfacePort;
using UndoRedoOperation = Seagull.Framework.Undo.UndoRedoOperation;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
	public class SerialPortSettingViewModel : PropertyChangedBase
	{
		#region Member variables
		/// <summary>
		/// Wrapped port object: getters read from it and the Set methods write to it directly.
		/// </summary>
		private PortInterface _port;
		private bool _isEnabled;
		#endregion

		#region Constructor
		public SerialPortSettingViewModel(PortInterface port)
		{
			this._port = port;
			this._isEnabled = true;
		}
		#endregion

		#region Setting properties
		public bool IsEnabled
		{
			get { return this._isEnabled; }
			set
			{
				this._isEnabled = value;
				this.NotifyOfPropertyChange(() => this.IsEnabled);
			}
		}

		public List<int> BitsPerSecondItems
		{
			get { return PortInterface.ValidBaudRateList; }
		}

		public int BitsPerSecond
		{
			get
			{
				// A stored rate that is not in the valid list is shown as the list's first entry.
				// The port itself keeps its value until a setter runs.
				if (this.BitsPerSecondItems.Contains(this._port.BaudRate))
					return this._port.BaudRate;

				return this.BitsPerSecondItems[0];
			}
			set { this.UndoRedoOperation.SubmitAndExecute(this.BitsPerSecond, value, this.SetBitsPerSecond, true, false); }
		}
	
		public List<int> DataBitsItems
		{
			get { return PortInterface.ValidDataBitsList; }
		}

		public int DataBits
		{
			get
			{
				if (this.DataBitsItems.Contains(this._port.DataBits))
					return this._port.DataBits;

				return this.DataBitsItems[0];
			}
			set { this.UndoRedoOperation.SubmitAndExecute(this.DataBits, value, this.SetDataBits, true, false); }
		}
	
		public System.IO.Ports.Parity ParityType
		{
			get { return this._port.Parity; }
			set { this.UndoRedoOperation.SubmitAndExecute(this.ParityType, value, this.SetParityType, true, false); }
		}
	
		public System.IO.Ports.StopBits StopBitsType
		{
			get { return this._port.StopBits; }
			set { this.UndoRedoOperation.SubmitAndExecute(this.StopBitsType, value, this.SetStopBitsType, true, false); }
		}
	
		public System.IO.Ports.Handshake HandshakeType
		{
			get { return this._port.Handshake; }
			set { this.UndoRedoOperation.SubmitAndExecute(this.HandshakeType, value, this.SetHandshakeType, true, false); }
		}
		private UndoRedoOperation UndoRedoOperation
		{
			// Resolved from the container on every access rather than stored, so each setter uses
			// whatever instance IoC returns at that moment.
			get { return IoC.Get<UndoRedoOperation>(); }
		}
		#endregion

		#region Setting functions
		private void SetBitsPerSecond(int settingValue)
		{
			// Values that are equal to the current one or not in the valid list are ignored, with
			// no notification. Undo and redo pass through the same check.
			if (this._port.BaudRate != settingValue && this.BitsPerSecondItems.Contains(settingValue))
			{
				this._port.BaudRate = settingValue;
				this.NotifyOfPropertyChange(() => this.BitsPerSecond);
			}
		}

		private void SetDataBits(int settingValue)
		{
			if (this._port.DataBits != settingValue && this.DataBitsItems.Contains(settingValue))
			{
				this._port.DataBits = settingValue;
				this.NotifyOfPropertyChange(() => this.DataBits);
			}
		}

		/// <summary>
		/// Unlike the numeric setters, these enum setters assign and notify unconditionally, even
		/// when the value has not changed.
		/// </summary>
		private void SetParityType(System.IO.Ports.Parity settingValue)
		{
			this._port.Parity = settingValue;
			this.NotifyOfPropertyChange(() => this.ParityType);
		}

		private void SetStopBitsType(System.IO.Ports.StopBits settingValue)
		{
			this._port.StopBits = settingValue;
			this.NotifyOfPropertyChange(() => this.StopBitsType);
		}

		private void SetHandshakeType(System.IO.Ports.Handshake settingValue)
		{
			this._port.Handshake = settingValue;
			this.NotifyOfPropertyChange(() => this.HandshakeType);
		}
		#endregion
	}
}
