using System;
using System.Globalization;
using System.Windows.Data;
using Seagull.Framework.Utility;

namespace Seagull.Wpf.ValueConverters {

    [ValueConversion(typeof(string), typeof(string))]
    public class SpecialCharactersConverter : ValueConverterBase {
        /// <summary>
        /// Converts the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The escaped string from <paramref name="value"/>.</returns>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            // A parameter that is not a char[] reaches EscapeControlChars as null, and so does a
            // non-string value.
            return CharacterAssistantConverter.EscapeControlChars(value as string, parameter as char[], false);
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            // Two-way bindings send edited text back through UnescapseControlChars with the same
            // false flag used when converting.
            return CharacterAssistantConverter.UnescapseControlChars(value as string, false);
        }
    }
}
