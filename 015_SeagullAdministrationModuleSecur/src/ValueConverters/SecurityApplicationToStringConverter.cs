using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using Seagull.Security;

namespace Seagull.Administration.Module.Security.ValueConverters
{
    /// <summary>
    /// Shows an application of the security settings by its display name, the one its actions
    /// show in the lists. Usable inline in XAML, with no resource entry.
    /// </summary>
    [ValueConversion(typeof(SecurityApplication), typeof(string))]
    public class SecurityApplicationToStringConverter : MarkupExtension, IValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is SecurityApplication ? SecurityManager.SecurityApplicationText((SecurityApplication)value) : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
