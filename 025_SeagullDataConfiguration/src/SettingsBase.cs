namespace Seagull.Data.Configuration
{
    using System.Configuration;
    using System.Globalization;
    using System.Windows;

    using Seagull.Wpf.Settings;

    /// <summary>   Keeps the size and position of the setup's windows through a settings provider, one setting (the rectangle as text) per window. </summary>
    public class SettingsBase : IWpfWindowSettingService
    {
        /// <summary>   The provider that reads and writes the settings. </summary>
        private readonly SettingsProvider _provider;

        /// <summary>   The settings read so far. </summary>
        private readonly SettingsPropertyValueCollection _values = new SettingsPropertyValueCollection();

        /// <summary>   Initializes a new instance. </summary>
        /// <param name="provider"> The provider that reads and writes the settings. </param>
        public SettingsBase(SettingsProvider provider)
        {
            _provider = provider;
        }

        /// <summary>   Gets the startup location of a window with no stored size and position: centered on its owner. </summary>
        public WindowStartupLocation DefaultStartupLocation
        {
            get { return WindowStartupLocation.CenterOwner; }
        }

        /// <summary>   Gets the stored size and position, or Rect.Empty when none is stored. </summary>
        /// <param name="key">      The name of the window. </param>
        /// <param name="context">  Not used. </param>
        /// <returns>   The size and position. </returns>
        public Rect GetLocationAndSize(string key, object context)
        {
            string text = this.GetValue(key).PropertyValue as string;
            return string.IsNullOrEmpty(text) ? Rect.Empty : Rect.Parse(text);
        }

        /// <summary>   Stores the size and position; Save writes them. </summary>
        /// <param name="key">              The name of the window. </param>
        /// <param name="locationAndSize">  The size and position. </param>
        /// <param name="context">          Not used. </param>
        public void SetLocationAndSize(string key, Rect locationAndSize, object context)
        {
            this.GetValue(key).PropertyValue = locationAndSize.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>   Writes the settings read or stored. </summary>
        public void Save()
        {
            _provider.SetPropertyValues(new SettingsContext(), _values);
        }

        /// <summary>   Gets the setting of a window, read from the provider the first time. </summary>
        /// <param name="key">  The name of the window. </param>
        /// <returns>   The setting. </returns>
        private SettingsPropertyValue GetValue(string key)
        {
            SettingsPropertyValue value = _values[key];
            if (value == null)
            {
                var property = new SettingsProperty(key) { PropertyType = typeof(string), SerializeAs = SettingsSerializeAs.String, Provider = _provider };
                var properties = new SettingsPropertyCollection();
                properties.Add(property);
                value = _provider.GetPropertyValues(new SettingsContext(), properties)[key];
                _values.Add(value);
            }

            return value;
        }
    }
}
