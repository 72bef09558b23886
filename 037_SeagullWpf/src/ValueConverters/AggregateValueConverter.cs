using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Seagull.Wpf.ValueConverters {

    /// <summary>
    /// Chains value converters, passing the result of each converter to the next one.
    /// </summary>
    public class AggregateValueConverter : List<IValueConverter>, IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            // Each converter gets the previous converter's result, and every step gets the same
            // targetType and parameter. An empty list returns value unchanged.
            return this.Aggregate(value, (current, converter) => converter.Convert(current, targetType, parameter, culture));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
