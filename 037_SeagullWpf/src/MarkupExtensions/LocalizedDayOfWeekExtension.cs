using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Markup;

namespace Seagull.Wpf.MarkupExtensions {

    /// <summary>
    /// Provides a markup extension used to retrieve all DayOfWeek names.
    /// </summary>
    public class LocalizedDayOfWeekExtension : MarkupExtension {
        /// <summary>
        /// Gets a list of DayOfWeek
        /// </summary>
        /// <returns>List of DayOfWeek</returns>
        private Dictionary<DayOfWeek, string> GetList() {
            // Names come from the culture that is current when the XAML is loaded, and later
            // culture changes are not reflected. A new dictionary is built on every ProvideValue
            // call.
            return Enum.GetValues(typeof(DayOfWeek)).
                Cast<DayOfWeek>().
                ToDictionary(day => day, day => CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(day));
        }

        /// <summary>
        /// Returns the list that are resolved of the current target.
        /// </summary>
        /// <param name="serviceProvider">Object that can provide services for the markup extension.</param>
        /// <returns>An object value that is set on the property where the extension is applied.</returns>
        public override object ProvideValue(IServiceProvider serviceProvider) {
            return GetList();
        }
    }
}
