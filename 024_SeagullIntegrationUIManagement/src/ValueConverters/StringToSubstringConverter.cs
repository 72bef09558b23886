/*
 * One-way WPF converter that shortens names: text that parses as an IP address is returned whole,
 * and other text is cut at its first dot.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Windows.Data;

namespace Seagull.IntegrationUI.Management.ValueConverters
{
    [ValueConversion(typeof(String), typeof(String))]
    public class StringToSubstringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // Null gives an empty string, but blank text falls through to return null;
            // ListToStringConverter drops both.
            if (value == null)
            {
                return string.Empty;
            }

            var val = value.ToString();
            if (!string.IsNullOrWhiteSpace(val))
            {
                try
                {
                    IPAddress.Parse(val);
                    return val;
                }
                catch (FormatException)
                {
                    // Split always yields at least one element, so text without a dot comes back
                    // whole: "printserver" stays "printserver", while "host.example.com" becomes
                    // "host".
                    var values = val.Split('.');
                    if (values.Count() > 0)
                    {
                        return values[0];
                    }
                }
            }
            
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
