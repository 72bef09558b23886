using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    /// <summary>
    /// Takes the target element and a key value (in this order, see ResourceKeyBindingExtension)
    /// and returns the resource of that key as the element finds it, or null when none is found.
    /// The key value is first passed through ResourceKeyConverter and then formatted with
    /// StringFormat when these are set.
    /// </summary>
    public class ResourceKeyToResourceConverter : IMultiValueConverter
    {
        public IValueConverter ResourceKeyConverter { get; set; }

        public object ConverterParameter { get; set; }

        public string StringFormat { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            FrameworkElement element = values[0] as FrameworkElement;
            object key = values[1];
            if (ResourceKeyConverter != null)
            {
                key = ResourceKeyConverter.Convert(key, typeof(object), ConverterParameter, culture);
            }
            if (StringFormat != null)
            {
                key = string.Format(culture, StringFormat, key);
            }
            return element == null || key == null ? null : element.TryFindResource(key);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
