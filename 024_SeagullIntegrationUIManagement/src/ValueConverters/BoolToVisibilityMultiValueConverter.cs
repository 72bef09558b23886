/*
 * A multi-binding converter that acts as a logical OR. It returns Visible when any bound value is
 * a boxed true. It returns Hidden otherwise, including for an empty array, nulls or values that
 * are not bool.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Globalization;

namespace Seagull.IntegrationUI.Management.ValueConverters
{
    public class BoolToVisibilityMultiValueConverter : IMultiValueConverter
    {

        #region IMultiValueConverter Members

        public object  Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            foreach (object value in values)
            {
                if (value is bool && ((bool)value))
                {
                    return Visibility.Visible;
                }
            }
            return Visibility.Hidden;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Only one-way bindings are supported.
            throw new NotSupportedException("BooleanORConverter is a OneWay converter.");
        }

        #endregion
    }
}
