/*
 * Maps a string to one of two settable Visibility values, by default Collapsed for null, empty or
 * whitespace-only text and Visible otherwise.
 */
using System.Globalization;
using System;
using System.Windows;

namespace Seagull.Wpf.ValueConverters {

    public class EmptyStringToVisibilityConverter : ValueConverterBase {
        public EmptyStringToVisibilityConverter() {
            NonemptyValue = Visibility.Visible;
            EmptyValue = Visibility.Collapsed;
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            // Non-string input makes the cast throw; null counts as empty.
            return string.IsNullOrWhiteSpace((string)value) ? EmptyValue : NonemptyValue;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            var visibility = (Visibility)value;
            // Returns a bool, true only for Visible.
            return visibility == Visibility.Visible;
        }

        public Visibility EmptyValue { get; set; }
        public Visibility NonemptyValue { get; set; }
    }
}
