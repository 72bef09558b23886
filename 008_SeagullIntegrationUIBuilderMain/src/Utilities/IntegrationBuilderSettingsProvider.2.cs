using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.Wpf.Settings;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    /// <summary>
    /// Settings Provider for IntegrationBuilder.
    /// Derives from Seagull.Wpf.Settings.SettingsProviderBase.
    /// </summary>
    public class IntegrationBuilderSettingsProvider : SettingsProviderBase
    {
        // Overridden - Properties

        #region ApplicationName
        private string _applicationName = Resources.ApplicationTitle;
        /// <summary>
        /// Gets or sets the value of the <see cref="ApplicationName"/>
        /// property. This is a required property.
        /// </summary>
        public override string ApplicationName
        {
            get
            {
                return _applicationName;
            }
            set
            {
                _applicationName = value;
            }
        }
        #endregion ApplicationName

        #region Company
        /// <summary>
        /// Together with ApplicationName this value takes part in locating the per-user settings
        /// file, so changing it moves that file and earlier settings are no longer found.
        /// </summary>
        private string _company = "Seagull";
        /// <summary>
        /// Gets or sets the value of the <see cref="Company"/>
        /// property. This is a required property.
        /// </summary>
        public override string Company
        {
            get
            {
                return _company;
            }
            set
            {
                _company = value;
            }
        }
        #endregion Company

        #region FileName
        /// <summary>
        /// Changing the file name has the same effect as changing the company: settings saved under
        /// the old name are left behind.
        /// </summary>
        private string _fileName = "Settings.config";
        /// <summary>
        /// Gets or sets the value of the <see cref="FileName"/>
        /// property. This is a required property.
        /// </summary>
        public override string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
            }
        }
        #endregion FileName

        #region Name
        /// <summary>
        /// Gets the value of the <see cref="Name"/>
        /// property.
        /// </summary>
        public override string Name
        {
            get
            {
                // Fixed provider name; the base class may look providers up by it, so keep it
                // stable.
                return "IntegrationBuilderSettingsProvider";
            }
        }
        #endregion Name
    }
}
