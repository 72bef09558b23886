/*
 * Screen over an IntegrationActionCollection that derives display values from its items: whether
 * any item is an action group, and whether any item is disabled, which also widens the status
 * column. The ModelCollection setter swaps in a new collection and raises change notices for every
 * derived property, so bindings recompute from the new items. ShowErrorMessagesDialog opens a
 * modal dialog with one action's name and last error.
 */
using Caliburn.Micro;
using Ninject;

using Seagull.Framework.Logging;
using Seagull.Framework.Utility;
using Seagull.IntegrationUI.Management.Models;
using Seagull.IntegrationUI.Management.Models.Interfaces;
using Seagull.IntegrationUI.Management.ViewModels.Interfaces;


namespace Seagull.IntegrationUI.Management.ViewModels
{
    public class IntegrationActionCollectionViewModel : Screen, ICollectionViewModel
    {
        private IntegrationActionCollection _integrationActionCollection;

        #region Constructor
        [Inject]
        public IntegrationActionCollectionViewModel(IntegrationActionCollection integrationActionCollection)
        {
            _integrationActionCollection = integrationActionCollection;
        }
        #endregion

        /// <summary>
        /// Exposes the collection through the generic IModelCollection interface used by collection
        /// view models.
        /// </summary>
        public IModelCollection ModelCollection
        {
            get
            {
                return this._integrationActionCollection;
            }
            set
            {
                // Any value that is not an IntegrationActionCollection, null included, is ignored:
                // no assignment and no notices.
                if (!(value is IntegrationActionCollection))
                {
                    return;
                }

                if (value is IntegrationActionCollection)
                {
                    this._integrationActionCollection = value as IntegrationActionCollection;
                }

                // The derived properties store no values, so each must be raised here for bindings
                // to recompute from the new items.
                this.NotifyOfPropertyChange(() => ModelCollection);
                this.NotifyOfPropertyChange(() => ShowRootIndentForActions);
                this.NotifyOfPropertyChange(() => IntegrationActionCollection);
                this.NotifyOfPropertyChange(() => StatusColumnWidth);
                this.NotifyOfPropertyChange(() => IsAnyActionDisabled);
            }
        }

        public IntegrationActionCollection IntegrationActionCollection
        {
            get { return _integrationActionCollection; }
            set 
            { 
                _integrationActionCollection = value;
                NotifyOfPropertyChange(() => IntegrationActionCollection);
            }
        }

        #region Bindable Properties

        /// <summary>
        /// True as soon as any item is an action group; false for a null or empty collection.
        /// </summary>
        public bool ShowRootIndentForActions
        {
            get
            {
                if (IntegrationActionCollection != null)
                {
                    foreach (var item in IntegrationActionCollection)
                    {
                        if (item.IsActionGroup)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Gives 95 if any item is disabled and 50 otherwise; a null or empty collection gives 50.
        /// This uses the same test as IsAnyActionDisabled.
        /// </summary>
        public int StatusColumnWidth
        {
            get
            {
                if (IntegrationActionCollection != null)
                {
                    foreach (var item in IntegrationActionCollection)
                    {
                        if (!item.IsEnabled)
                        {
                            return 95;
                        }
                    }
                }

                return 50;
            }
        }

        public bool IsAnyActionDisabled
        {
            get
            {
                if (IntegrationActionCollection != null)
                {
                    foreach (var item in IntegrationActionCollection)
                    {
                        if (!item.IsEnabled)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }
        #endregion

        #region Regular Properties
        private static Log _log = new Log();
        #endregion

        #region Methods

        /// <summary>
        /// A null action is ignored. Otherwise it copies the name and last error into a new dialog
        /// model and shows it modally.
        /// </summary>
        public void ShowErrorMessagesDialog(IntegrationAction integrationAction)
        {
            if (integrationAction == null)
            {
                return;
            }

            ErrorMessagesViewModel errorMessagesViewModel = new ErrorMessagesViewModel()
            {
                Name = integrationAction.Name,
                LastErrorMessage = integrationAction.LastErrorMessage
            };

            errorMessagesViewModel.ShowDialog();
        }
        #endregion

    }
}
