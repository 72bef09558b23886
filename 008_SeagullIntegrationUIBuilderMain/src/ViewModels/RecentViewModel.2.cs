/*
 * Backs the recent-files panel: the list is loaded when the startup message arrives and saved when
 * the shutdown message arrives, both received through the event aggregator subscribed in the
 * constructor. RecentItems stays null until that startup message is handled. The view reads pinned
 * and unpinned collections plus several flags derived from the list. Context-menu commands act on
 * the item last recorded by the SelectedRecentItem setter. Every change to the list ends with
 * NotifyPropertyChanges, which re-raises all derived properties together.
 */
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows;
using Caliburn.Micro;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Messages;
using Seagull.Wpf;
using Seagull.IntegrationUI.Builder.Main.Models.Core;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
	public class RecentViewModel : Screen
		, IHandle<ApplicationShutdownMessage>
		, IHandle<ApplicationStartupMessage>
	{
		private RecentList _recentList;
		private RecentItem _selectedRecentItem;

		public RecentViewModel()
		{
			var eventAggregator = IoC.Get<IEventAggregator>();
			eventAggregator.Subscribe( this );
		}

		public RecentList RecentItems
		{
			get { return _recentList; }
			set
			{
				_recentList = value;
				NotifyOfPropertyChange( () => RecentItems );
			}
		}

		/// <summary>
		/// The getter always returns null, so the view never sees a held selection; the setter
		/// keeps the last non-null item in _selectedRecentItem for the context commands, and
		/// setting null leaves the previous item stored.
		/// </summary>
		public RecentItem SelectedRecentItem
		{
			get
			{
				return null;
			}
			set
			{
				if( value != null )
				{
					_selectedRecentItem = value;
				}
				NotifyOfPropertyChange( () => SelectedRecentItem );
			}
		}

		public ObservableCollection<RecentItem> PinnedItems
		{ 
			get
			{
				return RecentItems.PinnedItems;
			}
		}
		public ObservableCollection<RecentItem> UnPinnedItems 
		{ 
			get
			{
				return RecentItems.UnPinnedItems;
			}
		}

		public bool HasPinnedItems
		{
			get
			{
				return RecentItems.PinnedItems.Count > 0;
			}
		}
		public bool HasUnPinnedItems
		{
			get
			{
				return RecentItems.UnPinnedItems.Count > 0;
			}
		}
		public bool HasRecentItems
		{
			get
			{
				return RecentItems.Count > 0;
			}
		}
		public bool HasNoRecentItems
		{
			get
			{
				return RecentItems.Count == 0;
			}
		}
		
		/// <summary>
		/// False when exactly one group has items; true when both have items or both are empty.
		/// </summary>
		public bool ShowSeparator
		{
			get 
			{ 
				if(    ( ! HasPinnedItems ) 
					&& ( HasUnPinnedItems ) )
				{
					return false;
				}
				if(    ( HasPinnedItems )
					&& ( ! HasUnPinnedItems ) )
				{
					return false;
				}
				return true; 
			}
		}

		public void UnPinRecentItem( object recentItem )
		{
			var targetItem = recentItem as RecentItem;
			PinRecentItem( targetItem, false );
		}
		public void PinRecentItem( object recentItem )
		{
			var targetItem = recentItem as RecentItem;
			PinRecentItem( targetItem, true );
		}
		/// <summary>
		/// Sets the pin flag, then refreshes every derived property so the item moves between
		/// groups and the separator updates.
		/// </summary>
		private void PinRecentItem( RecentItem item, bool pin )
		{
			item.IsPinned = pin;
			NotifyPropertyChanges();
		}

		public void ExecuteOpenRecent( object recentItem )
		{
			BusyCursor.Wait();
			var targetItem = recentItem as RecentItem;
			if( targetItem != null )
			{
				var shellView = IoC.Get<ShellViewModel>();
				// When the shell reports the document could not be opened, its entry is deleted
				// from the list.
				bool wasOpened = shellView.OpenDocument( targetItem.Path, true );
				if( ! wasOpened )
				{
					if( RecentItems != null )
					{
						RecentItems.DeleteItem( targetItem.Path );
						NotifyPropertyChanges();
					}
				}
			}
		}

		public void ExecuteContextOpenRecent()
		{
			if( _selectedRecentItem == null )
			{
				return;
			}
			ExecuteOpenRecent( _selectedRecentItem );
		}

		public void ExecuteCopyPathToClipboard()
		{
			if( _selectedRecentItem == null )
			{
				return;
			}
			Clipboard.SetText( _selectedRecentItem.Path );
		}

		public void ExecutePinToList()
		{
			if( _selectedRecentItem == null )
			{
				return;
			}
			_selectedRecentItem.IsPinned = true;
			NotifyPropertyChanges();
		}

		public void ExecuteUnPinFromList()
		{
			if( _selectedRecentItem == null )
			{
				return;
			}
			_selectedRecentItem.IsPinned = false;
			NotifyPropertyChanges();
		}

		public void ExecuteRemoveFromList()
		{
			if( _selectedRecentItem == null )
			{
				return;
			}
			if( RecentItems != null )
			{
				RecentItems.DeleteItem( _selectedRecentItem.Path );
				NotifyPropertyChanges();
			}
		}

		/// <summary>
		/// A selected item is required, yet all unpinned entries are deleted whichever item is
		/// selected.
		/// </summary>
		public void ExecuteClearUnPinnedItems()
		{
			if( _selectedRecentItem == null )
			{
				return;
			}
			if( RecentItems == null )
			{
				return;
			}
			var unpinnedItems = UnPinnedItems;
			foreach( var item in unpinnedItems )
			{
				RecentItems.DeleteItem( item.Path );
			}
			NotifyPropertyChanges();
		}

		/// <summary>
		/// Notifications are raised even when no list is loaded yet.
		/// </summary>
		public void AddRecentItem( string filePath )
		{
			if( RecentItems != null )
			{
				RecentItems.AddItem( filePath );
			}
			NotifyPropertyChanges();
		}

		/// <summary>
		/// Pinning, deleting or adding can change any of these, so all of them are raised together.
		/// </summary>
		public void NotifyPropertyChanges()
		{
			NotifyOfPropertyChange( () => RecentItems );
			NotifyOfPropertyChange( () => PinnedItems );
			NotifyOfPropertyChange( () => UnPinnedItems );
			NotifyOfPropertyChange( () => HasPinnedItems );
			NotifyOfPropertyChange( () => HasUnPinnedItems );
			NotifyOfPropertyChange( () => HasRecentItems );
			NotifyOfPropertyChange( () => HasNoRecentItems );
			NotifyOfPropertyChange( () => ShowSeparator );
		}

		public void Handle( ApplicationStartupMessage message )
		{
			if( message == null )
			{
				return;
			}

			RecentItems = RecentList.Load();
			// Wiring this callback lets property changes on the loaded items, such as pin toggles,
			// refresh every derived binding.
			RecentItems.RecentItemPropertyChanged = () => { NotifyPropertyChanges(); };
		}

		public void Handle( ApplicationShutdownMessage message )
		{
			if( message == null )
			{
				return;
			}
			if( RecentItems != null )
			{
				RecentItems.Save();
			}
		}

		/// <summary>
		/// Refreshes the bindings before base activation, so the view shows the current list each
		/// time it is activated.
		/// </summary>
		protected override void OnActivate()
		{
			NotifyPropertyChanges();
			base.OnActivate();
		}
	}
}
