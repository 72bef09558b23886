namespace Seagull.Data.Configuration
{
    using System;
    using System.Windows.Interop;

    using Seagull.Wpf.Settings;

    /// <summary>   Runs the database setup. </summary>
    public class DatabaseConfigurationManager
    {
        /// <summary>   Shows the database setup dialog for the options. </summary>
        /// <param name="options">  The options; on acceptance their SetupXML is the new setup. </param>
        /// <returns>   True when the user accepted a setup, false when the dialog was cancelled. </returns>
        public bool ConfigureDatabaseSetup(DatabaseConfigurationOptions options)
        {
            var window = new DatabaseSetupWindow(options) { ShowInTaskbar = options.ShowInTaskbar };
            if (options.OwnerHandle != IntPtr.Zero)
            {
                new WindowInteropHelper(window).Owner = options.OwnerHandle;
            }

            window.InitializeSizeAndPosition(options.SettingsService);
            bool accepted = window.ShowDialog() == true;
            window.SaveSizeAndPosition(options.SettingsService);
            if (accepted)
            {
                options.SetupXML = window.SetupXML;
            }

            return accepted;
        }
    }
}
