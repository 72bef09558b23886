/*
 * Drives a dialog for finding local or domain user accounts and picking one. Typing sets
 * SearchText, which lowercases the input and restarts a half-second DispatcherTimer. A timer tick,
 * a lost focus or a scope change calls StartSearch, which launches a background Task only when the
 * text, scope or a pending reset differ from the last run, cancelling any search still running.
 * The task calls UserSearchModel.Search, and a continuation that runs only on successful
 * completion wraps the accounts in UserAccountViewModel objects and publishes them as
 * SearchResults. OnActivate resets text, scope and selection and forces a fresh empty-text search;
 * closing stops the timer and cancels the running search.
 */
using System.ComponentModel;
using Caliburn.Micro;
using System.Security.Principal;
using System;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Seagull.Framework.Utility;
using Seagull.Administration.Module.Security.Properties;
using Seagull.Administration.Module.Security.Models;
using System.Windows.Threading;
using System.Security;
using System.Threading.Tasks;
using System.Threading;
using Seagull.Security;
using System.Collections.ObjectModel;

namespace Seagull.Administration.Module.Security.ViewModels
{
    public class UserSearchViewModel : Screen
    {
        /// <summary>
        /// This is the debounce delay: a search starts no sooner than half a second after the last
        /// text change.
        /// </summary>
        private const double LOCALTIMEOUT = .5; // in seconds

        private readonly UserSearchModel _model;
        private readonly IWindowManager _windowManager;
        /// <summary>
        /// Debounce timer; StartTimer restarts it on every text change, so continued typing keeps
        /// postponing the search.
        /// </summary>
        private DispatcherTimer _timer;
        /// <summary>
        /// The current search task and its cancellation source are swapped under _lock in
        /// StartSearch and released in TryCancelSearch.
        /// </summary>
        private Task<List<UserAccount>> _searchTask;
        private CancellationTokenSource _taskCancelTokenSource;
        /// <summary>
        /// Text and scope of the last search that was started; StartSearch compares against them to
        /// skip duplicate runs.
        /// </summary>
        private UserSearchScope _lastScope;
        private string _lastSearchText;
        /// <summary>
        /// When set, this forces the next StartSearch to run even with unchanged text and scope; it
        /// is set on activation and whenever a running search is cancelled.
        /// </summary>
        private bool _resetSearch;
        /// <summary>
        /// While this is true, StartSearch does nothing, so the setters called during OnActivate do
        /// not each launch a search.
        /// </summary>
        private bool _suspendSearch;
        private object _lock;

        public UserSearchViewModel(IWindowManager windowManager, UserSearchModel model)
            : base()
        {
            _lock = new object();
            _model = model;
            _windowManager = windowManager;

            // The timer is created disabled; its first Start comes from the SearchText setter.
            _timer = new DispatcherTimer { IsEnabled = false, Interval = TimeSpan.FromSeconds(LOCALTIMEOUT) };
            _timer.Tick += timer_Tick;

            DisplayName = Resources.UserSearchViewModel_DisplayName;
        }

        public bool CanUseDomainSearch
        {
            get { return _model.IsDomainSearchAvailable; }
        }

        /// <summary>
        /// This is a boolean view of SearchScope; assigning false switches to local scope, and the
        /// scope setter then searches at once.
        /// </summary>
        public bool UseDomainSearch
        {
            get
            {
                return SearchScope == UserSearchScope.SearchDomain;
            }
            set
            {
                if (value != (SearchScope == UserSearchScope.SearchDomain))
                {
                    SearchScope = value ? UserSearchScope.SearchDomain : UserSearchScope.SearchLocal;
                    NotifyOfPropertyChange(() => UseDomainSearch);
                }
            }
        }

        public bool UseLocalSearch
        {
            get
            {
                return SearchScope == UserSearchScope.SearchLocal;
            }
            set
            {
                if (value != (SearchScope == UserSearchScope.SearchLocal))
                {
                    SearchScope = value ? UserSearchScope.SearchLocal : UserSearchScope.SearchDomain;
                    NotifyOfPropertyChange(() => UseLocalSearch);
                }
            }
        }

        private string _searchText = string.Empty;

        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                // Null or whitespace-only input becomes empty, and other text is lowercased. So
                // changing "Admin" to "admin" counts as no change and does not restart the timer.
                string text = string.IsNullOrWhiteSpace(value) ? string.Empty : value.ToLower();
                if (text != _searchText)
                {
                    _searchText = text;
                    // The search is deferred to the timer instead of starting directly, so each
                    // keystroke does not trigger a query.
                    StartTimer();
                    NotifyOfPropertyChange(() => SearchText);
                }
            }
        }

        private UserSearchScope _searchScope;
        /// <summary>
        /// A scope change searches immediately, without waiting for the timer.
        /// </summary>
        private UserSearchScope SearchScope
        {
            get
            {
                return _searchScope;
            }
            set
            {
                if (value != _searchScope)
                {
                    _searchScope = value;
                    NotifyOfPropertyChange(() => SearchScope);
                    StartSearch(SearchText, _searchScope);
                }
            }
        }

        private List<UserAccountViewModel> _searchResults;
        public List<UserAccountViewModel> SearchResults
        {
            get
            {
                return _searchResults;
            }
            private set
            {
                _searchResults = value;
                NotifyOfPropertyChange(() => SearchResults);
            }
        }

        private UserAccountViewModel _selectedResult;
        /// <summary>
        /// CanAccept is raised as well, because by Caliburn convention it guards Accept and depends
        /// on this selection.
        /// </summary>
        public UserAccountViewModel SelectedSearchResult
        {
            get
            {
                return _selectedResult;
            }
            set
            {
                _selectedResult = value;
                NotifyOfPropertyChange(() => SelectedSearchResult);
                NotifyOfPropertyChange(() => CanAccept);
            }
        }

        private ObservableCollection<UserAccountViewModel> _selectedResults = new ObservableCollection<UserAccountViewModel>();
        public ObservableCollection<UserAccountViewModel> SelectedResults
        {
            get
            {
                return _selectedResults;
            }
            set
            {
                _selectedResults = value;
                NotifyOfPropertyChange(() => SelectedResults);
            }
        }

        protected override void OnActivate()
        {
            // Order matters here. _resetSearch lets the final StartSearch run even if text and
            // scope equal the last search, and _suspendSearch keeps the setters in between from
            // starting searches of their own.
            _resetSearch = true;
            _suspendSearch = true;
            SearchText = string.Empty;
            // Setting both leaves the scope on domain when domain search is available, and on
            // local otherwise; only the first assignment that differs from the current scope
            // changes SearchScope.
            UseDomainSearch = CanUseDomainSearch;
            UseLocalSearch = !CanUseDomainSearch;
            _suspendSearch = false;
            if (_searchResults != null)
            {
                _searchResults.Clear();
            }

            if (_selectedResults != null)
            {
                _selectedResults.Clear();
            }

            _selectedResult = null;
            // This search always runs, because _resetSearch is still true at this point.
            StartSearch(string.Empty, SearchScope);
            base.OnActivate();
        }

        protected override void OnDeactivate(bool close)
        {
            // Cleanup happens only when the dialog closes; a plain deactivation keeps the results
            // and the timer as they are.
            if (close)
            {
                _timer.Stop();
                TryCancelSearch();
                if (this.SearchResults != null)
                {
                    SearchResults.Clear();
                }
                SearchText = string.Empty;
                _resetSearch = false;
            }

            base.OnDeactivate(close);
        }

        /// <summary>
        /// The timer is never stopped here, so it keeps ticking. Repeated ticks start nothing while
        /// text and scope are unchanged and no reset is pending.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            StartSearch(SearchText, SearchScope);
        }

        public void SearchText_LostFocus()
        {
            StartSearch(SearchText, SearchScope);
        }

        public void ListBoxItem_MouseDoubleClick()
        {
            TryClose(true);
        }

        public bool CanAccept
        {
            get
            {
                return _selectedResult != null;
            }
        }

        public void Accept()
        {
            TryClose(true);
        }

        public void Cancel()
        {
            TryClose(false);
        }

        #region private members

        [System.ComponentModel.Localizable(false)]
        public void Help()
        {
            // Opens the localized help file at the add-user topic, with no owner control.
            System.Windows.Forms.Help.ShowHelp(null, GetHelpPath(), "Sec_AddUserOrGroup.html");
        }

        private void StartTimer()
        {
            // Stopping before starting restarts the interval from zero, so the tick falls a full
            // half second after the latest change.
            if (_timer.IsEnabled)
            {
                _timer.Stop();
            }
            _timer.Start();
        }

        private void StartSearch(string searchText, UserSearchScope scope)
        {
            // This check is what lets repeated ticks do nothing; a pending reset overrides the
            // comparison.
            if (_lastScope != scope || _lastSearchText != searchText || _resetSearch)
            {
                // While suspended, the last-search fields stay as they were, so the change is
                // still detected once suspension ends.
                if (!_suspendSearch)
                {
                    _lastScope = scope;
                    _lastSearchText = searchText;
                    // TryCancelSearch may set _resetSearch to true, which is why the flag is
                    // cleared only after this call.
                    TryCancelSearch();
                    // The search started below replaces any cancelled one, so no reset stays pending.
                    _resetSearch = false;
                    CancellationTokenSource cancelTokenSource = new CancellationTokenSource();
                    CancellationToken cancelToken = cancelTokenSource.Token;
                    // The task is created unstarted, so the continuation and the fields are in
                    // place before it runs. Passing the token means a cancel issued before it
                    // starts marks it cancelled.
                    Task<List<UserAccount>> searchTask = new Task<List<UserAccount>>(() => SearchTaskBody(searchText, scope, cancelToken), cancelToken);

                    // Cancelled or faulted searches never reach ResultsTaskBody.
                    searchTask.ContinueWith(ResultsTaskBody, TaskContinuationOptions.OnlyOnRanToCompletion);

                    // Shares _lock with TryCancelSearch, so the task and its token source are
                    // replaced together.
                    lock (_lock)
                    {
                        _taskCancelTokenSource = cancelTokenSource;
                        _searchTask = searchTask;
                    }

                    searchTask.Start();
                }
            }
        }

        /// <summary>
        /// Only a search still running is signalled, and that also leaves a reset pending, so the
        /// next StartSearch reruns even with the same text. A search that already finished is
        /// simply dropped.
        /// </summary>
        private void TryCancelSearch()
        {
            lock (_lock)
            {
                if (_taskCancelTokenSource != null && _searchTask != null)
                {
                    if (!_searchTask.IsCanceled && !_searchTask.IsCompleted)
                    {
                        _taskCancelTokenSource.Cancel();
                        _taskCancelTokenSource = null;
                        _resetSearch = true;
                    }

                    _searchTask = null;
                }
            }
        }

        private List<UserAccount> SearchTaskBody(string searchText, UserSearchScope scope, CancellationToken cancellationToken)
        {
            // The token is checked before and after the model call. Search itself receives no
            // token, so a cancel during the query takes effect only after it returns; throwing
            // with the task's token then marks the task cancelled and discards the result.
            if (cancellationToken.IsCancellationRequested)
            {
                cancellationToken.ThrowIfCancellationRequested();
            }
            List<UserAccount> searchResults = null;
            searchText = string.IsNullOrWhiteSpace(searchText) ? string.Empty : searchText;

            if (cancellationToken.IsCancellationRequested)
            {
                cancellationToken.ThrowIfCancellationRequested();
            }

            searchResults = _model.Search(searchText, scope);

            if (cancellationToken.IsCancellationRequested)
            {
                cancellationToken.ThrowIfCancellationRequested();
            }

            // A null result from the model becomes an empty list.
            return searchResults ?? new List<UserAccount>();
        }

        private void ResultsTaskBody(Task<List<UserAccount>> antecedent)
        {
            // Since the continuation runs only after successful completion, reading Result here
            // does not throw.
            if (!antecedent.IsCanceled && !antecedent.IsFaulted)
            {
                List<UserAccount> searchResults = antecedent.Result;
                if (searchResults != null)
                {
                    // The whole list is replaced instead of edited, and the setter raises
                    // SearchResults.
                    SearchResults = searchResults.Select(account => new UserAccountViewModel(account)).ToList();
                }
            }
        }

        #endregion

        /// <summary>
        /// Resolves the same localized admin console help file that Help opens.
        /// </summary>
        private string GetHelpPath()
        {
            return HelpUtility.GetLocalizedHelpFilePath(@"Help\AdminConsole.chm");
        }

        [System.ComponentModel.Localizable(false)]
        public bool? ShowDialog()
        {
            // Caliburn's window manager applies these settings to the dialog window as properties:
            // no taskbar entry, and the application's DialogWindowStyle resource, which
            // FindResource requires to exist.
            Dictionary<string, object> settings = new Dictionary<string, object>();
            settings.Add("ShowInTaskbar", false);
            settings.Add("Style", Application.Current.FindResource("DialogWindowStyle"));
            // Returns the dialog result: true from Accept or a double-click, false from Cancel.
            return _windowManager.ShowDialog(this, null, settings);
        }
    }
}
