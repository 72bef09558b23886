/*
 * Edit-page view model that mirrors the top-level integrations of the document's main integration
 * file as a list of option-page containers. It keeps that list, the conductor's active screen and
 * the file's root action group in step. File lifecycle messages from the event aggregator drive
 * it: after open or save-as the list is rebuilt from the file's actions and the undo history is
 * reset, and before save the selected index and options page are written into the file metadata so
 * the next load can restore them. Adding, deleting, moving and selecting all go through one shared
 * UndoRedoOperation; add and delete undo each other, while move and selection record old and new
 * values. Copy, cut, paste and duplicate move integrations as XML of a one-item action group on
 * the clipboard, and pasted or duplicated copies get fresh GUIDs and unique names before they are
 * added.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    #region Imports

    using Caliburn.Micro;
    using DevExpress.XtraScheduler.Localization;
    using Ninject;
    using Seagull.Framework.Collections;
    using Seagull.Framework.Logging;
    using Seagull.Framework.Undo;
    using Seagull.Framework.Utilities;
    using global::BarTender.Services.Integrations;
    using global::BarTender.Services.Integrations.Actions;
    using global::BarTender.Services.Integrations.Integrations;
    using global::BarTender.Services.Integrations.Integrations.MultiInput;
    using Seagull.IntegrationUI.Builder.Main.Models.Interfaces;
    using Seagull.IntegrationUI.Builder.Main.Utilities;
    using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
    using Seagull.IntegrationUI.Builder.Main.ViewModels.Messages;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    #endregion

    /// <summary>
    /// A Caliburn.Micro conductor with one active item: the selected container becomes the active
    /// screen through ActivateItem. The class also receives file and change messages and exposes
    /// its undo history through IUndoable.
    /// </summary>
    public class EditPageViewModel : Conductor<IScreen>.Collection.OneActive, ITabPageViewModel, IHandle<IntegrationFileMessage>, IHandle<IntegrationChangeMessage>, IUndoable
    {
        #region Constructor & Members

        /// <summary>
        /// Dependencies are pulled from the IoC container, not passed in, so the container must be
        /// set up before this runs. Integrations starts as an empty collection rather than null, so
        /// the Count checks in the properties work before any file is loaded.
        /// </summary>
        [Inject]
        public EditPageViewModel()
        {
            Integrations = new ObservableCollection<IntegrationOptionsPageContainer>();
            IsPanelVisible = true;
            _undoRedoOperation = new UndoRedoOperation();

            _eventAggregator = IoC.Get<IEventAggregator>();
            _document = IoC.Get<Models.Core.DocumentModel>();
            _testPageViewModel = IoC.Get<TestPageViewModel>();

            DisplayName = Properties.Resources.EditPageTitle;

            // Subscribing registers this instance for both IHandle interfaces, so file open, save
            // and close messages reach the Handle methods from here on.
            _eventAggregator.Subscribe(this);
        }

        #endregion

        #region Set/Load Integration File

        /// <summary>
        /// Metadata keys under which BeforeSave stores the selected integration's index (an int)
        /// and options page (a string); LoadIntegrationFile reads them back.
        /// </summary>
        private const string IntegrationFileMetaDataSelectedIntegration = "SelectedIntegration";
        private const string IntegrationFileMetaDataSelectedOptionsPage = "SelectedOptionsPage";

        /// <summary>
        /// The backing collection of the document.
        /// </summary>
        private ObservableCollection<IntegrationOptionsPageContainer> _integrations;
        /// <summary> Indicates if the panel is visible on the screen or hidden. </summary>
        private bool _isPanelVisible;
        /// <summary>
        /// Shared document model whose MainIntegartionFile is the file being edited;
        /// RootIntegrationFile returns that file, and all model reads and writes here go through
        /// it.
        /// </summary>
        private Models.Core.DocumentModel _document;
        /// <summary>
        /// The single undo/redo history for list and selection changes on this page; it is reset
        /// after open, save-as and save.
        /// </summary>
        private Seagull.Framework.Undo.UndoRedoOperation _undoRedoOperation;
        private IEventAggregator _eventAggregator;
        private TestPageViewModel _testPageViewModel;

        /// <summary>
        /// Loads the entire integrationFile from disk.
        /// Creates a ViewModel for each of the integrations.
        /// Adding these view models causes the View to load before this method returns
        /// </summary>
        public void LoadIntegrationFile()
        {
            // A new collection is assigned instead of clearing the old one, so the setter raises a
            // change notification for Integrations.
            Integrations = new ObservableCollection<IntegrationOptionsPageContainer>();

            // Only direct children of the root action group that are Integration objects become
            // list entries; other actions are skipped. AddNewIntegration is called with its
            // defaults, so each entry is appended, not selected and keeps its name. Each add is
            // still submitted to the undo history, which is why AfterOpen and SaveAs reset it
            // afterwards.
            foreach (IntegrationAction action in (ActionGroup)RootIntegrationFile.Actions)
            {
                if (action is Integration)
                {
                    AddNewIntegration(action as Integration);
                }
            }

            // Restore selected integration if previously saved.
            if (Integrations.Count != 0)
            {
                // Defaults used when the metadata has no stored index or holds a value that is not
                // an int: the first integration and a null page type, which leaves the default
                // options page.
                int integrationIndex = 0;
                string optionsPageType = null;
                if (RootIntegrationFile.Metadata.PropertiesDictionary.Contains(IntegrationFileMetaDataSelectedIntegration))
                {
                    object resultObj = null;
                    RootIntegrationFile.Metadata.PropertiesDictionary.Dictionary.TryGetValue(IntegrationFileMetaDataSelectedIntegration, out resultObj);
                    if (resultObj is int)
                    {
                        integrationIndex = (int)resultObj;
                        // Only an index within 0..Count-1 selects early and reads the stored
                        // options page; otherwise no page type is read.
                        if (integrationIndex >= 0 && integrationIndex < Integrations.Count)
                        {
                            SelectedIntegration = Integrations[integrationIndex];
                            if (RootIntegrationFile.Metadata.PropertiesDictionary.Dictionary.TryGetValue(IntegrationFileMetaDataSelectedOptionsPage, out resultObj))
                            {
                                // optionsPageType will be null if cannot convert, which is good enough
                                optionsPageType = resultObj as string;
                            }
                        }
                    }
                }

                // Selection goes through the undoable setter, which activates the container and
                // publishes a SelectionChanged message.
                SelectedIntegration = Integrations[integrationIndex];

                // Note: this will set the selected options page to the default options page if the one restored in the metadata does not exist.
                SelectedIntegration.SetSelectedOptionsPageByIndex(optionsPageType);
            }
        }

        /// <summary>
        /// Wraps a model Integration in its view model and container and inserts it. The view model
        /// is requested from the factory by name, built from the runtime type name plus
        /// "ViewModel": an integration of type DatabaseIntegration asks for
        /// "DatabaseIntegrationViewModel". An index of -1 means append. Returns the view model, or
        /// null if the factory returns no IntegrationViewModelBase or throws; exceptions are logged
        /// and not rethrown, so callers must check for null.
        /// </summary>
        private IntegrationViewModelBase AddNewIntegration(Integration integration, int index = -1, bool setAsSelected = false, bool makeUniqueName = false)
        {
            if (makeUniqueName)
            {
                // Renames the integration against the display names of every root action, using
                // the resource title format filled with its current display name as the base name.
                BackendHelper.MakeUniqueName(RootIntegrationFile.Actions.Select(item => item.DisplayName), integration, string.Format(Properties.Resources.IntegrationTitleName, ((IntegrationAction)integration).DisplayName));
            }

            string viewModelName = string.Format("{0}ViewModel", integration.GetType().Name);
            try
            {
                IntegrationViewModelBase integrationViewModel = IoC.Get<IViewModelFactory>().GetIntegrationViewModelInstance(viewModelName, integration) as IntegrationViewModelBase;

                if (integrationViewModel != null)
                {
                    // A negative index is turned into Count, so the container is appended; the
                    // insertion itself is an undoable step inside AddIntegration.
                    AddIntegration(new IntegrationOptionsPageContainer(integrationViewModel), index >= 0 ? index : Integrations.Count, setAsSelected);
                }

                return integrationViewModel;
            }
            catch (Exception e)
            {
                // Any failure, including one inside the factory, only logs its message and one
                // level of inner exception; nothing is added and the caller sees null.
                Log log = IoC.Get<Log>();
                log.Error("AddNewIntegration exception: {0}", e.Message);
                if (e.InnerException != null)
                {
                    log.Error("\t{0}", e.InnerException.Message);
                }
                return null;
            }
        }

        #endregion

        #region Properties

        public TestPageViewModel TestPageViewModel
        {
            get { return _testPageViewModel; }
        }

        /// <summary>
        /// Gets the title string to display in the integration selection area
        /// </summary>
        public string IntegrationSelectionPanelTitle
        {
            // Switches between the properties and welcome texts using HasIntegrations; Handle
            // raises this property's change for every change message that is not an Update.
            get
            {
                if (HasIntegrations)
                {
                    return Seagull.IntegrationUI.Builder.Main.Properties.Resources.EditPage_Properties;
                }
                else
                {
                    return Seagull.IntegrationUI.Builder.Main.Properties.Resources.EditPage_Welcome;
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the integration file to display
        /// </summary>
        public string IntegrationFileFriendlyName
        {
            get
            {
                // Reads and writes the name directly on the main integration file; renaming here
                // makes no undo entry.
                return _document.MainIntegartionFile.Name;
            }
            set
            {
                this._document.MainIntegartionFile.Name = value;
                NotifyOfPropertyChange(() => IntegrationFileFriendlyName);
            }
        }

        /// <summary>
        /// Gets the root action group of the integration file that we are editing
        /// </summary>
        private IntegrationFile RootIntegrationFile
        {
            get
            {
                return _document.MainIntegartionFile;
            }
        }
        /// <summary>
        /// True when at least one container exists, whether or not one is selected, unlike
        /// HasIntegrations. It has no setter, so its change is raised by hand after adds, deletes
        /// and file open.
        /// </summary>
        public bool ShowIntegrationsListView
        {
            get
            {
                return Integrations.Count >= 1;
            }
        }

        /// <summary> List of integrations found under RootIntegrationFile.  </summary>
        public ObservableCollection<IntegrationOptionsPageContainer> Integrations
        {
            get
            {
                return _integrations;
            }
            // Only LoadIntegrationFile replaces the collection; every other change mutates the
            // existing instance.
            private set
            {
                _integrations = value;
                NotifyOfPropertyChange(() => Integrations);
            }
        }

        /// <summary>
        /// Needs both a non-empty list and a selection, so clearing the selection alone makes this
        /// false.
        /// </summary>
        public bool HasIntegrations
        {
            get
            {
                return Integrations.Count != 0 && SelectedIntegration != null;
            }
        }

        private IntegrationOptionsPageContainer _selectedIntegration;
        public IntegrationOptionsPageContainer SelectedIntegration
        {
            get { return _selectedIntegration; }
            set
            {
                // Selection is undoable: the old and new containers are submitted, and the lambda
                // applies whichever value is being set on do, undo or redo, so all selection side
                // effects live inside it.
                UndoRedoOperation.SubmitAndExecute(_selectedIntegration, value, settingValue =>
                {
                    Seagull.Wpf.BusyCursor.Wait();
                    // ActivateItem makes the container the conductor's single active screen,
                    // deactivating the previous one, before the backing field changes.
                    base.ActivateItem(settingValue);
                    _selectedIntegration = settingValue;
                    NotifyOfPropertyChange(() => SelectedIntegration);
                    NotifyOfPropertyChange(() => SelectedIntegrationName);

                    IEventAggregator eventAggregator = IoC.Get<IEventAggregator>();
                    // Guid.Empty stands for "no integration"; a SelectionChanged message goes out
                    // only when the new container has an integration with a GUID, so clearing the
                    // selection sends none, while the navigate message below is always sent.
                    Guid actionGUID = Guid.Empty;

                    if (_selectedIntegration != null && _selectedIntegration.Integration != null)
                    {
                        actionGUID = _selectedIntegration.Integration.GUID;
                    }

                    if (actionGUID != Guid.Empty)
                    {
                        eventAggregator.Publish(new IntegrationChangeMessage(IntegrationChangeMessage.ChangeType.SelectionChanged, actionGUID));
                    }

                    // Make sure the view gets focus/un-hidden.
                    eventAggregator.Publish(new ShellNavigateActiveViewMessage(ShellNavigateActiveViewMessage.ViewID.Integration));
                }, false, true);
            }
        }

        /// <summary>
        /// The getter returns the selected container's SelectedActionPage, and the setter assigns
        /// the container's SelectedOptionsPage. With no selection the getter returns null and the
        /// setter does nothing.
        /// </summary>
        public IOptionsPage SelectedActionPage
        {
            get
            {
                if (SelectedIntegration != null && SelectedIntegration.SelectedActionPage != null)
                {
                    return SelectedIntegration.SelectedActionPage;
                }
                return null;
            }
            set
            {
                if (SelectedIntegration != null)
                {
                    SelectedIntegration.SelectedOptionsPage = value;
                    NotifyOfPropertyChange(() => SelectedActionPage);
                }
            }
        }

        /// <summary>
        /// Empty string when nothing is selected or the container has no model. The setter raises
        /// its change even without a selection, so bindings refresh back to the empty name.
        /// </summary>
        public string SelectedIntegrationName
        {
            get
            {
                if (SelectedIntegration != null && SelectedIntegration.Integration != null)
                {
                    return SelectedIntegration.IntegrationName;
                }
                return String.Empty;
            }
            set
            {
                if (SelectedIntegration != null && SelectedIntegration.Integration != null)
                {
                    SelectedIntegration.IntegrationName = value;
                }
                NotifyOfPropertyChange(() => SelectedIntegrationName);
            }
        }

        /// <summary> Indicates if the panel is visible on the screen or hidden. </summary>
        public bool IsPanelVisible
        {
            get { return _isPanelVisible; }
            set
            {
                _isPanelVisible = value;
                NotifyOfPropertyChange(() => IsPanelVisible);
            }
        }

        /// <summary>
        /// Only an Update whose property name matches the name Utility.GetPropertyName gives for
        /// GeneralOptionsViewModel.IntegrationActionName, and whose GUID is the selected
        /// integration's, refreshes the displayed name. Every other change type refreshes the panel
        /// title, since adds, deletes and selection changes can change HasIntegrations.
        /// </summary>
        public void Handle(IntegrationChangeMessage message)
        {
            if (message == null)
            {
                return;
            }
            switch (message.Type)
            {
                case IntegrationChangeMessage.ChangeType.Update:
                    if (SelectedIntegration != null && message.UpdatedPropertyName == Utility.GetPropertyName(() => SelectedIntegration.IntegrationViewModel.GeneralOptionsViewModel.IntegrationActionName))
                    {

                        // Guid.Empty when nothing is selected; an update for another integration
                        // leaves the displayed name alone.
                        Guid selectedIntegrationGUID = _selectedIntegration != null && _selectedIntegration.Integration != null ? _selectedIntegration.Integration.GUID : Guid.Empty;
                        if (message.IntegrationGUID == selectedIntegrationGUID)
                        {
                            NotifyOfPropertyChange(() => SelectedIntegrationName);
                        }
                    }
                    break;
                default:
                    NotifyOfPropertyChange(() => IntegrationSelectionPanelTitle);
                    break;
            }
        }

        public void Handle(IntegrationFileMessage message)
        {
            if (message == null)
            {
                return;
            }

            switch (message.MessageType)
            {
                case IntegrationFileMessageType.Close:
                    // Clear the list of integrations
                    if (Integrations != null)
                    {
                        // Clearing the list, then setting the selection to null, submits one more
                        // selection change to the undo history and deactivates the old screen.
                        Integrations.Clear();
                        SelectedIntegration = null;
                    }
                    break;
                case IntegrationFileMessageType.AfterOpen:
                    // Rebuild first, then reset undo so the adds and selections made while loading
                    // cannot be undone, then raise the computed properties that have no setter of
                    // their own.
                    LoadIntegrationFile();
                    UndoRedoOperation.Reset();

                    NotifyOfPropertyChange(() => IntegrationFileFriendlyName);
                    NotifyOfPropertyChange(() => Integrations);
                    NotifyOfPropertyChange(() => HasIntegrations);
                    NotifyOfPropertyChange(() => ShowIntegrationsListView);
                    break;
                case IntegrationFileMessageType.SaveAs:
                    // Be aware that SaveAs should never be fired without an AfterOpen
                    // afterOpen currently does the loadIntegrationFile call.
                    if (Integrations != null)
                    {
                        // The list is emptied and rebuilt from the file and the undo history
                        // reset, the same steps as close followed by open.
                        Integrations.Clear();
                        SelectedIntegration = null;
                    }
                    LoadIntegrationFile();
                    UndoRedoOperation.Reset();
                    break;
                case IntegrationFileMessageType.BeforeSave:
                    // Before the integration file gets saved, update the index of the selected integration.
                    if (SelectedIntegration != null)
                    {
                        // The index is stored as an int, matching the is-int check in
                        // LoadIntegrationFile. The page type is written only when non-empty, so a
                        // previously stored page value can remain.
                        int selectedIndex = Integrations.IndexOf(SelectedIntegration);

                        // If for whatever reason, the selectedIndex is -1, don't set the metadata to something we can't display.
                        // But that the current metadata, whatever it might be, is ok.
                        if (selectedIndex >= 0)
                        {
                            RootIntegrationFile.Metadata.PropertiesDictionary.Dictionary[IntegrationFileMetaDataSelectedIntegration] = selectedIndex;

                            string optionsPageType = SelectedIntegration.GetSelectedOptionsPageByIndex();
                            if (!String.IsNullOrEmpty(optionsPageType))
                            {
                                RootIntegrationFile.Metadata.PropertiesDictionary.Dictionary[IntegrationFileMetaDataSelectedOptionsPage] = optionsPageType;
                            }
                        }
                    }
                    break;
                case IntegrationFileMessageType.AfterSave:
                    // Saving ends the undo history, and the friendly name is refreshed because
                    // saving can change the file's name.
                    UndoRedoOperation.Reset();
                    NotifyOfPropertyChange(() => IntegrationFileFriendlyName);
                    break;
                // Modified, Save and AfterDeploy are ignored; there is no default case, so other
                // message types are ignored as well.
                case IntegrationFileMessageType.Modified:
                    // Do nothing.
                    break;
                case IntegrationFileMessageType.Save:
                    // Do nothing.
                    break;
                case IntegrationFileMessageType.AfterDeploy:
                    // Do nothing.
                    break;
            }
        }

        /// <summary>
        /// When showWizard is false and the wizard built from integrationInfo already yields an
        /// integration, no dialog is shown; otherwise the dialog is shown and must return true. The
        /// resulting integration gets a starting action tree and is added as the selected item with
        /// a unique name.
        /// </summary>
        public void NewIntegration(Wizards.NewIntegrationWizard.IntegrationInfo integrationInfo = null, bool showWizard = true)
        {
            Wizards.NewIntegrationWizard.NewIntegrationWizardViewModel newIntegrationWizardViewModel = new Wizards.NewIntegrationWizard.NewIntegrationWizardViewModel(integrationInfo);
            if (!showWizard && (newIntegrationWizardViewModel.GetResultingIntegration() != null) || IoC.Get<IWindowManager>().ShowDialog(newIntegrationWizardViewModel).Equals(true))
            {
                Seagull.Wpf.BusyCursor.Wait();

                // The properties panel is requested before the result is read, so it is shown even
                // if the wizard yields no integration.
                _eventAggregator.Publish(new ShowPanelMessage(ShowPanelMessage.PanelView.Properties));
                // Source - wizard
                Integration finalIntegration = newIntegrationWizardViewModel.GetResultingIntegration();
                if (finalIntegration != null)
                {
                    if (finalIntegration is DatabaseIntegration)
                    {
                        // Special case database integrations: add a record loop, and a print action inside of that.
                        ActionGroup recordLoop = IntegrationActionFactory.CreateIntegrationAction(IntegrationActionFactory.ActionTypeId.ForEachDatabaseRecord) as ActionGroup;
                        PrintAction printAction = IntegrationActionFactory.CreateIntegrationAction(IntegrationActionFactory.ActionTypeId.Print) as PrintAction;

                        recordLoop.Add(printAction);
                        finalIntegration.Actions.Add(recordLoop);
                    }
                    else
                    {
                        // Just return the regular integration with a default print action.
                        finalIntegration.Actions.Add(IntegrationActionFactory.CreateIntegrationAction(IntegrationActionFactory.ActionTypeId.Print));
                    }

                    // Add to view
                    IntegrationViewModelBase finalIntegrationViewModel = AddNewIntegration(finalIntegration, setAsSelected: true, makeUniqueName: true);
                    // InitializeAfterWizard runs inside the undo suppressor, so the options it
                    // sets are kept out of the undo history that already holds the add.
                    if (finalIntegrationViewModel != null)
                    {
                        using (UndoRedoOperation.UndoSuppressor)
                        {
                            // Set options here that need AfterWizard initialization.
                            finalIntegrationViewModel.InitializeAfterWizard();
                        }
                    }

                    // Add to MRU
                    Models.Core.DocumentModel.AddMostRecentlyUsedIntegration(Wizards.NewIntegrationWizard.IntegrationInfo.GetIntegrationInfo(finalIntegration), addToFirst: true);
                }
            }
        }

        /// <summary>
        /// Removes a container from the list, the conductor and the file as one undoable step whose
        /// undo re-inserts the same container at its old index. A container not in the list returns
        /// without any undo entry. The index is captured before removal and reused by the undo
        /// lambda.
        /// </summary>
        public void DeleteIntegration(IntegrationOptionsPageContainer integrationOptionsPageContainer)
        {
            int index = this.Integrations.IndexOf(integrationOptionsPageContainer);
            if (index < 0)
                return;

            IEventAggregator eventAggregator = IoC.Get<IEventAggregator>();

            UndoRedoOperation.SubmitAndExecute(
                new UndoableCommand<IntegrationViewModelBase>(null, null,
                    item =>
                    {
                        try
                        {
                            Seagull.Wpf.BusyCursor.Wait();
                            // The flag is set for the whole removal and cleared in finally, so it
                            // is reset even if a step throws.
                            _document.DisableSendingTestViewMessages = true;
                            // Remove the view model
                            if (integrationOptionsPageContainer != SelectedIntegration)
                            {
                                Integrations.Remove(integrationOptionsPageContainer);
                            }
                            else
                            {
                                // Now select the proper item in the list view
                                if (index + 1 < Integrations.Count)
                                {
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
                            // Items is the conductor's screen list that ActivateItem adds to;
                            // removing the container here drops the deleted screen from it.
                            Items.Remove(integrationOptionsPageContainer);

                            // Remove the model
                            if (RootIntegrationFile.Actions.Contains(integrationOptionsPageContainer.Integration))
                            {
                                RootIntegrationFile.Remove(integrationOptionsPageContainer.Integration);
                            }

                            Guid actionGUID = Guid.Empty;

                            if (integrationOptionsPageContainer != null && integrationOptionsPageContainer.Integration != null)
                            {
                                actionGUID = integrationOptionsPageContainer.Integration.GUID;
                            }

                            // Inform anyone else of the change
                            eventAggregator.Publish(new IntegrationChangeMessage(IntegrationChangeMessage.ChangeType.Delete, actionGUID));
                            NotifyOfPropertyChange(() => Integrations);
                            NotifyOfPropertyChange(() => HasIntegrations);
                            NotifyOfPropertyChange(() => ShowIntegrationsListView);
                        }
                        finally
                        {
                            _document.DisableSendingTestViewMessages = false;
                        }
                    },
                    item =>
                    {
                        // Undo re-inserts the same container at the captured index through
                        // AddIntegration, which submits its own step, selects the container and
                        // adds the model back to the file if it is missing.
                        Seagull.Wpf.BusyCursor.Wait();
                        AddIntegration(integrationOptionsPageContainer, index);
                    }, false)
                );


        }

        /// <summary>
        /// Copies a clone of the selected integration, wrapped in a one-child ActionGroup, as
        /// Unicode XML text. GetIntegrationFromClipboard accepts exactly that shape: text starting
        /// with "&lt;ActionGroup" that holds one Integration child.
        /// </summary>
        public void ExecuteCopyIntegration()
        {
            if (SelectedIntegration != null)
            {
                Seagull.Wpf.BusyCursor.Wait();
                // Wrap up the integration in a actionGroup so that the upon re-pasting, validation will pass
                ActionGroup wrapperActionGroup = new ActionGroup();
                // Fixed wrapper name; the paste side reads only the child, not this name.
                wrapperActionGroup.Name = "Integration Wrapper";
                wrapperActionGroup.Add(((IntegrationAction)SelectedIntegration.Integration).Clone());
                string xmlString = ((IntegrationAction)wrapperActionGroup).ToXML();

                Clipboard.SetData(DataFormats.UnicodeText, xmlString);
            }
        }

        public bool CanExecuteCopyIntegration
        {
            get
            {
                return SelectedIntegration != null;
            }
        }

        /// <summary>
        /// Cut is copy followed by an undoable delete; undoing the delete does not change what is
        /// on the clipboard.
        /// </summary>
        public void ExecuteCutIntegration()
        {
            if (CanExecuteCutIntegration == true)
            {
                Seagull.Wpf.BusyCursor.Wait();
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

        /// <summary>
        /// Pastes the clipboard integration as a new item: it gets new GUIDs so it shares none with
        /// the original still in the file, then a name unique among the root actions, and is then
        /// appended and selected. makeUniqueName is false because the name was already made unique
        /// just above.
        /// </summary>
        public void ExecutePasteIntegration()
        {
            try
            {
                Seagull.Wpf.BusyCursor.Wait();
                _document.DisableSendingTestViewMessages = true;
                Integration integration = GetIntegrationFromClipboard();
                if (integration != null)
                {
                    // Assume we will only have one AG after wrapping
                    IntegrationFile.GenerateNewGUIDs(integration);
                    BackendHelper.MakeUniqueName(RootIntegrationFile.Actions.Select(item => item.DisplayName), integration, integration.DisplayName);

                    int integrationIndex = -1;
                    bool setAsSelected = true;
                    bool makeUniqueName = false;

                    AddNewIntegration(integration, integrationIndex, setAsSelected, makeUniqueName);
                }
            }
            finally
            {
                _document.DisableSendingTestViewMessages = false;
            }
        }

        /// <summary>
        /// Parses the clipboard on every query, so each check of this property reads and
        /// deserializes the clipboard text again.
        /// </summary>
        public bool CanExecutePasteIntegration
        {
            get
            {
                return GetIntegrationFromClipboard() != null;
            }
        }

        /// <summary>
        /// Returns the single Integration held in a wrapper ActionGroup on the clipboard, or null
        /// for any other content.
        /// </summary>
        private Integration GetIntegrationFromClipboard()
        {
            string xmlString = Clipboard.GetData(DataFormats.UnicodeText) as string;
            // A cheap prefix check before parsing, so ordinary text on the clipboard is not handed
            // to the XML reader.
            if (!string.IsNullOrWhiteSpace(xmlString) && xmlString.StartsWith("<ActionGroup"))
            {
                ActionGroup wrapperAG = IntegrationAction.FromXML<ActionGroup>(xmlString);
                // Exactly one child, and it must be an Integration; a group with more items or
                // another action type yields null.
                if (wrapperAG != null && wrapperAG.Count == 1 && wrapperAG[0] is Integration)
                {
                    return wrapperAG[0] as Integration;
                }
            }
            return null;

        }

        public void ExecuteDeleteIntegration()
        {
            if (CanExecuteDeleteIntegration)
            {
                Seagull.Wpf.BusyCursor.Wait();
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
        /// Moves the selected item up by one; CanExecuteMoveUpIntegration rules out the first item
        /// and an empty selection.
        /// </summary>
        public void ExecuteMoveUpIntegration()
        {
            if (CanExecuteMoveUpIntegration)
            {
                Seagull.Wpf.BusyCursor.Wait();
                int oldIndex = Integrations.IndexOf(SelectedIntegration);
                MoveIntegration(oldIndex, oldIndex - 1);
            }
        }

        public bool CanExecuteMoveUpIntegration
        {
            get
            {
                if (Integrations == null || Integrations.Count == 0 || SelectedIntegration == null)
                    return false;

                return Integrations[0] != SelectedIntegration;
            }
        }

        /// <summary>
        /// Moves the selected item down by one; CanExecuteMoveDownIntegration rules out the last
        /// item and an empty selection.
        /// </summary>
        public void ExecuteMoveDownIntegration()
        {
            if (CanExecuteMoveDownIntegration)
            {
                Seagull.Wpf.BusyCursor.Wait();
                int oldIndex = Integrations.IndexOf(SelectedIntegration);
                MoveIntegration(oldIndex, oldIndex + 1);
            }
        }

        public bool CanExecuteMoveDownIntegration
        {
            get
            {
                if (Integrations == null || Integrations.Count == 0 || SelectedIntegration == null)
                    return false;

                return Integrations[Integrations.Count - 1] != SelectedIntegration;
            }
        }

        /// <summary>
        /// Old and new indexes are submitted as undo values; the lambda moves the current selection
        /// to whichever index is being applied, so undo moves it back to oldIndex. The item moved
        /// on undo or redo is whatever is selected at that time. The model is reordered by removing
        /// the integration and re-adding it at the same index used in the list.
        /// </summary>
        private void MoveIntegration(int oldIndex, int newIndex)
        {
            UndoRedoOperation.SubmitAndExecute(oldIndex, newIndex, settingValue =>
            {
                Seagull.Wpf.BusyCursor.Wait();
                IntegrationOptionsPageContainer movedItem = SelectedIntegration;
                int currentIndex = Integrations.IndexOf(movedItem);
                Integrations.Move(currentIndex, settingValue);
                RootIntegrationFile.Remove(movedItem.Integration);
                RootIntegrationFile.Add(movedItem.Integration, settingValue);
                // Raised after the move; the selection value itself has not changed.
                NotifyOfPropertyChange(() => SelectedIntegration);
            }, true, false);
        }

        /// <summary>
        /// Clones the selected integration, gives the clone new GUIDs and a unique name, and
        /// inserts it right after the original, selected. Example: duplicating index 1 inserts the
        /// copy at index 2 and shifts the later items down.
        /// </summary>
        public void ExecuteDuplicateIntegration()
        {
            if (CanExecuteDuplicateIntegration)
            {
                Seagull.Wpf.BusyCursor.Wait();
                int index = Integrations.IndexOf(SelectedIntegration);

                Integration newIntegration = ((IntegrationAction)SelectedIntegration.Integration).Clone() as Integration;
                IntegrationFile.GenerateNewGUIDs(newIntegration);
                BackendHelper.MakeUniqueName(RootIntegrationFile.Actions.Select(item => item.DisplayName), newIntegration, newIntegration.DisplayName);

                int integrationIndex = index + 1;
                bool setAsSelected = true;
                bool makeUniqueName = false;
                AddNewIntegration(newIntegration, integrationIndex, setAsSelected, makeUniqueName);
            }
        }

        public bool CanExecuteDuplicateIntegration
        {
            get
            {
                return SelectedIntegration != null;
            }
        }

        public Seagull.Framework.Undo.UndoRedoOperation UndoRedoOperation
        {
            get { return _undoRedoOperation; }
        }

        #endregion

        /// <summary>
        /// Undoable insert of a ready container at index: inserts it into the list, optionally
        /// selects it and reapplies its current options page, adds the model to the file at the
        /// same index if absent, and publishes New. Undo calls DeleteIntegration on the same
        /// container, which submits its own step.
        /// </summary>
        private void AddIntegration(IntegrationOptionsPageContainer integrationOptionsPageContainer, int index, bool setAsSelected = true)
        {
            UndoRedoOperation.SubmitAndExecute(
                new UndoableCommand<IntegrationViewModelBase>(null, null,
                    item =>
                    {
                        Integrations.Insert(index, integrationOptionsPageContainer);
                        NotifyOfPropertyChange(() => Integrations);
                        NotifyOfPropertyChange(() => HasIntegrations);
                        NotifyOfPropertyChange(() => ShowIntegrationsListView);

                        if (setAsSelected)
                        {
                            SelectedIntegration = integrationOptionsPageContainer;
                            SelectedIntegration.SetSelectedOptionsPageByIndex(SelectedIntegration.GetSelectedOptionsPageByIndex());
                        }

                        // Integrations loaded from the file are already in the root group, so
                        // Contains keeps them from being added twice; wizard, pasted and
                        // duplicated integrations are new and are added here.
                        if (RootIntegrationFile.Actions.Contains(integrationOptionsPageContainer.Integration) == false)
                        {
                            RootIntegrationFile.Add(integrationOptionsPageContainer.Integration, index);
                        }

                        Guid actionGUID = Guid.Empty;

                        if (integrationOptionsPageContainer != null && integrationOptionsPageContainer.Integration != null)
                        {
                            actionGUID = integrationOptionsPageContainer.Integration.GUID;
                        }

                        IEventAggregator eventAggregator = IoC.Get<IEventAggregator>();
                        eventAggregator.Publish(new IntegrationChangeMessage(IntegrationChangeMessage.ChangeType.New, actionGUID));
                    },
                    item => DeleteIntegration(integrationOptionsPageContainer),
                    false)
                );
        }
        /// <summary>
        /// Chooses the help source by priority: the test page when its view is active, then the
        /// selected action page, then the selected container's options page, else null. The "as"
        /// casts give null for a page that is not an IHelpIndexProvider, and a non-null action page
        /// that is not a provider returns null without trying the options page.
        /// </summary>
        public IHelpIndexProvider GetHelpIndexProvider()
        {
            if (this.TestPageViewModel != null && this.TestPageViewModel.IsViewActive == true)
            {
                return this.TestPageViewModel;
            }
            if (SelectedActionPage != null)
            {
                return SelectedActionPage as IHelpIndexProvider;
            }
            else if (SelectedIntegration != null)
            {
                return SelectedIntegration.SelectedOptionsPage as IHelpIndexProvider;
            }
            return null;
        }
    }
}
