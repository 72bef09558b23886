using System;
using System.Globalization;
using System.Windows.Data;

namespace PrintStation.Controls.LabelBrowser
{
    /// <summary>
    /// The name an item template shows: values are the item name, the browser's ShowExtension and
    /// whether the item is a folder. File names lose their extension unless ShowExtension is true.
    /// </summary>
    public class DisplayNameConverter : IMultiValueConverter
    {
        public static readonly DisplayNameConverter Instance = new DisplayNameConverter();

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string name = values.Length > 0 ? values[0] as string : null;
            bool showExtension = values.Length > 1 && values[1] is bool && (bool)values[1];
            bool isFolder = values.Length > 2 && values[2] is bool && (bool)values[2];
            if (string.IsNullOrEmpty(name) || showExtension || isFolder)
            {
                return name;
            }
            return System.IO.Path.GetFileNameWithoutExtension(name);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
