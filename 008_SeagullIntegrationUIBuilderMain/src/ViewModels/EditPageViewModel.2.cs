/*
 * Keeps the editor's list of integration pages for the loaded integration file in step with the
 * conductor's active screen and the root file's action list. Loading wraps each root-level
 * Integration in a view model built by a factory and restores the selection saved in file
 * metadata; before a save, the selection is written back to that metadata. Selection changes,
 * adds, deletes and moves all run through the shared UndoRedoOperation, and the add and delete
 * commands each use the other as their undo step. File messages from the event aggregator drive
 * reloads and resets, and the class publishes change and navigation messages of its own. Copy and
 * paste go through the clipboard as XML for an ActionGroup that holds exactly one Integration.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Caliburn.Micro;
    using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
    using Models.Core;
    using Models.Interfaces;
    using Properties;
    using Seagull.Framework.Logging;
    using Seagull.Framework.Undo;
    using global::BarTender.Services.Integrations;
    using global::BarTender.Services.Integrations.Actions;
    using Seagull.IntegrationUI.Builder.Main.Utilities;
    using Seagull.IntegrationUI.Builder.Main.ViewModels.Messages;
    using Seagull.IntegrationUI.Builder.Main.ViewModels.Wizards.NewIntegrationWizard;
    using Seagull.Wpf;
    using Seagull.Wpf.Mvvm;

    /// <summary>
    /// ViewModel to handle logic for the Edit page
    /// </summary>
    public class EditPageViewModel : Conductor<IScreen>.Collection.OneActive, ITabPageViewModel,
        IHandle<IntegrationFileMessage>, IHandle<IntegrationChangeMessage>, IUndoable
    {
        #region Member Variables

        /// <summary>
        /// The currently loaded model
        /// </summary>
        private DocumentModel _document;

        /// <summary>
        /// Event aggregator for messages
        /// </summary>
        private IEventAggregator _eventAggregator;

        /// <summary>
        /// Metadata keys in the root file's properties dictionary. The BeforeSave handler writes
        /// the selected integration's index and its options-page string under these keys, and
        /// LoadIntegrationFile reads them back.
        /// </summary>
        private const string IntegrationFileMetaDataSelectedIntegration = "SelectedIntegration";
        private const string IntegrationFileMetaDataSelectedOptionsPage = "SelectedOptionsPage";

        #region View Model Members

        /// <summary>
        /// Resolved once in the constructor; GetHelpIndexProvider prefers it whenever its view is
        /// active.
        /// </summary>
        private TestPageViewModel _testPageViewModel;
        /// <summary>
        /// Displayed list of integration containers. AddIntegration and MoveIntegration apply the
        /// same index to this list and to the root file's actions.
        /// </summary>
        private ObservableCollection<IntegrationOptionsPageContainer> _integrations;
        /// <summary>
        /// Backing field that is written only inside the undoable lambda of the SelectedIntegration
        /// setter.
        /// </summary>
        private IntegrationOptionsPageContainer _selectedIntegration;
        private bool _isPanelVisible;
        /// <summary>
        /// One undo history shared by selection, add, delete and move operations on this page.
        /// </summary>
        private UndoRedoOperation _undoRedoOperation;

        #endregion

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="EditPageViewModel" /> class.
        /// </summary>
        [Ninject.Inject]
        public EditPageViewModel()
        {
            // Integrations must be non-null before any getter runs, because HasIntegrations,
            // ShowIntegrationsListView and the move guards read its Count or index into it.
            Integrations = new ObservableCollection<IntegrationOptionsPageContainer>();
            IsPanelVisible = true;
            _undoRedoOperation = new UndoRedoOperation();
            // Dependencies are pulled from the IoC container instead of being passed to the
            // constructor.
            _eventAggregator = IoC.Get<IEventAggregator>();
            _document = IoC.Get<DocumentModel>();
            _testPageViewModel = IoC.Get<TestPageViewModel>();
            DisplayName = Resources.EditPageTitle;
            // Subscribing last means the IHandle methods can only run once every field above has
            // been set.
            _eventAggregator.Subscribe(this);
        }

        #region Public Methods

        /// <summary>
        /// Loads the integration file.
        /// </summary>
        public void LoadIntegrationFile()
        {
            // load the integrations in the root integration file
            Integrations = new ObservableCollection<IntegrationOptionsPageContainer>();

            // Actions that are not Integration are skipped. Each Integration is appended through
            // AddNewIntegration, which submits an undoable add without selecting it; the
            // integration is already in the root file, so it is not added there a second time.
            foreach (IntegrationAction action in RootIntegrationFile.Actions)
            {
                if (action is Integration)
                {
                    AddNewIntegration(action as Integration);
                }
            }

            // do this only when the root integration file has already been loaded
            if (Integrations.Count != 0)
            {
                // get the previously selected integration and select the previously 
                // selected options page
                int selectedIntegrationIndex = 0;
                // Despite the name, this holds the options-page string taken from metadata and is
                // handed to SetSelectedOptionsPageByIndex; it stays null when nothing usable was
                // stored.
                string selectedOptionsPageIndex = null;

                // Metadata is consulted only when the selection key is present, and the
                // options-page key is read only when a valid integration index was found.
                if (RootIntegrationFile.Metadata.PropertiesDictionary.Contains(
                    IntegrationFileMetaDataSelectedIntegration))
                {
                    object selectedIntegrationIndexInt;
                    RootIntegrationFile.Metadata.PropertiesDictionary.Dictionary
                        .TryGetValue(IntegrationFileMetaDataSelectedIntegration, out selectedIntegrationIndexInt);

                    // The stored value is used only if it is a boxed int inside the list's range.
                    // For example, a stored 5 with three integrations falls back to index 0, and
                    // the stored options page is then ignored.
                    if (selectedIntegrationIndexInt is int)
                    {
                        int storedIntegrationIndex = (int)selectedIntegrationIndexInt;
                        if (storedIntegrationIndex >= 0 && storedIntegrationIndex < Integrations.Count)
                        {
                            selectedIntegrationIndex = storedIntegrationIndex;
                            SelectedIntegration = Integrations[selectedIntegrationIndex];
                            object selectedOptionsPageNameObj;
                            if (RootIntegrationFile.Metadata.PropertiesDictionary.Dictionary.TryGetValue(IntegrationFileMetaDataSelectedOptionsPage, out selectedOptionsPageNameObj))
                            {
                                selectedOptionsPageIndex = selectedOptionsPageNameObj as string;
                            }
                        }
                    }
                }
                // Loading always ends with some integration selected: the stored one if valid,
                // otherwise the first. Each assignment goes through the undoable setter, which
                // activates the screen and publishes messages.
                SelectedIntegration = Integrations[selectedIntegrationIndex];
                SelectedIntegration.SetSelectedOptionsPageByIndex(selectedOptionsPageIndex);
            }
        }

        /// <summary>
        /// Creates a view model for the integration and adds it wrapped in a container. An index
        /// below zero means append. It returns null when the factory yields nothing usable or
        /// throws; an exception is logged and not rethrown.
        /// </summary>
        private IntegrationViewModelBase AddNewIntegration(Integration integration, int index = -1, bool setAsSelected = false, bool makeUniqueName = false)
        {
            if (makeUniqueName)
            {
                // The candidate name is the IntegrationTitleName resource formatted with the
                // integration's display name. It is checked against the display names of every
                // action in the root file.
                BackendHelper.MakeUniqueName(RootIntegrationFile.Actions.Select(item => item.DisplayName),
                    integration, string.Format(Resources.IntegrationTitleName, integration.DisplayName));
            }
            // Get the corresponding viewmodel
            var viewModelName = string.Format("{0}ViewModel", integration.GetType().Name);

            // The view model is looked up by type name, so an integration of type
            // DatabaseIntegration asks the factory for "DatabaseIntegrationViewModel".
            try
            {
                // The `as` cast makes a factory result of another type behave like a missing view
                // model: nothing is added and null is returned.
                IntegrationViewModelBase viewModel = IoC.Get<IViewModelFactory>().GetIntegrationViewModelInstance(viewModelName, integration) as IntegrationViewModelBase;
                // if there is corresponding viewmodel present
                if (viewModel != null)
                {
                    // The default index of -1 resolves to Integrations.Count, so the new container
                    // goes to the end of the list.
                    AddIntegration(new IntegrationOptionsPageContainer(viewModel), index >= 0 ? index : Integrations.Count, setAsSelected);
                }

                return viewModel;
            }
            catch (Exception ex)
            {
                // Only the exception message and one level of inner exception message are logged;
                // the caller sees only the null result.
                var logger = IoC.Get<Log>();
                logger.Error("AddNewIntegration exception: {0}", ex.Message);
                if (ex.InnerException != null)
                {
                    logger.Error("\t{0}", ex.InnerException.Message);
                }

            }

            return null;
        }
        #endregion

        #region View Model Properties

        /// <summary>
        /// Gets TestPageViewModel
        /// </summary>
        public TestPageViewModel TestPageViewModel
        {
            get
            {
                return _testPageViewModel;
            }
        }

        /// <summary>
        /// Gets the menu title for the settings panel
        /// </summary>
        public string IntegrationSelectionPanelTitle
        {
            get
            {
                // The title depends on HasIntegrations, which is why
                // Handle(IntegrationChangeMessage) raises a change notification for this property.
                if (HasIntegrations)
                {
                    return "Properties";
                }

                return "Welcome";
            }
        }

        /// <summary>
        /// Gets or sets the friendly name of the integration file.
        /// Relates to the file name and extension, but can be modified as it's essentially just a string
        /// </summary>
        public string IntegrationFileFriendlyName
        {
            get
            {
                // The name is read from and written straight to the main integration file on the
                // document model, with no local copy.
                return _document.MainIntegartionFile.Name;
            }
            set
            {
                _document.MainIntegartionFile.Name = value;
                NotifyOfPropertyChange(() => IntegrationFileFriendlyName);
            }
        }

        /// <summary>
        /// Gets the root integration file.
        /// </summary>
        private IntegrationFile RootIntegrationFile
        {
            get
            {
                return _document.MainIntegartionFile;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [show integrations list view].
        /// </summary>
        public bool ShowIntegrationsListView
        {
            get
            {
                // True as soon as at least one integration is listed, whether or not one is
                // selected.
                return Integrations.Count >= 1;
            }
        }

        /// <summary>
        /// Gets or sets the integrations.
        /// </summary>
        /// <value>The integrations.</value>
        public ObservableCollection<IntegrationOptionsPageContainer> Integrations
        {
            get
            {
                return _integrations;
            }

            private set
            {
                _integrations = value;
                NotifyOfPropertyChange(() => Integrations);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has integrations.
        /// </summary>
        /// <value><c>true</c> if this instance has integrations; otherwise, <c>false</c>.</value>
        public bool HasIntegrations
        {
            get
            {
                // Both a non-empty list and a selection are needed; after the Close handler clears
                // the list, this is false.
                return Integrations.Count != 0 && SelectedIntegration != null;
            }
        }

        /// <summary>
        /// Gets or sets the selected integration.
        /// </summary>
        /// <value>The selected integration.</value>
        public IntegrationOptionsPageContainer SelectedIntegration
        {
            get
            {
                return _selectedIntegration;
            }
            set
            {
                // Every selection change becomes an undo step. SubmitAndExecute receives the old
                // and new values and a lambda that applies whichever value it is given.
                UndoRedoOperation.SubmitAndExecute(_selectedIntegration, value, (settingValue) =>
                {
                    BusyCursor.Wait();
                    // ActivateItem makes the container the conductor's single active screen, so
                    // the previous one is deactivated before the field changes.
                    ActivateItem(settingValue);
                    _selectedIntegration = settingValue;
                    NotifyOfPropertyChange(() => SelectedIntegration);
                    NotifyOfPropertyChange(() => SelectedIntegrationName);

                    IEventAggregator eventAggregator = IoC.Get<IEventAggregator>();
                    Guid guid = Guid.Empty;
                    if (_selectedIntegration != null && _selectedIntegration.Integration != null)
                    {
                        guid = _selectedIntegration.Integration.GUID;
                    }
                    // SelectionChanged is published only when the new selection has an integration
                    // with a non-empty GUID. Setting null publishes no change message, but the
                    // navigate message below is still sent.
                    if (guid != Guid.Empty)
                    {
                        eventAggregator.Publish(new IntegrationChangeMessage(IntegrationChangeMessage.ChangeType.SelectionChanged, guid));
                    }

                    // Need to do this explicity as the user may have selected the same integration from a different 
                    // integration view. Normally the shell view would be selected by the integration file view being chosen
                    eventAggregator.Publish(new ShellNavigateActiveViewMessage(ShellNavigateActiveViewMessage.ViewID.Integration));
                }, false);
            }
        }

        /// <summary>
        /// Gets or sets the selected action page.
        /// </summary>
        /// <value>The selected action page.</value>
        public IOptionsPage SelectedActionPage
        {
            get
            {
                // Returns null when nothing is selected or when the selected container has no
                // action page.
                var integration = SelectedIntegration;
                if (integration != null)
                {
                    var options = integration.SelectedActionPage;
                    if (options != null)
                    {
                        return options;
                    }
                }

                return null;
            }

            set
            {
                // With no selection the setter does nothing and raises no notification.
                var integration = SelectedIntegration;
                if (integration != null)
                {
                    integration.SelectedOptionsPage = value;
                    NotifyOfPropertyChange(() => SelectedActionPage);
                }
            }
        }

        /// <summary>
        /// Gets the name of the selected integration.
        /// </summary>
        public string SelectedIntegrationName
        {
            get
            {
                var integration = SelectedIntegration;
                if ((integration != null) && (integration.Integration != null))
                {
                    return integration.IntegrationName;
                }

                return string.Empty;
            }

            set
            {
                // The new name is forwarded only when a selection with an integration exists, but
                // the change notification is raised either way.
                var integration = SelectedIntegration;
                if ((integration != null) && (integration.Integration != null))
                {
                    integration.IntegrationName = value;
                }

                NotifyOfPropertyChange(() => SelectedIntegrationName);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the panel should be displayed.
        /// </summary>
        public bool IsPanelVisible
        {
            get
            {
                return _isPanelVisible;
            }

            set
            {
                _isPanelVisible = value;
                NotifyOfPropertyChange(() => IsPanelVisible);
            }
        }
        #endregion

        #region Messages

        public void Handle(IntegrationChangeMessage message)
        {
            // Every non-null change message only refreshes the panel title, since the title
            // switches on HasIntegrations.
            if (message == null)
            {
                return;
            }

            NotifyOfPropertyChange(() => IntegrationSelectionPanelTitle);
        }

        public void Handle(IntegrationFileMessage message)
        {
            if (message == null)
            {
                return;
            }

            // Message types not listed here are ignored.
            switch (message.MessageType)
            {
                // On close the list is cleared and the selection is set to null through the
                // undoable setter.
                case IntegrationFileMessageType.Close:
                    if (Integrations != null)
                    {
                        Integrations.Clear();
                        SelectedIntegration = null;
                    }
                    break;
                // Reset is called only after LoadIntegrationFile, which itself submits undoable
                // adds and selection changes. Each notification refreshes a binding that depends
                // on the newly loaded file.
                case IntegrationFileMessageType.AfterOpen:
                    LoadIntegrationFile();
                    UndoRedoOperation.Reset();
                    NotifyOfPropertyChange(() => IntegrationFileFriendlyName);
                    NotifyOfPropertyChange(() => Integrations);
                    NotifyOfPropertyChange(() => HasIntegrations);
                    NotifyOfPropertyChange(() => ShowIntegrationsListView);
                    break;
                // The list is emptied and rebuilt from the root file after a save-as, followed by
                // a Reset of the undo history.
                case IntegrationFileMessageType.SaveAs:
                    if (Integrations != null)
                    {
                        Integrations.Clear();
                        SelectedIntegration = null;
                    }

                    LoadIntegrationFile();
                    UndoRedoOperation.Reset();
                    break;
                // Runs before writing, so the selection lands in the saved metadata. For example,
                // selecting the third integration stores 2.
                case IntegrationFileMessageType.BeforeSave:
                    if (SelectedIntegration == null)
                    {
                        break;
                    }

                    // The index is taken from the displayed list, which is the same list
                    // LoadIntegrationFile indexes when it restores the selection.
                    var index = Integrations.IndexOf(SelectedIntegration);
                    if (index < 0)
                    {
                        break;
                    }

                    // save the index of the selected integration
                    RootIntegrationFile.Metadata.PropertiesDictionary.Dictionary[IntegrationFileMetaDataSelectedIntegration] = index;

                    // When the options-page string is null or empty, the key already stored for it
                    // is left unchanged.
                    var selectedOptionsPageIndex = SelectedIntegration.GetSelectedOptionsPageByIndex();
                    if (string.IsNullOrEmpty(selectedOptionsPageIndex))
                    {
                        break;
                    }

                    // save the selected options page
                    RootIntegrationFile.Metadata.PropertiesDictionary.Dictionary[IntegrationFileMetaDataSelectedOptionsPage] = selectedOptionsPageIndex;

                    break;
                // The file name may have changed during the save, so its binding is refreshed
                // here.
                case IntegrationFileMessageType.AfterSave:
                    UndoRedoOperation.Reset();
                    NotifyOfPropertyChange(() => IntegrationFileFriendlyName);
                    break;
            }
        }

        #endregion

        #region Actions

        /// <summary>
        /// Runs only when the wizard dialog returns true; false or null leaves everything
        /// unchanged.
        /// </summary>
        public void NewIntegration()
        {
            var wizard = new NewIntegrationWizardViewModel();
            var dialogResult = IoC.Get<IWindowManager>().ShowDialog(wizard);
            if (dialogResult == true)
            {
                BusyCursor.Wait();
                // This call is required in order to pick up the current test page view model
                _eventAggregator.Publish(new ShowPanelMessage(ShowPanelMessage.PanelView.Properties));

                // Database integrations get a ForEachDatabaseRecord group that holds a Print
                // action. Every other integration gets a single Print action at its top level.
                Integration integration = wizard.GetResultingIntegration();
                if (integration != null)
                {
                    // Create placeholder actions and add to the integration
                    if (integration is global::BarTender.Services.Integrations.Integrations.DatabaseIntegration)
                    {
                        var actionGroup = IntegrationActionFactory.CreateIntegrationAction(IntegrationActionFactory.ActionTypeId.ForEachDatabaseRecord) as ActionGroup;
                        var printAction = IntegrationActionFactory.CreateIntegrationAction(IntegrationActionFactory.ActionTypeId.Print) as PrintAction;

                        actionGroup.Add(printAction);
                        integration.Actions.Add(actionGroup);
                    }
                    else
                    {
                        integration.Actions.Add(IntegrationActionFactory.CreateIntegrationAction(IntegrationActionFactory.ActionTypeId.Print));
                    }

                    // The integration is given a unique name, appended to the end and selected.
                    var viewModel = AddNewIntegration(integration, -1, setAsSelected: true, makeUniqueName: true);
                    if (viewModel != null)
                    {
                        // InitializeAfterWizard runs inside the UndoSuppressor scope, which ends
                        // when the using block disposes it.
                        using (UndoRedoOperation.UndoSuppressor)
                        {
                            viewModel.InitializeAfterWizard();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The busy cursor is shown even when no integration is selected, and then nothing is
        /// delegated.
        /// </summary>
        public void NewAction(string category)
        {
            BusyCursor.Wait();

            if (SelectedIntegration != null)
            {
                SelectedIntegration.NewAction(category);
            }
        }

        /// <summary>
        /// The Properties panel message is published before delegating, and it is sent even when
        /// there is no selection.
        /// </summary>
        public void NewActionGroup()
        {
            BusyCursor.Wait();

            // This call is required in order to pick up the current test page view model
            _eventAggregator.Publish(new ShowPanelMessage(ShowPanelMessage.PanelView.Properties));

            if (SelectedIntegration != null)
            {
                SelectedIntegration.NewActionGroup();
            }
        }

        /// <summary>
        /// Does nothing for a container that is not in the list. The index is captured once, before
        /// the command runs, and reused by the undo lambda.
        /// </summary>
        public void DeleteIntegration(IntegrationOptionsPageContainer integrationOptionsPageContainer)
        {
            int index = Integrations.IndexOf(integrationOptionsPageContainer);
            if (index < 0)
            {
                return;
            }
            IEventAggregator eventAggregator = IoC.Get<IEventAggregator>();

            // The command's first lambda removes the container and the second puts it back. Both
            // close over the container and the captured index.
            UndoRedoOperation.SubmitAndExecute(new UndoableCommand<IntegrationViewModelBase>(null, null, (settingValue) =>
            {
                try
                {
                    BusyCursor.Wait();
                    // Test-view messages stay off while the selection changes and items are
                    // removed, and the finally block turns them back on even if a step throws.
                    _document.DisableSendingTestViewMessages = true;
                    if (integrationOptionsPageContainer == SelectedIntegration)
                    {
                        // Select the next one if there is one else the previous one if there is one else null
                        if (index + 1 < Integrations.Count)
                        {
                            // The selection moves before removal, so the index is still valid.
                            // With three items, deleting a selected index 1 selects index 2,
                            // deleting index 2 selects index 1, and deleting the only item sets
                            // null.
                            SelectedIntegration = Integrations[index + 1];
                        }
                        else if (index > 0)
                        {
                            SelectedIntegration = Integrations[index - 1];
                        }
                        else
                        {
                            SelectedIntegration = null;
                        }
                        Integrations.Remove(integrationOptionsPageContainer);
                    }
                    else
                    {
                        Integrations.Remove(integrationOptionsPageContainer);
                    }

                    // The container also leaves the conductor's Items, and the integration is
                    // removed from the root file only if it is still there.
                    Items.Remove(integrationOptionsPageContainer);
                    if (RootIntegrationFile.Actions.Contains(integrationOptionsPageContainer.Integration))
                    {
                        RootIntegrationFile.Remove(integrationOptionsPageContainer.Integration);
                    }
                    Guid guid = Guid.Empty;
                    if (integrationOptionsPageContainer != null && integrationOptionsPageContainer.Integration != null)
                    {
                        guid = integrationOptionsPageContainer.Integration.GUID;
                    }
                    // The Delete message carries Guid.Empty when the container has no integration.
                    eventAggregator.Publish(new IntegrationChangeMessage(IntegrationChangeMessage.ChangeType.Delete, guid));

                    NotifyOfPropertyChange(() => Integrations);
                    NotifyOfPropertyChange(() => HasIntegrations);
                    NotifyOfPropertyChange(() => ShowIntegrationsListView);
                }
                finally
                {
                    _document.DisableSendingTestViewMessages = false;
                }

            },
            (settingValue) =>
            {
                BusyCursor.Wait();
                // Undo re-inserts the same container at its old index and selects it through
                // AddIntegration.
                AddIntegration(integrationOptionsPageContainer, index, setAsSelected: true);
            }));
        }

        public void ExecuteCopyIntegration()
        {
            if (SelectedIntegration != null)
            {
                BusyCursor.Wait();
                // The clone is wrapped in an ActionGroup named "Integration Wrapper".
                // GetIntegrationFromClipboard accepts only text that starts with "<ActionGroup"
                // and holds exactly one Integration.
                var actionGroup = new ActionGroup();
                actionGroup.Name = "Integration Wrapper";
                actionGroup.Add(SelectedIntegration.Integration.Clone());
                string xmltext = actionGroup.ToXML();

                System.Windows.Clipboard.SetData(System.Windows.DataFormats.Text, xmltext);
            }
        }

        public bool CanExecuteCopyIntegration
        {
            get
            {
                return SelectedIntegration != null;
            }
        }

        public void ExecuteCutIntegration()
        {
            if (CanExecuteCutIntegration)
            {
                BusyCursor.Wait();
                // Copy runs before the delete, so the clipboard still holds the integration even
                // if the delete is later undone.
                ExecuteCopyIntegration();
                DeleteIntegration(SelectedIntegration);
            }
        }

        public bool CanExecuteCutIntegration
        {
            get
            {
                return CanExecuteCopyIntegration;
            }
        }

        public void ExecutePasteIntegration()
        {
            try
            {
                BusyCursor.Wait();
                _document.DisableSendingTestViewMessages = true;
                var integration = GetIntegrationFromClipboard();
                if (integration != null)
                {
                    // New GUIDs keep the pasted copy distinct from its source, and its name is
                    // made unique against the root file's actions.
                    IntegrationFile.GenerateNewGUIDs(integration);
                    BackendHelper.MakeUniqueName(RootIntegrationFile.Actions.Select(item => item.DisplayName), integration,
                        integration.DisplayName);

                    // The pasted integration is appended and selected; test-view messages stay off
                    // until the finally block.
                    AddNewIntegration(integration, -1, setAsSelected: true);
                }
            }
            finally
            {
                _document.DisableSendingTestViewMessages = false;
            }
        }

        public bool CanExecutePasteIntegration
        {
            get
            {
                // Each evaluation reads the clipboard and parses the XML again.
                return GetIntegrationFromClipboard() != null;
            }
        }

        /// <summary>
        /// Returns null for empty or whitespace text, text that does not start with
        /// "&lt;ActionGroup", a group that fails to parse, a group whose count is not 1, or a first
        /// element that is not an Integration.
        /// </summary>
        private Integration GetIntegrationFromClipboard()
        {
            string pasteText = System.Windows.Clipboard.GetData(System.Windows.DataFormats.Text) as string;
            if (!string.IsNullOrWhiteSpace(pasteText))
            {
                if (pasteText.StartsWith("<ActionGroup"))
                {
                    var actionGroup = IntegrationAction.FromXML<ActionGroup>(pasteText);
                    if ((actionGroup != null) && (actionGroup.Count == 1) && (actionGroup[0] is Integration))
                    {
                        return actionGroup[0] as Integration;
                    }
                }
            }

            return null;
        }

        public void ExecuteDeleteIntegration()
        {
            if (CanExecuteDeleteIntegration)
            {
                BusyCursor.Wait();
                DeleteIntegration(SelectedIntegration);
            }
        }

        public bool CanExecuteDeleteIntegration
        {
            get
            {
                return SelectedIntegration != null;
            }
        }

        /// <summary>
        /// Moves the selection one place earlier; for example, index 2 becomes index 1.
        /// </summary>
        public void ExecuteMoveUpIntegration()
        {
            if (CanExecuteMoveUpIntegration)
            {
                BusyCursor.Wait();
                var oldIndex = Integrations.IndexOf(SelectedIntegration);
                MoveIntegration(oldIndex, oldIndex - 1);
            }
        }

        /// <summary>
        /// False when the list is null or empty or nothing is selected. Otherwise true unless the
        /// selection is already first.
        /// </summary>
        public bool CanExecuteMoveUpIntegration
        {
            get
            {
                if (Integrations == null || Integrations.Count == 0 || SelectedIntegration == null)
                {
                    return false;
                }

                return Integrations[0] != SelectedIntegration;
            }
        }

        /// <summary>
        /// Moves the selection one place later; the guard below rejects the last item.
        /// </summary>
        public void ExecuteMoveDownIntegration()
        {
            if (CanExecuteMoveDownIntegration)
            {
                BusyCursor.Wait();
                var oldIndex = Integrations.IndexOf(SelectedIntegration);
                MoveIntegration(oldIndex, oldIndex + 1);
            }
        }

        public bool CanExecuteMoveDownIntegration
        {
            get
            {
                if (Integrations == null || Integrations.Count == 0 || SelectedIntegration == null)
                {
                    return false;
                }

                return Integrations[Integrations.Count - 1] != SelectedIntegration;
            }
        }

        /// <summary>
        /// Records the move from oldIndex to newIndex as an undo step without updating the title.
        /// The lambda moves whatever container is currently selected, looking up its position at
        /// run time, to the index it is given.
        /// </summary>
        private void MoveIntegration(int oldIndex, int newIndex)
        {
            UndoRedoOperation.SubmitAndExecute(oldIndex, newIndex, (settingValue) =>
            {
                BusyCursor.Wait();
                var integrationPageContainer = SelectedIntegration;
                var index = Integrations.IndexOf(integrationPageContainer);
                Integrations.Move(index, settingValue);

                // Removing the integration from the root file and adding it back at the same index
                // keeps the file's order matching the displayed list.
                RootIntegrationFile.Remove(integrationPageContainer.Integration);
                RootIntegrationFile.Add(integrationPageContainer.Integration, settingValue);

                // Raises a change for SelectedIntegration so bindings refresh after the move.
                NotifyOfPropertyChange(() => SelectedIntegration);

            }, updateTitle: false);
        }

        /// <summary>
        /// The clone gets new GUIDs and a unique name, and is inserted right after the original and
        /// selected. For example, duplicating index 0 places the copy at index 1.
        /// </summary>
        public void ExecuteDuplicateIntegration()
        {
            if (CanExecuteDuplicateIntegration)
            {
                BusyCursor.Wait();
                var oldIndex = Integrations.IndexOf(SelectedIntegration);
                var clonedIntegration = SelectedIntegration.Integration.Clone() as Integration;
                IntegrationFile.GenerateNewGUIDs(clonedIntegration);
                BackendHelper.MakeUniqueName(RootIntegrationFile.Actions.Select(item => item.DisplayName), clonedIntegration,
                        clonedIntegration.DisplayName);
                
                AddNewIntegration(clonedIntegration, index: oldIndex + 1, setAsSelected: true);
            }
        }

        public bool CanExecuteDuplicateIntegration
        {
            get
            {
                return SelectedIntegration != null;
            }
        }
        #endregion

        #region IUndoable Members

        /// <summary>
        /// Gets the <see cref="UndoRedoOperation"/> for this integration file.
        /// </summary>
        public UndoRedoOperation UndoRedoOperation
        {
            get
            {
                // The same instance serves every undoable operation on this page. AfterOpen,
                // SaveAs and AfterSave reset it.
                return _undoRedoOperation;
            }
        }
        #endregion

        /// <summary>
        /// Inserts at the given index, optionally selects, adds the integration to the root file if
        /// missing, and publishes a New message. The undo step calls DeleteIntegration.
        /// </summary>
        private void AddIntegration(IntegrationOptionsPageContainer integrationOptionsPageContainer, int index, bool setAsSelected = true)
        {
            UndoRedoOperation.SubmitAndExecute(new UndoableCommand<IntegrationViewModelBase>(null, null, (settingValue) =>
            {
                // The index must lie between 0 and Integrations.Count; AddNewIntegration passes
                // Count when it appends.
                Integrations.Insert(index, integrationOptionsPageContainer);
                NotifyOfPropertyChange(() => Integrations);
                NotifyOfPropertyChange(() => HasIntegrations);
                NotifyOfPropertyChange(() => ShowIntegrationsListView);
                if (setAsSelected)
                {
                    SelectedIntegration = integrationOptionsPageContainer;
                    // Re-applies the container's own current options-page string once it becomes
                    // the selection.
                    SelectedIntegration.SetSelectedOptionsPageByIndex(SelectedIntegration.GetSelectedOptionsPageByIndex());
                }

                // Ensure that the integration exists in the root integration file
                if (!RootIntegrationFile.Actions.Contains(integrationOptionsPageContainer.Integration))
                {
                    // The root file already holds integrations that came from loading, so only
                    // new, pasted or duplicated ones are inserted here, at the same index.
                    RootIntegrationFile.Add(integrationOptionsPageContainer.Integration, index);
                }

                // The New message carries Guid.Empty when the container has no integration.
                Guid guid = Guid.Empty;
                if (integrationOptionsPageContainer != null && integrationOptionsPageContainer.Integration != null)
                {
                    guid = integrationOptionsPageContainer.Integration.GUID;
                }
                IEventAggregator eventAggregator = IoC.Get<IEventAggregator>();
                eventAggregator.Publish(new IntegrationChangeMessage(IntegrationChangeMessage.ChangeType.New,
                                                                     guid));
            },
            (settingValue) =>
            {
                // The undo step of an add removes the same container through the undoable delete
                // path.
                DeleteIntegration(integrationOptionsPageContainer);
            }));
        }

        /// <summary>
        /// Gets the help index provider.
        /// </summary>
        public IHelpIndexProvider GetHelpIndexProvider()
        {
            // Provider order: the test page if its view is active, then the selected action page,
            // then the selected container's options page. A selected action page that is not an
            // IHelpIndexProvider yields null, and the options page is not tried.
            if ((this.TestPageViewModel != null) && (this.TestPageViewModel.IsViewActive))
            {
                return this.TestPageViewModel;
            }

            if (SelectedActionPage != null)
            {
                return SelectedActionPage as IHelpIndexProvider;
            }

            if (SelectedIntegration != null)
            {
                return SelectedIntegration.SelectedOptionsPage as IHelpIndexProvider;
            }

            return null;
        }
    }
}
