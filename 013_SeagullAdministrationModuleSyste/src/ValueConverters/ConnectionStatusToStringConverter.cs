using System;
using System.Globalization;
using Seagull.Administration.Module.SystemDb.Models;
using Seagull.Administration.Module.SystemDb.Properties;
using Seagull.Wpf.ValueConverters;

namespace Seagull.Administration.Module.SystemDb.ValueConverters
{
    /// <summary>
    /// Converts a connection status to its display string and back.
    /// </summary>
    public class ConnectionStatusToStringConverter : ValueConverterBase
    {
        /// <summary>
        /// Display strings are read when the converter is constructed, so an existing instance
        /// keeps its texts after a culture change.
        /// </summary>
        private readonly string _statusConnected = Resources.ConnectionStatus_Connected;
        private readonly string _statusNotConnected = Resources.ConnectionStatus_NotConnected;

        /// <summary>
        /// Convert Connection status to string value
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType">The target of the binging</param>
        /// <param name="parameter">The converter parameter to use</param>
        /// <param name="culture">The culture to use in the converter</param>
        /// <returns></returns>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string result = string.Empty;
            if (value == null)
            {
                return result;
            }
            // A non-null value that cannot unbox to ConnectionStatus throws InvalidCastException.
            ConnectionStatus status = (ConnectionStatus)value;
            switch (status)
            {
                case ConnectionStatus.Connected:
                    result = _statusConnected;
                    break;
                case ConnectionStatus.NotConnected:
                    result = _statusNotConnected;
                    break;
            }

            // Any other enum value yields an empty string.
            return result;
        }

        /// <summary>
        /// Convert string status value to Connection status
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType">The target of the binging</param>
        /// <param name="parameter">The converter parameter to use</param>
        /// <param name="culture">The culture to use in the converter</param>
        /// <returns></returns>
        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only an exact, case-sensitive match with the connected text maps back to Connected;
            // null, non-string values and any other text give NotConnected.
            ConnectionStatus status = ConnectionStatus.NotConnected;
            string strVal = value as string;
            if (strVal != null)
            {
                status = strVal == _statusConnected ? ConnectionStatus.Connected : ConnectionStatus.NotConnected;
            }
            return status;
        }
    }
}
