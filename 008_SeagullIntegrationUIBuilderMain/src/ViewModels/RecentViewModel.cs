using System.Collections.ObjectModel;
using System.Windows;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Messages;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.Wpf;
using Caliburn.Micro;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    /// <summary>
    /// Documents control view model
    /// </summary>
    public class RecentViewModel : Screen,
        IHandle<ApplicationShutdownMessage>,
        IHandle<ApplicationStartupMessage>
    {

        #region fields

        /// <summary>
        /// Null until the startup message loads it; the commands check for that before touching the
        /// list.
        /// </summary>
        private RecentList _recentList;
        private RecentItem _selectedRecentItem; // For context menu

        #endregion

        /// <summary>
        /// Creates an instance of this class
        /// </summary>
        public RecentViewModel()
        {
            var events = IoC.Get<IEventAggregator>();
            // Subscribed here so the startup and shutdown messages that load and save the list
            // reach this instance.
            events.Subscribe(this);    
        }

        #region properties

        /// <summary>
        /// Gets or sets the RecentItems item
        /// </summary>
        public RecentList RecentItems
        {
            get { return _recentList; }
            set
            {
                _recentList = value; 
                NotifyOfPropertyChange(() => RecentItems);
            }
        }

        /// <summary>
        /// Gets or set the selected recent item
        /// </summary>
        public RecentItem SelectedRecentItem
        {
            // The getter always returns null, so no row stays selected in the view; the setter
            // keeps the last non-null item for the context menu commands, and setting null leaves
            // it unchanged.
            get { return null; }
            set
            {
                if (value != null)
                {
                    _selectedRecentItem = value;
                }

                NotifyOfPropertyChange(() => SelectedRecentItem);
            }
        }

        /// <summary>
        /// Gets the pinned items
        /// </summary>
        public ObservableCollection<RecentItem> PinnedItems
        {
            get { return RecentItems.PinnedItems; }
        }

        /// <summary>
        /// Gets the unpinned items
        /// </summary>
        public ObservableCollection<RecentItem> UnPinnedItems
        {
            get { return RecentItems.UnPinnedItems; }
        }

        /// <summary>
        /// Gets the has pinned items 
        /// </summary>
        public bool HasPinnedItems
        {
            get { return RecentItems.PinnedItems.Count > 0; }
        }

        /// <summary>
        /// Gets the has unpinned items 
        /// </summary>
        public bool HasUnPinnedItems
        {
            get { return RecentItems.UnPinnedItems.Count > 0; }
        }

        /// <summary>
        /// Gets the has recent items 
        /// </summary>
        public bool HasRecentItems
        {
            get { return RecentItems.Count > 0; }
        }

        /// <summary>
        /// Gets the has No recent items 
        /// </summary>
        public bool HasNoRecentItems
        {
            get { return RecentItems.Count == 0; }
        }

        /// <summary>
        /// Gets if the RecentItems should show separator icon
        /// </summary>
        public bool ShowSeparator
        {
            get
            {
                // The separator shows only when both groups have items or both are empty: 2 pinned
                // and 0 unpinned gives false, 2 and 3 gives true, 0 and 0 gives true.
                if (HasPinnedItems == false && HasUnPinnedItems)
                {
                    return false;
                }

                if (HasPinnedItems && HasUnPinnedItems == false)
                {
                    return false;
                }

                return true;
            }
        }

        #endregion

        #region methods

        /// <summary>
        ///		Unpins the given RecentItem item
        /// </summary>
        /// <param name="recentItem">Item to unpin from list</param>
        public void UnPinRecentItem(object recentItem)
        {
            var item = recentItem as RecentItem;
            const bool pin = false;
            PinRecentItem(item, pin);
        }

        /// <summary>
        ///		Pins the given RecentItem item
        /// </summary>
        /// <param name="recentItem">Item to pin to list</param>
        public void PinRecentItem(object recentItem)
        {
            var item = recentItem as RecentItem;
            const bool pin = true;
            PinRecentItem(item, pin);
        }

        /// <summary>
        ///		Pins the given RecentItem item
        /// </summary>
        /// <param name="item">Item to pin to list</param>
        /// <param name="pin">true = pins it, false = unpins it</param>
        private void PinRecentItem(RecentItem item, bool pin)
        {
            // The pin flag is set on the item itself, so the view is refreshed through
            // NotifyPropertyChanges afterwards.
            item.IsPinned = pin;
            NotifyPropertyChanges();
        }

        /// <summary>
        ///		Executes a click event by the user, attempts to open the file
        /// </summary>
        /// <param name="recentItem">Item to open</param>
        public void ExecuteOpenRecent(object recentItem)
		{
            BusyCursor.Wait();
            var item = recentItem as RecentItem;
            if (item == null)
            {
                return;
            }
            var host = IoC.Get<ShellViewModel>();

            // On success an unpinned item moves to the top by deleting it by path and reinserting
            // it at index 0; a pinned item keeps its place.
            if (host.OpenDocument(item.Path, true))
            {
                if(RecentItems != null)
                {
                    if(item.IsPinned == false)
                    {
                        RecentItems.DeleteItem(item.Path);
                        RecentItems.Insert(0, item);
                        NotifyPropertyChanges();
                    }
                }
            }
            else
            {
                // File does not exist anymore, remove from list
                if (RecentItems != null)
                {
                    RecentItems.DeleteItem(item.Path);
                    NotifyPropertyChanges();
                }
            }
		}

        /// <summary>
        ///		Executes the open recent item from it's right click menu 
        /// </summary>
        public void ExecuteContextOpenRecent()
        {
            // Context commands act on the item kept by the SelectedRecentItem setter and do
            // nothing before one is set.
            if (_selectedRecentItem == null)
                return;

            ExecuteOpenRecent(_selectedRecentItem);
        }

        /// <summary>
        ///		Copy path to clipboard by right click menu
        /// </summary>
        public void ExecuteCopyPathToClipboard()
        {
            //rightClickmenu event to copy path to clipboard
            if (_selectedRecentItem == null)
                return;

            Clipboard.SetText(_selectedRecentItem.Path);
        }

        /// <summary>
        ///		Pins the selected recent item 
        /// </summary>
        public void ExecutePinToList()
        {
            if (_selectedRecentItem == null)
                return;

            //pin the item
            _selectedRecentItem.IsPinned = true;
            NotifyPropertyChanges();
        }

        /// <summary>
        ///		Unpins it from the user created list
        /// </summary>
        public void ExecuteUnPinFromList()
        {
            if (_selectedRecentItem == null)
                return;

            _selectedRecentItem.IsPinned = false;
            NotifyPropertyChanges();
        }

        /// <summary>
        ///		Removes it from the list totally
        /// </summary>
        public void ExecuteRemoveFromList()
        {
            if (_selectedRecentItem == null)
                return;

            if (RecentItems != null)
            {
                RecentItems.DeleteItem(_selectedRecentItem.Path);
                NotifyPropertyChanges();
            }
        }

        /// <summary>
        ///		Clears all unpinned items from the user created list
        /// </summary>
        public void ExecuteClearUnPinnedItems()
        {
            // Clearing needs a context menu item to have been chosen, even though it acts on every
            // unpinned item.
            if (_selectedRecentItem == null)
                return;

            if (RecentItems == null)
            {
                return;
            }

            var items = UnPinnedItems;
            foreach (var item in items)
            {
                RecentItems.DeleteItem(item.Path);
            }
            NotifyPropertyChanges();
        }

        /// <summary>
        ///		Adds the given recent item to the list
        /// </summary>
        /// <param name="filePath">File path to add to the list</param>
        public void AddRecentItem(string filePath)
        {
            if (RecentItems != null)
            {
                RecentItems.AddItem(filePath);
            }
            // Raised even when the list has not been loaded yet.
            NotifyPropertyChanges();
        }

        /// <summary>
        ///		Notifies of all property changes that may affect 
        ///		the collection being bound
        /// </summary>
        public void NotifyPropertyChanges()
        {
            // Every property below is derived from the list, so all are raised together after any
            // change; leaving one out lets its binding show stale state, such as the separator or
            // the empty-list message.
            NotifyOfPropertyChange(() => RecentItems);
            NotifyOfPropertyChange(() => PinnedItems);
            NotifyOfPropertyChange(() => UnPinnedItems);
            NotifyOfPropertyChange(() => HasPinnedItems);
            NotifyOfPropertyChange(() => HasUnPinnedItems);
            NotifyOfPropertyChange(() => HasRecentItems);
            NotifyOfPropertyChange(() => HasNoRecentItems);
            NotifyOfPropertyChange(() => ShowSeparator);
        }

        #endregion

        #region event handlers 
        /// <summary>
        ///		Called when the shell sends an application start up message
        /// </summary>
        /// <param name="message">The incoming start up message</param>
        public void Handle(ApplicationStartupMessage message)
        {
            if (message == null)
            {
                return;
            }

            if (RecentItems == null)
            {
                // Loaded only once; a repeated startup message keeps the current list.
                RecentItems = RecentList.Load();
                // Changes reported by the list through this callback refresh the same bound
                // properties.
                RecentItems.RecentItemPropertyChanged = () => NotifyPropertyChanges();
            }
        }


        /// <summary>
        ///		Called when the shell sends an application shutdown message
        /// </summary>
        /// <param name="message">The incoming shutdown message</param>
        public void Handle(ApplicationShutdownMessage message)
        {
            if (message == null)
            {
                return;
            }

            if (RecentItems != null)
            {
                // Saved only if it was loaded; a shutdown before startup writes nothing.
                RecentItems.Save();
            }
        }
        #endregion

        #region overrides

        /// <summary>
        ///		We are being shown, we must call is here instead of on
        ///		the handle above because by the time the shell has shown
        ///		we are not being notified properly and dont update the
        ///		collections ....
        /// </summary>
        protected override void OnActivate()
        {
            NotifyPropertyChanges();
            base.OnActivate();
        }

        #endregion
    }
}
