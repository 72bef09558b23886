using System;
using System.Collections.ObjectModel;
using System.Linq;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Caliburn.Micro;
using System.Collections.Generic;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    /// <summary>
    /// Conductor that builds the option-page tree on first access, activates the selected page's
    /// screen, and passes collection changes to every page view model.
    /// </summary>
    public abstract class OptionsPageContainerBase : Conductor<IScreen>
    {
        #region Constructor

        public OptionsPageContainerBase(IntegrationViewModelBase integrationViewModel)
        {
            IntegrationViewModel = integrationViewModel;
            // ConductWith ties the integration view model's activation and deactivation to this
            // conductor.
            integrationViewModel.ConductWith(this);
        }

        #endregion

        #region Delegate and events

        /// <summary>
        /// changedForCreation is true only for the notification raised when the collection is first
        /// built.
        /// </summary>
        public delegate void NotifyOptionsPageCollectionChangedEventHandler(object sender, bool changedForCreation);

        public event NotifyOptionsPageCollectionChangedEventHandler CollectionChanged;

        #endregion

        #region Fields

        private bool _isInitialized;

        /// <summary>
        /// Lazy defers the container lookup until first use, so construction does not need it.
        /// </summary>
        private Lazy<EventAggregator> _eventAggregator = new Lazy<EventAggregator>(() => IoC.Get<EventAggregator>());

        #endregion;

        #region Properties

        public IntegrationViewModelBase IntegrationViewModel { get; private set; }

        private ObservableCollection<IOptionsPage> _optionsPageCollection = null;
        public ObservableCollection<IOptionsPage> OptionsPageCollection
        {
            get
            {
                if (_optionsPageCollection == null)
                {
                    // While false, any change notification raised during creation is ignored.
                    _isInitialized = false;
                    _optionsPageCollection = CreateOptionsPageCollection();
                    // Set through the field, so the default selection makes no undo entry and
                    // activates no page.
                    _selectedOptionsPage = GetDefaultSelectedPage(_optionsPageCollection);
                    // Set before the creation notice below, or that notice would be swallowed too.
                    _isInitialized = true;

                    NotifyOfCollectionChangedCore(changedForCreation: true);
                }
                return _optionsPageCollection;
            }
        }

        private IOptionsPage _selectedOptionsPage = null;
        public IOptionsPage SelectedOptionsPage
        {
            get { return _selectedOptionsPage; }
            set
            {
                // The change goes through the undo stack, so undoing returns to the previous page.
                UndoRedoOperation.SubmitAndExecute(_selectedOptionsPage, value, settingValue =>
                {
                    // Null clears the selection without activating anything.
                    if (settingValue == null)
                    {
                        _selectedOptionsPage = settingValue;
                        NotifyOfPropertyChange(() => SelectedOptionsPage);
                        return;
                    }
                    // Prevent OptionsPage to be selected which does not have ViewModel
                    IOptionsPage newSelecedPage = (settingValue.ViewModel == null && OptionsPageCollection[0].ChildPages.Count > 0)
                        ? OptionsPageCollection[0].ChildPages[0]
                        : settingValue;

                    // Reselecting the current page, including when the redirect lands on it,
                    // activates and notifies nothing.
                    if (!ReferenceEquals(_selectedOptionsPage, newSelecedPage))
                    {
                        // Runs before the field changes, so an override still sees the old page.
                        ActivateSelectedPage(_selectedOptionsPage, newSelecedPage);
                        _selectedOptionsPage = newSelecedPage;
                        NotifyOfPropertyChange(() => SelectedOptionsPage);
                    }
                }, true, true);
            }
        }

        public bool CanContainPrintAction { get; protected set; }

        public List<string> ReservedActionNameList { get; set; }

        #endregion;

        #region Methods

        public EventAggregator EventAggregator
        {
            get { return _eventAggregator.Value; }
        }

        /// <summary>
        /// A pageList of all the tree structured optionPages.
        /// </summary>
        /// <returns></returns>
        protected abstract ObservableCollection<IOptionsPage> CreateOptionsPageCollection();

        protected virtual IOptionsPage GetDefaultSelectedPage(ObservableCollection<IOptionsPage> optionsPageCollection)
        {
            // A null or empty collection gives no default selection.
            if (optionsPageCollection != null && optionsPageCollection.Count > 0)
            {
                return optionsPageCollection[0];
            }
            return null;
        }

        protected virtual void ActivateSelectedPage(IOptionsPage oldSelectedPage, IOptionsPage newSelectedPage)
        {
            // If the new selected OptionsPage has a ViewModel which can be a Screen, activate it.
            IScreen itemToActivate = (newSelectedPage != null) ? newSelectedPage.ViewModel as IScreen : null;
            // A page whose view model is not an IScreen is selected but not activated, and the
            // conductor's active item stays as it was.
            if (itemToActivate != null)
            {
                ActivateItem(itemToActivate);
            }
        }

        /// <summary>
        /// Notifies all option pages (if they are fully initialized) to take whatever steps are necessary because the user has performed some operation that cause the child item collections 
        /// to be repopulated (Create New, Load, Duplicate, Paste).
        /// 
        /// Notes: This must be called AFTER the calling OptionsPage has updated it's ChildPageCollection (including the operation of adding a new item to this classes ViewModel collection)
        /// and has notified any collections (ItemsSource bindings) of the change in case the framework hasn't already done so.  
        /// </summary>
        public void NotifyOfCollectionChanged()
        {
            bool changedForCreation = false;
            NotifyOfCollectionChangedCore(changedForCreation);
        }

        private void NotifyOfCollectionChangedCore(bool changedForCreation)
        {
            // We use the CollectionChanged events to update and reconcile property value information (like KeyNames, Action Name, bookmarks for capture pages) when modifying the collection directly 
            // or modifying properties on an object inside the collection. 
            // These changes will automatically trigger a dirty build.
            // However, when we are just loading a the integration file and populating the UI,  we start with an pagelist that is empty.  So we have to prevent changes to empty collections from triggering uneccesary rebuilds.
            // Although its tempting to just initialize the collection (with all OptionPages) when the integration is loaded, we don't actually do that because we want to defer the initialization until the user actually navigates
            // to the OptionsPage or sub-page containing the collection. 
            if (!_isInitialized)
            {
                return;
            }

            // Page view models are notified first, then the CollectionChanged subscribers.
            foreach (var viewModel in GetAllOptionsPageViewModel())
            {
                viewModel.OnCollectionChanged();
            }

            CollectionChanged?.Invoke(this, changedForCreation);
        }

        protected UndoRedoOperation UndoRedoOperation
        {
            // Resolved from IoC on every access; nothing is cached.
            get { return IoC.Get<UndoRedoOperation>(); }
        }

        private IEnumerable<IOptionsPageViewModel> GetAllOptionsPageViewModel()
        {
            List<IOptionsPageViewModel> viewModelList = new List<IOptionsPageViewModel>();
            foreach (var optionsPage in OptionsPageCollection)
            {
                GetAllOptionsPageViewModel(optionsPage, viewModelList);
            }
            // Distinct stops a view model reachable from several pages from being notified twice.
            return viewModelList.Distinct();
        }

        private static void GetAllOptionsPageViewModel(IOptionsPage optionsPage, List<IOptionsPageViewModel> viewModelList)
        {
            // Null pages are skipped, but ChildPages must never be null.
            if (optionsPage == null) { return; }

            if (optionsPage.ViewModel != null)
            {
                // Parents are listed before their children, in depth-first order.
                viewModelList.Add(optionsPage.ViewModel);
            }
            foreach (var child in optionsPage.ChildPages)
            {
                GetAllOptionsPageViewModel(child, viewModelList);
            }
        }


        #endregion; 
    }

    /// <summary>
    /// Container whose tree has a single root, the view model hierarchy of the action group.
    /// </summary>
    internal class ActionOptionsPageContainer : OptionsPageContainerBase
    {
        public ActionOptionsPageContainer(ActionGroup actionGroup, IntegrationViewModelBase integrationViewModel, bool canContainPrintAction)
            : base(integrationViewModel)
        {
            _actionGroup = actionGroup;
            CanContainPrintAction = canContainPrintAction;
        }

        protected override ObservableCollection<IOptionsPage> CreateOptionsPageCollection()
        {
            ObservableCollection<IOptionsPage> pageCollection = new ObservableCollection<IOptionsPage>();
            
            var _viewModel = Actions.ActionGroupViewModel.CreateActionViewModelHierarchy(_actionGroup, this.IntegrationViewModel) as Actions.ActionGroupViewModel;
            // The back-reference is set before the collection is returned, so it is in place
            // before the default selection and the creation notice.
            _viewModel.OptionsPageContainer = this;

            pageCollection.Add(_viewModel);
            return pageCollection;
        }
   
        private ActionGroup _actionGroup = null;
    }
}
