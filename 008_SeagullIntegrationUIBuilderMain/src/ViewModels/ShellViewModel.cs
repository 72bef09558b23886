using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Media.Imaging;
using Caliburn.Micro;
using Action = System.Action;
using Ninject;
using Seagull.BtSystem.Support;
using Seagull.BtSystem.UI;
using Seagull.Framework.Extensions;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Models.Interfaces;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Messages;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Wizards.NewActionWizard;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Wizards.NewIntegrationWizard;
using Seagull.Services.Integration.Management;
using Seagull.Wpf;
using Seagull.Wpf.Mvvm.Services;
using Seagull.Framework.Logging;
using IntegrationFile = BarTender.Services.Integrations.IntegrationFile;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    class ShellViewModel : Conductor<IScreen>.Collection.OneActive,
                                    IHandle<IntegrationActionPropertyChangeMessage>,
                                    IHandle<IntegrationFileMessage>,
                                    IHandle<IntegrationChangeMessage>,
                                    IHandle<ShellNavigateActiveViewMessage>
    {

        private static Log _log = new Log();
        private readonly INotification _notification;
        private DocumentModel _document;
        private IEventAggregator _eventAggregator;
        private static string _newInstanceMutexName = "Seagull-IntegrationBuilder";
        private RecentViewModel _recentViewModel;
        private ITabPageViewModel _selectedPage;
        private int _selectedTabIndex;
        private Screen _currentBackstageViewModel;

        [Inject]
        public ShellViewModel(IEventAggregator eventAggregator, INotification notification, DocumentModel document)
        {
            // Set control defaults
            _showMainView = true;
            _appcationChecker = new CheckApplicationInstalledHelper();

            // Remember our services
            _eventAggregator = eventAggregator;
            // Subscribing lets the shell receive the file, integration and navigation messages
            // handled below.
            _eventAggregator.Subscribe(this);
            _notification = notification;

            // Remember other view
            _document = document;

            // Create the view models we need access to
            OptionsViewModel = new OptionsViewModel();
            HelpViewModel = new HelpViewModel();
            RecentViewModel = IoC.Get<RecentViewModel>();
            DisplayName = ApplicationTitle;
        }

        #region View Models

        private bool _showMainView;
        private CheckApplicationInstalledHelper _appcationChecker;

        public Screen DeployPageViewModel
        {
            get
            {
                var page = GetPage<DeployPageViewModel>();
                // ConductWith is repeated on every read of this property.
                page.ConductWith(this);
                return page;
            }
        }

        public EditPageViewModel EditPageViewModel
        {
            get
            {
                return GetPage<EditPageViewModel>();
            }
        }

        public Screen HelpViewModel { get; set; }

        public RecentViewModel RecentViewModel
        {
            get { return _recentViewModel; }
            set
            {
                _recentViewModel = value;
                NotifyOfPropertyChange(() => RecentViewModel);
            }
        }

        public OptionsViewModel OptionsViewModel { get; private set; } 

        public StartPageViewModel StartPageViewModel
        {
            get
            {
                return GetPage<StartPageViewModel>();
            }
        }

        [Inject]
        public System.Collections.ObjectModel.ObservableCollection<ITabPageViewModel> TabPages { get; set; }

        public ITabPageViewModel SelectedPage
        {
            get { return _selectedPage; }
            set
            {
                _selectedPage = value;
                // ShowRibbon is derived from SelectedPage, so it is notified along with it.
                ActivateItem(_selectedPage as IScreen);
                NotifyOfPropertyChange(() => SelectedPage);
                NotifyOfPropertyChange(() => ShowRibbon);
            }
        }

        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set
            {
                _selectedTabIndex = value;
                NotifyOfPropertyChange(() => SelectedTabIndex);
            }
        }

        public bool ShowMainView
        {
            get
            {
                return _showMainView;
            }
            set
            {
                _showMainView = value;
                NotifyOfPropertyChange(() => ShowMainView);
            }
        }

        public static string NewInstanceMutexName
        {
            get { return _newInstanceMutexName; }
        }
        #endregion

        public string CommandLineOpenFile { get; set; }

        //Shortcut to edit page while inside the integration edit step
        public void SelectIntegration(object integrationOptionsPageContainer)
        {
            SelectIntegration(integrationOptionsPageContainer, string.Empty);
        }

        //Shortcut to edit page while inside the integration edit step
        public void SelectIntegration(object integrationOptionsPageContainer, string panelID)
        {
            EditPageViewModel.SelectedIntegration = integrationOptionsPageContainer as IntegrationOptionsPageContainer;

            // panelID must not be null; an empty string only selects the integration, and "edit"
            // opens the properties panel.
            switch (panelID.ToLower())
            {
                case "edit":
                    _eventAggregator.Publish(new ShowPanelMessage(ShowPanelMessage.PanelView.Properties));
                    break;
                case "test":
                    _eventAggregator.Publish(new ShowPanelMessage(ShowPanelMessage.PanelView.Test));
                    break;
                default:
                    break;
            }
        }


        #region File Menu actions
        public void ExecuteNew()
        {
            StartNewInstance();
        }

        public bool CanExecuteNew
        {
            get { return true; }
        }


        public void ExecuteSave()
        {
            // A new default document or a converted .tl file must get a builder file name first,
            // so both go through Save As.
            if (_document.IsDefaultDocument || _document.IsLegacyTaskListFile)
            {
                // No need to set success flag here.  messaging and saving to library
                // happens in SaveDocumentAs and we don't want to do that twice.
                SaveDocumentAs();
            }
            else
            {
               // No need to set success flag here.  messaging and saving to library
                // happens in SaveDocument and we don't want to do that twice.
                SaveDocument(_document.FileName);
            }

        }

        public bool CanExecuteSave
        {
            get 
            {
                // A legacy task list file always counts as modified because it has not yet been
                // saved in the new format.
                if (_document.IsLegacyTaskListFile)
                {
                    return true;
                }

                // The document counts as modified when any page can still undo, so undoing every
                // change makes Save unavailable again; redo history is not considered.
                foreach (var item in Items) 
                {
                    var undoable = item as IUndoable;
                    if (undoable != null && undoable.UndoRedoOperation != null
                        && undoable.UndoRedoOperation.CanUndo)
                    {
                        return true;
                    }
                }
                return false; 
            }
        }


        public void ExecuteSaveAs()
        {
            // No need to set success flag here.  messaging and saving to library
            // happens in SaveDocumentAs and we don't want to do that twice.
            SaveDocumentAs();
        }

        public bool CanExecuteSaveAs
        {
            get { return true; }
        }


        public void ExecuteClose()
        {
            // Always ask to save
            var askToSaveIfModified = true;
            CloseDocument(askToSaveIfModified);
        }

        public bool CanExecuteClose
        {
            get { return true; }
        }


        public void ExecuteOpen()
        {
            if (!AskToSaveIfModified())
            {
                OpenDocument();
            }
        }

        public bool CanExecuteOpen
        {
            get { return true; }
        }

        public void ExecuteOpenLegacyTaskList()
        {
            if (!AskToSaveIfModified())
            {
                OpenDocument(
                    Resources.IntegrationFileDialog_TaskListExtensionOpenDescription,
                    Utility.CommanderTaskListDefaultFolder(),
                    fileExtension: DocumentModel.CommanderFileExtension);
            }
        }

        public void ExecuteExit()
        {
            if (!AskToSaveIfModified())
            {
                Application.Current.Shutdown(0);
                // CanClose reads this flag to skip asking to save again.
                Application.Current.Properties["ShuttingDown"] = true;
            }
        }

        public bool CanExecuteExit
        {
            get { return true; }
        }
        #endregion

        #region Backstage actions

        public void OnBackstageOpened()
        {
            if (_currentBackstageViewModel != null)
            {
                ActivateItem(_currentBackstageViewModel);
            }
        }

        public void OnBackstageClosed()
        {
            // Closing the backstage always returns to the edit page.
            SelectedPage = EditPageViewModel;
        }

        public Screen CurrentBackstageViewModel
        {
            get { return _currentBackstageViewModel; }
            set
            {
                if (_currentBackstageViewModel != value)
                {
                    _currentBackstageViewModel = value;

                    // The new backstage screen is activated at once only when the selected page is
                    // not the active item.
                    if (_currentBackstageViewModel != null && SelectedPage != ActiveItem)
                    {
                        ActivateItem(_currentBackstageViewModel);
                    }
                }
            }
        }




        public void OpenDocument()
        {
            OpenDocument(Resources.IntegrationFileDialog_BuilderExtensionOpenDescription, Utility.IntegrationBuilderDefaultFolder(), fileExtension: DocumentModel.FileExtension);
        }
        public void OpenDocument(string browserFilter, string browserInitialFolder, string fileExtension)
        {
            var dlg = IoC.Get<IntegrationFileDialog>();
            dlg.Filter = browserFilter;
            dlg.DefaultExt = fileExtension;
            dlg.InitialDirectory = browserInitialFolder;

            dlg.Open(selectedFileName =>
            {
                var askToSaveIfModified = false;
                OpenDocument(selectedFileName, askToSaveIfModified);
            });
        }

        public bool OpenDocument(string fileName, bool askToSaveIfModified)
        {
            Action showMainWindow = null;

            // Ask to save the document if it has been changed
            if (askToSaveIfModified && AskToSaveIfModified())
            {
                // Any false return indicates the user does not wanted to abort and no to saving.
                // So it is possible to continue.
                return true;
            }

            try
            {
                // Turn off test messages since loading the file
                // can cause groups to be shifted.
                _document.DisableSendingTestViewMessages = true;

                // Load the document and set the document to it
                IntegrationFile integrationFile = FileUtility.LoadIntegrationFile(fileName);
                // A null result means the file did not load; the current document is left
                // untouched and false is returned.
                if (integrationFile != null)
                {
                    // Always go the the edit page when a document has been opened
                    SelectedPage = EditPageViewModel;

                    // If there is an integration file under test then remove it
                    RemoveIntegrationFileUnderTest(_document.MainIntegartionFile.GUID,
                        _document.FileName);

                    _document.MainIntegartionFile = integrationFile;
                    // If .tl was successfully converted there is no need to retain extension
                    // as .isc is known by the rest of the program
                    _document.FileName = FileUtility.RemoveLibrarianRevsion(fileName);

                    _eventAggregator.Publish(new IntegrationFileMessage(IntegrationFileMessageType.AfterOpen,
                        Seagull.Repository.Path.GetFileName(_document.FileName)));

                    if (_recentViewModel.RecentItems != null)
                    {
                        _recentViewModel.RecentItems.AddItem(fileName);
                    }
                    if (_document.IsLegacyTaskListFile)
                    {
                        _eventAggregator.Publish(new ShowPanelMessage(ShowPanelMessage.PanelView.Properties));

                        // Delay notification until main window is visible
                        if (showMainWindow == null)
                        {
                            showMainWindow = () =>
                            {
                                _notification.Notify(string.Format(Resources.LegacyTLFileConverted,
                                    Seagull.Repository.Path.GetFileName(_document.LegacyFileName ?? _document.FileName)),
                                    Resources.ApplicationTitle, NotificationResultOption.OK, NotificationImage.INFORMATION);
                            };
                        }

                        // Queued on the UI thread so the conversion notice shows after the main
                        // window rather than during loading.
                        Execute.OnUIThreadAsync(showMainWindow);
                    }

                    return true;
                }
            }
            finally
            {
                // Reset in finally so the flag is cleared even when loading throws.
                _document.DisableSendingTestViewMessages = false;
            }

            // The file did not load so return false
            return false;
        }

        public void CloseDocument(bool askToSaveIfModified)
        {
            // Ask to save the document if it has been changed
            if (askToSaveIfModified && AskToSaveIfModified())
            {
                // Any false return indicates the user does not wanted to
                // close unsaved file so don't allow closing
                return;
            }

            try
            {
                // Turn off test messages since closing the file
                // can cause groups to be shifted.
                _document.DisableSendingTestViewMessages = true;

                // If there is an integration file under test then remove it
                RemoveIntegrationFileUnderTest(_document.MainIntegartionFile.GUID, 
                    _document.FileName);

                // Remember the name of this file in case it has been a database file that we need to offer to refresh
                if (_recentViewModel.RecentItems != null)
                {
                    _recentViewModel.RecentItems.AddItem(_document.FileName);
                }

                // Close the document
                _document.CloseDocument();

                // Publish a close file message
                _eventAggregator.Publish(new IntegrationFileMessage(IntegrationFileMessageType.Close, ""));

                // Reset
                ResetUndoRedoOperations();

                // Return to the start page
                SelectedPage = GetPage<StartPageViewModel>();
            }
            finally
            {
                // Cleared in finally so a failure while closing does not leave test view messages
                // turned off.
                _document.DisableSendingTestViewMessages = false;
            }
        }

        #endregion

        #region Edit Menu actions

        public void ExecuteUndo()
        {
            if (UndoRedoOperation != null)
            {
                UndoRedoOperation.Undo();
            }
        }

        public bool CanExecuteUndo
        {
            get
            {
                // Reading this guard also refreshes the window title, so the trailing " *" follows
                // the undo stack whenever the guard is re-read.
                DisplayName = ApplicationTitle;
                return UndoRedoOperation != null && UndoRedoOperation.CanUndo;
            }
        }

        public void ExecuteRedo()
        {
            if (UndoRedoOperation != null)
            {
                UndoRedoOperation.Redo();
            }
        }

        public bool CanExecuteRedo
        {
            get { return UndoRedoOperation != null && UndoRedoOperation.CanRedo; }
        }
        #endregion

        #region Status bar commands
        public void ExecuteNewSpecifiedIntegration(IntegrationInfo info)
        {
            BusyCursor.Wait();

            if (EditPageViewModel != null)
            {
                // The integration is added without starting a new document; HasIntegrations is
                // notified so commands that depend on it refresh.
                EditPageViewModel.NewIntegration(info, showWizard: false);
                // New integrations can only be added when showing the Edit page.
                NotifyOfPropertyChange(() => HasIntegrations);

                _document.IsDocumentOpen = true;
            }
        }

        public bool CanExecuteNewSpecifiedIntegration
        {
            get { return CanExecuteNewIntegration; }
        }

        public void ExecuteNewIntegration()
        {
            // Passing null to notification information to prevent notification.
            ExecuteNewSpecifiedIntegration(null);
        }

        public bool CanExecuteNewIntegration
        {
            get { return true; }
        }

        public bool CanExecuteVisibleNewIntegration
        {
            get { return true; }
        }

        public List<ActionTypeInfo> MostRecentlyUsedActionListForCurrentActionGroup
        {
            get
            {
                // Allow mru items action groups when ther is at least one integration group to add them to.
                // Previously, it was only allowed if the actual active page was the edit page.
                var allowedList = new List<ActionTypeInfo>();

                if (EditPageViewModel != null && EditPageViewModel.SelectedIntegration != null)
                {
                    var mruList = DocumentModel.MostRecentlyUsedActionsList;
                    allowedList.AddRange(
                         mruList.Where(info => EditPageViewModel.SelectedIntegration.CanCreateNewActionUnderCurrentActionGroup(null, info)));
                }
                return allowedList;
            }
        }

        public List<ActionTypeInfo> AllowedActionTypesForCurrentActionGroup
        {
            get 
            {
                // Null rather than an empty list when no integration is selected.
                if (EditPageViewModel.SelectedIntegration == null)
                    return null;

                return EditPageViewModel.SelectedIntegration.AllowedActionTypesForCurrentActionGroup; 
            }
        }

        public void ExecuteDeployOnSchedule()
        {
            var deployPageViewModel = GetPage<DeployPageViewModel>();
            if (deployPageViewModel != null)
            {
                bool deployOnSchedule = deployPageViewModel.DeployOnSchedule();

                // The admin console is opened on its integrations page only when scheduled
                // deployment reports true.
                if (deployOnSchedule == true)
                {
                    ExecuteLaunchApplication("AdminConsole.exe /startpage=Integrations");
                }
            }
        }

        public bool CanExecuteDeployOnSchedule
        {
            get
            {
                DeployPageViewModel deployPageViewModel = GetPage<DeployPageViewModel>();

                // Deploying on a schedule is only available when a deploy page is among the tab
                // pages.
                return deployPageViewModel != null;
            }
        }

        public bool CanExecuteVisibleDeployOnSchedule
        {
            get { return true; }
        }

        public void ExecuteTestIntegration()
        {
            // Publish a customised show panel message that tells MainWindowView to start the test
            _eventAggregator.Publish(new ShowPanelMessage(ShowPanelMessage.PanelView.Test));
        }

        public bool CanExecuteTestIntegration
        {
            get
            {
                return HasIntegrations;
            }
        }

        public void ExecuteNewTransformAction()
        {
            // Opens the new action wizard on the transform actions of the selected integration.
            EditPageViewModel.SelectedIntegration.ExecuteNewAction(NewActionWizardViewModel.ActionCategoryKeyTransform);
        }

        public bool CanExecuteNewTransformAction
        {
            get
            {
                return EditPageViewModel != null && EditPageViewModel.SelectedIntegration != null
                    && EditPageViewModel.SelectedIntegration.CanExecuteNewAction[NewActionWizardViewModel.ActionCategoryKeyTransform];
            }
        }

        public void ExecuteManageIntegrations()
        {
            // The admin console's integrations page (its PageId).
            ExecuteLaunchApplication("AdminConsole.exe /startpage=Integrations");
        }

        public bool CanExecuteManageIntegrations
        {
            get { return CanExecuteLaunchApplication["AdminConsole.exe"]; }
        }

        public void ExecuteManageDeployments()
        {
            // The admin console's deployment page (its PageId).
            ExecuteLaunchApplication(@"AdminConsole.exe /startpage=Integrations\Deployment");
        }

        public bool CanExecuteManageDeployments
        {
            get { return CanExecuteLaunchApplication["AdminConsole.exe"]; }
        }

        //This method will launch an administrative application from Builder.
        //Current commands it will launch with are the Install Wizard and the AdmConsole. 
        public void ExecuteLaunchApplication(string commandLine)
        {
            // Empty or whitespace-only input launches nothing.
            if (string.IsNullOrWhiteSpace(commandLine))
                return;

            BusyCursor.Wait();

            //Make a string list for easier API calls.
            List<string> args = commandLine.SplitByWhitespace().ToList<string>();
            string appName = args[0];
            args.RemoveAt(0);        //Remove the exe portion

            if (args.Count < 1)     // Launch application without arguments
            {
                SeagullAppManager.LaunchApplication(appName);
            }
            else                   // Launch application with arguments
            {
                SeagullAppManager.LaunchApplication(appName, args.ToArray());
            }

            // welcome page should show selected integration after admin or the Install and Upgrade wizard has opened
            if (appName == "AdminConsole.exe")
            {
                // Blocks the calling thread for up to 10 seconds waiting for the named event; a
                // timeout is not treated as an error.
                EventWaitHandle adminConsoleStart = new EventWaitHandle(false, EventResetMode.ManualReset, "Seagull-AdminConsole");
                adminConsoleStart.WaitOne(10000);
            }
        }

        public CheckApplicationInstalledHelper CanExecuteLaunchApplication
        {
            get 
            {
                return _appcationChecker; 
            }
        }

        public bool HasIntegrations
        {
            get
            {
                if (EditPageViewModel != null && EditPageViewModel.HasIntegrations)
                {
                    return true;
                }

                return false;
            }
        }

        #endregion

        #region Shell routines
        public bool ShowRibbon
        {
            // The ribbon is hidden only on the start page.
            get { return !(SelectedPage is StartPageViewModel); }
        }

        public void NotifyOfTextChangedFromInteractiveInput()
        {
            UndoRedoOperation.SetCanUndoEmptyStack();
        }

        public void ExecuteHelp()
        {
            IHelpIndexProvider helpIndexProvider = null;

            if (ActiveItem != null)
            {
                // The edit page supplies its own help provider; a deploy or options page is used
                // directly and falls back to the default help index when it does not implement
                // IHelpIndexProvider.
                if (ActiveItem is EditPageViewModel)
                {
                    helpIndexProvider = (ActiveItem as EditPageViewModel).GetHelpIndexProvider();
                }
                else if (ActiveItem is DeployPageViewModel || ActiveItem is OptionsViewModel)
                {
                    helpIndexProvider = ActiveItem as IHelpIndexProvider;
                }
            }

            if (helpIndexProvider != null)
            {
                helpIndexProvider.DoHelp();
            }
            else
            {
                HelpHelper.ShowBuilderHelp(HelpHelper.DefaultHelpIndex);
            }
        }

        public bool CanExecuteHelp
        {
            get { return true; }
        }

        protected override void OnActivate()
        {
            base.OnActivate();
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
        }

        protected override void ChangeActiveItem(IScreen newItem, bool closePrevious)
        {
            base.ChangeActiveItem(newItem, closePrevious);

            // Get inside kernal to look for undo/redo operation
            IKernel kernel = IoC.Get<IKernel>();
            // The kernel's UndoRedoOperation binding always follows the active page: the old
            // binding is removed first, so a page that is not IUndoable leaves no binding behind
            // instead of the previous page's stack.
            kernel.Unbind<UndoRedoOperation>();
            if (newItem is IUndoable)
            {
                kernel.Bind<UndoRedoOperation>().ToConstant((newItem as IUndoable).UndoRedoOperation);
            }
        }

        public void Handle(ShellNavigateActiveViewMessage message)
        {
            // If there is no message there can be no action
            if (message == null) return;

            // Take action based on the message ID
            switch (message.ID)
            {
                case ShellNavigateActiveViewMessage.ViewID.Start:
                    // TabPages is expected to hold the start page at index 0 and the edit page at
                    // index 1.
                    SelectedPage = TabPages[0];
                    break;
                case ShellNavigateActiveViewMessage.ViewID.Integration:

                    SelectedPage = TabPages[1];

                    if (message.IntegrationScreen != null)
                    {
                        EditPageViewModel.SelectedIntegration = message.IntegrationScreen as IntegrationOptionsPageContainer;
                    }
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region IHandlers
        public void Handle(IntegrationChangeMessage message)
        {
            // If there is no message there can be no action
            if (message == null) return;

            // Turn on and off commands that change when integrations change
            NotifyOfPropertyChange(() => HasIntegrations);
            // Both properties depend on the integrations, so commands bound to them are
            // re-evaluated after any change.
            NotifyOfPropertyChange(() => MostRecentlyUsedActionListForCurrentActionGroup);
        }

        public void Handle(IntegrationFileMessage message)
        {
            // If there is no message there can be no action
            if (message == null) return;

            // Take action based on the message type being evoked
            switch (message.MessageType)
            {
                case IntegrationFileMessageType.StartNew:
                    // The main view is hidden while the new integration is built and shown again
                    // afterwards.
                    ShowMainView = false;

                    if (EditPageViewModel != null)
                    {
                        EditPageViewModel.NewIntegration(null, showWizard: true);
                    }

                    ShowMainView = true;

                    // Reset the undo redo operations for the edit page that will be shown
                    ResetUndoRedoOperations();

                    break;
                case IntegrationFileMessageType.AfterOpen:
                    // After an open the undo stacks are reset so a freshly loaded file starts
                    // unmodified; a legacy file still counts as modified through
                    // IsLegacyTaskListFile.
                    SelectedPage = EditPageViewModel;
                    _document.IsDocumentOpen = true;
                    DisplayName = ApplicationTitle;

                    // Reset the undo redo operations for the edit page that will be shown
                    ResetUndoRedoOperations();
                    NotifyOfPropertyChange(() => HasIntegrations);
                    break;
                // Handle the AfterSave to reset setting for Undo/Redo and re-visualise
                case IntegrationFileMessageType.AfterSave:
                    DisplayName = ApplicationTitle;

                    // Reset the undo redo operations for the edit page that will be shown
                    ResetUndoRedoOperations();
                    break;
                case IntegrationFileMessageType.New:
                    break;
                case IntegrationFileMessageType.SaveAs:
                    break;
                default:
                    break;
            }

            // Handle the Save
            if (message.MessageType == IntegrationFileMessageType.Save)
            {
                // The modified flag is stored first; a save is only attempted when there are
                // changes, and its result is kept in FileSaveSuccess.
                _document.IsFileModified = CanExecuteSave;

                if (CanExecuteSave)
                {
                    _document.IsFileModified = CanExecuteSave;

                    if (_document.IsDefaultDocument || _document.IsLegacyTaskListFile)
                    {
                        _document.FileSaveSuccess = SaveDocumentAs();
                    }
                    else
                    {
                        _document.FileSaveSuccess = SaveDocument(_document.FileName);
                    }
                }
            }
        }

        public void Handle(IntegrationActionPropertyChangeMessage message)
        {
        }
        #endregion

        #region Overrides
        protected override void OnInitialize()
        {
            // MainWindow ViewModel is setup at App startup, but recent is not injected yet. So I explicity pass it to the StartPageViewModel here.
            StartPageViewModel.RecentViewModel = RecentViewModel;

            IEventAggregator eventAggregator = IoC.Get<IEventAggregator>();
            eventAggregator.Publish(new ApplicationStartupMessage());

            if (!string.IsNullOrEmpty(CommandLineOpenFile))
            {
                var askToSaveIfModified = false;
                OpenDocument(CommandLineOpenFile, askToSaveIfModified);
                CommandLineOpenFile = string.Empty;

                // A file named on the command line is opened without prompting and then cleared;
                // the edit page is shown after the open.
                SelectedPage = TabPages[1];
            }
            else
            {
                SelectedPage = TabPages[0];
            }
        }

        public override void CanClose(Action<bool> callback)
        {
            // ExecuteExit sets this flag, so a close that follows an exit the user already
            // confirmed is not asked about a second time.
            if (Application.Current.Properties.Contains("ShuttingDown") 
                && (bool) Application.Current.Properties["ShuttingDown"])
            {
                // Explicity indicate it is ok to close now
                return;
            }

            IEventAggregator eventAggregator = IoC.Get<IEventAggregator>();
            eventAggregator.Publish(new ApplicationShutdownMessage());

            bool canClose = AskToSaveIfModified();
            // AskToSaveIfModified returns true when the close should be aborted, so it is inverted
            // here: the callback receives true when the user answered No or the save succeeded,
            // and false on Cancel or a failed save.
            callback(!canClose /*true if we DO NOT want to proceed with normal close*/);
        }

        #endregion

        #region Private procedures
        /// <summary>
        /// Returns the first tab page of type T, or null when there is none, so the page properties
        /// built on it can be null.
        /// </summary>
        private T GetPage<T>()
        {

            foreach (var tabPage in TabPages)
            {
                if (tabPage is T)
                {
                    return (T) tabPage;
                }
            }

            return default(T);
        }

        /// <summary>
        /// Returns string representing cuttent application title along with asterisk if document has changes
        /// </summary>
        private string ApplicationTitle
        {
            get
            {
                if (_document != null && _document.IsDocumentOpen && !string.IsNullOrEmpty(_document.FileNameWithExtension))
                {
                    // For example, with an open document named Orders plus its extension and
                    // unsaved changes, this gives the application title, then " - [", the file
                    // name, "]" and finally " *".
                    var title = string.Format("{0} - [{1}]",
                        Resources.ApplicationTitle, _document.FileNameWithExtension);

                    if (CanExecuteSave)
                        title += " *";

                    return title;
                }

                return Resources.ApplicationTitle;
            }
        }

        private UndoRedoOperation UndoRedoOperation
        {
            get
            {
                // Null unless the active item is undoable and reports itself active; callers must
                // handle null.
                if (ActiveItem is IUndoable && ActiveItem.IsActive)
                {
                    // This could be caused by a caliburn bug which sometimes says ActiveItem
                    // is active when it is not.  Or perhaps simlple window switching.
                    return (ActiveItem as IUndoable).UndoRedoOperation;
                }

                return null;
            }
        }

        private bool SaveDocument(string documentFileName)
        {
            bool returnValue;
            try
            {
                _document.DisableSendingTestViewMessages = true;
                _eventAggregator.Publish(new IntegrationFileMessage(IntegrationFileMessageType.BeforeSave, ""));
                var saveAs = false;

                // A plain save always checks the file in to the librarian.
                var checkInLinbrarinFile = true;

                returnValue = SaveDocumentCore(documentFileName, _document.MainIntegartionFile, saveAs, checkInLinbrarinFile);
            }
            finally
            {
                _document.DisableSendingTestViewMessages = false;
            }

            return returnValue;
        }

        private bool SaveDocumentCore(string documentFileName, IntegrationFile integrationFile, bool saveAs, bool checkInLinbrarinFile)
        {
            bool returnValue = false;
            // When the file write fails nothing is published and the document keeps its old name
            // and file.
            if (FileUtility.SaveIntegrationFile(documentFileName, integrationFile, checkInLinbrarinFile))
            {
                // Only Save As moves the document to the new name and file and records it as
                // recent; a plain save leaves both unchanged.
                if (saveAs)
                {
                    _document.FileName = documentFileName;
                    _document.MainIntegartionFile = integrationFile;
                    _eventAggregator.Publish(new IntegrationFileMessage(IntegrationFileMessageType.SaveAs, ""));

                    if (_recentViewModel.RecentItems != null)
                    {
                        _recentViewModel.RecentItems.AddItem(documentFileName);
                    }
                }

                // AfterSave is published on every successful save; its handler resets all undo
                // stacks, which clears the modified state.
                _eventAggregator.Publish(new IntegrationFileMessage(IntegrationFileMessageType.AfterSave, ""));
                returnValue = true;
            }

            return returnValue;
        }

        private bool SaveDocumentAs() 
        {
            try
            {
                _document.DisableSendingTestViewMessages = true;

                var saveSuccess = false;

                var dlg = IoC.Get<IntegrationFileDialog>();

                var documentFileName = _document.FileName;
                if (!string.IsNullOrEmpty(documentFileName) 
                    && documentFileName.EndsWith(".tl", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Removes the three characters ".tl" and appends DocumentModel.FileExtension,
                    // so "Orders.tl" is offered as "Orders" followed by the builder extension.
                    documentFileName = documentFileName.Substring(0, documentFileName.Length - 3) + DocumentModel.FileExtension;
                }

                dlg.Filter = Resources.IntegrationFileDialog_XmlExtensionSaveDescription;
                dlg.DefaultExt = DocumentModel.FileExtension;

                dlg.Save(documentFileName, (selectedFileName, checkInLinbrarinFile) =>
                    {
                        Guid integrationFileToRemoveGUID = _document.MainIntegartionFile.GUID;
                        // This is the proposed name, after any .tl replacement; it is only used in
                        // the trace message when removal fails.
                        string integrationFileToRemovePath = documentFileName;

                        _eventAggregator.Publish(new IntegrationFileMessage(IntegrationFileMessageType.BeforeSave, ""));

                        // Save as new GUID
                        var xml = _document.MainIntegartionFile.ToXML();
                        var integrationFile = IntegrationFile.FromXML(xml);
                        integrationFile.SourcePath = selectedFileName;
                        integrationFile.GenerateNewGUIDs();

                        var saveAs = true;

                        // The original file is removed from the test service only after the new
                        // copy is saved; its GUID was read above, before SaveDocumentCore replaced
                        // MainIntegartionFile.
                        if (SaveDocumentCore(selectedFileName, integrationFile, saveAs, checkInLinbrarinFile))
                        {
                            //Remove the original integration file, so it will sync with this one instead
                            RemoveIntegrationFileUnderTest(integrationFileToRemoveGUID,
                                integrationFileToRemovePath);

                            saveSuccess = true;
                        };
                    });

                // saveSuccess is read as soon as dlg.Save returns, so it only reflects the save if
                // the dialog ran the callback before returning.
                return saveSuccess;
            }
            finally
            {
                _document.DisableSendingTestViewMessages = false;
            }
        }

        //
        // Code to check the current edition of the software
        //
        private bool IsApplicationVisible(string applicationName)
        {
            bool applicationIsVisible = false; 

            try
            {
                ApplicationVisiblity applicationVisible = 
                    SeagullAppManager.GetToolsVisibilityForCurrentEdition(applicationName);
                applicationIsVisible = applicationVisible != ApplicationVisiblity.HIDDEN;
            }
            catch 
            {
                applicationIsVisible = false; 
            }

            return applicationIsVisible; 
        }

        public string GetApplicationItemText(string itemText, string applicationName)
        {
            string menuItemText = string.Empty;  // Just in case

            try
            {
                ApplicationVisiblity applicationVisible =
                    SeagullAppManager.GetToolsVisibilityForCurrentEdition(applicationName);
                // TEST marks the text as trial and VISIBLE strips the trial marking; any other
                // visibility or an exception returns an empty string.
                if (applicationVisible == ApplicationVisiblity.TEST)
                {
                    menuItemText = UiHelper.MakeStringTrial(itemText); 
                }
                else if (applicationVisible == ApplicationVisiblity.VISIBLE)
                {
                    menuItemText = UiHelper.RemoveTrialFromString(itemText);  
                }

                return menuItemText; 
            }
            catch 
            {
                return menuItemText; 
            }
        }
        
        private BitmapImage BitmapToBitmapImage(System.Drawing.Bitmap bitmap)
        {
            using (MemoryStream memory = new MemoryStream())
            {
                bitmap.Save(memory, System.Drawing.Imaging.ImageFormat.Bmp);
                memory.Position = 0;
                BitmapImage bitmapimage = new BitmapImage();
                bitmapimage.BeginInit();
                bitmapimage.StreamSource = memory;
                // OnLoad makes the image read the whole stream during EndInit, so the memory
                // stream can be disposed when the using block ends.
                bitmapimage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapimage.EndInit();

                return bitmapimage;
            }
        }

        private void StartNewInstance()
        {
            try
            {
                Seagull.Wpf.BusyCursor.Wait();
                var executable = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                var program = Path.Combine(executable, "IntegrationBuilder.exe");
                var start = new ProcessStartInfo(program);
                start.CreateNoWindow = true;
                start.WindowStyle = ProcessWindowStyle.Hidden;
                start.UseShellExecute = true;
                start.Verb = "runas";
                // The current window position is handed to the new process through its
                // environment.
                start.EnvironmentVariables["MainWindowPosition_Left"] = Application.Current.MainWindow.Left.ToString();
                start.EnvironmentVariables["MainWindowPosition_Top"] = Application.Current.MainWindow.Top.ToString();
                // This last assignment wins over the earlier true: Process.Start on .NET Framework
                // will not pass EnvironmentVariables through the shell, so UseShellExecute must
                // end up false.
                start.UseShellExecute = false;

                // Waits at most 10 seconds for the named event to be set, then carries on whether
                // or not it was; a timeout is not reported.
                EventWaitHandle newInstanceStart = new EventWaitHandle(false, EventResetMode.ManualReset, NewInstanceMutexName);
                using (Process newInstanceProcess = Process.Start(start))
                {
                    newInstanceStart.WaitOne(10000);
                }
            }
            catch (Exception ex)
            {
                string message = string.Format("Unable to start new application. {0}", ex.FlattenMessage());

                _log.Error(message);

                INotification notification = IoC.Get<INotification>();

                notification.Notify(notificationMessage: message,
                    title: Resources.ApplicationTitle,
                    option: NotificationResultOption.OK);
            }
        }

        /// <summary>
        /// Returns true only when the caller should abort: the user cancelled or the chosen save
        /// failed. With no unsaved changes nothing is asked and false is returned.
        /// </summary>
        public bool AskToSaveIfModified()
        {
            bool abortFileOpenOrExit = false;

            if (CanExecuteSave)
            {
                // The document has changed why the user for direction
                INotification notification = IoC.Get<INotification>();
                var notificationMessage = string.Format(Resources.Msg_SaveChanges, _document.FileName);
                var messageResult = notification.Notify(notificationMessage,
                    Resources.ApplicationTitle, NotificationResultOption.YesNoCancel,
                    NotificationImage.WARNING, defaultResult: NotificationResult.Cancel);

                // Cancel is the default answer, so dismissing the prompt aborts the open, close or
                // exit.
                switch (messageResult)
                {
                    case NotificationResult.Cancel:
                        abortFileOpenOrExit = true;
                        break;
                    case NotificationResult.Yes:
                        // If something is focused then make it lose focus so changes
                        // are saved before the document.  Not sure why this is a 
                        // problem but without doing this the document gets saved without
                        // the change currently being edited.

                        // Set focus to the active control as a workaround

                        UIElement element = System.Windows.Input.Keyboard.FocusedElement as UIElement;
                        if (element != null)
                        {
                            element.MoveFocus(new System.Windows.Input.TraversalRequest(
                                System.Windows.Input.FocusNavigationDirection.Next));
                            element.Focus();
                        }


                        // Perform the save
                        bool saveResult = false;
                        // A default or legacy document has no builder file to write to, so it goes
                        // through Save As.
                        if (_document.IsDefaultDocument || _document.IsLegacyTaskListFile)
                        {
                            saveResult = SaveDocumentAs();
                        }
                        else
                        {
                            saveResult = SaveDocument(_document.FileName);
                        }

                        // Only when the save is not a success should the file open
                        // be abandoned
                        abortFileOpenOrExit = !saveResult;

                        break;
                    // Answering No discards the changes and lets the caller continue.
                    case NotificationResult.No:
                    default:
                        abortFileOpenOrExit = false;
                        break;
                }
            }

            return abortFileOpenOrExit;
        }

        private void RemoveIntegrationFileUnderTest(Guid integrationFileGUID, string integrationFilePath)
        {
            // Removal from the test service is skipped when there is no document or the
            // integration services are not running.
            if (_document == null) return;
            if (!BuilderIntegrationServices.ServicesAreRunning) return;
            try
            {
                //Attempt to Remove the integration file from the running test service for the current document
                var remoteService = new IntegrationService(Environment.MachineName,_document.TestServiceInstanceName);
                remoteService.RemoveIntegrationFile(integrationFileGUID);
            }
            catch (Exception ex) 
            {
                _log.Trace("Unable to remove integration file from integration service. GUID: {0}, Path: {1}, Exception Details: {2}",
                    integrationFileGUID, integrationFilePath, ex.FlattenMessage());
            }
        }

        private void ResetUndoRedoOperations()
        {
            // Reset the undo and redo operations for each tab page that supports it.
            foreach (var item in this.Items)
            {
                if (item is IUndoable && (item as IUndoable).UndoRedoOperation != null)
                {
                    (item as IUndoable).UndoRedoOperation.Reset();
                }
            }
        }
        #endregion
    }
}
