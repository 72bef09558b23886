/*
 * Backs the services administration page. On initialize it opens a named-pipe client, launches the
 * services server executable from the application folder through a process wrapper, and builds six
 * service controller view models that share both. Those six screens and the regional settings
 * screen are each conducted with this page. Elevation flows from the wrapper's PropertyChanged
 * into IsElevated, which drives CanElevate and the button visibility, and Elevate starts the
 * wrapper again elevated. The regional settings' HasDataChanged is mirrored onto the page, and
 * OnSave stores the chosen language only when CanSave allows.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using Caliburn.Micro;
using Seagull.Administration.Interfaces;
using Seagull.Administration.Module.WindowsServices.Models;
using Seagull.Administration.Module.WindowsServices.Properties;
using Seagull.WindowsServices.Common;
using Seagull.Framework.OS;
using Seagull.Framework.Utility;
using Seagull.Wpf.Mvvm;
using NamedPipeClient = NamedPipeWrapper.NamedPipeClient<Seagull.WindowsServices.Common.ServiceResponse, Seagull.WindowsServices.Common.ServiceRequest>;

namespace Seagull.Administration.Module.WindowsServices.ViewModels
{
    public class MainViewModel : AdministrationModuleScreen<MainViewModel>
    {
        /// <summary>
        /// Resolved against the application base directory in OnInitialize, not against the working
        /// directory.
        /// </summary>
        const string _servicesServer = "Seagull.WindowsServices.Server.exe";
        /// <summary>
        /// Created in OnInitialize, and Elevate and every controller client use it, so none of them
        /// can work before initialization.
        /// </summary>
        ProcessWrapper _processWrapper;
        JobObject _jobObject;
        readonly RegionalSettingsViewModel _regionalSettingsViewModel;
        readonly WindowsServiceControllerViewModelFactory _serviceControllerFactory;
        /// <summary>
        /// One pipe client shared by all six service clients; created and started in OnInitialize.
        /// </summary>
        NamedPipeClient _pipeClient;
        readonly AutoNotifyProperty<bool> _isElevated;

        /// <summary>
        /// The "Services" page that other pages send the user to, offered in the editions of those
        /// pages. The regional settings are conducted with it, so the language chosen counts as an
        /// edit once shown.
        /// </summary>
        public MainViewModel(WindowsServiceControllerViewModelFactory serviceControllerFactory)
        {
            // Stays true for all of the setup below and is cleared only after the help path is
            // assigned.
            InitializationInProgress = true;
            _serviceControllerFactory = serviceControllerFactory;
            _isElevated = new AutoNotifyProperty<bool>(() => IsElevated, NotifyOfPropertyChange, true);
            _regionalSettingsViewModel = new RegionalSettingsViewModel();
            _regionalSettingsViewModel.PropertyChanged += _regionalSettingsViewModel_PropertyChanged;
            // Caliburn's ConductWith makes the child activate, deactivate and close together with
            // this page.
            _regionalSettingsViewModel.ConductWith(this);

            DisplayName = Resources.ModuleTitle;
            PageId = "Services";
            IsRoot = true;
            HelpPath = GetHelpPath();
            InitializationInProgress = false;
        }

        void _regionalSettingsViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the edit flag is relayed, so when Save clears the child's flag, the page's flag
            // clears with it.
            if(string.Equals(e.PropertyName, "HasDataChanged"))
            {
                HasDataChanged = _regionalSettingsViewModel.HasDataChanged;
            }
        }

        /// <summary>
        /// Assigned once in InitServiceControllerViewModels; null until OnInitialize has run.
        /// </summary>
        public IScreen IntegrationServiceControllerViewModel { get; private set; }
        public IScreen PrintSchedulerServiceControllerViewModel { get; private set; }
        public IScreen SystemServiceControllerViewModel { get; private set; }
        public IScreen PrinterMaestroServiceControllerViewModel { get; private set; }
        public IScreen PrintSpoolerServiceControllerViewModel { get; private set; }
        public IScreen LicenseServerServiceControllerViewModel { get; private set; }
        public IScreen RegionalSettingsViewModel { get { return _regionalSettingsViewModel; } }

        /// <summary>
        /// Can be used to determine whether the "Elevate Permissions" button should be displayed.
        /// We will return visible from this field unless we are already elevated.
        /// </summary>
        public Visibility ElevatePermissionsVisibility
        {
            get { return !IsElevated ? Visibility.Visible : Visibility.Collapsed; }
        }

        public bool IsElevated
        {
            get { return _isElevated.Value; }
            set
            {
                // CanElevate and ElevatePermissionsVisibility are computed from IsElevated, so
                // they are raised by hand whenever it is set.
                _isElevated.Value = value;
                NotifyOfPropertyChange(() => CanElevate);
                NotifyOfPropertyChange(() => ElevatePermissionsVisibility);
            }
        }

        public bool CanElevate
        {
            // By Caliburn's naming convention this guard enables the Elevate action only while not
            // elevated.
            get { return !IsElevated; }
        }

        public void Elevate()
        {
            //Relaunches the Process Wrapper elevated
            //so that the user can elevate permissions
            if (_processWrapper.IsElevated)
            {
                return;
            }

            //If the process is running, we will disable AutoRestart to make sure
            //it is not relaunched once we stop it.
            if (_processWrapper.IsStarted)
            {
                _processWrapper.AutoRestart = false;
                _processWrapper.Stop();
            }

            //Then we will restart the process wrapper with AutoRestart enabled and elevated.
            _processWrapper.AutoRestart = true;
            // Both settings are in place before Start; the page's IsElevated updates later through
            // OnProcessWrapperPropertyChanged, not here.
            _processWrapper.IsElevated = true;
            _processWrapper.Start();
        }

        protected override void OnSave()
        {
            // Only the regional settings are saved; start, stop and restart requests go straight
            // to the service clients and leave nothing to save.
            if (CanSave)
            {
                _regionalSettingsViewModel.Save();
            }
        }

        protected override void OnInitialize()
        {
            string servicesServerPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _servicesServer);
            // Created before the controllers because each ServiceControlClient receives it, but
            // started only after all six exist.
            _pipeClient = new NamedPipeClient(Constants.PipeName);

            _jobObject = new JobObject();

            // The wrapper starts with the current process's elevation state and the job object;
            // PropertyChanged is hooked before Start so elevation changes from then on reach the
            // page.
            _processWrapper = new ProcessWrapper(servicesServerPath, string.Empty, Elevation.IsElevated(), true, _jobObject);
            _processWrapper.PropertyChanged += OnProcessWrapperPropertyChanged;
            _processWrapper.Start();

            // Needs both _pipeClient and _processWrapper, since the factory passes them into each
            // controller's client.
            InitServiceControllerViewModels();
            _pipeClient.Start();


            base.OnInitialize();
        }

        void OnProcessWrapperPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other wrapper properties are ignored; only elevation is copied, and the IsElevated
            // setter then refreshes CanElevate and the button visibility.
            if (e.PropertyName == PropertyUtility.GetPropertyName(() => _processWrapper.IsElevated))
            {
                IsElevated = _processWrapper.IsElevated;
            }
        }


        void InitServiceControllerViewModels()
        {
            // Each controller gets the Windows service name as its key, a title and description
            // from resources, and the same pipe client and wrapper; ConductWith ties it to this
            // page.
            IntegrationServiceControllerViewModel = _serviceControllerFactory.CreateWindowsServiceControllerViewModel("BarTender Integration Service", Resources.ServiceTitle_IntegrationService, Resources.ServiceDescription_IntegrationService, _pipeClient, _processWrapper);
            IntegrationServiceControllerViewModel.ConductWith(this);
            PrintSchedulerServiceControllerViewModel = _serviceControllerFactory.CreateWindowsServiceControllerViewModel("BarTender Print Scheduler", Resources.ServiceTitle_PrintScheduler, Resources.ServiceDescription_PrintScheduler, _pipeClient, _processWrapper);
            PrintSchedulerServiceControllerViewModel.ConductWith(this);
            SystemServiceControllerViewModel = _serviceControllerFactory.CreateWindowsServiceControllerViewModel("BarTender System Service", Resources.ServiceTitle_SystemService, Resources.ServiceDescription_SystemService, _pipeClient, _processWrapper);
            SystemServiceControllerViewModel.ConductWith(this);
            PrinterMaestroServiceControllerViewModel = _serviceControllerFactory.CreateWindowsServiceControllerViewModel("Printer Maestro", Resources.ServiceTitle_Maestro, Resources.ServiceDescription_Maestro, _pipeClient, _processWrapper);
            PrinterMaestroServiceControllerViewModel.ConductWith(this);
            PrintSpoolerServiceControllerViewModel = _serviceControllerFactory.CreateWindowsServiceControllerViewModel("Spooler", Resources.ServiceTitle_PrintSpooler, Resources.ServiceDescription_PrintSpooler, _pipeClient, _processWrapper);
            PrintSpoolerServiceControllerViewModel.ConductWith(this);
            LicenseServerServiceControllerViewModel = _serviceControllerFactory.CreateWindowsServiceControllerViewModel("Seagull License Server", Resources.ServiceTitle_LicenseServer, Resources.ServiceDescription_LicenseServer, _pipeClient, _processWrapper);
            LicenseServerServiceControllerViewModel.ConductWith(this);
        }

        string GetHelpPath()
        {
            // Passes the relative help file path to HelpUtility; the result becomes HelpPath in
            // the constructor.
            return HelpUtility.GetLocalizedHelpFilePath(@"Help\AdminConsole.chm");
        }
    }
}
