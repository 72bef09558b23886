using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using Seagull.Framework.Encryption;

namespace PrintStation.Support
{
    /// <summary>
    /// The station's settings, kept by ConfigSettingsProvider: the administrator's options for all
    /// users (application scope) and each user's last session (user scope).
    /// </summary>
    [SettingsProvider(typeof(ConfigSettingsProvider))]
    public class AppData : ApplicationSettingsBase
    {
        public enum SiteView
        {
            Thumbnail,
            Tile
        }

        public enum ArrangeItems
        {
            ByName,
            ByType
        }

        public enum ClickMethod
        {
            SingleClick,
            DoubleClick
        }

        public enum ImageDockLocation
        {
            None,
            OnTop
        }

        /// <summary>
        /// The sites. The setting is stored as the DocumentLibraries element.
        /// </summary>
        [ApplicationScopedSetting]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public PrintSites PublicLibraries
        {
            get
            {
                PrintSites sites = (PrintSites)this["PublicLibraries"];
                if (sites == null)
                {
                    sites = new PrintSites();
                    this["PublicLibraries"] = sites;
                }
                return sites;
            }
            set { this["PublicLibraries"] = value; }
        }

        /// <summary>
        /// The site ids in the order the sites are shown: the order of PublicLibraries.
        /// </summary>
        public List<Guid> LibrarySortOrder
        {
            get { return PublicLibraries.PrintSiteDataCollection.Select(s => s.Id).ToList(); }
        }

        /// <summary>
        /// The documents open at the last exit, kept one per line of the MostRecentlyUsed setting.
        /// </summary>
        public string[] MRU
        {
            get
            {
                string documents = MostRecentlyUsed;
                return string.IsNullOrEmpty(documents) ? new string[0] : documents.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
            set { MostRecentlyUsed = value == null ? string.Empty : string.Join("\n", value); }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string MostRecentlyUsed
        {
            get { return (string)this["MostRecentlyUsed"]; }
            set { this["MostRecentlyUsed"] = value; }
        }

        /// <summary>
        /// The administrator password; empty for none. A password written into the settings file
        /// as an AdminPassword element is read from there; the settings provider drops that
        /// element on every save, so the password is kept encrypted in the EncryptedAdminPassword
        /// setting instead.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string AdminPassword
        {
            get
            {
                string stored = EncryptedAdminPassword;
                if (string.IsNullOrEmpty(stored))
                {
                    return (string)this["AdminPassword"];
                }

                using (StringReader reader = new StringReader(stored))
                {
                    return ((EncryptedString)new XmlSerializer(typeof(EncryptedString)).Deserialize(reader)).Value;
                }
            }
            set
            {
                using (StringWriter writer = new StringWriter())
                {
                    new XmlSerializer(typeof(EncryptedString)).Serialize(writer, new EncryptedString { Value = value });
                    EncryptedAdminPassword = writer.ToString();
                }
            }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string EncryptedAdminPassword
        {
            get { return (string)this["EncryptedAdminPassword"]; }
            set { this["EncryptedAdminPassword"] = value; }
        }

        /// <summary>
        /// A password read from the AdminPassword element is kept encrypted before the provider
        /// drops the element.
        /// </summary>
        protected override void OnSettingsSaving(object sender, CancelEventArgs e)
        {
            if (string.IsNullOrEmpty(EncryptedAdminPassword) && !string.IsNullOrEmpty(AdminPassword))
            {
                AdminPassword = AdminPassword;
            }
            base.OnSettingsSaving(sender, e);
        }

        /// <summary>
        /// Users may change the view (view button, zoom, full screen keys).
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("True")]
        public bool AllowChangingViewOptions
        {
            get { return (bool)this["AllowChangingViewOptions"]; }
            set { this["AllowChangingViewOptions"] = value; }
        }

        /// <summary>
        /// The print wizard lets users choose the printer.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("True")]
        public bool AllowPrinterSelection
        {
            get { return (bool)this["AllowPrinterSelection"]; }
            set { this["AllowPrinterSelection"] = value; }
        }

        /// <summary>
        /// Whether one click or a double click prints a document.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("SingleClick")]
        public ClickMethod ClickPrintMethod
        {
            get { return (ClickMethod)this["ClickPrintMethod"]; }
            set { this["ClickPrintMethod"] = value; }
        }

        /// <summary>
        /// Clicks within this time after a print click are ignored.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("1000")]
        public int ClickWaitMilliseconds
        {
            get { return (int)this["ClickWaitMilliseconds"]; }
            set { this["ClickWaitMilliseconds"] = value; }
        }

        /// <summary>
        /// Documents left unused for OpenDocumentIdleTime are closed.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("False")]
        public bool CloseUnusedDocuments
        {
            get { return (bool)this["CloseUnusedDocuments"]; }
            set { this["CloseUnusedDocuments"] = value; }
        }

        /// <summary>
        /// The view of the document browser.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Thumbnail")]
        public SiteView CurrentSiteView
        {
            get { return (SiteView)this["CurrentSiteView"]; }
            set { this["CurrentSiteView"] = value; }
        }

        /// <summary>
        /// The print wizard does not let users change the copy counts.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("False")]
        public bool DisablePrintQuantity
        {
            get { return (bool)this["DisablePrintQuantity"]; }
            set { this["DisablePrintQuantity"] = value; }
        }

        /// <summary>
        /// The print wizard offers a print preview.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("True")]
        public bool EnableDocumentPrintPreview
        {
            get { return (bool)this["EnableDocumentPrintPreview"]; }
            set { this["EnableDocumentPrintPreview"] = value; }
        }

        /// <summary>
        /// The search box is shown.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("True")]
        public bool EnableDocumentSearch
        {
            get { return (bool)this["EnableDocumentSearch"]; }
            set { this["EnableDocumentSearch"] = value; }
        }

        /// <summary>
        /// Where the folder tree shows folder preview images.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("None")]
        public ImageDockLocation ImageLocation
        {
            get { return (ImageDockLocation)this["ImageLocation"]; }
            set { this["ImageLocation"] = value; }
        }

        /// <summary>
        /// The order of the browser's items at the last exit.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("ByName")]
        public ArrangeItems LastArrangeItems
        {
            get { return (ArrangeItems)this["LastArrangeItems"]; }
            set { this["LastArrangeItems"] = value; }
        }

        /// <summary>
        /// The site shown at the last exit.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("00000000-0000-0000-0000-000000000000")]
        public Guid LastDocumentLibraryDisplayedId
        {
            get { return (Guid)this["LastDocumentLibraryDisplayedId"]; }
            set { this["LastDocumentLibraryDisplayedId"] = value; }
        }

        /// <summary>
        /// The main window's bounds at the last exit.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Empty")]
        public Rect LastMainWindowPositionAndSize
        {
            get { return (Rect)this["LastMainWindowPositionAndSize"]; }
            set { this["LastMainWindowPositionAndSize"] = value; }
        }

        /// <summary>
        /// The main window's state at the last exit.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Normal")]
        public WindowState LastMainWindowState
        {
            get { return (WindowState)this["LastMainWindowState"]; }
            set { this["LastMainWindowState"] = value; }
        }

        /// <summary>
        /// The last search text.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastSearchTerm
        {
            get { return (string)this["LastSearchTerm"]; }
            set { this["LastSearchTerm"] = value; }
        }

        /// <summary>
        /// The setup tab shown last.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int LastSetupTab
        {
            get { return (int)this["LastSetupTab"]; }
            set { this["LastSetupTab"] = value; }
        }

        /// <summary>
        /// The folder shown at the last exit.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastSitePathShown
        {
            get { return (string)this["LastSitePathShown"]; }
            set { this["LastSitePathShown"] = value; }
        }

        /// <summary>
        /// The engine keeps at most OpenDocumentLimit documents open.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("False")]
        public bool LimitOpenDocuments
        {
            get { return (bool)this["LimitOpenDocuments"]; }
            set { this["LimitOpenDocuments"] = value; }
        }

        /// <summary>
        /// Minutes after which an unused document is closed, when CloseUnusedDocuments is set.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("30")]
        public int OpenDocumentIdleTime
        {
            get { return (int)this["OpenDocumentIdleTime"]; }
            set { this["OpenDocumentIdleTime"] = value; }
        }

        /// <summary>
        /// The most documents kept open, and opened at start.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("5")]
        public int OpenDocumentLimit
        {
            get { return (int)this["OpenDocumentLimit"]; }
            set { this["OpenDocumentLimit"] = value; }
        }

        /// <summary>
        /// Documents are opened in the engine at start (the last open ones, then those of the folder shown) so they print sooner.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("False")]
        public bool OpenDocumentsOnStartup
        {
            get { return (bool)this["OpenDocumentsOnStartup"]; }
            set { this["OpenDocumentsOnStartup"] = value; }
        }

        /// <summary>
        /// SiteTitle is shown instead of the default title.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("False")]
        public bool OverrideDefaultTitle
        {
            get { return (bool)this["OverrideDefaultTitle"]; }
            set { this["OverrideDefaultTitle"] = value; }
        }

        /// <summary>
        /// Leaving full screen asks for the administrator password.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("False")]
        public bool RequireAdminPasswordToExitFullscreen
        {
            get { return (bool)this["RequireAdminPasswordToExitFullscreen"]; }
            set { this["RequireAdminPasswordToExitFullscreen"] = value; }
        }

        /// <summary>
        /// Tool tips show document comments.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("True")]
        public bool ShowFileComments
        {
            get { return (bool)this["ShowFileComments"]; }
            set { this["ShowFileComments"] = value; }
        }

        /// <summary>
        /// File names are shown with their extension.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ShowFileExtension
        {
            get { return (bool)this["ShowFileExtension"]; }
            set { this["ShowFileExtension"] = value; }
        }

        /// <summary>
        /// Tool tips show document information.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("True")]
        public bool ShowFileInformation
        {
            get { return (bool)this["ShowFileInformation"]; }
            set { this["ShowFileInformation"] = value; }
        }

        /// <summary>
        /// Folders are shown in the browser and can be opened.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("True")]
        public bool ShowFolders
        {
            get { return (bool)this["ShowFolders"]; }
            set { this["ShowFolders"] = value; }
        }

        /// <summary>
        /// The station starts in full screen.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("False")]
        public bool ShowFullScreenAtStartup
        {
            get { return (bool)this["ShowFullScreenAtStartup"]; }
            set { this["ShowFullScreenAtStartup"] = value; }
        }

        /// <summary>
        /// Items show a tool tip.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("True")]
        public bool ShowInformationOnHover
        {
            get { return (bool)this["ShowInformationOnHover"]; }
            set { this["ShowInformationOnHover"] = value; }
        }

        /// <summary>
        /// The folder tree is shown beside the browser.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("False")]
        public bool ShowNavigationTree
        {
            get { return (bool)this["ShowNavigationTree"]; }
            set { this["ShowNavigationTree"] = value; }
        }

        /// <summary>
        /// The toolbar stays visible in full screen.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("True")]
        public bool ShowToolbarInFullScreen
        {
            get { return (bool)this["ShowToolbarInFullScreen"]; }
            set { this["ShowToolbarInFullScreen"] = value; }
        }

        /// <summary>
        /// The printer every document is printed on; empty for each document's own.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string SiteDefaultPrinter
        {
            get { return (string)this["SiteDefaultPrinter"]; }
            set { this["SiteDefaultPrinter"] = value; }
        }

        /// <summary>
        /// Printing shows the print wizard; otherwise documents print at once.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("True")]
        public bool SiteShowPrintWizard
        {
            get { return (bool)this["SiteShowPrintWizard"]; }
            set { this["SiteShowPrintWizard"] = value; }
        }

        /// <summary>
        /// The title shown when OverrideDefaultTitle is set.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string SiteTitle
        {
            get { return (string)this["SiteTitle"]; }
            set { this["SiteTitle"] = value; }
        }

        /// <summary>
        /// The size in pixels thumbnails are drawn at.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("400")]
        public int ThumbnailCreateSize
        {
            get { return (int)this["ThumbnailCreateSize"]; }
            set { this["ThumbnailCreateSize"] = value; }
        }

        /// <summary>
        /// The size in pixels thumbnails are shown at.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("85")]
        public int ThumbnailDecodeSize
        {
            get { return (int)this["ThumbnailDecodeSize"]; }
            set { this["ThumbnailDecodeSize"] = value; }
        }

        /// <summary>
        /// The number of columns of the tile view (1 to 5).
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("1")]
        public int TileViewColumns
        {
            get { return (int)this["TileViewColumns"]; }
            set { this["TileViewColumns"] = value; }
        }

        /// <summary>
        /// The size of the browser's items.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("125")]
        public double ZoomLevel
        {
            get { return (double)this["ZoomLevel"]; }
            set { this["ZoomLevel"] = value; }
        }

        /// <summary>
        /// A switch given on the command line as /Name (true) or /Name=True|False, ignoring case;
        /// null when it is not given or its value is neither.
        /// </summary>
        public bool? GetCommandLineToggle(string name)
        {
            string toggle = "/" + name;
            foreach (string arg in Environment.GetCommandLineArgs().Skip(1))
            {
                if (arg.Equals(toggle, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }

                if (arg.StartsWith(toggle + "=", StringComparison.InvariantCultureIgnoreCase))
                {
                    bool value;
                    return bool.TryParse(arg.Substring(toggle.Length + 1).Trim('"'), out value) ? value : (bool?)null;
                }
            }
            return null;
        }
    }
}
