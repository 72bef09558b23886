/*
 * Presents one integration action as a page in the options tree and keeps it in step with the
 * integration model. Structural changes keep two parallel lists in the same order: the parent
 * group's ActionGroup of model actions and its ChildPages of view models. Edits, moves, drops and
 * deletes go through the shared UndoRedoOperation so that each can be undone. Copy and paste carry
 * an action as ActionGroup XML on the text clipboard, and drag and drop moves an action between
 * groups. A test run executes the action on a background task and collects that action's log
 * events into MessageData for display.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Caliburn.Micro;
using Seagull.Framework.Logging;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.Behaviors;
using Seagull.IntegrationUI.Builder.Main.Messaging;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Messages;
using Seagull.IntegrationUI.Builder.Main.ViewModels.OptionsPages;
using Seagull.IntegrationUI.Builder.Main.Views.Controls;
using Clipboard = System.Windows.Clipboard;
using DataFormats = System.Windows.DataFormats;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    /// <summary>
    /// Serves as its own options page (ViewModel returns this) and as both drag source and drop
    /// target in the tree, and it receives service status messages through the event aggregator.
    /// </summary>
    public abstract class ActionViewModelBase : Screen, IOptionsPage, IDragable, IDropable, IOptionsPageViewModel, IHandle<IntegrationServiceStatusChangedMessage>, IHelpIndexProvider
    {
        private IntegrationAction _integrationAction;
        /// <summary>
        /// The most recent test run; RunTest and OnDeactivate check whether it is still running to
        /// decide whether to cancel it.
        /// </summary>
        private Task _testTask;
        protected OptionsPageContainerBase _optionsPageContainer;
        protected VariableListProvider _variableListProvider;

        private ActionGroupViewModel _parentActionGroupViewModel;
        /// <summary>
        /// Holds the retry count the user chose, even while retries are switched off and the action
        /// itself stores 0, so that switching them back on restores this count.
        /// </summary>
        private int _failureRetries;
        /// <summary>
        /// Display name override; while it is null, OptionsPageName shows ActionName.
        /// </summary>
        private string _optionsPageName;

        private bool _isTesting;
        private ObservableCollection<ActionMessageItem> _messageData;

        public ActionViewModelBase(IntegrationAction integrationAction, ActionGroupViewModel parentActionGroupViewModel, IntegrationViewModelBase integrationViewModel,
            OptionsPageContainerBase optionsPageContainer)
        {
            _integrationAction = integrationAction;
            _optionsPageContainer = optionsPageContainer;
            _variableListProvider = new VariableListProvider(integrationViewModel.Integration, _integrationAction);
            // Building the child view models and attaching to the parent group happen inside the
            // suppressor, so constructing a page creates no undo entries.
            using (UndoRedoOperation.UndoSuppressor)
            {
                ActionGeneralOptionsViewModel = new ActionGeneralOptionsViewModel(integrationAction, this);
                ActionGeneralOptionsViewModel.PropertyChanged += ActionGeneralOptionsViewModel_PropertyChanged;
                // note that evaluation of the order of these property set statements is significant (see the get code for the respective members.)
                ChildPages =
                    new ObservableCollection<IOptionsPage>();
                ParentActionGroupViewModel = parentActionGroupViewModel;
            }
            IsExpanded = true;
            // Example: an action with 5 retries keeps 5, while an action with 0, a negative count
            // or no action at all starts with 3 as the remembered count.
            _failureRetries = (_integrationAction != null && _integrationAction.FailureRetries > 0) ? _integrationAction.FailureRetries : 3;


            // Registers this instance so Handle is called when the integration service status
            // changes.
            IoC.Get<IEventAggregator>().Subscribe(this);
        }

        #region IActionViewModel Members

        public ActionGroupViewModel ParentActionGroupViewModel
        {
            get
            {
                return _parentActionGroupViewModel;
            }

            set
            {
                // Assigning a new parent detaches the action from its old group before adding it
                // to the new one, and assigning null only detaches it.
                if (_parentActionGroupViewModel != value)
                {
                    AddToActionGroup(value);
                    NotifyOfPropertyChange(() => ParentActionGroupViewModel);
                }
            }
        }

        /// <summary>
        /// Clears the action from both the model list and the parent's ChildPages, so the two lists
        /// stay aligned.
        /// </summary>
        private void RemoveFromActionGroup()
        {
            if (_parentActionGroupViewModel != null)
            {
                _parentActionGroupViewModel.ActionGroup.Actions.Remove(_integrationAction);
                _parentActionGroupViewModel.ChildPages.Remove(this);
                _parentActionGroupViewModel = null;
            }
        }

        /// <summary>
        /// Used for reparenting and for reordering, since calling it with the current parent
        /// removes the action and adds it back at the given index. An index of -1, or one past
        /// ChildPages.Count, appends to ChildPages, and the Contains checks keep either list from
        /// gaining a duplicate.
        /// </summary>
        internal void AddToActionGroup(ActionGroupViewModel newParentActionGroup, int index = -1)
        {
            RemoveFromActionGroup();
            if (newParentActionGroup != null)
            {
                if (!newParentActionGroup.ActionGroup.Contains(_integrationAction))
                {
                    newParentActionGroup.ActionGroup.Add(_integrationAction, index);
                }
                if (!newParentActionGroup.ChildPages.Contains(this))
                {
                    if (index >= 0 && index <= newParentActionGroup.ChildPages.Count)
                    {
                        newParentActionGroup.ChildPages.Insert(index, this);
                    }
                    else
                    {
                        newParentActionGroup.ChildPages.Add(this);
                    }
                }
                _parentActionGroupViewModel = newParentActionGroup;
            }
        }

        /// <summary>
        /// Retrieves the position of the item in the parent Action Group
        /// </summary>
        /// <returns>
        ///     Returns the index of the action in the Action Group list of actions or -1 to indicate the action is not in
        ///     an Action Group
        /// </returns>
        public int GetIndexInParentActionGroup()
        {
            if (_parentActionGroupViewModel != null)
            {
                // The position comes from ChildPages, not from the model's action list, and the
                // move and drop code relies on the two lists having the same order.
                return _parentActionGroupViewModel.ChildPages.IndexOf(this);
            }
            return -1;
        }

        public string ActionName
        {
            get
            {
                return ActionGeneralOptionsViewModel.IntegrationActionName;
            }
            set
            {
                ActionGeneralOptionsViewModel.IntegrationActionName = value;
                NotifyOfPropertyChange(() => ActionName);
            }
        }

        public ActionGeneralOptionsViewModel ActionGeneralOptionsViewModel { get; private set; }

        /// <summary>
        /// This property returns the account name for the Do Actions Rename
        /// </summary>
        public string CurrentAccountName
        {
            get
            {
                // Uses the action's own credentials when they are valid, and otherwise inherits
                // the account name from its parent chain.
                return Action.Credentials.IsValid() ? Action.Credentials.FullUserName : ParentAccountName;
            }
        }

        /// <summary>
        /// This property is used by Endpoint Root ActionGroups for Do Actions and also for calculating Client/Server and
        /// doing a Search and Replace.
        /// </summary>
        public string ParentAccountName
        {
            get
            {
                // The parent group resolves its own CurrentAccountName the same way, so the lookup
                // walks up to the first group with valid credentials. If no parent group is found,
                // it falls back to the integration's account.
                if (ParentActionGroupViewModel != null)
                {
                    return ParentActionGroupViewModel.CurrentAccountName;
                }
                if (_optionsPageContainer != null && _optionsPageContainer.IntegrationViewModel != null)
                {
                    return _optionsPageContainer.IntegrationViewModel.CurrentAccountName;
                }
                return null;
            }
        }

        #endregion
        #region IOptionsPageViewModel Members

        public bool CanUseFailureRetries
        {
            get
            {
                // Retries count as enabled exactly when the model's FailureRetries is positive.
                return _integrationAction.FailureRetries > 0;
            }
            set
            {
                // Turning retries on writes the remembered _failureRetries into the model, and
                // turning them off writes 0 but leaves _failureRetries as it is.
                UndoRedoOperation.SubmitAndExecute(CanUseFailureRetries,
                    value,
                    settingValue =>
                    {
                        _integrationAction.FailureRetries = settingValue ? _failureRetries : 0;
                        NotifyOfPropertyChange(() => CanUseFailureRetries);
                    });
            }
        }
        public int FailureRetries
        {
            get
            {
                return _failureRetries;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(_failureRetries,
                    value,
                    settingValue =>
                    {
                        // A value of zero or less changes neither the model nor the remembered
                        // count.
                        if (settingValue > 0)
                        {
                            _integrationAction.FailureRetries = settingValue;
                            _failureRetries = settingValue;
                            NotifyOfPropertyChange(() => FailureRetries);
                        }
                    });
            }
        }

        public int RetryInterval
        {
            get
            {
                // Integer division truncates, so 2500 ms shows as 2 seconds.
                return _integrationAction.RetryInterval / 1000; // convert from milliseconds to seconds.
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(RetryInterval,
                    value,
                    settingValue =>
                    {
                        if (settingValue > 0)
                        {
                            // Example: 5 seconds is stored as 5000 ms, and values of zero or less
                            // are ignored.
                            _integrationAction.RetryInterval = settingValue * 1000;
                            NotifyOfPropertyChange(() => RetryInterval);
                        }
                    });
            }
        }

        protected UndoRedoOperation UndoRedoOperation
        {
            get
            {
                // Resolved from the IoC container on every access rather than cached.
                return IoC.Get<UndoRedoOperation>();
            }
        }

        /// <summary>
        /// Name displayed in the options tree
        /// </summary>
        public string OptionsPageName
        {
            get
            {
                return _optionsPageName ?? ActionName;
            }
            set
            {
                _optionsPageName = value;
                NotifyOfPropertyChange(() => OptionsPageName);
            }
        }

        public IOptionsPageViewModel ViewModel
        {
            get
            {
                return this;
            }
        }

        public string ViewContext
        {
            get
            {
                return null;
            }
        }

        public ObservableCollection<IOptionsPage> ChildPages { get; private set; }

        public IOptionsPage OptionsParent
        {
            get
            {
                return ParentActionGroupViewModel;
            }
        }
        #endregion

        #region IActionsPageViewModel Members

        public bool IsActionGroup
        {
            get
            {
                return _integrationAction is ActionGroup;
            }
        }

        public bool IsRootActionGroup
        {
            get
            {
                // A root group is a group that hangs directly under the Integration or has no
                // parent, and cut and duplicate are disabled for it.
                return IsActionGroup && (_integrationAction.Parent is Integration || _integrationAction.Parent == null);
            }
        }

        public bool IsPrintAction
        {
            get
            {
                // PrintAction, BarTenderBatchAction, IntegrationCommandScriptAction and
                // BarTenderCommandLineAction are the types treated as printing.
                return _integrationAction is PrintAction || _integrationAction is BarTenderBatchAction || _integrationAction is IntegrationCommandScriptAction || _integrationAction is BarTenderCommandLineAction;
            }
        }

        public bool IsActionMovable
        {
            get
            {
                // Only an action with a parent group can be deleted or dragged.
                return ParentActionGroupViewModel != null;
            }
        }

        public bool IsExpanded { get; set; }

        public global::BarTender.Services.Integrations.IntegrationAction Action
        {
            get
            {
                return _integrationAction;
            }
        }

        public void ExecuteNew()
        {
            Seagull.Wpf.BusyCursor.Wait();

            // A new action goes inside this page when it is a group, and otherwise into the group
            // that contains it.
            if (this is ActionGroupViewModel)
                (this as ActionGroupViewModel).NewAction("");
            else if (OptionsParent is ActionGroupViewModel)
                (OptionsParent as ActionGroupViewModel).NewAction("");
        }

        public bool CanExecuteNew
        {
            get
            {
                return true;
            }
        }

        public void ExecuteCopy()
        {
            Seagull.Wpf.BusyCursor.Wait();

            // The clone is wrapped in a single-child group so that the clipboard holds ActionGroup
            // XML, which is the shape GetActionFromClipboard accepts.
            ActionGroup wrapper = new ActionGroup();
            wrapper.Name = "Action Wrapper";
            wrapper.Add(_integrationAction.Clone());

            string wrapperXml = wrapper.ToXML();
            Clipboard.SetData(DataFormats.Text, wrapperXml);
        }

        public bool CanExecuteCopy
        {
            get
            {
                return true;
            }
        }

        public void ExecuteCut()
        {
            // A cut is a copy followed by an undoable delete, so undoing it restores the action
            // while the clipboard keeps the copy.
            if (CanExecuteCut)
            {
                Seagull.Wpf.BusyCursor.Wait();
                ExecuteCopy();
                DeleteAction();
            }
        }

        public bool CanExecuteCut
        {
            get
            {
                return !IsRootActionGroup;
            }
        }

        public void ExecutePaste()
        {
            IntegrationAction clipboardAction = GetActionFromClipboard();
            if (clipboardAction != null)
            {
                Seagull.Wpf.BusyCursor.Wait();
                // Pastes into this page when it is a group, and otherwise into its parent group;
                // nothing is pasted when neither exists.
                ActionGroupViewModel actionGroup = IsActionGroup ? this as ActionGroupViewModel : ParentActionGroupViewModel;
                if (actionGroup != null)
                {
                    // Fresh GUIDs keep the pasted copy from sharing identity with the action it
                    // was copied from.
                    IntegrationFile.GenerateNewGUIDs(clipboardAction);
                    actionGroup.AddAction(clipboardAction);
                }
            }
        }

        public bool CanExecutePaste
        {
            get
            {
                // determine if clipboard data is valid
                return GetActionFromClipboard() != null;
            }
        }

        private IntegrationAction GetActionFromClipboard()
        {
            // Accepts only clipboard text that starts with "<ActionGroup" and parses into a group
            // with exactly one non-null child that is not an Integration. Anything else yields
            // null, which also disables paste.
            if (Clipboard.GetData(DataFormats.Text) is string wrapperXml && !string.IsNullOrWhiteSpace(wrapperXml) &&
                wrapperXml.StartsWith("<ActionGroup"))
            {
                ActionGroup wrapper = IntegrationAction.FromXML<ActionGroup>(wrapperXml);
                if ((wrapper != null && wrapper.Count == 1) && wrapper[0] != null &&
                    !(wrapper[0] is Integration))
                {
                    return wrapper[0];
                }
            }
            return null;
        }

        public void ExecuteDelete()
        {
            if (CanExecuteDelete)
            {
                Seagull.Wpf.BusyCursor.Wait();
                DeleteAction();
            }
        }

        public bool CanExecuteDelete
        {
            get
            {
                // Deleting needs a parent group, so root groups cannot be deleted.
                return IsActionMovable;
            }
        }

        public void ExecuteMoveUp()
        {
            if (CanExecuteMoveUp)
            {
                Seagull.Wpf.BusyCursor.Wait();
                // CanExecuteMoveUp has already ruled out the first position, so oldIndex - 1 is
                // never negative.
                int oldIndex = ParentActionGroupViewModel.ChildPages.IndexOf(this);
                MoveAction(oldIndex, oldIndex - 1);
            }
        }

        public bool CanExecuteMoveUp
        {
            get
            {
                // Moving up is allowed only when the action is not the first child of its group.
                return ParentActionGroupViewModel != null && ParentActionGroupViewModel.ChildPages.Count > 0 &&
                    ParentActionGroupViewModel.ChildPages[0] != this;
            }
        }

        public void ExecuteMoveDown()
        {
            if (CanExecuteMoveDown)
            {
                Seagull.Wpf.BusyCursor.Wait();
                int oldIndex = ParentActionGroupViewModel.ChildPages.IndexOf(this);
                MoveAction(oldIndex, oldIndex + 1);
            }
        }

        public bool CanExecuteMoveDown
        {
            get
            {
                // Moving down is allowed only when the action is not the last child of its group.
                return ParentActionGroupViewModel != null && ParentActionGroupViewModel.ChildPages.Count > 0  &&
                    ParentActionGroupViewModel.ChildPages[ParentActionGroupViewModel.ChildPages.Count - 1] != this;
            }
        }

        private void MoveAction(int oldIndex, int newIndex)
        {
            // The undo record holds only the two indexes, and the delegate looks up the action's
            // current position each time it runs. Example: moving up from 2 runs with 1, and undo
            // runs with 2, finds the action at 1 and moves it back to 2.
            UndoRedoOperation.SubmitAndExecute(
                oldIndex,
                newIndex,
                settingValue =>
                {
                    ActionGroupViewModel parentActionGroupViewModel = ParentActionGroupViewModel;
                    int oldIndex2 = parentActionGroupViewModel.ChildPages.IndexOf(this);
                    parentActionGroupViewModel.ChildPages.Move(oldIndex2, settingValue);
                    // The model list is changed in step with ChildPages by removing the action and
                    // inserting it at the same target index, which keeps the two orders matching.
                    parentActionGroupViewModel.ActionGroup.Actions.Remove(_integrationAction);
                    parentActionGroupViewModel.ActionGroup.Actions.Insert(settingValue, _integrationAction);
                    // It is possible that this action is the action that is selected in a Tree Master control.  If
                    // this is true we must notify master/detail so that they will properly order their lists.
                    if (_optionsPageContainer != null)
                    {
                        // Reselecting the moved action and raising the collection change lets tree
                        // master/detail controls pick up the new order.
                        _optionsPageContainer.SelectedOptionsPage = this;
                        _optionsPageContainer.NotifyOfCollectionChanged();
                    }
                }
                );
        }

        public void ExecuteDuplicate()
        {
            if (CanExecuteDuplicate)
            {
                Seagull.Wpf.BusyCursor.Wait();
                // The copy, given new GUIDs, is inserted directly after the original at index + 1.
                int index = ParentActionGroupViewModel.ChildPages.IndexOf(this);
                IntegrationAction clonedAction = _integrationAction.Clone();
                IntegrationFile.GenerateNewGUIDs(clonedAction);
                ParentActionGroupViewModel.AddAction(clonedAction, index + 1);
            }
        }

        public bool CanExecuteDuplicate
        {
            get
            {
                return !IsRootActionGroup;
            }
        }

        #endregion

        public void OnViewAttaching(object view, object context)
        {
            if (view is System.Windows.FrameworkElement element)
            {
                // Gives the view's variable insertion controls the variable list for this action
                // and its integration.
                InsertVariableControl.SetVariableListProvider(element, _variableListProvider);
            }
            // The account name can depend on where the page sits, so it is refreshed each time a
            // view attaches.
            NotifyOfPropertyChange(() => ParentAccountName);
        }

        public virtual void OnCollectionChanged()
        {
            NotifyOfPropertyChange(() => ParentAccountName);
        }

        public bool IsTesting
        {
            get
            {
                return _isTesting;
            }
            set
            {
                _isTesting = value;
                NotifyOfPropertyChange(() => IsTesting);
            }
        }

        /// <summary>
        /// Works as a toggle: while a test is still running it cancels that test, and otherwise it
        /// clears old messages and starts a new one.
        /// </summary>
        public virtual void RunTest()
        {
            if (_testTask != null && !_testTask.IsCompleted)
            {
                _integrationAction.Cancel();
            }
            else
            {
                MessageData.Clear();
                // The test runs on a thread pool task, so IsTesting is also set and cleared from
                // that thread.
                _testTask = Task.Factory.StartNew(() =>
                {
                    IsTesting = true;
                    LoggerHook loggerHook = IoC.Get<LoggerHook>();
                    // While the hook is attached, every log event is passed to LoggEventHandler.
                    // The finally block detaches it and clears IsTesting even when the run throws.
                    loggerHook.Hook(LoggEventHandler);
                    try
                    {
#pragma warning disable CS0618 // Type or member is obsolete
                        // Marks the variables as a test run before the action starts. The flag is
                        // removed from the variable dictionary once Wait returns.
                        _integrationAction.Variables.InTest = true;
#pragma warning restore CS0618 // Type or member is obsolete
                        // Run(true) starts the action and Wait blocks the background thread until
                        // it finishes or is cancelled.
                        _integrationAction.Run(true);
                        _integrationAction.Wait();
#pragma warning disable CS0618 // Type or member is obsolete
                        ((Seagull.Framework.Collections.DynamicConcurrentDictionary)_integrationAction.Private_VariableDictionary).Remove("InTest");
#pragma warning restore CS0618 // Type or member is obsolete
                    }
                    finally
                    {
                        loggerHook.Unhook(LoggEventHandler);
                        IsTesting = false;
                    }
                });
            }
        }

        public ObservableCollection<ActionMessageItem> MessageData
        {
            get
            {
                // Created on first access, so MessageData never returns null.
                if (_messageData == null)
                {
                    _messageData = new ObservableCollection<ActionMessageItem>();
                }
                return _messageData;
            }
        }

        public string ActionTestViewHeader
        {
            get
            {
                return String.Format(Properties.Resources.ActionTestView_HeaderFormat, ActionName);
            }
        }

        void ActionGeneralOptionsViewModel_PropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            // ActionName, OptionsPageName and ActionTestViewHeader are all derived from the name
            // held by the general options page, so a rename there must raise a change for each of
            // them.
            if (eventArgs.PropertyName == Utility.GetPropertyName(() => ActionGeneralOptionsViewModel.IntegrationActionName))
            {
                NotifyOfPropertyChange(() => ActionName);
                NotifyOfPropertyChange(() => OptionsPageName);
                NotifyOfPropertyChange(() => ActionTestViewHeader);
            }
        }

        protected override void OnDeactivate(bool close)
        {
            // Cancels an unfinished test so it does not keep running after the page is
            // deactivated.
            if (_testTask != null && !_testTask.IsCompleted)
            {
                _integrationAction.Cancel();
            }
            base.OnDeactivate(close);
        }

        protected virtual void LoggEventHandler(object sender, LoggerEventArgs eventArgs)
        {
            // If the level field is missing or does not parse, the message is treated as Info.
            LogLevel messageLogLevel = LogLevel.Info;
            try
            {
                messageLogLevel = (LogLevel)Enum.Parse(typeof(LogLevel), eventArgs.Fields["'${level}'"], true);
            }
            catch
            {
            }

            // The threshold is the lower of Info and the action's MinimumMessageLevel, so raising
            // the action's minimum above Info still lets Info messages through. The GUID match
            // keeps only messages logged by this action.
            if ((int)messageLogLevel >= Math.Min((int)LogLevel.Info, (int)_integrationAction.MinimumMessageLevel) &&
                String.Compare(_integrationAction.GUID.ToString(), eventArgs.Fields["'${event-context:item=ActionGUID}'"]) == 0)
            {
                // Log events arrive on the test thread, so the item is added on the UI thread that
                // owns the bound collection.
                Execute.OnUIThread(() => MessageData.Add(new ActionMessageItem
                {
                    SeverityLevelString = eventArgs.Fields["'${level}'"],
                    Message = eventArgs.Fields["'${message}'"],
                    MessageType = int.Parse(eventArgs.Fields["'${event-context:item=MessageType}'"]),
                    MessageTimestampTicks = long.Parse(eventArgs.Fields["'${event-context:item=MessageTimestampTicks}'"]),
                }));
            }
        }

        /// <summary>
        /// Empty hook that derived pages override to finish setup after a wizard has created the
        /// integration.
        /// </summary>
        public virtual void InitializeAfterWizard(Integration parentIntegtration)
        {
        }

        public void SetAsSelectedOptionsPage()
        {
            if (_optionsPageContainer != null)
            {
                _optionsPageContainer.SelectedOptionsPage = this;
            }
        }

        protected void NotifyOfCollectionChanged()
        {
            if (_optionsPageContainer != null)
            {
                _optionsPageContainer.NotifyOfCollectionChanged();
            }
        }

        #region IDragable Members

        Type IDragable.DataType
        {
            get
            {
                // Returns null for an action without a parent group, the same condition that
                // disables delete.
                return ParentActionGroupViewModel != null ? typeof(ActionViewModelBase) : null;
            }
        }

        void IDragable.Remove(object actionViewModel)
        {
        }

        #endregion

        #region IDropable Members

        Type IDropable.DataType
        {
            get
            {
                return typeof(ActionViewModelBase);
            }
        }

        DropPositions IDropable.AllowedDropPositions
        {
            get
            {
                // A group accepts a drop inside itself when it is expanded or has no children, and
                // any other item accepts a drop after it. A drop before this item is offered only
                // when the previous sibling is an expanded group.
                DropPositions dropPositions = IsActionGroup && (IsExpanded || ChildPages.Count == 0) ? DropPositions.InsideItem : DropPositions.AfterItem;
                if (ParentActionGroupViewModel != null)
                {
                    int thisIndex = GetIndexInParentActionGroup();
                    if (thisIndex > 0 && ParentActionGroupViewModel.ChildPages[thisIndex - 1].IsActionGroup && ParentActionGroupViewModel.ChildPages[thisIndex - 1].IsExpanded)
                    {
                        return DropPositions.BeforeItem | dropPositions;
                    }
                }
                return dropPositions;
            }
        }

        void IDropable.Drop(object data, DropPositions dropPosition)
        {
            // dropping an action onto itself does nothing.
            if (data != this)
            {
                if (data is ActionViewModelBase droppedActionViewModel)
                {
                    Tuple<ActionGroupViewModel, int> oldParent = new Tuple<ActionGroupViewModel, int>(
                        droppedActionViewModel.ParentActionGroupViewModel,
                        droppedActionViewModel.GetIndexInParentActionGroup());
                    // When the dragged item sits earlier in the same group, removing it shifts
                    // this item up by one, so the target index is reduced. Example: dragging index
                    // 1 to after index 3 gives 4 - 1 = 3, which is directly after this item once
                    // it has moved to index 2.
                    bool bWillRemoveItemInFrontOfMe = droppedActionViewModel.ParentActionGroupViewModel == ParentActionGroupViewModel && droppedActionViewModel.GetIndexInParentActionGroup() < GetIndexInParentActionGroup();
                    ActionGroupViewModel newParentActionGroupViewModel;
                    int newIndex;
                    switch (dropPosition)
                    {
                        case DropPositions.BeforeItem:
                            newParentActionGroupViewModel = ParentActionGroupViewModel;
                            newIndex = GetIndexInParentActionGroup();
                            if (bWillRemoveItemInFrontOfMe)
                                --newIndex;
                            break;
                        case DropPositions.AfterItem:
                        // The combined Before and After flag, and any other value, is handled as a
                        // drop after this item.
                        case DropPositions.BeforeItem | DropPositions.AfterItem:
                        default:
                            newParentActionGroupViewModel = ParentActionGroupViewModel;
                            newIndex = GetIndexInParentActionGroup() + 1;
                            if (bWillRemoveItemInFrontOfMe)
                                --newIndex;
                            break;
                        case DropPositions.InsideItem:
                            // InsideItem is offered only for groups, and the dropped action
                            // becomes the group's first child.
                            newParentActionGroupViewModel = (this as ActionGroupViewModel);
                            newIndex = 0;
                            break;
                    }
                    Tuple<ActionGroupViewModel, int> newParent = new Tuple<ActionGroupViewModel, int>(
                        newParentActionGroupViewModel, newIndex);

                    // Undo re-adds the action to its old group at its old index, and redo repeats
                    // the move. Either way the dropped action ends up selected.
                    UndoRedoOperation.SubmitAndExecute(
                        oldParent,
                        newParent,
                        settingValue =>
                        {
                            droppedActionViewModel.AddToActionGroup(settingValue.Item1, settingValue.Item2);
                            NotifyOfCollectionChanged();
                            droppedActionViewModel.SetAsSelectedOptionsPage();
                        });
                }
            }
        }

        bool IDropable.CanAccept(object droppingData)
        {
            if (!(droppingData is ActionViewModelBase droppedActionViewModel))
            {
                return false;
            }
            // OK to drop it onto itself, but do nothing.
            if (droppingData == this)
            {
                return true;
            }
            // You cannot have to actions drop on a root action from two different accounts
            if (BackendHelper.FindRootActionGroup(droppedActionViewModel._integrationAction) != BackendHelper.FindRootActionGroup(_integrationAction))
            {
                return false;
            }
            // Check for actions that are ancestors of this - they cannot accept drop
            // because this would create a circular reference.
            for (ActionViewModelBase actionViewModel = ParentActionGroupViewModel;
                actionViewModel != null;
                actionViewModel = actionViewModel.ParentActionGroupViewModel)
            {
                if (actionViewModel == droppedActionViewModel)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion
        public void DeleteAction()
        {
            if (this != null)
            {
                // The parent and index are captured before removal so that undo can put the action
                // back in the same place.
                ActionGroupViewModel parentActionGroupViewModel = ParentActionGroupViewModel;
                int index = GetIndexInParentActionGroup();
                ActionViewModelBase oldSelectedOptionsPage = _optionsPageContainer != null ? _optionsPageContainer.SelectedOptionsPage as ActionViewModelBase : null;
                ActionViewModelBase newSelectedOptionsPage = null;
                if (oldSelectedOptionsPage != null)
                {
                    // check to see if the selected action is a descendant of the action we are deleting.
                    ActionViewModelBase actionViewModel = oldSelectedOptionsPage;
                    for (;
                        actionViewModel != null;
                        actionViewModel = actionViewModel.OptionsParent as ActionViewModelBase)
                    {
                        if (actionViewModel == this)
                        {
                            break;
                        }
                    }
                    // Selection has to move only when the selected page is this action or lies
                    // somewhere below it.
                    if (actionViewModel == this)
                    {
                        // attempt to select the next action after the one being deleted.  Otherwise fall back to the parent action group.
                        if (parentActionGroupViewModel.ChildPages.Count > index + 1)
                        {
                            newSelectedOptionsPage = parentActionGroupViewModel.ChildPages[index + 1] as ActionViewModelBase;
                        }
                        else
                        {
                            newSelectedOptionsPage = parentActionGroupViewModel;
                        }
                    }
                    else
                    {
                        // leave the selected id where it is since we are not deleting it.
                        newSelectedOptionsPage = oldSelectedOptionsPage;
                    }
                }
                Action<ActionViewModelBase> SubmitAction = settingValue =>
                {
                    // The suppressor keeps the selection change and the removal from producing
                    // their own undo entries, so the delete is undone as one command.
                    using (Seagull.Framework.Undo.UndoRedoOperation.UndoSuppressor)
                    {
                        if (newSelectedOptionsPage != oldSelectedOptionsPage)
                        {
                            // note that only the selected action changed.
                            newSelectedOptionsPage.SetAsSelectedOptionsPage();
                        }
                        RemoveFromActionGroup();
                        NotifyOfCollectionChanged();
                    }
                };
                Action<ActionViewModelBase> UnsubmitAction = settingValue =>
                {
                    // Undo re-inserts the action at its saved index in both lists before restoring
                    // the earlier selection.
                    AddToActionGroup(parentActionGroupViewModel, index);
                    NotifyOfCollectionChanged();
                    if (newSelectedOptionsPage != oldSelectedOptionsPage)
                    {
                        oldSelectedOptionsPage.SetAsSelectedOptionsPage();
                    }
                };
                Seagull.Framework.Undo.IUndoableCommand deleteCommand = new Seagull.Framework.Undo.UndoableCommand<ActionViewModelBase>(this, this, SubmitAction, UnsubmitAction, false);
                UndoRedoOperation.SubmitAndExecute(deleteCommand);
            }
        }
        public void Handle(IntegrationServiceStatusChangedMessage message)
        {
            // A change in service status can change the account name resolved up the parent chain,
            // so it is refreshed.
            NotifyOfPropertyChange(() => ParentAccountName);
        }

        public virtual string HelpIndex
        {
            get
            {
                // Derived pages override this to point help at their own topic.
                return HelpHelper.DefaultHelpIndex;
            }
        }

        public virtual void DoHelp()
        {
            HelpHelper.ShowBuilderHelp(HelpIndex);
        }
    }

}
