using Seagull.Security.Licensing;
using Seagull.Wpf.Mvvm;

namespace Seagull.Administration.Interfaces
{
    /// <summary>
    /// Base of the administration console's module pages: a validating screen with the page's
    /// place in the console, its unsaved-changes flag and the save step.
    /// </summary>
    /// <typeparam name="TViewModel">The page's view model type.</typeparam>
    public class AdministrationModuleScreen<TViewModel> : ScreenWithValidation<TViewModel>, IAdminModuleMenuItem
        where TViewModel : AdministrationModuleScreen<TViewModel>
    {
        private bool _hasDataChanged;

        private AdministrationModuleContext _context;

        /// <summary>
        /// Gets or sets the id other pages navigate to this page by, e.g. "Security/Logging".
        /// </summary>
        public string PageId { get; set; }

        /// <summary>
        /// Gets or sets the category the page is listed under (see <see cref="AdministrationModuleCategories"/>).
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// Gets or sets the key the pages of a category are ordered by.
        /// </summary>
        public string SortKey { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the page is the top page of its category.
        /// </summary>
        public bool IsRoot { get; set; }

        /// <summary>
        /// Gets or sets the editions the page is offered in; the console leaves the page out for
        /// any other edition. None (not set) offers the page in every edition.
        /// </summary>
        public BarTenderEditions Editions { get; set; }

        /// <summary>
        /// Gets or sets the help file of the page.
        /// </summary>
        public string HelpPath { get; set; }

        /// <summary>
        /// Gets or sets the help topic of the page.
        /// </summary>
        public string HelpKeyword { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the page's values are being loaded, so that
        /// changes made meanwhile are not edits.
        /// </summary>
        protected bool InitializationInProgress { get; set; }

        /// <summary>
        /// Gets a value indicating whether <see cref="Save"/> is running; validation may then
        /// check what it leaves out while the user edits.
        /// </summary>
        protected bool IsDuringSave { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the page holds unsaved changes.
        /// </summary>
        public bool HasDataChanged
        {
            get
            {
                return _hasDataChanged;
            }
            set
            {
                if (_hasDataChanged != value)
                {
                    _hasDataChanged = value;
                    NotifyOfPropertyChange(() => HasDataChanged);
                    NotifyOfPropertyChange(() => CanSave);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the page can be saved: it holds changes that pass
        /// validation.
        /// </summary>
        public virtual bool CanSave
        {
            get
            {
                return HasDataChanged && !HasErrors;
            }
        }

        /// <summary>
        /// Gets or sets what the console tells the page about itself.
        /// </summary>
        public AdministrationModuleContext Context
        {
            get
            {
                return _context;
            }
            set
            {
                _context = value;
                OnContextChanged();
            }
        }

        /// <summary>
        /// Saves the page.
        /// </summary>
        public void Save()
        {
            IsDuringSave = true;
            try
            {
                OnSave();
            }
            finally
            {
                IsDuringSave = false;
            }
        }

        public void Register()
        {
            OnRegister();
        }

        public void Unregister()
        {
            OnUnregister();
        }

        /// <summary>
        /// The first activation initializes the module.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            OnInitModule();
        }

        /// <summary>
        /// Writes the page's values.
        /// </summary>
        protected virtual void OnSave()
        {
        }

        /// <summary>
        /// Called once, when the page is first shown.
        /// </summary>
        protected virtual void OnInitModule()
        {
        }

        /// <summary>
        /// Called when the console takes the page in.
        /// </summary>
        protected virtual void OnRegister()
        {
        }

        /// <summary>
        /// Called when the console lets the page go.
        /// </summary>
        protected virtual void OnUnregister()
        {
        }

        /// <summary>
        /// Called when <see cref="Context"/> is set, before the page is shown.
        /// </summary>
        protected virtual void OnContextChanged()
        {
        }
    }
}
