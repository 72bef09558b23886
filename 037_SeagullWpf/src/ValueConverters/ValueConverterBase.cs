/*
 * Makes a converter usable inline in XAML: ProvideValue returns the instance itself, derived
 * classes supply Convert, and ConvertBack throws unless overridden.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Seagull.Wpf.ValueConverters {
    public abstract class ValueConverterBase : MarkupExtension, IValueConverter {
        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        public override object ProvideValue(IServiceProvider serviceProvider) {
            return this;
        }

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new System.NotImplementedException();
        }
    }
}
