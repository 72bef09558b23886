/*
 * One-way WPF converter that joins a list of strings with ", ", passing each item through
 * StringToSubstringConverter first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace Seagull.IntegrationUI.Management.ValueConverters
{
    [ValueConversion(typeof(List<String>), typeof(String))]
    public class ListToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // Any value that is not a List<string> gives an empty string.
            var items = value as List<String>;
            var result = new List<string>();
            if (items != null)
            {
                var converter = new StringToSubstringConverter();
                foreach (var item in items)
                {
                    var val = converter.Convert(item, typeof(string), parameter, culture) as string;
                    if (!string.IsNullOrWhiteSpace(val))
                    {
                        result.Add(val);
                    }
                }
            }
            
            return string.Join(", ", result);
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
