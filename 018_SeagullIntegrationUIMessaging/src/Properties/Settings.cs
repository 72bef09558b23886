namespace Seagull.IntegrationUI.Messaging.Properties
{
    /// <summary>
    /// User settings of the message views.
    /// </summary>
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Whether the message details wrap long lines.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MessageDetails_WrapText
        {
            get { return ((bool)(this["MessageDetails_WrapText"])); }
            set { this["MessageDetails_WrapText"] = value; }
        }
    }
}
