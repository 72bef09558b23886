/*
 * A one-way converter. True becomes Visible and false becomes Hidden, which keeps the element's
 * layout space. Null gives null, and a non-bool value fails the unboxing cast. ConvertBack throws
 * NotSupportedException.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Ink;

using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Globalization;

namespace Seagull.IntegrationUI.Management.ValueConverters
{
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class BoolToVisibilityConverter : IValueConverter
    {
        #region Public Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {            
            if (value == null)
            {
                return null;
            }
            if ((bool) value)
            {
                return Visibility.Visible;
            }
            return Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
