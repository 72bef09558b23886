/*
 * Builds and hosts the administration page that manages folder and file locations. The constructor
 * only stores the injected location manager and resolution and sets page metadata. OnInitModule
 * then registers eighteen locations in a LocationSetup and wraps it in two FileLocationsViewModel
 * instances, one for folders and one for files, which share that setup and resolution.
 * ExportLocations and ImportLocations pass a user-chosen XML path to the setup. OnSave asks both
 * child view models to save before the manager persists its settings. Those three methods all read
 * state built in OnInitModule, so it must run first.
 */
namespace Seagull.Administration.Module.FileLocations.ViewModels
{
    #region Using Directives

    using Caliburn.Micro;
    using Seagull.Administration.Interfaces;
    using Seagull.Framework.Utility;
    using Seagull.Librarian;
    using Seagull.Librarian.LocationSetup;
    using Seagull.Security.Licensing;
    using Seagull.Security.SecurityCenter;
    using Seagull.Wpf.Mvvm;
    using Messages;
    using Properties;

    using System.Windows.Forms;

    #endregion Using Directives

    public class MainViewModel : AdministrationModuleScreen<MainViewModel>
    {
        #region Private Fields

        #region LocationSetup Members

        /// <summary>
        /// Passed into the LocationSetup built in InitLocations, and persisted later by OnSave
        /// through SaveSettings.
        /// </summary>
        private DotNetLocationManager _locationManager;
        /// <summary>
        /// Null until InitLocations runs; afterwards it holds every registered location and backs
        /// both child view models and the import and export commands.
        /// </summary>
        private LocationSetup _locationSetup;
        /// <summary>
        /// Handed unchanged to both child view models.
        /// </summary>
        private LocationResolution _locationResolution;

        #endregion LocationSetup Members

        #region Property Backers

        private readonly AutoNotifyProperty<FileLocationsViewModel> _folders;
        private readonly AutoNotifyProperty<FileLocationsViewModel> _files;

        #endregion Property Backers

        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// The "File Locations" page, offered in every edition; the location manager and the
        /// resolution are the module's singletons (see <see cref="NinjectBindings"/>).
        /// </summary>
        public MainViewModel(DotNetLocationManager locationManager, LocationResolution locationResolution)
        {
            _locationManager = locationManager;
            _locationResolution = locationResolution;
            // Each backer receives the property expression and NotifyOfPropertyChange, so the
            // private setters of Folders and Files go through the backer rather than a plain
            // field.
            _folders = new AutoNotifyProperty<FileLocationsViewModel>(() => Folders, NotifyOfPropertyChange, false);
            _files = new AutoNotifyProperty<FileLocationsViewModel>(() => Files, NotifyOfPropertyChange, false);

            DisplayName = Resources.MainViewModel_DisplayName;
            PageId = "FileLocations";
            SortKey = Resources.MainViewModel_SortKey;
            IsRoot = true;
            // The help path is resolved once, at construction, through GetHelpPath.
            HelpPath = GetHelpPath();
        }

        #endregion Constructors

        #region Help Methods

        private string GetHelpPath()
        {
            // Asks HelpUtility for the localized path of this fixed relative help file name.
            return HelpUtility.GetLocalizedHelpFilePath("Help\\AdminConsole.chm");
        }

        #endregion Help Methods

        #region Initialization

        /// <summary>
        /// Builds the locations before the base initialization, so Folders and Files are already
        /// set when base.OnInitModule executes.
        /// </summary>
        protected override void OnInitModule()
        {
            InitLocations();

            base.OnInitModule();
        }

        private void InitLocations()
        {
            // Every location below is added to this one setup; the view models created at the end
            // read from it, so any new location must be registered before they are created.
            _locationSetup = new LocationSetup("Batch Maker", _locationManager);

            #region Folders

            #region Settings

            // Each entry passes the same first string, an internal name, a position number, a
            // localized caption and a strategy; the numbers run 1 to 18 with no gaps in call
            // order, and each entry reuses its caption resource as the strategy's first argument.
            _locationSetup.AddSetupLocation(
                "BarTender", "Background Pictures", 1,
                Resources.Folder_BackgroundPictures, new FolderStrategy(
                    Resources.Folder_BackgroundPictures, true));

            _locationSetup.AddSetupLocation(
                "BarTender", "BarTender Batch Files", 2,
                Resources.Folder_BarTenderBatchFiles, new FolderStrategy(
                    Resources.Folder_BarTenderBatchFiles, true));

            _locationSetup.AddSetupLocation(
                "BarTender", "Label Formats", 3,
                Resources.Folder_BarTenderDocuments, new FolderStrategy(
                    Resources.Folder_BarTenderDocuments, true));

            _locationSetup.AddSetupLocation(
                "BarTender", "XML Scripts", 4,
                Resources.Folder_BTXMLScripts, new FolderStrategy(
                    Resources.Folder_BTXMLScripts, true));

            // Toolbox Components and Database Connections are the only folders given false as the
            // strategy's second argument; every other FolderStrategy passes true.
            _locationSetup.AddSetupLocation(
                "BarTender", "Toolbox Components", 5,
                Resources.Folder_Components, new FolderStrategy(
                    Resources.Folder_Components, false));

            _locationSetup.AddSetupLocation(
                "BarTender", "Database Connections", 6,
                Resources.Folder_DatabaseConnections, new FolderStrategy(
                    Resources.Folder_DatabaseConnections, false));

            _locationSetup.AddSetupLocation(
                "BarTender", "Pictures", 7,
                Resources.Folder_Pictures, new FolderStrategy(
                    Resources.Folder_Pictures, true));

            _locationSetup.AddSetupLocation(
                "BarTender", "RFID Antenna Images", 8,
                Resources.Folder_RFIDAntennaImages, new FolderStrategy(
                    Resources.Folder_RFIDAntennaImages, true));

            _locationSetup.AddSetupLocation(
                "BarTender", "Script Libraries", 9,
                Resources.Folder_ScriptLibraries, new FolderStrategy(
                    Resources.Folder_ScriptLibraries, true));

            #endregion Settings

            #region Files

            // File entries add a type description and an extension resource to the strategy; four
            // of them share the XML pair.
            _locationSetup.AddSetupLocation(
                "BarTender", "AdvancedPrinterAndDriverSetup", 10,
                Resources.File_AdvancedPrinterSetup, new FileStrategy(
                    Resources.File_AdvancedPrinterSetup, Resources.FileType_Xml,
                    Resources.FileExt_Xml));

            _locationSetup.AddSetupLocation(
                "BarTender", "License Management", 11,
                Resources.File_LicenseManagement, new FileStrategy(
                    Resources.File_LicenseManagement, Resources.FileType_Ini,
                    Resources.FileExt_Ini));

            // Message Setup and SAP IDoc Definition Setup are the only FileStrategy entries given
            // a fifth resource argument.
            _locationSetup.AddSetupLocation(
                "BarTender", "Message Setup", 12,
                Resources.File_MessageSetup, new FileStrategy(
                    Resources.File_MessageSetup, Resources.FileType_Btm,
                    Resources.FileExt_Btm, Resources.MessagesBtm));

            _locationSetup.AddSetupLocation(
                "BarTender", "Custom Stocks", 13,
                Resources.File_CustomStocks, new FileStrategy(
                    Resources.File_CustomStocks, Resources.FileType_Stk,
                    Resources.FileExt_Stk));

            _locationSetup.AddSetupLocation(
                "BarTender", "Custom Print Systems", 14,
                Resources.File_CustomPrintSystems, new FileStrategy(
                    Resources.File_CustomPrintSystems, Resources.FileType_Xml,
                    Resources.FileExt_Xml));

            _locationSetup.AddSetupLocation(
                "BarTender", "SAP IDoc Definition Setup", 15,
                Resources.File_SapIDoc, new FileStrategy(
                    Resources.File_SapIDoc, Resources.FileType_Itd,
                    Resources.FileExt_Itd, Resources.DefaultItd));

            _locationSetup.AddSetupLocation(
                "BarTender", "Scale Models Setup", 16,
                Resources.File_ScaleModels, new FileStrategy(
                    Resources.File_ScaleModels, Resources.FileType_Xml,
                    Resources.FileExt_Xml));

            _locationSetup.AddSetupLocation(
                "BarTender", "Scale Setup", 17,
                Resources.File_Scale, new FileStrategy(
                Resources.File_Scale, Resources.FileType_Xml,
                Resources.FileExt_Xml));

            // Although it is registered among the file entries, Integrations uses a FolderStrategy
            // and takes the last position number, 18.
            _locationSetup.AddSetupLocation(
                "BarTender", "Integrations", 18,
                Resources.Folder_Integrations, new FolderStrategy(
                    Resources.Folder_Integrations, true));

            #endregion Files

            #endregion Folders


            // ...and create the view models for folders and files.
            Folders = new FileLocationsViewModel(
                LocationType.Folders, _locationSetup, _locationResolution);
            // Both view models receive the same setup and resolution and differ only in the
            // LocationType passed.
            Files = new FileLocationsViewModel(
                LocationType.Files, _locationSetup, _locationResolution);

            // Just in case, give the view model a way to get back up to us. Normally
            // this happens as a result of the cascade that occurs when assigning an
            // active item, but since we are activating the item early and caching it,
            // this never happens, so lets just take care of it manually.
            Folders.ConductWith(this);
            Files.ConductWith(this);
        }

        #endregion Initialization

        #region Public Properties

        /// <summary>
        /// Assigned only in InitLocations, so it is null before OnInitModule has run; the same
        /// holds for Folders.
        /// </summary>
        public FileLocationsViewModel Files
        {
            get { return _files.Value; }
            private set { _files.Value = value; }
        }

        public FileLocationsViewModel Folders
        {
            get { return _folders.Value; }
            private set { _folders.Value = value; }
        }

        #endregion Public Properties

        #region Public Methods

        #region Commands

        /// <summary>
        /// Requires InitLocations to have run, because _locationSetup receives the chosen path.
        /// </summary>
        public void ExportLocations()
        {
            var fileDialog = new Seagull.Librarian.FileDialog
            {
                OverwritePrompt = true,
                CheckPathExists = true,
                ShowVault = false,
                Multiselect = false,
                Filter = Resources.XmlFileFilter,
                DefaultExt = Resources.FileExt_Xml
            };

            // Restores the remembered view and folder under fixed keys that ImportLocations also
            // uses, so both commands reopen where the user last was.
            fileDialog.LoadViewSettings("XML Files");
            fileDialog.LoadPathSettings("Location Settings");

            // Save() shows the dialog; only DialogResult.OK is treated as a chosen file.
            var fileDialogResult = fileDialog.Save();

            if (fileDialogResult == DialogResult.OK)
            {
                // Export runs before the dialog settings are saved, so if ExportLocations throws,
                // the exception propagates and the view and path are not remembered.
                _locationSetup.ExportLocations(fileDialog.FileName);

                // Written back only on OK; a cancelled dialog writes nothing, so the remembered
                // view and path stay unchanged.
                fileDialog.SaveViewSettings("XML Files");
                fileDialog.SavePathSettings("Location Settings");
            }
        }

        /// <summary>
        /// Mirrors ExportLocations but opens an existing file (CheckFileExists) instead of saving,
        /// then passes its path to the setup's import under the same settings keys and the same
        /// OK-only rule.
        /// </summary>
        public void ImportLocations()
        {
            var fileDialog = new Seagull.Librarian.FileDialog
            {
                CheckFileExists = true,
                CheckPathExists = true,
                ShowVault = false,
                Multiselect = false,
                Filter = Resources.XmlFileFilter,
                DefaultExt = Resources.FileExt_Xml
            };

            fileDialog.LoadViewSettings("XML Files");
            fileDialog.LoadPathSettings("Location Settings");

            var fileDialogResult = fileDialog.Open();

            if (fileDialogResult == DialogResult.OK)
            {
                _locationSetup.ImportLocations(fileDialog.FileName);

                fileDialog.SaveViewSettings("XML Files");
                fileDialog.SavePathSettings("Location Settings");
            }
        }

        #endregion Commands

        #endregion Public Methods

        #region Command Implementations

        #region Save

        /// <summary>
        /// Saving is enabled at all times, whether or not anything has changed.
        /// </summary>
        public override bool CanSave
        {
            get { return true; }
        }

        // Called when the user wants to save the settings.
        protected override void OnSave()
        {
            // Let file and folder VMs save first.
            Folders.Save();
            Files.Save();

            // Now save the settings.
            _locationManager.SaveSettings();

            // The base save runs last, after the manager has persisted its settings.
            base.OnSave();
        }

        #endregion Save

        #endregion Command Implementations
    }
}
