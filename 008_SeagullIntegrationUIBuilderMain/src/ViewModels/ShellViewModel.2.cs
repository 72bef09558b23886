#region Using Directives

using Caliburn.Micro;
using DevExpress.Xpf.Ribbon;
using Ninject;
using Seagull.BarTender.Print;
using Seagull.BtSystem.Support;
using Seagull.BtSystem.UI;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;
using Seagull.Framework.Undo;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Models.Interfaces;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Messages;
using Seagull.IO;
using Seagull.Wpf;
using Seagull.Wpf.Mvvm.Services;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BuilderResources = Seagull.IntegrationUI.Builder.Main.Properties.Resources;


#endregion Using Directives

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
	internal class ShellViewModel :
		Conductor<IScreen>.Collection.OneActive,
		IHandle<IntegrationActionPropertyChangeMessage>,
		IHandle<IntegrationFileMessage>,
        IHandle<IntegrationChangeMessage>,
		IHandle<ShellNavigateActiveViewMessage>
	{
		#region Fields

		private static Log _log = new Log();

		private readonly INotification _notification;
		private DocumentModel _document;
		// The event aggregator allows us to communicate with other objects in the application
		private IEventAggregator _eventAggregator;
		private RecentViewModel _recentViewModel;
		private static string _newInstanceMutexName = "Seagull-IntegrationBuilder";
		private ITabPageViewModel _selectedPage;
		private int _selectedTabIndex;
		private Screen _currentBackstageViewModel;
		private bool _showMainView = true;
		private CheckApplicationInstalledHelper _appcationChecker = new CheckApplicationInstalledHelper();
		#endregion Fields

		#region Ctor

		[Inject]
		public ShellViewModel(IEventAggregator eventAggregator, INotification notification, DocumentModel document)
		{
			// Get a reference to our event aggregator and
			// ask it to look for messages on this object.
			_eventAggregator = eventAggregator;
			_eventAggregator.Subscribe(this);

			_notification = notification;
			_document = document;

			OptionsViewModel = new OptionsViewModel();
			HelpViewModel = new HelpViewModel();

			RecentViewModel = IoC.Get<RecentViewModel>();

			DisplayName = ApplicationTitle;

			CanExecuteNewAction = new CheckCanExecuteNewActionHelper() { Checker = (a) => CheckCanExecuteNewAction(a) };
		}


		#endregion Ctor

		#region Public Properties


		// Views
		public Screen DeployPageViewModel
		{
			get
			{
				var deployPageViewModel = GetPage<DeployPageViewModel>() as DeployPageViewModel;
				deployPageViewModel.ConductWith(this);
				return deployPageViewModel;
			}
		}

		public EditPageViewModel EditPageViewModel
		{
			get { return GetPage<EditPageViewModel>() as EditPageViewModel; }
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
			get { return GetPage<StartPageViewModel>() as StartPageViewModel; }
		}


		// TabPages1
		[Inject]
		public ObservableCollection<ITabPageViewModel> TabPages { get; set; }

		public ITabPageViewModel SelectedPage
		{
			get { return _selectedPage; }
			set
			{
				_selectedPage = value;

				// NOTE:
				// This is pretty ugly but seems the only way I can get the SelectedPage (TabControl.SelectedItem)
				// to actively scroll into view when the view appears as a result of this 
				// property change. Inner workings of Caliburn.Micro.ItemsControl.DisplayItemAsync() prevent the use of other
				// well known options like ScrollIntoView. releted thread :  http://caliburnmicro.codeplex.com/discussions/255112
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
			get { return _showMainView; }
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

		public string CommandLineOpenFile
		{
			get;
			set;
		}

		#endregion Public Properties

		#region Public Methods

		public void SelectIntegration(object integrationOptionsPageContainer)
		{
			SelectIntegration(integrationOptionsPageContainer, string.Empty);
		}

		public void SelectIntegration(object integrationOptionsPageContainer, string panelID)
		{
			EditPageViewModel.SelectedIntegration = integrationOptionsPageContainer as IntegrationOptionsPageContainer;
			// panelID must not be null; an empty string selects the integration without opening a
			// panel.
			switch (panelID.ToLower())
			{
				case "edit":
					_eventAggregator.Publish(new ShowPanelMessage(ShowPanelMessage.PanelView.Properties));
					break;
				case "test":
					_eventAggregator.Publish(new ShowPanelMessage(ShowPanelMessage.PanelView.Test));
					break;
			}
		}

		#endregion Public Methods

		#region File Commands


		public void ExecuteNew()
		{
			StartNewInstance();
		}

		public bool CanExecuteNew
		{
			get { return true; /* Show the ribbon 'New Instance' button with a dropdown menu */ }
		}

		public void ExecuteSave()
		{
			if (_document.IsDefaultDocument || _document.IsLegacyTaskListFile)
			{
				SaveDocumentAs();
			}
			else
			{
				SaveDocument(_document.FileName);
			}
		}

		public bool CanExecuteSave
		{
			get
			{
				// The Save button is enabled when the current item is one of the Tab Page items AND and IUndoable object.
				// NOTE: when the Options and About backstage buttons are clicked we change the current active Item
				//       this fixes the save button not enabling until a new item is selected from the tab page item.
				foreach (IScreen screen in Items)
				{
					var undoableItem = screen as IUndoable;
					if (undoableItem != null &&
						undoableItem.UndoRedoOperation != null &&
						undoableItem.UndoRedoOperation.CanUndo)
					{
						return true;
					}
				}

				return false;
			}
		}

		public void ExecuteSaveAs()
		{
			SaveDocumentAs();
		}

		public bool CanExecuteSaveAs
		{
			get { return true; }
		}

		public void ExecuteClose()
		{
			var askToSaveIfModified = true;
			CloseDocument(askToSaveIfModified);
		}

		public bool CanExecuteClose
		{
			get { return true; }
		}

		public void ExecuteOpen()
		{
			if (AskToSaveIfModified()) return;

			OpenDocument();
		}

		public bool CanExecuteOpen
		{
			get { return true; }
		}


		public void ExecuteOpenLegacyTaskList()
		{
			if (AskToSaveIfModified()) return;

			OpenDocument(BuilderResources.IntegrationFileDialog_TaskListExtensionOpenDescription, Utility.CommanderTaskListDefaultFolder());
		}

		public void ExecuteExit()
		{
			if (AskToSaveIfModified()) return;

			Application.Current.Shutdown();
			// The flag is set after Shutdown is requested. CanClose reads it during shutdown so
			// that the user is not prompted to save twice.
			Application.Current.Properties["ShuttingDown"] = true;
		}

		public bool CanExecuteExit
		{
			get { return true; }
		}


		public void OnBackstageOpened()
		{
			// When the backstage view is opened, we want to reactivate the view bound
			// to the currently selected backstage item because there are several cases where a 
			// view can not properly resize with respect to its parents resizing (such as when a layout ancestor
			// has a predefined MinWidth that is larger then its space).
			if (_currentBackstageViewModel != null)
			{
				ActivateItem(_currentBackstageViewModel);
			}
		}

		public void OnBackstageClosed()
		{
			// When the backstage closes and any of the backstage buttons were clicked, select the 
			// edit tab page view which represents the normal current page view.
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
					// A backstage item is activated only while the selected tab page is not the
					// active item.
					if (_currentBackstageViewModel != null && SelectedPage != ActiveItem)
					{
						ActivateItem(_currentBackstageViewModel);
					}
				}
			}
		}

		public void OpenDocument()
		{
			OpenDocument(BuilderResources.IntegrationFileDialog_BuilderExtensionOpenDescription, Utility.IntegrationBuilderDefaultFolder());
		}

		public void OpenDocument(string browserFilter, string browserInitialFolder)
		{
			var integrationFileDialog = IoC.Get<IntegrationFileDialog>();
			integrationFileDialog.Filter = browserFilter;
			integrationFileDialog.InitialDirectory = browserInitialFolder;

			integrationFileDialog.Open(selectedFileName =>
			{
				bool askToSaveIfModified = false; // Already checking for save far higher in the call stack
				OpenDocument(selectedFileName, askToSaveIfModified);
			});
		}

		/// <summary>
		/// This returns true when the file was opened, and also when the user aborted at the save
		/// prompt. It returns false only when loading yields null. Test view messages are
		/// suppressed for the whole operation and restored in finally, even on an exception.
		/// </summary>
		public bool OpenDocument(string fileName, bool askToSaveIfModified)
		{
			if (askToSaveIfModified && AskToSaveIfModified()) return true;

			try
			{
				// disable the integration test view updates from firing.
				_document.DisableSendingTestViewMessages = true;

				var integrationFile = FileUtility.LoadIntegrationFile(fileName);

				if (integrationFile != null)
				{
					SelectedPage = this.EditPageViewModel;

					// Start in a clean state
					RemoveIntegrationFileUnderTest(_document.MainIntegartionFile.GUID, _document.FileName);

					_document.MainIntegartionFile = integrationFile;
					// The stored name has the librarian revision stripped, while the recent list
					// receives the name exactly as it was chosen.
					_document.FileName = FileUtility.RemoveLibrarianRevsion(fileName);

					_eventAggregator.Publish(new IntegrationFileMessage(IntegrationFileMessageType.AfterOpen, Seagull.Repository.Path.GetFileName(_document.FileName)));

					if (_recentViewModel.RecentItems != null)
					{
						_recentViewModel.RecentItems.AddItem(fileName);
					}

					// Open properties panel for MESA converted TL files.
					if (_document.IsLegacyTaskListFile)
					{
						_eventAggregator.Publish(new ShowPanelMessage(ShowPanelMessage.PanelView.Properties));

						Action notification = () => _notification.Notify(string.Format(BuilderResources.LegacyTLFileConverted, Seagull.Repository.Path.GetFileName(_document.FileName)),
															 BuilderResources.ApplicationTitle, NotificationResultOption.None, NotificationImage.Warning);
						// The notice is posted asynchronously so the open can finish before the
						// message box shows.
						Execute.OnUIThreadAsync(notification);
					}

					return true;
				}
			}
			finally
			{
				_document.DisableSendingTestViewMessages = false;
			}
			return false;
		}

		public void CloseDocument(bool askToSaveIfModified)
		{
			if (askToSaveIfModified && AskToSaveIfModified()) return;

			try
			{
				// disable the integration test view updates from firing.
				_document.DisableSendingTestViewMessages = true;

				// The closing file is taken out of the test service and added to the recent list
				// before the document is cleared, while its GUID and name are still available.
				RemoveIntegrationFileUnderTest(_document.MainIntegartionFile.GUID, _document.FileName);

				if (_recentViewModel.RecentItems != null)
				{
					_recentViewModel.RecentItems.AddItem(_document.FileName);
				}

				_document.CloseDocument();
				_eventAggregator.Publish(new IntegrationFileMessage(IntegrationFileMessageType.Close, ""));
				ResetUndoRedoOperations();

				SelectedPage = GetPage<StartPageViewModel>();
			}
			finally
			{
				_document.DisableSendingTestViewMessages = false;
			}
		}

		#endregion File Commands

		#region Edit Commands

		// NOTE: As a performance enhancement, many commands in here will query the active page
		//       tab item view model/view using a light weight cast and check for and IUndoable
		//       object. We delegate to the UndoRedoOperation object to perform the command
		//       in the active view (if it exists) otherwise perform no operation.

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
				// The title is refreshed on every query, so the " *" modified marker follows undo
				// availability.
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

		#endregion Edit Commands

		#region Integrations Commands

		public void ExecuteNewIntegration()
		{
			BusyCursor.Wait();
			if (EditPageViewModel == null) return;

			EditPageViewModel.NewIntegration();
			NotifyOfPropertyChange(() => HasIntegrations);
		}

		public bool CanExecuteNewIntegration
		{
			get { return true; }
		}

		public bool CanExecuteVisibleNewIntegration
		{
			get { return CanExecuteNewIntegration; }
		}

		#endregion

		#region Action Commands

		public void ExecuteNewAction(string category)
		{
			BusyCursor.Wait();
			if (EditPageViewModel == null) return;

			EditPageViewModel.NewAction(category);
		}

		public CheckCanExecuteNewActionHelper CanExecuteNewAction { get; private set; }

		public bool CanExecuteVisibleNewAction
		{
			get { return true; }
		}

		private bool CheckCanExecuteNewAction(string category)
		{
			// only edit page can use this command.
			if (SelectedPage as EditPageViewModel == null) return false;

			// New actions and groups require the edit page to be the selected page and an
			// integration to be selected.
			return (EditPageViewModel != null && EditPageViewModel.SelectedIntegration != null);
		}

		public void ExecuteNewActionGroup()
		{
			if (EditPageViewModel == null) return;

			EditPageViewModel.NewActionGroup();
		}

		public bool CanExecuteNewActionGroup
		{
			get { return CheckCanExecuteNewAction(""); }
		}

		public bool CanExecuteVisibleNewActionGroup
		{
			get { return true; }
		}

		#endregion Action Commands

		#region Deploy Commands

		public void ExecuteDeployOnSchedule()
		{
			var deployPageViewModel = GetPage<DeployPageViewModel>() as DeployPageViewModel;

			if (deployPageViewModel != null)
			{
				var launchAdmin = deployPageViewModel.DeployOnSchedule();

				if (launchAdmin)
				{
					// launch the Admin Console to the Windows tab
					ExecuteLaunchApplication("AdminConsole.exe /startpage=Integrations");
				}
			}
		}

		public bool CanExecuteDeployOnSchedule
		{
			get
			{
				var deployPageViewModel = GetPage<DeployPageViewModel>() as DeployPageViewModel;
				return deployPageViewModel != null;
			}
		}


		public bool CanExecuteVisibleDeployOnSchedule
		{
			get { return true; }
		}

		#endregion Deploy Commands

		#region Test Commands

		public void ExecuteTestIntegration()
		{
			_eventAggregator.Publish(new ShowPanelMessage(ShowPanelMessage.PanelView.Test));
		}

		public bool CanExecuteTestIntegration
		{
			get { return HasIntegrations; }
		}

		#endregion Test Commands

		#region Applicaiton Commands

		/// <summary>
		/// The first whitespace-separated token is the executable and the rest are its arguments.
		/// An empty or blank command line does nothing.
		/// </summary>
		public void ExecuteLaunchApplication(string commandLine)
		{
			if (string.IsNullOrWhiteSpace(commandLine)) return;

			BusyCursor.Wait();

			var args = commandLine.SplitByWhitespace().ToList<string>();

			var appName = args[0];
			args.RemoveAt(0);

			if (args.Count >= 1)
			{
				SeagullAppManager.LaunchApplication(appName, args.ToArray<string>());
			}
			else
			{
				SeagullAppManager.LaunchApplication(appName);
			}

			// Block for up to 10000 ms until the Admin Console signals the named event. This lets
			// the caller continue once the console has started.
			if (appName == "AdminConsole.exe")
			{
				// Wait for the Admin Console to start.
				var newInstanceIsStartedEvent = new EventWaitHandle(false, EventResetMode.ManualReset, "Seagull-AdminConsole");
				newInstanceIsStartedEvent.WaitOne(TimeSpan.FromMilliseconds(10000));
			}

		}

		public CheckApplicationInstalledHelper CanExecuteLaunchApplication
		{
			get { return _appcationChecker; }
		}

		#endregion Applicaiton Commands

		#region Misc Public

		public bool HasIntegrations
		{
			get
			{
				if (EditPageViewModel != null && EditPageViewModel.HasIntegrations)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		public bool ShowRibbon
		{
			get
			{
				return (!(SelectedPage is StartPageViewModel));
			}
		}

		public void NotifyOfTextChangedFromInteractiveInput()
		{
			// The contents of an integration in changed, so notify the UndoRedo object to
			// treat the next Save operation the same as Undo so that it can change back to
			// unmodified state rather than, well, being already saved.
			UndoRedoOperation.SetCanUndoEmptyStack();
		}

		#endregion Misc Public

		#region Help Commands

		public void ExecuteHelp()
		{
			// Get the help index that is specific to the selected page


			// Having a NULL index is a failure condition and we should not
			// rely of blindly force firing the Help.ShowHelp method. As the Builder ribbon and tabs and
			// UI is extended to Include and Add features, we shoudl be checking
			// that the help provider is not null in those extensions

			IHelpIndexProvider helpIndexProvider = null;

			// Is the actide item a page or page type?
			if (ActiveItem != null)
			{
				// we should be able to request index from a page only and 
				// after now moving most pages to MVVM, this bit of logic
				// gets shifted down to each view model that receives the active
				// root screen.
				if (ActiveItem is EditPageViewModel)
				{
					// Since some backstage window content are plain tabitems, 
					// we do not have to enforce all pages implement IHelpIndexProvider. Now we check
					// for explicit cast before requesting help.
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

		#endregion Help Commands

		#region Life Cycles

		// satisfy the visual test unittest comparer, could use some refactor to get the same result.
		protected override void OnActivate()
		{
			base.OnActivate();
		}

		// satisfy the visual test unittest comparer, could use some refactor to get the same result.
		protected override void OnDeactivate(bool close)
		{
			base.OnDeactivate(close);
		}

		/// <summary>
		/// The kernel's UndoRedoOperation binding always follows the active item. It is unbound
		/// first so a page that is not undoable leaves no stale binding, and it is rebound to the
		/// new page's operation when that page has one.
		/// </summary>
		protected override void ChangeActiveItem(IScreen newItem, bool closePrevious)
		{
			base.ChangeActiveItem(newItem, closePrevious);
			IoC.Get<IKernel>().Unbind<UndoRedoOperation>();
			if (newItem as IUndoable != null)
			{
				IoC.Get<IKernel>().Bind<UndoRedoOperation>().ToConstant((newItem as IUndoable).UndoRedoOperation);
			}
		}
		#endregion Life Cycles

		#region Handlers (IHandle<MyMessageType>)

		// NOTE: these handlers are only used for external events. Do not duplicate
		//       The Handler logic with the command actions.

		public void Handle(ShellNavigateActiveViewMessage message)
		{
			if (message == null) return;

			// Activate a specific tab view
			switch (message.ID)
			{
				case ShellNavigateActiveViewMessage.ViewID.Start:
					// The handler assumes tab index 0 is the start page and index 1 is the edit
					// page.
					SelectedPage = TabPages[0];
					break;
				case ShellNavigateActiveViewMessage.ViewID.Integration:
					SelectedPage = TabPages[1];
					// Make sure an integration is selected if one is specified
					if (message.IntegrationScreen != null)
					{
						EditPageViewModel.SelectedIntegration = message.IntegrationScreen as IntegrationOptionsPageContainer;
					}
					break;
			}
		}

        public void Handle(IntegrationChangeMessage message)
        {
            if (message == null) return;
            NotifyOfPropertyChange(() => HasIntegrations);
        }

		public void Handle(IntegrationFileMessage message)
		{
			if (message == null) return;

			switch (message.MessageType)
			{
				// Hiding the main view around the change avoids the DataGrid rendering problem
				// described here. Undo history is cleared afterwards so the new document starts
				// unmodified.
				case IntegrationFileMessageType.StartNew:
					// Hide the main view temporarily because there is a rendering bug in the
					// DataGrid which causes it to render incorrectly. To work around this, we make
					// it invisible while we change the Integration Descriptions.
					ShowMainView = false;

					// Create a new document
					if (EditPageViewModel != null)
					{
						EditPageViewModel.NewIntegration();
					}

					// Make the main view visible again
					ShowMainView = true;

					ResetUndoRedoOperations();

					break;
				case IntegrationFileMessageType.AfterOpen:
					SelectedPage = EditPageViewModel;
					DisplayName = ApplicationTitle;
					ResetUndoRedoOperations();

                    NotifyOfPropertyChange(() => HasIntegrations);

					break;
				case IntegrationFileMessageType.AfterSave:
					DisplayName = ApplicationTitle;
					ResetUndoRedoOperations();
					break;
				// The modified flag mirrors whether there is anything to undo. FileSaveSuccess is
				// set only when a save was attempted, so it keeps its earlier value otherwise.
				case IntegrationFileMessageType.Save:
					// Bracket in application title means the integration is changed need to be saved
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

					break;
			}
		}

		public void Handle(IntegrationActionPropertyChangeMessage message)
		{
		}
		#endregion Handlers

		#region Caliburn Conductor Implementation

		protected override void OnInitialize()
		{
			// Link in some ViewModels that should be created once
			StartPageViewModel.RecentViewModel = RecentViewModel;

			// Notify the application has start
			var eventAggregator = IoC.Get<IEventAggregator>();
			eventAggregator.Publish(new ApplicationStartupMessage());

			// Open the file given on the command line, if any.
			if (!string.IsNullOrEmpty(CommandLineOpenFile))
			{
				bool askToSaveIfModified = false; // No need to check at this point
				OpenDocument(CommandLineOpenFile, askToSaveIfModified);
				CommandLineOpenFile = string.Empty;
				SelectedPage = TabPages[1];

				return;
			}


			SelectedPage = TabPages[0];
		}



		// BUILDERX-178
		// Enables the ability to cancel the close operation.
		public override void CanClose(Action<bool> callback)
		{
			// Once ExecuteExit has set this flag, the callback is never invoked, so no second save
			// prompt is shown.
			if (Application.Current.Properties.Contains("ShuttingDown") && (bool)Application.Current.Properties["ShuttingDown"])
			{
				// Don't ask if to save if modified if it's shutting down.
				// Window could itself prompt for save.
				// Setting it here gives or avoiding double save prompt or cancel prompt
				return;
			}

			// notify that the application is about to shut down
			var eventAggregator = IoC.Get<IEventAggregator>();
			eventAggregator.Publish(new ApplicationShutdownMessage());

			// AskToSaveIfModified returns true to mean abort, so it is inverted into "may close".
			var needToSaveIfModified = AskToSaveIfModified();
			callback(!needToSaveIfModified); // invert to say can close if done

			// NOTE: All documentation seems to suggest that callback() should be called at the end.
			//       This has been tested by having an editor properties panel open or closed.
		}

		#endregion Caliburn Conductor Implementation

		#region Private

		/// <summary>
		/// This returns the first tab page of type T, or null or default when there is none.
		/// </summary>
		private T GetPage<T>()
		{
			foreach (var tab in TabPages)
			{
				if (tab is T)
				{
					return (T)(object)tab;
				}
			}
			return default(T);
		}

		private string ApplicationTitle
		{
			get
			{
				if (_document != null &&
					!String.IsNullOrEmpty(_document.FileNameWithExtension))
				{
					var applicationTitle = String.Format("{0} - [{1}]", BuilderResources.ApplicationTitle, _document.FileNameWithExtension);
					// The " *" suffix appears when any page has something to undo.
					if (CanExecuteSave)
					{
						applicationTitle += " *";
					}
					return applicationTitle;
				}

				return BuilderResources.ApplicationTitle;
			}
		}

		private UndoRedoOperation UndoRedoOperation
		{
			// The active item should be Active becaues it is selectable in the
			// tabs and is the front active user control.
			get
			{
				// Only an active IUndoable item counts. Otherwise undo and redo do nothing and
				// report false.
				if (ActiveItem as IUndoable != null && ActiveItem.IsActive)
				{
					return (ActiveItem as IUndoable).UndoRedoOperation;
				}
				return null;
			}
		}

		// saves the document under the given file name
		private bool SaveDocument(string documentFileName)
		{
			try
			{
				// disable the integration test view updates from firing.
				_document.DisableSendingTestViewMessages = true;

				// XmlDataProvider will flush it's data on this message
				_eventAggregator.Publish(new IntegrationFileMessage(IntegrationFileMessageType.BeforeSave, ""));

				bool saveAs = false;
				return SaveDocumentCore(documentFileName, _document.MainIntegartionFile, saveAs);
			}
			finally
			{
				_document.DisableSendingTestViewMessages = false;
			}
		}

		// Actual save functionality
		private bool SaveDocumentCore(string documentFileName, global::BarTender.Services.Integrations.IntegrationFile integrationFile, bool saveAs)
		{
			var saveSuccess = false;

			// save the document and update the application title and last file browsed path if successful
			if (FileUtility.SaveIntegrationFile(documentFileName, integrationFile))
			{
				// Update the model
				if (saveAs)
				{
					_document.FileName = documentFileName;
					_document.MainIntegartionFile = integrationFile;
				}

				if (saveAs)
				{
					_eventAggregator.Publish(new IntegrationFileMessage(IntegrationFileMessageType.SaveAs, ""));
					if (_recentViewModel.RecentItems != null)
					{
						_recentViewModel.RecentItems.AddItem(documentFileName);
					}
				}

				// Notifty the rest of the system that the doc has been updated
				_eventAggregator.Publish(new IntegrationFileMessage(IntegrationFileMessageType.AfterSave, ""));

				saveSuccess = true;
			}

			return saveSuccess;
		}


		private bool SaveDocumentAs()
		{
			try
			{
				// disable the integration test view updates from firing.
				_document.DisableSendingTestViewMessages = true;

				var saveSuccess = false;

				var integrationFileDialog = IoC.Get<IntegrationFileDialog>();

				var documentFileName = _document.FileName;
				// A legacy ".tl" name is offered with the builder extension instead. For example,
				// "Jobs.tl" becomes "Jobs" plus DocumentModel.FileExtension; the substring drops
				// the three characters ".tl".
				if (!string.IsNullOrEmpty(documentFileName) &&
					 documentFileName.EndsWith(".tl", StringComparison.InvariantCultureIgnoreCase))
				{
					var length = documentFileName.Length;
					documentFileName = documentFileName.Substring(0, length - 3) + DocumentModel.FileExtension;
				}

				integrationFileDialog.Filter = BuilderResources.IntegrationFileDialog_XmlExtensionSaveDescription;

				// The callback runs only when the user picks a file. If the dialog is cancelled,
				// saveSuccess stays false, and callers treat that as a failed save.
				integrationFileDialog.Save(documentFileName, selectedFileName =>
				{
					// Get the GUID so we can remove it from the integration service once new SaveAs Guid is generated.
					Guid builderIntegrationFileGuid = _document.MainIntegartionFile.GUID;
					string builderIntegrationFilePath = documentFileName;

					_eventAggregator.Publish(new IntegrationFileMessage(IntegrationFileMessageType.BeforeSave, ""));

					// convert to XML and back so we have a new integration file instance for use in Save As
					string xmlStringCopy = _document.MainIntegartionFile.ToXML();
					global::BarTender.Services.Integrations.IntegrationFile integrationFileCopy =
						global::BarTender.Services.Integrations.IntegrationFile.FromXML(xmlStringCopy);
					integrationFileCopy.SourcePath = selectedFileName;

					// The Save As file gets new GUIDs.
					integrationFileCopy.GenerateNewGUIDs();

					var saveAs = true;
					if (SaveDocumentCore(selectedFileName, integrationFileCopy, saveAs))
					{
						// Now that the GUIDs have been generated, SaveAs has been successful, we need to make sure the old GUIDs isn't under Test Mode.
						RemoveIntegrationFileUnderTest(builderIntegrationFileGuid, builderIntegrationFilePath);
						saveSuccess = true;
					}
				});

				return saveSuccess;
			}
			finally
			{
				_document.DisableSendingTestViewMessages = false;
			}
		}

		private bool IsApplicationVisible(string applicationName)
		{
			var result = false;

			try
			{
				var visbility = SeagullAppManager.GetToolsVisibilityForCurrentEdition(applicationName);
				result = (visbility != ApplicationVisiblity.Hide);
			}
			catch
			{
				result = false;
			}

			return result;
		}

		public string GetApplicationItemText(string itemText, string applicationName)
		{
			var result = string.Empty;

			try
			{
				var visbility = SeagullAppManager.GetToolsVisibilityForCurrentEdition(applicationName);
				if (visbility == ApplicationVisiblity.ReadOnly)
				{
					result = UiHelper.MakeStringTrial(itemText);
				}
				else if (visbility == ApplicationVisiblity.Show)
				{
					result = UiHelper.RemoveTrialFromString(itemText);
				}

				return result;
			}
			catch
			{
				return result;
			}

		}

		/// <summary>
		/// CacheOption OnLoad reads the image fully during EndInit, so disposing the stream
		/// afterwards is allowed.
		/// </summary>
		private BitmapImage BitmapToBitmapImage(System.Drawing.Bitmap bitmap)
		{
			using (MemoryStream memory = new MemoryStream())
			{
				bitmap.Save(memory, System.Drawing.Imaging.ImageFormat.Bmp);
				memory.Position = 0;
				var bitmapimage = new BitmapImage();
				bitmapimage.BeginInit();
				bitmapimage.StreamSource = memory;
				bitmapimage.CacheOption = BitmapCacheOption.OnLoad;
				bitmapimage.EndInit();

				return bitmapimage;
			}
		}

		private void StartNewInstance()
		{
			try
			{
				BusyCursor.Wait();

				// Get new process path
				var appDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				var appPath = Path.Combine(appDirectory, "IntegrationBuilder.exe");

				// create new process info
				var info = new ProcessStartInfo(appPath);

				// create new process
				info.CreateNoWindow = true;
				info.WindowStyle = ProcessWindowStyle.Hidden;
				info.UseShellExecute = true;
				info.Verb = "runas";
				// The new instance reads its starting position from these variables. The values
				// use the current culture's number format.
				info.EnvironmentVariables["MainWindowPosition_Left"] = Application.Current.MainWindow.Left.ToString();
				info.EnvironmentVariables["MainWindowPosition_Top"] = Application.Current.MainWindow.Top.ToString();

				// create new process
				info.UseShellExecute = false;
				// The event is created before the process starts so a signal raised by the new
				// instance during startup is not missed. The wait is capped at 10000 ms, so a new
				// instance that never signals delays this window for ten seconds and then
				// execution continues.
				var newInstanceIsStartedEvent = new EventWaitHandle(false, EventResetMode.ManualReset, NewInstanceMutexName);
				using (Process p = Process.Start(info))
				{
					newInstanceIsStartedEvent.WaitOne(10000);
				}
			}
			catch (Exception err)
			{
				string errMessage;
				errMessage = string.Format("Unable to start new application. {0}", err.FlattenMessage());
				_log.Error(errMessage);

				INotification notificationService = IoC.Get<INotification>();
				notificationService.Notify(errMessage, Seagull.IntegrationUI.Builder.Main.Properties.Resources.ApplicationTitle, NotificationResultOption.None);
			}
		}

		/// <summary>
		/// This returns true when the caller must abort, either because the user cancelled or
		/// because the chosen save failed. It returns false when nothing is modified, or when the
		/// user chose not to save or saved successfully.
		/// </summary>
		public bool AskToSaveIfModified()
		{
			bool cancel = false;

			// A document counts as modified when any page has something to undo. The prompt
			// appears only in that case.
			if (CanExecuteSave)
			{
				INotification notification = IoC.Get<INotification>();
				string prompt = String.Format(BuilderResources.Msg_SaveChanges, _document.FileName);
				NotificationResult notificationResult =
					notification.Notify(prompt,
										 BuilderResources.ApplicationTitle,
										 NotificationResultOption.Cancel,
										 NotificationImage.Question,
										 NotificationResult.Cancel);

				switch (notificationResult)
				{
					case NotificationResult.Cancel:
						// abort
						cancel = true;
						break;
					case NotificationResult.Yes:
						// save, cancel if the save failed
						bool fileSaveSuccess = false;
						if (_document.IsDefaultDocument || _document.IsLegacyTaskListFile)
						{
							fileSaveSuccess = SaveDocumentAs();
						}
						else
						{
							fileSaveSuccess = SaveDocument(_document.FileName);
						}
						cancel = !fileSaveSuccess;
						break;
					default:
						// continue without saving
						cancel = false;
						break;
				}
			}
			else
			{
				// not modified
				cancel = false;
			}

			return cancel;
		}

		private void RemoveIntegrationFileUnderTest(Guid integrationFileGUID, string integrationFilePath)
		{
			if (_document == null)
			{
				return;
			}

			// Removal is attempted only while the test services run. If the file is not
			// registered, the exception is only traced.
			if (!BuilderIntegrationServices.ServicesAreRunning)
			{
				return;
			}

			try
			{
				var integrationService = new Seagull.Services.Integration.Management.IntegrationService(System.Environment.MachineName, _document.TestServiceInstanceName);
				integrationService.RemoveIntegrationFile(integrationFileGUID);
			}
			catch (Exception ex)
			{
				// If it is not exist, it's okay.
				_log.Trace("Unable to remove integration file from integration service. GUID: {0}, Path: {1}, Exception Details: {2}", integrationFileGUID, integrationFilePath, ex.FlattenMessage());
			}
		}

		/// <summary>
		/// This clears the history of every undoable page so the document reads as unmodified after
		/// open, save or new.
		/// </summary>
		private void ResetUndoRedoOperations()
		{
			foreach (IScreen screen in Items)
			{
				if (screen is IUndoable && (screen as IUndoable).UndoRedoOperation != null)
				{
					(screen as IUndoable).UndoRedoOperation.Reset();
				}
			}
		}

        #endregion Private

        #region Test Harness Hooks

        private bool CheckCanExecuteNewActionHook(string category)
        {
            return CheckCanExecuteNewAction(category);
        }
        #endregion Test Harness Hooks
    }
}
