/*
 * Maps a LocationStatus to the Visibility configured for that status, for WPF binding. As in the
 * string converter, the four targets come from the constructor or from the setters. Here, though,
 * a status outside the four cases yields Collapsed. Only a failed cast yields
 * DependencyProperty.UnsetValue.
 */
namespace Seagull.Administration.Module.FileLocations.ValueConverters
{
    #region Using Directives

    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using Seagull.Librarian.LocationSetup;
    using Seagull.Wpf.ValueConverters;
    using Properties;

    #endregion // Using Directives

    [ValueConversion(typeof(LocationStatus), typeof(Visibility))]
    public class LocationStatusToVisibilityConverter : ValueConverterBase
    {
        #region Constructors

        /// <summary>
        /// The properties keep Visibility's default, Visible (value 0), so a converter built this
        /// way shows the element for every status until the setters are used.
        /// </summary>
        public LocationStatusToVisibilityConverter()
        { }

        public LocationStatusToVisibilityConverter(Visibility locationExists, Visibility locationNotFound, 
            Visibility locationInaccessible, Visibility locationUnknown)
        {
            LocationExists = locationExists;
            LocationNotFound = locationNotFound;
            LocationInaccessible = locationInaccessible;
            LocationUnknown = locationUnknown;
        }

        #endregion // Constructors

        #region Public Properties

        public Visibility LocationExists { get; set; }
        public Visibility LocationNotFound { get; set; }
        public Visibility LocationInaccessible { get; set; }
        public Visibility LocationUnknown { get; set; }

        #endregion // Public Properties

        #region IValueConverter Members

        // Returns the visibility configured for the given location status.
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var status = (LocationStatus)value;

                // Collapsed survives only for a status none of the cases match, such as a numeric
                // value outside the four named ones.
                var retValue = Visibility.Collapsed;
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

                return retValue;
                    
            }
            catch
            {
                // Reached when the value is null or not a LocationStatus; WPF then falls back to
                // the binding's FallbackValue or the target's default.
                return DependencyProperty.UnsetValue;
            }
        }

        #endregion // IValueConverter Members
    }
}
