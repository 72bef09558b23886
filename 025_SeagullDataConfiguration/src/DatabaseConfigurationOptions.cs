namespace Seagull.Data.Configuration
{
    using System;

    using Seagull.Data.Core;
    using Seagull.Framework.Collections;
    using Seagull.Wpf.Settings;

    /// <summary>   What the database setup starts from and how it shows; the setup XML it ends with. </summary>
    public class DatabaseConfigurationOptions
    {
        /// <summary>   Gets or sets the window handle of the owner of the setup dialog. </summary>
        public IntPtr OwnerHandle { get; set; }

        /// <summary>   Gets or sets whether the setup dialog shows in the task bar. </summary>
        public bool ShowInTaskbar { get; set; }

        /// <summary>   Gets or sets whether the setup starts a view framework of its own; the setup dialog needs none, so it runs alike either way. </summary>
        public bool UseInternalBootStrapper { get; set; }

        /// <summary>   Gets or sets the setup XML: the setup to start from (empty for a new one), and the accepted setup. </summary>
        public string SetupXML { get; set; }

        /// <summary>   Gets or sets where the size and position of the setup dialog are kept; null to center it on its owner. </summary>
        public IWpfWindowSettingService SettingsService { get; set; }

        /// <summary>   Gets or sets the connection kinds the setup offers (one or a set of them); NotSet for all. </summary>
        public ConnectionType SelectedConnectionType { get; set; }

        /// <summary>   Gets or sets whether the user name and password stay in the connection string of the setup; when false they are left out. </summary>
        public bool AlwaysStoreCredentials { get; set; }

        /// <summary>   Gets or sets settings of the setup's pages by "Page.Property" name, such as TextConnectionPageViewModel.DisplayName (the title of the text file page). </summary>
        public DynamicDictionary CustomSettings { get; set; }

        /// <summary>   Gets or sets the folder of the connection files a setup may name. </summary>
        public string DatabaseConnectionsPath { get; set; }
    }
}
