/*
 * Gives typed access to the wizard's embedded strings and images. Every string property looks up
 * its value by name through one shared ResourceManager, using the culture in Culture. Each read is
 * a fresh lookup, so a change of Culture or of the UI culture shows at once. Images are read from
 * embedded manifest resources and copied into new bitmaps. LogStrings and BtUiMessages read from
 * the same manager with the same culture.
 */
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace Seagull.BtSystem.Wizard.LogDb
{
    /// <summary>
    /// The strings (Resources.resx) and images (Images folder) of the wizard. The SQL scripts name
    /// their progress messages by string name ("RESOURCE: IDS_...").
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The manager is created on first use and then reused for every lookup.
        /// </summary>
        private static ResourceManager m_resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (null == m_resourceManager)
                    m_resourceManager = new ResourceManager("Seagull.BtSystem.Wizard.LogDb.Resources", typeof(Resources).Assembly);
                return m_resourceManager;
            }
        }

        /// <summary>
        /// The culture of the strings; null for the current user interface culture.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// The busy image shown beside the status text.
        /// </summary>
        internal static Image Progress
        {
            // Each read loads and returns a new bitmap, so whoever reads this property owns the
            // image and must dispose it.
            get { return LoadImage("Progress.gif"); }
        }

        internal static Image Warning
        {
            get { return LoadImage("Warning.png"); }
        }

        /// <summary>
        /// Each string is looked up by its own name on every read. A name missing from the
        /// resources returns null rather than throwing.
        /// </summary>
        internal static string IDS_ACTION_CONNECT { get { return GetString("IDS_ACTION_CONNECT"); } }
        internal static string IDS_ACTION_CREATE { get { return GetString("IDS_ACTION_CREATE"); } }
        internal static string IDS_ACTION_SCHEMA { get { return GetString("IDS_ACTION_SCHEMA"); } }
        internal static string IDS_ACTION_UPGRADE { get { return GetString("IDS_ACTION_UPGRADE"); } }
        internal static string IDS_DBNAME_CHARACTERS { get { return GetString("IDS_DBNAME_CHARACTERS"); } }
        internal static string IDS_DBNAME_FORM { get { return GetString("IDS_DBNAME_FORM"); } }
        internal static string IDS_MAINTENANCE_ENABLE { get { return GetString("IDS_MAINTENANCE_ENABLE"); } }
        internal static string IDS_MSG_Maintenance { get { return GetString("IDS_MSG_Maintenance"); } }
        internal static string IDS_MSG_RemoteMaintenance { get { return GetString("IDS_MSG_RemoteMaintenance"); } }
        internal static string IDS_MSG_Upgrade { get { return GetString("IDS_MSG_Upgrade"); } }
        internal static string IDS_MSG_UpgradeCompatible { get { return GetString("IDS_MSG_UpgradeCompatible"); } }
        internal static string IDS_MSG_Welcome { get { return GetString("IDS_MSG_Welcome"); } }
        internal static string IDS_READY_SUMMARY { get { return GetString("IDS_READY_SUMMARY"); } }
        internal static string IDS_SELECTDB_EXISTING { get { return GetString("IDS_SELECTDB_EXISTING"); } }
        internal static string IDS_SELECTDB_NEW { get { return GetString("IDS_SELECTDB_NEW"); } }
        internal static string IDS_SETUP_BACKUP { get { return GetString("IDS_SETUP_BACKUP"); } }
        internal static string IDS_SETUP_CREATE_DATABASE { get { return GetString("IDS_SETUP_CREATE_DATABASE"); } }
        internal static string IDS_SETUP_FAILED { get { return GetString("IDS_SETUP_FAILED"); } }
        internal static string IDS_SETUP_SAVE { get { return GetString("IDS_SETUP_SAVE"); } }
        internal static string IDS_SETUP_SCRIPT { get { return GetString("IDS_SETUP_SCRIPT"); } }
        internal static string IDS_SETUP_SCRIPT_MISSING { get { return GetString("IDS_SETUP_SCRIPT_MISSING"); } }
        internal static string IDS_SETUP_SUCCEEDED { get { return GetString("IDS_SETUP_SUCCEEDED"); } }
        internal static string IDS_SQL_INSTALL_EXIT_CODE { get { return GetString("IDS_SQL_INSTALL_EXIT_CODE"); } }
        internal static string IDS_UPGRADE_BACKUP { get { return GetString("IDS_UPGRADE_BACKUP"); } }

        private static string GetString(string name)
        {
            // With a null Culture the ResourceManager falls back to the thread's CurrentUICulture,
            // which Program sets from /Language.
            return ResourceManager.GetString(name, Culture);
        }

        private static Image LoadImage(string name)
        {
            // The manifest name is the assembly's root namespace, then the Images folder, then the
            // file name, so renaming or moving an image file changes the name that must be passed
            // here.
            using (System.IO.Stream stream = typeof(Resources).Assembly.GetManifestResourceStream("Seagull.BtSystem.Wizard.LogDb.Images." + name))
            {
                // The image is copied, as a bitmap needs its stream for as long as it lives.
                using (Image image = Image.FromStream(stream))
                {
                    // Copying into a new Bitmap lets both the stream and the decoded image be
                    // disposed here while the returned image stays usable.
                    return new Bitmap(image);
                }
            }
        }
    }

    /// <summary>
    /// Texts of the wizard's log.
    /// </summary>
    internal static class LogStrings
    {
        /// <summary>
        /// Uses the same manager and culture as Resources, so log texts follow the chosen language.
        /// </summary>
        internal static string IDS_ACTIVE_PAGE { get { return Resources.ResourceManager.GetString("IDS_ACTIVE_PAGE", Resources.Culture); } }
    }

    /// <summary>
    /// Messages of the wizard shown to the user.
    /// </summary>
    internal static class BtUiMessages
    {
        /// <summary>
        /// Uses the same manager and culture as Resources.
        /// </summary>
        internal static string IDS_CONN_FAILED { get { return Resources.ResourceManager.GetString("IDS_CONN_FAILED", Resources.Culture); } }
    }
}
