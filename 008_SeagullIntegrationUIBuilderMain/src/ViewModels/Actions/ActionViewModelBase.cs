/*
 * Provides the view model behind one node in a tree of integration actions shown as options pages.
 * Each instance wraps an IntegrationAction and keeps a link to its parent group view model.
 * AddToActionGroup and RemoveFromActionGroup keep that link, the parent's child lists and the
 * shared options page container in step, and the container is pushed down to every descendant. The
 * edit commands (new, copy, cut, paste, delete, duplicate, move, drag and drop) and the retry
 * setters go through the UndoRedoOperation resolved from IoC, so they can be undone. RunTest runs
 * the action on a background task and collects the log messages tagged with this action's GUID
 * into MessageData on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using Seagull.Framework.Logging;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.Behaviors;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.Utilities.Converters;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Messages;
using Seagull.IntegrationUI.Builder.Main.Views.Controls;
using Seagull.Wpf;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    /// <summary>
    /// Base for action and action group pages; it is its own options page view model, a drag source
    /// and a drop target, and it refreshes ParentAccountName when the integration service status
    /// changes.
    /// </summary>
    public abstract class ActionViewModelBase : Screen, IOptionsPage, IDragable, IDropable, IOptionsPageViewModel, IHandle<IntegrationServiceStatusChangedMessage>
    {
        #region Constructor
        /// <summary>
        /// integrationViewModel must be non-null because its Integration is read to build the
        /// variable list provider. That one provider is shared with the general options view model
        /// and is later attached to the view in OnViewAttaching.
        /// </summary>
        public ActionViewModelBase(IntegrationAction integrationAction, IntegrationViewModelBase integrationViewModel)
        {
            _integrationAction = integrationAction;
            _variableListProvider = new VariableListProvider(integrationViewModel.Integration, _integrationAction);
            ActionGeneralOptionsViewModel = new ActionGeneralOptionsViewModel(integrationAction, this, _variableListProvider);
            // Name edits happen in the general options view model, so its change events are
            // relayed here to refresh ActionName, OptionsPageName and the test header.
            ActionGeneralOptionsViewModel.PropertyChanged += ActionGeneralOptionsViewModel_PropertyChanged;

            ChildPages = new ObservableCollection<IOptionsPage>();

            // New pages start expanded, which affects the drop positions AllowedDropPositions
            // offers.
            IsExpanded = true;

            // A remembered retry count is needed even while retries are off. For example, an
            // action stored with FailureRetries 0 gets a cached count of 3, so turning
            // CanUseFailureRetries on writes 3 to the action.
            _failureRetries = _integrationAction != null && _integrationAction.FailureRetries > 0 ? _integrationAction.FailureRetries : 3;

            // Subscribing lets Handle receive IntegrationServiceStatusChangedMessage, which can
            // change the displayed account name.
            IoC.Get<IEventAggregator>().Subscribe(this);
        }
        #endregion

        #region IOptionsPage Members

        #region OptionsPageContainer
        /// <summary>
        /// The whole subtree shares one container. The setter acts only on a change of reference,
        /// then hands the same value to every child that is an ActionViewModelBase, which recurses
        /// further. Setting null on removal therefore detaches all descendants.
        /// </summary>
        public OptionsPageContainerBase OptionsPageContainer
        {
            get
            {
                return _optionsPageContainer;
            }
            set
            {
                if (!object.ReferenceEquals(_optionsPageContainer, value))
                {
                    OptionsPageContainerBase oldOptionsPageContainer = _optionsPageContainer;
                    _optionsPageContainer = value;
                    // Subclasses see the new value already stored in the field, while children
                    // still hold the old one.
                    OnOptionsPageContainerChanged(oldOptionsPageContainer);

                    foreach (IOptionsPage page in ChildPages)
                    {
                        ActionViewModelBase avm = page as ActionViewModelBase;
                        if (avm != null)
                        {
                            avm.OptionsPageContainer = value;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Override hook that receives the previous container, which may be null.
        /// </summary>
        protected virtual void OnOptionsPageContainerChanged(OptionsPageContainerBase oldOptionsPageContainer)
        {
        }
        private OptionsPageContainerBase _optionsPageContainer;
        #endregion OptionsPageContainer

        #region ParentActionGroupViewModel
        /// <summary>
        /// Assigning a parent goes through AddToActionGroup with the default index of -1 and
        /// notification off, so OnParentActionGroupChanged is not raised. Assigning null only
        /// removes the action from its current group.
        /// </summary>
        public ActionGroupViewModel ParentActionGroupViewModel
        {
            get
            {
                return _parentActionGroupViewModel;
            }
            set
            {
                if (!object.ReferenceEquals(_parentActionGroupViewModel, value))
                {
                    AddToActionGroup(value, notifyParentActionGroupChanged: false);
                    NotifyOfPropertyChange(() => ParentActionGroupViewModel);
                }
            }
        }
        #endregion ParentActionGroupViewModel
        #region Event-driven code when OnDrop happened
        /// <summary>
        /// Override hook that ChildOnDrop calls on each descendant of a dropped action after it has
        /// been moved.
        /// </summary>
        protected virtual void OnDrop()
        {
        }

        /// <summary>
        /// Calls OnDrop on each direct child and recurses into child groups, so every descendant is
        /// reached. The node itself is not included. Children are treated as ActionViewModelBase.
        /// </summary>
        protected void ChildOnDrop()
        {
            if (ChildPages.Count == 0)
                return;

            foreach (IOptionsPage page in ChildPages)
            {
                (page as ActionViewModelBase).OnDrop();

                if (page is ActionGroupViewModel)
                    (page as ActionGroupViewModel).ChildOnDrop();
            }
        }
        #endregion

        /// <summary>
        /// On removal, orgParent is the former group. On add, orgParent is null, undoAddBack is
        /// true when a deletion is being undone, and isMoving is true when the action already had a
        /// parent.
        /// </summary>
        protected virtual void OnParentActionGroupChanged(ActionGroupViewModel orgParent, bool undoAddBack, bool isMoving)
        {
        }

        #region OnHierarchyInitialized
        internal virtual void OnHierarchyInitialized()
        {
        }
        #endregion

        #region RemoveFromActionGroup
        /// <summary>
        /// Order matters. The container is cleared first so the subtree detaches, the old parent is
        /// kept for the notification, and then the parent's own lists drop the action. Nothing
        /// happens when there is no parent.
        /// </summary>
        private void RemoveFromActionGroup(bool notifyParentActionGroupChanged = true)
        {
            if (_parentActionGroupViewModel != null)
            {
                OptionsPageContainer = null;
                ActionGroupViewModel orgParentActionGroup = _parentActionGroupViewModel;
                _parentActionGroupViewModel.RemoveAction(this);
                _parentActionGroupViewModel = null;

                if (notifyParentActionGroupChanged)
                    OnParentActionGroupChanged(orgParentActionGroup, false, false);
            }
        }
        #endregion RemoveFromActionGroup

        #region AddToActionGroup
        /// <summary>
        /// A move first removes and then adds, so with notification on, two calls are raised: one
        /// with the old parent, then one with null and isMoving true. isMoved must be read before
        /// the removal clears the parent field. The index is passed unchanged to AddAction.
        /// </summary>
        internal void AddToActionGroup(ActionGroupViewModel newParentActionGroup, int index = -1, bool notifyParentActionGroupChanged = true, bool undoAddBack = false)
        {
            var isMoved = _parentActionGroupViewModel != null;

            RemoveFromActionGroup(notifyParentActionGroupChanged);
            
            if (newParentActionGroup != null)
            {
                // The new group's container is adopted before AddAction, so the subtree already
                // shares it when the group registers the child.
                OptionsPageContainer = newParentActionGroup.OptionsPageContainer;
                newParentActionGroup.AddAction(this, index);
                _parentActionGroupViewModel = newParentActionGroup;

                if (notifyParentActionGroupChanged)
                    OnParentActionGroupChanged(null, undoAddBack, isMoved);
            }
        }
        #endregion AddToActionGroup

        #region GetIndexInParentActionGroup
        /// <summary>
        /// Returns -1 when there is no parent, and also when IndexOf cannot find this page in the
        /// parent's ChildPages.
        /// </summary>
        public int GetIndexInParentActionGroup()
        {
            if (_parentActionGroupViewModel != null)
                return _parentActionGroupViewModel.ChildPages.IndexOf(this);

            return -1;
        }
        #endregion GetIndexInParentActionGroup

        #endregion IOptionsPage Members

        #region ActionName
        /// <summary>
        /// The name is stored in the general options view model. Its PropertyChanged handler also
        /// raises ActionName, so edits made there reach bindings on this page.
        /// </summary>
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

        /// <summary>
        /// Subclasses can return false to lock the name.
        /// </summary>
        public virtual bool CanModifyActionName
        {
            get
            {
                return true;
            }
        }

        public ActionGeneralOptionsViewModel ActionGeneralOptionsViewModel { get; private set; }
        #endregion ActionName

        #region CurrentAccountName
        /// <summary>
        /// The action's own credentials win when valid; otherwise the name is inherited. For
        /// example, a child without valid credentials under a group using account X reports X.
        /// </summary>
        public string CurrentAccountName
        {
            get
            {
                return Action.Credentials.IsValid() ? Action.Credentials.FullUserName : ParentAccountName;
            }
        }
        #endregion CurrentAccountName

        #region ParentAccountName
        /// <summary>
        /// Walks up the inheritance chain: the parent group's CurrentAccountName first, then for a
        /// parentless node the container's integration view model, and null when neither is
        /// available.
        /// </summary>
        public string ParentAccountName
        {
            get
            {
                if (ParentActionGroupViewModel != null)
                    return ParentActionGroupViewModel.CurrentAccountName;
                else if (_optionsPageContainer != null && _optionsPageContainer.IntegrationViewModel != null)
                    return _optionsPageContainer.IntegrationViewModel.CurrentAccountName;

                return null;
            }
        }
        #endregion ParentAccountName

        #region CanUseFailureRetries
        /// <summary>
        /// The enabled state is not stored separately; it is read as FailureRetries &gt; 0 on the
        /// action. Turning it off writes 0 but keeps _failureRetries. For example, 5 → off → 0 on
        /// the action, then on → 5 again. The old and new values go to the undo stack.
        /// </summary>
        public bool CanUseFailureRetries
        {
            get
            {
                return _integrationAction.FailureRetries > 0;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute<bool>(
                    CanUseFailureRetries
                    , value
                    , (settingValue) =>
                    {
                        _integrationAction.FailureRetries = settingValue ? _failureRetries : 0;
                        NotifyOfPropertyChange(() => CanUseFailureRetries);
                    });
            }
        }
        #endregion CanUseFailureRetries

        #region FailureRetries
        /// <summary>
        /// The getter returns the remembered count even while retries are disabled.
        /// </summary>
        public int FailureRetries
        {
            get
            {
                return _failureRetries;
            }
            set
            {
                // The change is always submitted, but when the lambda runs, values of 0 or below
                // leave both the action and the cache untouched.
                UndoRedoOperation.SubmitAndExecute<int>(
                    _failureRetries
                    , value
                    , (settingValue) => 
                    {
                        if (settingValue > 0)
                        {
                            // A positive count is written to the action as well, so
                            // CanUseFailureRetries reads true afterwards.
                            _integrationAction.FailureRetries = settingValue;
                            _failureRetries = settingValue;
                            NotifyOfPropertyChange(() => FailureRetries);
                        }
                    });
            }
        }
        #endregion

        #region RetryInterval
        /// <summary>
        /// The action stores milliseconds, but this property exposes whole seconds by integer
        /// division. For example, 2500 ms reads as 2, and setting 3 stores 3000. Non-positive
        /// values are ignored when applied.
        /// </summary>
        public int RetryInterval
        {
            get
            {
                return _integrationAction.RetryInterval / 1000;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute<int>(
                    RetryInterval
                    , value
                    , (settingValue) =>
                    {
                        if (settingValue > 0)
                        {
                            _integrationAction.RetryInterval = settingValue * 1000;
                            NotifyOfPropertyChange(() => RetryInterval);
                        }
                    });
            }
        }
        #endregion

        #region Copy & Paste Helper Functions

        #region GenerateUniqueActionName
        /// <summary>
        /// Builds the set of names already taken in the whole tree, starting from the root group.
        /// Entries equal to this action's current name are dropped, so its own name does not count
        /// as a clash. Reserved names from the container are unioned in, which also removes
        /// duplicates. BackendHelper then derives a free name from baseName, which defaults to the
        /// current name.
        /// </summary>
        public string GenerateUniqueActionName(string baseName = null)
        {
            if (string.IsNullOrWhiteSpace(baseName))
                baseName = Action.Name;

            ActionGroup rootActionGroup = BackendHelper.FindRootActionGroup(Action);

            IEnumerable<string> namesInTree = BackendHelper.CollectNamesInActionGroup(rootActionGroup).Where((name) => name != Action.Name).AsEnumerable();

            if (OptionsPageContainer != null && OptionsPageContainer.ReservedActionNameList != null)
                namesInTree = namesInTree.Union(OptionsPageContainer.ReservedActionNameList);

            return BackendHelper.GetUniqueName(namesInTree, baseName);
        }
        #endregion GenerateUniqueActionName

        #region IsActionNameUnique
        /// <summary>
        /// Uses the same name set as GenerateUniqueActionName, so the action's current name always
        /// tests as unique. For example, with siblings Print (this) and Email, "Print" returns true
        /// and "Email" returns false.
        /// </summary>
        public bool IsActionNameUnique(string testName)
        {
            ActionGroup rootActionGroup = BackendHelper.FindRootActionGroup(Action);

            IEnumerable<string> namesInTree = BackendHelper.CollectNamesInActionGroup(rootActionGroup).Where((name) => name != Action.Name).AsEnumerable();

            if (OptionsPageContainer != null && OptionsPageContainer.ReservedActionNameList != null)
                namesInTree = namesInTree.Union(OptionsPageContainer.ReservedActionNameList);

            return !namesInTree.Contains(testName);
        }
        #endregion IsActionNameUnique

        #endregion Copy & Paste Helper Functions

        #region OptionsPageName

        /// <summary>
        /// The root group shows the fixed resource title; every other node shows its action name.
        /// </summary>
        public virtual string OptionsPageName
        {
            get
            {
                return Action.IsRootActionGroup
                    ? Resources.EditPage_OptionsPageName_Actions
                    : Action.Name;
            }
        }
        #endregion OptionsPageName
        /// <summary>
        /// The page is its own view model, so the view binds to this instance.
        /// </summary>
        public IOptionsPageViewModel ViewModel
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// A null context selects the default view for the view model.
        /// </summary>
        public string ViewContext 
        {
            get
            {
                return null;
            }
        }

        #region ChildPages
        /// <summary>
        /// Created empty in the constructor. Its order must match the ActionGroup's Actions list,
        /// because MoveAction moves the same index in both.
        /// </summary>
        public ObservableCollection<IOptionsPage> ChildPages { get; private set; }
        #endregion ChildPages

        #region OptionsParent
        /// <summary>
        /// Null for a parentless node. DeleteAction walks up this chain to test whether the
        /// selection lies inside a deleted subtree.
        /// </summary>
        public IOptionsPage OptionsParent
        {
            get
            {
                return ParentActionGroupViewModel;
            }
        }
        #endregion OptionsParent

        #region IsActionGroup
        public bool IsActionGroup
        {
            get
            {
                return _integrationAction is ActionGroup;
            }
        }
        #endregion IsActionGroup

        #region IsRootActionGroup
        /// <summary>
        /// A group counts as the root when its model parent is the Integration itself or there is
        /// no parent.
        /// </summary>
        public bool IsRootActionGroup
        {
            get
            {
                return IsActionGroup && (_integrationAction.Parent is Integration || _integrationAction.Parent == null);
            }
        }
        #endregion The root action group

        #region IsPrintAction
        /// <summary>
        /// True for the four listed model types, including the batch, command script and command
        /// line actions.
        /// </summary>
        public bool IsPrintAction
        {
            get
            {
                return _integrationAction is PrintAction || _integrationAction is BarTenderBatchAction || _integrationAction is IntegrationCommandScriptAction || _integrationAction is BarTenderCommandLineAction;
            }
        }
        #endregion IsPrintAction

        #region IsActionMovable
        /// <summary>
        /// Gates MoveUp, MoveDown and CanDrag. Subclasses can narrow it, but a parentless node is
        /// never movable here.
        /// </summary>
        public virtual bool IsActionMovable
        {
            get
            {
                return ParentActionGroupViewModel != null;
            }
        }
        #endregion IsActionMovable

        #region IsExpanded
        /// <summary>
        /// A plain property with no change notification. It is read by AllowedDropPositions.
        /// </summary>
        public bool IsExpanded { get; set; }
        #endregion IsExpanded

        #region Action
        public IntegrationAction Action {
            get
            {
                return _integrationAction;
            }
        }
        #endregion Action

        #region New Action command
        /// <summary>
        /// A group adds the new action to itself; any other action adds it to its parent group. If
        /// neither applies, nothing is added.
        /// </summary>
        public void ExecuteNew()
        {
            BusyCursor.Wait();
            if (this is ActionGroupViewModel)
            {
                (this as ActionGroupViewModel).NewAction("");
            }
            else if (OptionsParent is ActionGroupViewModel)
            {
                (OptionsParent as ActionGroupViewModel).NewAction("");
            }
        }

        public bool CanExecuteNew
        {
            get
            {
                return true;
            }
        }
        #endregion New Action commmand

        #region Copy Action command

        /// <summary>
        /// The clone is wrapped in a throwaway group and serialized as Unicode text.
        /// GetActionFromClipboard accepts only text that begins with "&lt;ActionGroup" and holds
        /// exactly one child. The clipboard write is not part of undo.
        /// </summary>
        public void ExecuteCopy()
        {
            BusyCursor.Wait();
            ActionGroup container = new ActionGroup() { Name = "Action Wrapper" };
            container.Add(_integrationAction.Clone());
            string xmlData = container.ToXML();
            Clipboard.SetData(DataFormats.UnicodeText, xmlData);
        }

        public virtual bool CanExecuteCopy
        {
            get
            {
                return true;
            }
        }
        #endregion Copy Action command

        #region Cut Action command
        /// <summary>
        /// Copies first, then deletes through DeleteAction, so only the removal can be undone.
        /// </summary>
        public void ExecuteCut()
        {
            if (CanExecuteCut)
            {
                BusyCursor.Wait();
                ExecuteCopy();
                DeleteAction();
            }
        }

        public virtual bool CanExecuteCut
        {
            get
            {
                return !IsRootActionGroup;
            }
        }
        #endregion Cut Action command

        #region Paste Action command
        /// <summary>
        /// The target is this page when it is a group, otherwise its parent. New GUIDs keep the
        /// pasted copy from sharing identifiers with the original. Without a target group, nothing
        /// is added.
        /// </summary>
        public void ExecutePaste()
        {
            IntegrationAction action = GetActionFromClipboard();

            if (action != null)
            {
                BusyCursor.Wait();
                ActionGroupViewModel parentGroup = IsActionGroup ? this as ActionGroupViewModel : ParentActionGroupViewModel;
                if (parentGroup != null)
                {
                    IntegrationFile.GenerateNewGUIDs(action);
                    parentGroup.AddNewAction(action, false);
                }
            }
        }

        /// <summary>
        /// Parses the clipboard on every query. It returns true only when the target group accepts
        /// the action as a child and the action accepts the group as a parent; with no parseable
        /// action or no target, it returns false.
        /// </summary>
        public bool CanExecutePaste
        {
            get
            {
                IntegrationAction action = GetActionFromClipboard();
                if (action != null)
                {
                    ActionGroup group = IsActionGroup ? (this as ActionGroupViewModel).ActionGroup : ParentActionGroupViewModel != null ? ParentActionGroupViewModel.ActionGroup : null;
                    if (group != null)
                    {
                        return group.CanAcceptNewChild(action) && action.CanAcceptNewParent(group);
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Returns null for empty text, text without the "&lt;ActionGroup" prefix, a failed parse,
        /// a wrapper that does not hold exactly one child, a null child, or a child that is a whole
        /// Integration.
        /// </summary>
        private IntegrationAction GetActionFromClipboard()
        {
            string xmlData = Clipboard.GetData(DataFormats.UnicodeText) as string;
            if (!string.IsNullOrWhiteSpace(xmlData))
            {
                if (xmlData.StartsWith("<ActionGroup"))
                {
                    var actionContainer = IntegrationAction.FromXML<ActionGroup>(xmlData);
                    if (actionContainer != null && actionContainer.Count == 1 && actionContainer[0] != null && !(actionContainer[0] is Integration))
                    {
                        return actionContainer[0];
                    }
                }
            }

            return null;
        }
        #endregion Paste Action command

        #region Delete Action command
        public void ExecuteDelete()
        {
            if (CanExecuteDelete)
            {
                BusyCursor.Wait();
                DeleteAction();
            }
        }

        /// <summary>
        /// Only actions with a parent group can be deleted, which rules out a parentless root.
        /// </summary>
        public bool CanExecuteDelete
        {
            get
            {
                return ParentActionGroupViewModel != null;
            }
        }
        #endregion Delete Action command

        #region Move action up command

        /// <summary>
        /// The position comes from the parent's ChildPages. For example, an action at index 2 moves
        /// to 1.
        /// </summary>
        public void ExecuteMoveUp()
        {
            if (CanExecuteMoveUp)
            {
                BusyCursor.Wait();
                int index = ParentActionGroupViewModel.ChildPages.IndexOf(this);
                MoveAction(index, index - 1);
            }
        }

        /// <summary>
        /// Disabled for the first child and for actions that are not movable; the Count &gt; 0 test
        /// guards the [0] lookup.
        /// </summary>
        public virtual bool CanExecuteMoveUp
        {
            get
            {
                return ParentActionGroupViewModel != null && ParentActionGroupViewModel.ChildPages.Count > 0
                    && !object.ReferenceEquals(ParentActionGroupViewModel.ChildPages[0], this)
                    && IsActionMovable;
            }
        }

        #endregion Move action up command

        #region Move action down command
        /// <summary>
        /// The mirror of ExecuteMoveUp: index 1 becomes 2.
        /// </summary>
        public void ExecuteMoveDown()
        {
            if (CanExecuteMoveDown)
            {
                BusyCursor.Wait();
                int index = ParentActionGroupViewModel.ChildPages.IndexOf(this);
                MoveAction(index, index + 1);
            }
        }

        /// <summary>
        /// Disabled for the last child, found at Count - 1.
        /// </summary>
        public virtual bool CanExecuteMoveDown
        {
            get
            {
                return ParentActionGroupViewModel != null && ParentActionGroupViewModel.ChildPages.Count > 0
                    && !object.ReferenceEquals(ParentActionGroupViewModel.ChildPages[ParentActionGroupViewModel.ChildPages.Count - 1], this)
                    && IsActionMovable;
            }
        }
        #endregion Move action down command

        #region Move Action Undo/Redo Logic
        /// <summary>
        /// One undo entry stores the old and new indices. The same lambda runs for redo with
        /// newIndex and for undo with oldIndex. It looks up the current position fresh each time,
        /// then moves both the view model in ChildPages and the model in Actions to the target
        /// index, so both lists keep the same order.
        /// </summary>
        private void MoveAction(int oldIndex, int newIndex)
        {
            UndoRedoOperation.SubmitAndExecute<int>(
                oldIndex,
                newIndex,
                (settingValue) =>
                {
                    var parentViewModel = ParentActionGroupViewModel;

                    var index = parentViewModel.ChildPages.IndexOf(this);
                    parentViewModel.ChildPages.Move(index, settingValue);

                    parentViewModel.ActionGroup.Actions.Remove(_integrationAction);
                    parentViewModel.ActionGroup.Actions.Insert(settingValue, _integrationAction);

                    // After the move, this page is selected and the container is refreshed;
                    // without a container, only the lists change.
                    if (_optionsPageContainer != null)
                    {
                        _optionsPageContainer.SelectedOptionsPage = this;
                        _optionsPageContainer.NotifyOfCollectionChanged();
                    }
                });
        }
        #endregion

        #region Duplicate Action command
        /// <summary>
        /// The clone receives new GUIDs and is inserted right after this action. For example,
        /// duplicating the action at index 0 places the copy at index 1.
        /// </summary>
        public void ExecuteDuplicate()
        {
            if (CanExecuteDuplicate)
            {
                BusyCursor.Wait();
                int index = ParentActionGroupViewModel.ChildPages.IndexOf(this);
                IntegrationAction action = _integrationAction.Clone();
                IntegrationFile.GenerateNewGUIDs(action);
                ParentActionGroupViewModel.AddNewAction(action, false, index + 1);
            }
        }

        /// <summary>
        /// The root group cannot be duplicated.
        /// </summary>
        public virtual bool CanExecuteDuplicate
        {
            get
            {
                return !IsRootActionGroup;
            }
        }
        #endregion Duplicate Action command

        #region View Attaching

        /// <summary>
        /// The attached property lets insert-variable controls inside the view find this action's
        /// variable provider. ParentAccountName is re-raised because the parent or container may
        /// only now be available.
        /// </summary>
        public void OnViewAttaching(object view, object context)
        {
            FrameworkElement element = view as FrameworkElement;
            if (element != null)
            {
                InsertVariableControl.SetVariableListProvider(element, _variableListProvider);
            }

            NotifyOfPropertyChange(() => ParentAccountName);
        }
        #endregion View Attaching

        /// <summary>
        /// A change in the tree can change which ancestor supplies the inherited account name, so
        /// ParentAccountName is re-raised.
        /// </summary>
        public virtual void OnCollectionChanged()
        {
            NotifyOfPropertyChange(() => ParentAccountName);
        }

        #region IsTesting
        /// <summary>
        /// Set from the background test task; the change notification lets the UI reflect a running
        /// test.
        /// </summary>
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
        #endregion IsTesting

        #region RunTest
        /// <summary>
        /// Works as a toggle: while a previous test task is still running, the call only cancels
        /// the action and returns. Otherwise the old messages are cleared on the calling thread
        /// before the new task starts.
        /// </summary>
        public virtual void RunTest()
        {
            if (_testTask != null && !_testTask.IsCompleted)
            {
                _integrationAction.Cancel();
                return;
            }

            MessageData.Clear();

            _testTask = Task.Factory.StartNew(() =>
                {
                    IsTesting = true;

                    LoggerHook loggerHook = IoC.Get<LoggerHook>();
                    // The logger hook feeds LoggEventHandler for the length of the run. The
                    // finally block unhooks it and resets IsTesting even if Run throws.
                    loggerHook.Hook(LoggEventHandler);

                    try
                    {
                        // The InTest marker is set before the run and removed by key after Wait.
                        // The context receives the action's design-time variables instead of live
                        // ones.
                        _integrationAction.Variables.InTest = true;
                        // prepare variables to execute the action
                        ActionContext context = new ActionContext();
                        (context.Variables as VariableDictionary).MergeFrom(_integrationAction.GetDesignTimeVariables());

                        // Wait blocks the background task until the action finishes, so the
                        // finally block runs only after completion.
                        _integrationAction.Run(context, true);
                        _integrationAction.Wait();
                        _integrationAction.Private_VariableDictionary.Remove("InTest");
                    }
                    finally
                    {
                        loggerHook.Unhook(LoggEventHandler);

                        IsTesting = false;
                    }
                });
        }
        private bool _isTesting;
        #endregion RunTest

        #region MessageData
        /// <summary>
        /// Created on first access. Items are appended only through Execute.OnUIThread, because the
        /// collection is bound to the view.
        /// </summary>
        public ObservableCollection<ActionMessageItem> MessageData
        {
            get
            {
                if (_messageData == null)
                    _messageData = new ObservableCollection<ActionMessageItem>();

                return _messageData;
            }
        }
        #endregion MessageData

        /// <summary>
        /// Re-raised by the name-change handler, so the header follows renames.
        /// </summary>
        public string ActionTestViewHeader
        {
            get
            {
                return string.Format(Resources.ActionTestView_HeaderFormat, this.ActionName);
            }
        }

        #region HandleActionGeneralOptionsViewModelPropertyChanged
        /// <summary>
        /// When the general options view model reports a name change, the three dependent
        /// properties are re-raised. If a container exists and the arguments carry old and new
        /// values, a new event is published on the container's aggregator. It names this page as
        /// sender and ActionName as the property, so listeners see the rename with both names.
        /// Plain PropertyChangedEventArgs are not republished.
        /// </summary>
        private void ActionGeneralOptionsViewModel_PropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            if (eventArgs.PropertyName == Utility.GetPropertyName(() => this.ActionGeneralOptionsViewModel.IntegrationActionName))
            {
                NotifyOfPropertyChange(() => ActionName);
                NotifyOfPropertyChange(() => OptionsPageName);
                NotifyOfPropertyChange(() => ActionTestViewHeader);

                if (OptionsPageContainer != null)
                {
                    PropertyChangedEventArgsEx argsx = eventArgs as PropertyChangedEventArgsEx;
                    if (argsx != null)
                    {
                        OptionsPageContainer.EventAggregator.Publish(
                                                         new PropertyChangedEventArgsEx(
                                                             this,
                                                             Utility.GetPropertyName(() => this.ActionName),
                                                             argsx.OldValue,
                                                             argsx.NewValue));
                    }
                }
            }
        }
        #endregion HandleActionGeneralOptionsViewModelPropertyChanged

        /// <summary>
        /// Resolved from IoC on every access, so all undoable edits on every page share the
        /// registered instance.
        /// </summary>
        protected UndoRedoOperation UndoRedoOperation
        {
            get
            {
                return Caliburn.Micro.IoC.Get<UndoRedoOperation>();
            }
        }

        /// <summary>
        /// A test still running when the page is deactivated is cancelled before the base
        /// deactivation runs.
        /// </summary>
        protected override void OnDeactivate(bool close)
        {
            if (_testTask != null && !_testTask.IsCompleted)
            {
                _integrationAction.Cancel();
            }

            base.OnDeactivate(close);
        }

        #region LoggEventHandler
        /// <summary>
        /// The level is parsed case-insensitively from the event's level field; if parsing fails,
        /// Debug is used. An event is dropped when its level ordinal is below the smaller of Debug
        /// and the action's MinimumMessageLevel, or when its ActionGUID field does not match this
        /// action's GUID string. The threshold therefore never rises above Debug's ordinal.
        /// </summary>
        protected virtual void LoggEventHandler(object sender, LoggerEventArgs eventArgs)
        {
            Framework.Logging.LogLevel loggFilter = LogLevel.Debug;

            try
            {
                loggFilter = (Framework.Logging.LogLevel)Enum.Parse(
                                                        typeof(Seagull.Framework.Logging.LogLevel),
                                                        eventArgs.Fields["'${level}'"],
                                                        true);
            }
            catch
            {
            }

            if ((int)loggFilter < Math.Min((int)LogLevel.Debug, (int)_integrationAction.MinimumMessageLevel) || string.Compare(_integrationAction.GUID.ToString(), eventArgs.Fields["'${event-context:item=ActionGUID}'"]) != 0)
            {
                return;
            }

            // Log events can arrive on the test task's thread, so the bound collection is updated
            // on the UI thread. MessageType and the timestamp ticks are parsed from their text
            // fields.
            Execute.OnUIThread(() =>
            {
                MessageData.Add(
                    new ActionMessageItem()
                    {
                        SeverityLevelString = eventArgs.Fields["'${level}'"],
                        Message = eventArgs.Fields["'${message}'"],
                        MessageType = int.Parse(eventArgs.Fields["'${event-context:item=MessageType}'"]),
                        MessageTimestampTicks = long.Parse(eventArgs.Fields["'${event-context:item=MessageTimestampTicks}'"])
                    });
            });

        }
        #endregion LoggEventHandler

        #region InitializeAfterLoad

        /// <summary>
        /// Override hook for setup that needs the owning integration; the base does nothing.
        /// </summary>
        public virtual void InitializeAfterWizard(Integration parentIntegtration)
        {
        }

        #endregion InitializeAfterLoad

        #region SetAsSelectedOptionsPage
        /// <summary>
        /// Does nothing while the page has no container.
        /// </summary>
        public void SetAsSelectedOptionsPage()
        {
            if (_optionsPageContainer != null)
                _optionsPageContainer.SelectedOptionsPage = this;
        }
        #endregion SetAsSelectedOptionsPage

        #region NotifyOfCollectionChanged
        /// <summary>
        /// Forwards to the container so the page tree refreshes; it is a no-op while detached.
        /// </summary>
        protected void NotifyOfCollectionChanged()
        {
            if (_optionsPageContainer != null)
                _optionsPageContainer.NotifyOfCollectionChanged();
        }
        #endregion NotifyOfCollectionChanged

        #region IDragable and IDropable members
        #region DataType IDragable
        /// <summary>
        /// Returning null for a parentless node stops the root from being offered as drag data.
        /// </summary>
        Type IDragable.DataType
        {
            get
            {
                if (ParentActionGroupViewModel != null)
                    return typeof(ActionViewModelBase);
                else
                    return null;
            }
        }
        #endregion IDragable.DataType

        #region Remove IDragable
        /// <summary>
        /// Nothing is removed at drag time, because Drop performs the whole move through
        /// AddToActionGroup.
        /// </summary>
        void IDragable.Remove(object actionViewModel)
        {
            // do nothing now
        }
        #endregion Remove IDragable

        #region CanDrag IDragable
        bool IDragable.CanDrag
        {
            get
            {
                return IsActionMovable;
            }
        }
        #endregion CanDrag IDragable

        #region DataType IDropable
        Type IDropable.DataType
        {
            get
            {
                return typeof(ActionViewModelBase);
            }
        }
        #endregion DataType IDropable

        #region AllowedDropPositions IDropable
        /// <summary>
        /// Groups accept drops inside. AfterItem is added for non-groups and for groups that are
        /// collapsed or empty. BeforeItem is offered only when the previous sibling is an expanded
        /// group. For example, in [G (expanded, with children), A], A allows Before|After, while G
        /// allows only Inside.
        /// </summary>
        DropPositions IDropable.AllowedDropPositions
        {
            get
            {
                DropPositions aDP = (DropPositions)0;

                if (IsActionGroup)
                    aDP = DropPositions.InsideItem;

                if (IsActionGroup == false || IsExpanded == false || ChildPages.Count == 0)
                    aDP |= DropPositions.AfterItem;

                if (ParentActionGroupViewModel != null)
                {
                    int myIndex = GetIndexInParentActionGroup();

                    if (myIndex > 0 && ParentActionGroupViewModel.ChildPages[myIndex - 1].IsActionGroup && ParentActionGroupViewModel.ChildPages[myIndex - 1].IsExpanded)
                        return DropPositions.BeforeItem | aDP;
                }
                return aDP;
            }
        }
        #endregion AllowedDropPositions IDropable

        #region Drop IDropable
        /// <summary>
        /// Dropping a page on itself is ignored. The original parent and index are captured for
        /// undo before anything moves.
        /// </summary>
        void IDropable.Drop(object data, DropPositions dropPosition, bool switchToDroppedPage)
        {
            if (!object.ReferenceEquals(data, this))
            {
                ActionViewModelBase droppedActionViewModel = data as ActionViewModelBase;
                if (droppedActionViewModel != null)
                {
                    Tuple<ActionGroupViewModel, int> orginalParentIndex = new Tuple<ActionGroupViewModel, int>(droppedActionViewModel.ParentActionGroupViewModel, droppedActionViewModel.GetIndexInParentActionGroup());

                    ActionGroupViewModel newParentViewModel;
                    int newIndex;

                    // When the dragged item sits earlier under the same parent, removing it shifts
                    // later indices down by one. For example, in [A,B,C], dropping A after C gives
                    // index 3 - 1 = 2, which yields [B,C,A]; dropping it before C gives 1, which
                    // yields [B,A,C].
                    var isInSameParentMoveDown = droppedActionViewModel.ParentActionGroupViewModel == ParentActionGroupViewModel
                        && droppedActionViewModel.GetIndexInParentActionGroup() < GetIndexInParentActionGroup();

                    switch (dropPosition)
                    {
                        case DropPositions.BeforeItem:
                            newParentViewModel = ParentActionGroupViewModel;
                            newIndex = GetIndexInParentActionGroup();
                            if (isInSameParentMoveDown)
                                newIndex--;
                            break;
                        case DropPositions.AfterItem:
                        // Any unlisted drop position is handled like AfterItem.
                        default:
                            newParentViewModel = ParentActionGroupViewModel;
                            newIndex = GetIndexInParentActionGroup() + 1;
                            if (isInSameParentMoveDown)
                                newIndex--;
                            break;
                        // Dropping inside places the action first in this group, which is expected
                        // to be an ActionGroupViewModel.
                        case DropPositions.InsideItem:
                            newParentViewModel = this as ActionGroupViewModel;
                            newIndex = 0;
                            break;
                    }

                    Tuple<ActionGroupViewModel, int> newParentNewIndex = new Tuple<ActionGroupViewModel, int>(newParentViewModel, newIndex);

                    // Redo applies the new parent and index; undo reapplies the captured original
                    // pair through the same AddToActionGroup call. Afterwards, descendants get
                    // OnDrop, the tree is refreshed and, if requested, the moved page is selected.
                    UndoRedoOperation.SubmitAndExecute<Tuple<ActionGroupViewModel, int>>(
                        orginalParentIndex,
                        newParentNewIndex,
                        (settingValue) =>
                        {
                            droppedActionViewModel.AddToActionGroup(settingValue.Item1, settingValue.Item2);
                            droppedActionViewModel.ChildOnDrop();
                            this.NotifyOfCollectionChanged();

                            if (switchToDroppedPage)
                                droppedActionViewModel.SetAsSelectedOptionsPage();
                        });
                }
            }
        }
        #endregion Drop IDropable

        #region CanAccept IDropable
        /// <summary>
        /// Non-action data is rejected, and a drop on itself is accepted because Drop ignores it.
        /// An action from a different root tree is refused. Any ancestor of this target is refused
        /// too, since that would put a group inside its own subtree. Finally, the group and the
        /// action must accept each other at the model level.
        /// </summary>
        public virtual bool CanAccept(object droppingData, DropPositions dropPosition)
        {
            ActionViewModelBase actionViewModel = droppingData as ActionViewModelBase;
            if (actionViewModel == null)
                return false;

            if (Object.ReferenceEquals(droppingData, this))
                return true;

            // Can't move to differnt tree root branch
            if (BackendHelper.FindRootActionGroup(actionViewModel._integrationAction) != BackendHelper.FindRootActionGroup(_integrationAction))
                return false;

            // Can't move to current parental line
            for (ActionViewModelBase parent = this.ParentActionGroupViewModel; parent != null; parent = parent.ParentActionGroupViewModel)
            {
                if (object.ReferenceEquals(parent, actionViewModel))
                    return false;
            }

            // BeforeItem and AfterItem target this page's parent, and InsideItem targets this page
            // as a group. Any other position leaves null and is refused.
            ActionGroupViewModel newParentViewModel = null;
            switch (dropPosition)
            {
                case DropPositions.BeforeItem:
                case DropPositions.AfterItem:
                    newParentViewModel = ParentActionGroupViewModel;
                    break;
                case DropPositions.InsideItem:
                    newParentViewModel = this as ActionGroupViewModel;
                    break;
                default:
                    break;
            }

            if (newParentViewModel == null || newParentViewModel.ActionGroup == null || actionViewModel.Action == null)
                return false;

            if (!newParentViewModel.ActionGroup.CanAcceptNewChild(actionViewModel.Action))
                return false;

            if (!actionViewModel.Action.CanAcceptNewParent(newParentViewModel.ActionGroup))
                return false;

            return true;
        }
        #endregion CanAccept IDropable

        #endregion IDragable and IDropable members

        #region DeleteActoin Undo/Redo support
        /// <summary>
        /// The replacement selection is worked out before anything changes. If the selected page is
        /// this action or lies inside its subtree, the next sibling is chosen, or the parent when
        /// there is none. Otherwise the selection stays. For example, in [A,B], deleting a selected
        /// A selects B, and deleting a selected B selects the parent.
        /// </summary>
        public void DeleteAction()
        {
            ActionViewModelBase vm = this;

            if (vm != null)
            {
                ActionGroupViewModel parent = vm.ParentActionGroupViewModel;
                int index = vm.GetIndexInParentActionGroup();

                var oldSelectedOptionsPage = _optionsPageContainer != null ? _optionsPageContainer.SelectedOptionsPage as ActionViewModelBase : null;
                ActionViewModelBase newSelectedOptionsPage = null;
                if (oldSelectedOptionsPage != null)
                {
                    ActionViewModelBase atViewModel;
                    // Walks up from the selected page through OptionsParent until it reaches this
                    // action or runs out of ancestors.
                    for (atViewModel = oldSelectedOptionsPage; atViewModel != null; atViewModel = atViewModel.OptionsParent as ActionViewModelBase)
                    {
                        if (object.ReferenceEquals(atViewModel, vm))
                            break;
                    }

                    if (object.ReferenceEquals(atViewModel, vm))
                    {
                        if (parent.ChildPages.Count > index + 1)
                            newSelectedOptionsPage = parent.ChildPages[index + 1] as ActionViewModelBase;
                        else
                            newSelectedOptionsPage = parent;
                    }
                    else
                    {
                        newSelectedOptionsPage = oldSelectedOptionsPage;
                    }
                }

                Action<ActionViewModelBase> doCommand = (settingValue) =>
                    {
                        // The suppressor keeps the selection change and the removal inside the do
                        // step from recording undo entries of their own.
                        using (UndoRedoOperation.UndoSuppressor)
                        {
                            if (!object.ReferenceEquals(newSelectedOptionsPage, oldSelectedOptionsPage))
                                newSelectedOptionsPage.SetAsSelectedOptionsPage();

                            // The container is captured first because RemoveFromActionGroup sets
                            // it to null.
                            OptionsPageContainerBase optionsPageContainer = vm.OptionsPageContainer;
                            vm.RemoveFromActionGroup();

                            if (optionsPageContainer != null)
                                optionsPageContainer.NotifyOfCollectionChanged();
                        }
                    };

                // Undo puts the action back at its former parent and index with undoAddBack set,
                // then restores the old selection if it was changed.
                Action<ActionViewModelBase> undoCommand = (settingValue) =>
                    {
                        vm.AddToActionGroup(parent, index, undoAddBack: true);
                        NotifyOfCollectionChanged();

                        if (!object.ReferenceEquals(newSelectedOptionsPage, oldSelectedOptionsPage))
                            oldSelectedOptionsPage.SetAsSelectedOptionsPage();
                    };

                // A single command holds both lambdas; the stored values are this page and are not
                // used by either lambda.
                IUndoableCommand command = new UndoableCommand<ActionViewModelBase>(vm, vm, doCommand, undoCommand);
                UndoRedoOperation.SubmitAndExecute(command);
            }
        }
        #endregion DeleteAction

        #region Message Handler
        /// <summary>
        /// A service status change can change the inherited account name shown for the action.
        /// </summary>
        public void Handle(IntegrationServiceStatusChangedMessage message)
        {
            NotifyOfPropertyChange(() => ParentAccountName);
        }
        #endregion

        #region Help IOptionsPageviewModel
        /// <summary>
        /// Subclasses override the index to open their own help topic; DoHelp uses whatever this
        /// returns.
        /// </summary>
        public virtual string HelpIndex { get { return HelpHelper.DefaultHelpIndex; } }

        public virtual void DoHelp()
        {
            HelpHelper.ShowBuilderHelp(HelpIndex);
        }
        #endregion Help

        /// <summary>
        /// The wrapped model is exposed through Action. All child list and move logic works on this
        /// object.
        /// </summary>
        private global::BarTender.Services.Integrations.IntegrationAction _integrationAction;
        /// <summary>
        /// The last test run; it stays null until RunTest first starts a task.
        /// </summary>
        private Task _testTask;
        protected VariableListProvider _variableListProvider;
        /// <summary>
        /// Written only by AddToActionGroup and RemoveFromActionGroup, which keep it in step with
        /// the parent's lists.
        /// </summary>
        private ActionGroupViewModel _parentActionGroupViewModel;

        /// <summary>
        /// The retry count restored when retries are switched back on; it stays positive.
        /// </summary>
        private int _failureRetries;
        private ObservableCollection<ActionMessageItem> _messageData;
    }
}
