/*
 * Maps a LocationStatus to one of four strings for WPF binding. The strings come either from the
 * four-argument constructor or from the property setters, for example in XAML after the
 * parameterless constructor. Convert returns the string that matches the status. It falls back to
 * DependencyProperty.UnsetValue when no usable string is found.
 */
namespace Seagull.Administration.Module.FileLocations.ValueConverters
{
    #region Using Directives

    using System;
    using System.Globalization;
    using System.Windows.Data;
    using Seagull.Librarian.LocationSetup;
    using Seagull.Wpf.ValueConverters;
    using Properties;

    #endregion  // Using Directives

    // Converts LocationStatus to a string.
    [ValueConversion(typeof(LocationStatus), typeof(String))]
    public class LocationStatusToStringConverter : ValueConverterBase
    {
        #region Constructors

        /// <summary>
        /// Leaves all four strings null, so any status whose string is never set converts to
        /// UnsetValue rather than to an empty string.
        /// </summary>
        public LocationStatusToStringConverter()
        { }

        public LocationStatusToStringConverter(string locationExists, string locationNotFound,
            string locationInaccessible, string locationUnknown)
        {
            LocationExists = locationExists;
            LocationNotFound = locationNotFound;
            LocationInaccessible = locationInaccessible;
            LocationUnknown = locationUnknown;
        }

        #endregion  // Constructors

        #region Public Properties

        public string LocationExists { get; set; }
        public string LocationNotFound { get; set; }
        public string LocationInaccessible { get; set; }
        public string LocationUnknown { get; set; }

        #endregion  // Public Properties

        #region IValueConverter Members

        // Called by WPF to convert a value for calling code.
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A null value, or a value that is not a LocationStatus, makes this unboxing cast
                // throw; the catch below turns that into UnsetValue.
                var status = (LocationStatus)value;

                // Starts null, so a status outside the four cases, such as an undefined numeric
                // enum value, ends as UnsetValue.
                string retValue = null;
                switch (status)
                {
                    case LocationStatus.LocationExists:
                        retValue = LocationExists;
                        break;

                    case LocationStatus.LocationNotFound:
                        retValue = LocationNotFound;
                        break;

                    case LocationStatus.LocationInaccessible:
                        retValue = LocationInaccessible;
                        break;

                    case LocationStatus.Unknown:
                        retValue = LocationUnknown;
                        break;
                }

                // A configured null counts the same as an unmatched status: for example, Unknown
                // with LocationUnknown never set returns UnsetValue, not null.
                if (retValue != null)
                    return retValue;

                // UnsetValue tells WPF that the converter produced no value, so the binding uses
                // its FallbackValue or the target's default instead.
                return global::System.Windows.DependencyProperty.UnsetValue;
            }
            catch
            {
                return global::System.Windows.DependencyProperty.UnsetValue;
            }
        }

        #endregion  // IValueConverter Members
    }
}
