#pragma warning disable CS0628
#pragma warning disable CS0108
#pragma warning disable CS0162
#pragma warning disable CS0219
#pragma warning disable CS0414
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.Windows.Threading;
using Seagull.Repository;
using Seagull.Librarian.Core;
using PrintStation.Support;
using Seagull.Wpf.FilteredTreeView.Interfaces;
using Seagull.Wpf.FilteredTreeView.Filtration;
using PrintStation.DocumentLibrary;
using PrintStation.DocumentLibrary.Events;
using Seagull.Wpf.Extensions;
using Seagull.Wpf.FilteredTreeView;

namespace PrintStation.DocumentLibrary
{
    /// <summary>
    /// Caches one SiteData per directory path under the root and keeps it current from a
    /// RepositoryWatcher. Every read or write of _data happens under lock(_data). Once disposed,
    /// _data is null and the watcher handlers return without doing anything.
    /// </summary>
    public class Site: ISite, IDisposable
    {
		private RepositoryWatcher watcher = null;
		private bool _noCache;
		private bool _isInitialized;
		private bool _isDisposed;

		#region Flags

		/// <summary>
		/// Used to sort the file system objects
		/// </summary>
		[Flags]
		public enum SortFlags : int
		{
			/// <summary>
			/// Affects both folder and documents
			/// </summary>
			ByName = 0x01,
			/// <summary>
			/// Affects documents only
			/// </summary>
			ByFileType = 0x02
		}
		#endregion

		#region Properties

		/// <summary>
		/// Stores the data associated with a site.  This data contains the file system objects
		/// that can be refrenced with <see cref="PrintStation.DocumentLibrary.SiteData"/> class properties
		/// </summary>
		private Dictionary<string, SiteData> _data = new Dictionary<string, SiteData>();
		#endregion

		#region Public Functions

		/// <summary>
		/// Constrcutor
		/// </summary>
		/// <param name="name"></param>
		/// <param name="siteRoot"></param>
		public Site(string name, string siteRoot)
		{
			// A missing or empty root is rejected here, so every later member can assume
			// RootFolder existed at construction.
			if ((string.IsNullOrEmpty(siteRoot)) || (!RepositoryFolder.FromPath(siteRoot).Exists()))
			{
				throw new ArgumentException("Root path does not exist");
			}

			this.Name = name;
			this.RootFolder = siteRoot;
			this.SortBy = Site.SortFlags.ByFileType;

			// Caching is turned off only for a non-library path that equals its own path root,
			// compared case-insensitively. In that mode every GetSiteData call rebuilds the
			// directory contents.
			if (!Seagull.Repository.Path.HasLibPrefix(siteRoot))
			{
				string root = Seagull.Repository.Path.GetPathRoot(RootFolder);
				if (RootFolder.Equals(root, StringComparison.CurrentCultureIgnoreCase))
				{
					_noCache = true;
				}
			}

			using (new ScopedSecurityContext(ScopedSecurityContext.UISuppression.Suppress))
			{
				watcher = RepositoryWatcher.CreateInstance(siteRoot);
			}
				
			// Handlers are attached below, but events start only when InitDataThreadProc has
			// loaded the root successfully. Until then changes on disk are not tracked.
			watcher.IncludeSubdirectories = true;

			// The idea behind the _noCache watcher settings is to improve performance.
			// Asking the system for hundreds of FileSystemWatchers, one per directory, takes alot
			// resources. By selectively enabling notifications for directory name changes only, we 
			// (hopefully) limit the number of watchers that are created by clicking on directories 
			// within the left-pane and reduce that to none we we happen to be on a mapped network drive
			// or the drive of an unknown type.
			if (_noCache)
			{
				watcher.NotifyFilter = NotifyFilters.DirectoryName;
			}
			else
			{
				watcher.NotifyFilter = NotifyFilters.FileName
										| NotifyFilters.DirectoryName
										| NotifyFilters.Attributes
										| NotifyFilters.LastWrite;
			}

			watcher.Changed += new RepositoryWatcherEventHandler(Watcher_Changed);
			watcher.Created += new RepositoryWatcherEventHandler(Watcher_Created);
			watcher.Deleted += new RepositoryWatcherEventHandler(Watcher_Deleted);
			watcher.Error += new RepositoryWatcherErrorEventHandler(Watcher_Error);
			watcher.Renamed += new RepositoryWatcherRenamedEventHandler(Watcher_Renamed);
		}

		/// <summary>
		/// Destructor
		/// </summary>
		~Site()
		{
			Dispose(false);
		}

	    #endregion

		#region RepositoryWatcher Event Handlers

		/// <summary>
		/// This callback method is used to update the internal library tree whenever a 
		/// directory is renamed
		/// </summary>
		/// <param name="sender">Typically the file system watcher that triggered the event.</param>
		/// <param name="e">RepositoryRenameEventArgs</param>
		private void Watcher_Renamed(Object sender, RepositoryRenameEventArgs e)
        {
			Dictionary<string, SiteData> data = _data;
			if (data == null)
			{
				return;
			}

            if (e != null)
            {
				// A rename updates only directories already in the cache; an uncached directory is
				// read from disk when it is first requested. The old and new parent can differ, so
				// each is looked up separately.
				if (e.RepositoryItem is RepositoryFile)
                {
	                    // remove the old file
					string directory = Seagull.Repository.Path.GetDirectory(e.OldFullPath);
					if (!string.IsNullOrEmpty(directory))
					{
						lock (data)
						{
							if (data.ContainsKey(directory))
							{
								data[directory].RemoveFileByName(Seagull.Repository.Path.GetFileName(e.OldFullPath));
							}
						}
					}

					// add the new file.
					RepositoryFile fileItem = e.RepositoryItem as RepositoryFile;
					if (fileItem != null)
					{
						string newDirectory = Seagull.Repository.Path.GetDirectory(fileItem.FullName);
						lock (data)
						{
							if (data.ContainsKey(newDirectory))
							{
								data[newDirectory].AddFile(fileItem);
							}
						}
					}
                }
		        else if (e.RepositoryItem is RepositoryFolder)
		        {
			        // FolderChanged fires for every folder rename, even when neither parent is
			        // cached, and carries the old path alongside the new location.
			        RepositoryFolder folderItem = e.RepositoryItem as RepositoryFolder;
			        if (folderItem != null)
			        {
						// remove the old folder
						string oldDirectory = Seagull.Repository.Path.GetDirectory(e.OldFullPath);
						if (!string.IsNullOrEmpty(oldDirectory))
						{
							lock (data)
							{
								if (data.ContainsKey(oldDirectory))
								{
									data[oldDirectory].RemoveFolderByName(Seagull.Repository.Path.GetFileName(e.OldFullPath));
								}
							}
						}

						// add the new folder
						string newDir = Seagull.Repository.Path.GetDirectory(folderItem.FullName);
						lock (data)
						{
							if (data.ContainsKey(newDir))
							{
								data[newDir].AddFolder(folderItem);
							}
						}

						// inform the event subscribers
						OnFolderChange(new FoldersChangedEventArgs(LibraryChangeAction.Rename,
						                                           new LocationData(this, folderItem.FullName, folderItem), e.OldFullPath));
				    }
		        }
            }
        }

	    /// <summary>
	    /// Called for file system watcher errors
	    /// </summary>
	    /// <param name="sender"></param>
	    /// <param name="e"></param>
		void Watcher_Error(Object sender, RepositoryWatcherErrorEventArgs e)
		{
			if (_data == null)
			{
				return;
			}

			// WE NEVER GET NOTIFIED WHEN A RENAME HAPPENS ON A SUBDIRECTORY
			// YES, THIS IS A WORKAROUND
			System.Threading.ThreadPool.QueueUserWorkItem((o) =>
			{
				// The rebuild runs on a pool thread and holds the _data lock throughout, so all
				// other cache access waits until every directory is reread.
				string[] keys;
				SiteData sd;
				// The site may have been disposed since the error was queued.
				Dictionary<string, SiteData> data = this._data;
				if (data == null)
				{
					return;
				}

				lock (data)
				{
					// Keys are copied first because assigning _data[key] while enumerating Keys
					// would invalidate the enumerator.
					keys = new string[data.Keys.Count];
					data.Keys.CopyTo(keys, 0);

					foreach (string key in keys)
					{
						data[key] = null;
						try
						{
							sd = new SiteData(this, key);
							data[key] = sd;
						}
						catch
						{
							// A directory that can no longer be read is dropped from the cache
							// rather than kept stale.
							data.Remove(key);
						}
					}

					// If no cached directory could be rebuilt, the whole site is treated as gone
					// and shut down.
					if (data.Count == 0)
					{
						this.OnSiteDeleted();
					}
				}
			});
		}

	    /// <summary>
	    /// Callback for file/folder deletion
	    /// </summary>
	    /// <param name="sender">Typically the file system watcher that triggered the event.</param>
	    /// <param name="e">RepositoryWatcherEventArgs</param>
	    private void Watcher_Deleted(Object sender, RepositoryWatcherEventArgs e)
		{
			Dictionary<string, SiteData> data = _data;
			if (data == null)
			{
				return;
			}

		    if (e != null)
            {
                // Deletion events carry only a path, so the name is tried as a file first and then
                // as a folder. FolderChanged is raised only when a cached folder entry was
                // actually removed.
                string directory = Seagull.Repository.Path.GetDirectory(e.FullPath);

				lock (data)
				{
					if (data.ContainsKey(directory))
					{
						if (!data[directory].RemoveFileByName(Seagull.Repository.Path.GetFileName(e.FullPath)))
						{
							if (data[directory].RemoveFolderByName(Seagull.Repository.Path.GetFileName(e.FullPath)))
							{
								OnFolderChange(new FoldersChangedEventArgs(LibraryChangeAction.Delete, e.FullPath));
							}
						}
					}

					// Root deletion is detected by an exact, case-sensitive match against
					// RootFolder. OnSiteDeleted disposes the site, so _data is null for every
					// later event.
					if (e.FullPath == this.RootFolder)
					{
						this.OnSiteDeleted();
					}
				}
            }
        }

	    /// <summary>
	    /// Callback for when a new file or folder is created.
	    /// </summary>
	    /// <param name="sender">Typically the file system watcher that triggered the event.</param>
	    /// <param name="e">RepositoryWatcherEventArgs</param>
	    private void Watcher_Created(Object sender, RepositoryWatcherEventArgs e)
        {
			Dictionary<string, SiteData> data = _data;
			if (data == null)
			{
				return;
			}

            if (e != null)
            {
                // A new file or folder is added only to a cached parent, but FolderChanged for a
                // new folder is raised either way.
                if (e.RepositoryItem is RepositoryFile)
                {
					RepositoryFile fileItem = e.RepositoryItem as RepositoryFile;
					if (fileItem != null)
					{
						string directory = Seagull.Repository.Path.GetDirectory(fileItem.FullName);

						lock (data)
						{
							if (data.ContainsKey(directory))
							{
								data[directory].AddFile(fileItem);
							}
						}
					}
                }
                else if (e.RepositoryItem is RepositoryFolder)
                {
		            RepositoryFolder folderItem = e.RepositoryItem as RepositoryFolder;
			        if (folderItem != null)
			        {
						string directory = Seagull.Repository.Path.GetDirectory(folderItem.FullName);

						lock (data)
						{
							if (data.ContainsKey(directory))
							{
								data[directory].AddFolder(folderItem);
							}
						}

						OnFolderChange(new FoldersChangedEventArgs(LibraryChangeAction.Add, new LocationData(this, folderItem.FullName, folderItem)));
				    }
                }
            }
		}
		
	    /// <summary>
	    /// Invoked whenever a file/folder gets updated
	    /// </summary>
	    /// <param name="sender">Typically the file system watcher that triggered the event.</param>
	    /// <param name="e">RepositoryWatcherEventArgs</param>
	    private void Watcher_Changed(Object sender, RepositoryWatcherEventArgs e)
        {
			Dictionary<string, SiteData> data = _data;
			if (data == null)
			{
				return;
			}

            if (e != null)
            {
                if (e.RepositoryItem is RepositoryFile)
                {
					RepositoryFile fileItem = e.RepositoryItem as RepositoryFile;
					if (fileItem != null)
					{
						string directory = Seagull.Repository.Path.GetDirectory(fileItem.FullName);

						lock (data)
						{
							if (data.ContainsKey(directory) && data[directory].RemoveFile(fileItem))
							{
								// the remove method returns true, if a similar item was stored
								// within the data object, we then add the file back in place of it.
								// should that return false, we are notified for file changes
								// that have no bearing within the library -- usually temp files.
								data[directory].AddFile(fileItem);
							}
						}
					}
                }
                else if (e.RepositoryItem is RepositoryFolder)
                {
					RepositoryFolder folderItem = e.RepositoryItem as RepositoryFolder;
					if (folderItem != null)
					{
						string directory = Seagull.Repository.Path.GetDirectory(folderItem.FullName);

						lock (data)
						{
							// Folders follow the same replace-only-if-known rule as files, and a
							// folder change raises no FolderChanged.
							if (data.ContainsKey(directory) && data[directory].RemoveFolder(folderItem))
							{
								data[directory].AddFolder(folderItem);
							}
						}
					}
                }
			}
		}
	    #endregion

	    #region Properties

		/// <summary>
		/// Options used to sort the Site
		/// </summary>
		public Site.SortFlags SortBy
		{
			// Defaults to ByFileType alone, set in the constructor.
			get;
			set;
		}

		public string Name
		{
			get;
			private set;
		}

		public string RootFolder
		{
			get;
			private set;
		}

		public IRepositoryFilter Filterer
		{
		    get;
            set;
		}

		public string Title
		{
		    get;
            set;
        }

		public Double Zoom
		{
		    get;
            set;
        }

		public Guid SiteId
		{
		    get;
            set;
        }

	    #endregion

	    #region Public Functions
		/// <summary>
		/// Returns the data for the requested enum and path synchronously
		/// </summary>
		/// <param name="path">Directory to scan</param>
		/// <param name="filter"><c>true</c> to filter the results based on the users file system permissions</param>
		/// <returns><see cref="PrintStation.DocumentLibrary.SiteData"/></returns>
		public SiteData GetDataForPath(string path, bool filter)
		{
			// Returns null for a path that does not exist instead of throwing, and does not wait
			// for root initialization.
			if (IsDisposed)
				throw new ObjectDisposedException(this.RootFolder);

			if (RepositoryFolder.FromPath(path).Exists())
			{
				return GetSiteData(path, filter);
			}

			return null;
		}

		/// <summary>
		/// Returns the data for the requested enum and path asynchronously
		/// </summary>
		/// <param name="path">Directory to scan</param>
		/// <param name="filter"><c>true</c> to filter the results based on the users file system permissions</param>
		/// <param name="callback"><see cref="PrintStation.DocumentLibrary.Events.GetDataCallBack"/></param>
		public void GetDataAsyncForPath(string path, bool filter, GetDataCallBack callback)
		{
			if (IsDisposed)
				throw new ObjectDisposedException(this.RootFolder);

			// The caller's dispatcher is captured so the callback later runs on the thread that
			// made the request, not on the worker thread.
			Dispatcher calling = Dispatcher.CurrentDispatcher;

			if (callback == null)
				throw new ArgumentNullException("A callback must be specified");

			Thread thread = new Thread(new ParameterizedThreadStart(GetDataThreadProc));
			thread.IsBackground = true;
			thread.Start(new DataAsyncArgs(calling, path, filter, callback));
		}

		/// <summary>
		/// This is the thread proc used by GetDataAsync to retrieve data in 
		/// a background thread
		/// </summary>
		/// <param name="state">state is expected to be a DataAsyncArgs</param>
		private void GetDataThreadProc(Object state)
		{
			// Invalid state or an empty path returns without invoking the callback, so the caller
			// gets no reply at all in those cases.
			if ((state == null) || (!(state is DataAsyncArgs)))
				return;

			DataAsyncArgs args = state as DataAsyncArgs;

			if (args == null)
				return;

			// cache the dispatcher and the callback method because the args can
			// potentially be destroyed before the caller is notified.
			Dispatcher calling = args.CallingDispatcher;
			GetDataCallBack callback = args.Callback;

			// make sure that there is a path value to check
			if (string.IsNullOrEmpty(args.Path))
				return;	// silent fail here is fine

			GetDataCallbackArgs retArgs = new GetDataCallbackArgs();
			try
			{
				// Waits for InitDataThreadProc to finish. Only InitalizeRootPath starts it, so an
				// async request completes only after that has been called.
				while (!_isInitialized)
				{
					Thread.Sleep(100);
				}

				if (RepositoryFolder.FromPath(args.Path).Exists())
				{
					retArgs.SiteData = GetSiteData(args.Path, args.UseFilter);
				}
				else
				{
					retArgs.Exception = new ArgumentException("Path does not exist");
				}
			}
			catch (Exception ex)
			{
				// SiteData stays null whenever Exception is set. A null SiteData with no exception
				// means the directory could not be read.
				retArgs.Exception = ex;
			}
			finally
			{
				// only raise the calling dispatcher if:
				// a) we still have a reference to the calling dispatcher
				// b) we still have a reference to the callback
				if ((calling != null) && (callback != null))
				{
					// BeginInvoke queues the callback and returns, so this worker thread ends
					// without waiting for the UI.
					calling.BeginInvoke(callback, args.Path, retArgs);
				}
			}
		}

		/// <summary>
		/// This thread procedure is used to iterate through known root node directories on the system and build their data for faster performance
		/// </summary>
		/// <param name="state"></param>
		private void InitDataThreadProc(Object state)
		{
			// Loading the root fills the cache, and watcher events are started only if that load
			// succeeds.
			if ((state != null) && (state is DataAsyncArgs))
			{
				DataAsyncArgs args = state as DataAsyncArgs;
				if (args != null)
				{
					if (!string.IsNullOrEmpty(args.Path))
					{
						SiteData result = GetSiteData(args.Path, args.UseFilter);
						// Dispose switches the watcher off and drops it under the same lock, so a
						// site disposed while its root loads is not started again.
						RepositoryWatcher current = watcher;
						if ((result != null) && (current != null))
						{
							lock (current)
							{
								if (watcher != null)
									current.EnableRaisingEvents = true;
							}
							Debug.WriteLine("Initializing " + args.Path + " for optimization");
						}
					}
				}
			}

			// Set even when the root could not be loaded, so waiting GetDataThreadProc calls are
			// released in every case.
			_isInitialized = true;
		}

		/// <summary>
		/// A thread safe way to access the library site data.
		/// </summary>
		/// <param name="path"></param>
		/// <param name="filter"></param>
		/// <returns></returns>
		private SiteData GetSiteData(string path, bool filter)
		{
			// Taken once: Dispose may null _data while this runs on the loader thread.
			Dictionary<string, SiteData> data = _data;
			if (data == null)
				return null;

			SiteData ret;

			lock (data)
			{
				// Uncached mode rebuilds on every call and overwrites the stored entry. A failed
				// read returns null but leaves any previous entry in place.
				if (_noCache)
				{
					try
					{
						ret = new SiteData(this, path);
						if (data.ContainsKey(path))
						{
							data[path] = ret;
						}
						else
						{
							data.Add(path, ret);
						}
					}
					catch
					{
						ret = null;
					}
				}
				else
				{
					// Cached mode returns the first successfully built instance for a path until a
					// watcher error rebuilds it.
					if (data.ContainsKey(path))
					{
						// If a thread dequeues a path to optimize, and another thread
						// tries to call GetSiteData for that same path, there is a small
						// window where _data[path] is null, InitThreadProcedure swaps
						// in the SiteData instance.
						while (data[path] == null)
						{
							Thread.Sleep(100);
						}
						ret = data[path];
					}
					else
					{
						try
						{
							// Add a null SiteData value as a placeholder until the 
							// object is constructed below. This will prevent other 
							// threads from trying to construct the same object.
							//
							data.Add(path, null);
							ret = new SiteData(this, path);
							data[path] = ret;
						}
						catch
						{
							// remove the dummy placeholder, calling function will handle
							// the null return.
							//
							if (data.ContainsKey(path))
							{
								data.Remove(path);
							}
							ret = null;
						}
					}
				}
			}

			if (ret != null)
			{
				// With filtering on, the caller gets a FilteredSiteData wrapper around the cached
				// object, not the cached instance itself.
				if (filter && Filterer != null)
				{
					return new FilteredSiteData(ret, this.Filterer);
				}
			}

			return ret;
		}
		#endregion

		#region Events
		/// <summary>
		/// An even that is raised priot to a folder being added, changed, renamed, or deleted
		/// </summary>
	    public event FolderChange FolderChanged;

		/// <summary>
		/// An event that is raised after this instance has been deleted
		/// </summary>
	    public event EventHandler SiteDeleted;
		
		/// <summary>
		/// This is the callback event OnFolderChanged that gets executed on the
		/// GUI thread.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnFolderChange(FoldersChangedEventArgs e)
		{
			// Handlers run on the application dispatcher. From another thread they are queued, not
			// waited for: Watcher_Deleted raises this while holding the _data lock, which the UI
			// thread may be waiting for in GetDataForPath or Clear.
			FolderChange eh = this.FolderChanged;

			if (eh != null)
			{
				// check to see if this is a cross thread event.
				if (Application.Current.Dispatcher.CheckAccess())
				{
					// fire off the event quickly if the target thread
					// owns the dispather
					eh(this, e);
				}
				else
				{
					// if the dispatcher isn't owned by the target thread
					// then queue the event at the top priority to execute
					// on the correct thread.
					Application.Current.Dispatcher.BeginInvoke(eh, DispatcherPriority.Send, this, e);
				}
			}
		}

		/// <summary>
		/// Raised to notify subscribers that this file system directory no longer exists
		/// and this instance has been disposed.
		/// </summary>
		protected virtual void OnSiteDeleted()
		{
			// Shutdown runs before subscribers are told, so handlers already see IsDisposed as
			// true and the cache gone.
			Shutdown();
			EventHandler eh = this.SiteDeleted;
			if (eh != null)
			{
				// check to see if this is a cross thread event.
				if (Application.Current.Dispatcher.CheckAccess())
				{
					// fire off the event quickly if the target thread
					// owns the dispather
					eh(this, new EventArgs());
				}
				else
				{
					// if the dispatcher isn't owned by the target thread
					// then queue the event at the top priority to execute
					// on the correct thread.
					Application.Current.Dispatcher.BeginInvoke(eh, DispatcherPriority.Send, this, new EventArgs());
				}
			}
		}
		#endregion

		#region Empty Interface Members
		public bool ShowNavigationTree { get; set; }
		public bool NavigationTreeAllowCustomImages { get; set; }
		public Dock? NavigationTreeImageLocation { get; set; }
		public bool IsPublicRootFolder { get; set; }
		/// <summary>
		/// View always throws NotSupportedException, so callers going through ISite must not read
		/// it on a Site.
		/// </summary>
		public ResourceDictionary View { get { throw new NotSupportedException(); } }
		#endregion

		#region Shutdown and Disposal
		/// <summary>
		/// CLear all general items associated with the Site
		/// </summary>
		public void Clear()
		{
            lock (_data)
            {
                _data.Clear();
            }
		}

		/// <summary>
		/// Shutdown the site
		/// </summary>
		public void Shutdown()
		{
			Dispose(true);
		}

		/// <summary>
		/// Gathers all sub directories and files within the Root Path and places into memory optmistically
		/// </summary>
		public void InitalizeRootPath()
		{
			// Calls made before the first load finishes each start another loader thread. Once
			// _isInitialized is set, this does nothing.
			if (this._isDisposed)
				throw new ObjectDisposedException(this.RootFolder);

			if (!_isInitialized)
			{
				Thread initThread = new Thread(new ParameterizedThreadStart(InitDataThreadProc));
				initThread.IsBackground = true;
				// The loader gets no dispatcher or callback and reads unfiltered, because it only
				// primes the cache.
				initThread.Start(new DataAsyncArgs(null, this.RootFolder, false, null));
			}
		}

        /// <summary>
        /// Test another site for equality
        /// This is used in place of [Site].equals because that object is likely cached within a GUI element
        /// i.e. TreeViewItem.DataContext but the rest of the requried data won't have been loaded
        /// </summary>
        /// <param name="another"></param>
        /// <returns></returns>
        public bool IsEqual(ISite another)
        {
            // Compares configuration, not cached contents. Name, root and title ignore case,
            // Filterer is compared only for presence, and Zoom and SortBy are not compared. A
            // disposed site is never equal to anything, itself included.
            Site anotherSite = another as Site;
            if (anotherSite == null)
            {
                return false;
            }

            if (anotherSite.IsDisposed)
                return false;

            if (IsDisposed)
                return false;

            if (!string.Equals(Name, anotherSite.Name, StringComparison.CurrentCultureIgnoreCase))
            {
                return false;
            }
            if (!string.Equals(RootFolder, anotherSite.RootFolder, StringComparison.CurrentCultureIgnoreCase))
            {
                return false;
            }
            if ((Filterer == null) && (anotherSite.Filterer != null))
            {
                return false;
            }
            if ((Filterer != null) && (anotherSite.Filterer == null))
            {
                return false;
            }
            if (!string.Equals(Title, anotherSite.Title, StringComparison.CurrentCultureIgnoreCase))
            {
                return false;
            }
            if (SiteId != anotherSite.SiteId)
            {
                return false;
            }
            if (ShowNavigationTree != anotherSite.ShowNavigationTree)
            {
                return false;
            }
            if (IsPublicRootFolder != anotherSite.IsPublicRootFolder)
            {
                return false;
            }

            return true;
        }
		
		/// <summary>
		/// Releases both managed and native resources
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
            GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases either managed and native resources, syncs with destructor
		/// </summary>
		/// <param name="disposing"></param>
		public void Dispose(bool disposing)
		{
			// Repeated calls do nothing after the first. The finalizer passes false and only sets
			// the flag, since _data and the watcher may already have been finalized.
			if (!this._isDisposed)
			{
				if (disposing)
				{
					if (this._data != null)
					{
						// Nulling _data makes any watcher handler that starts later return early on
						// its null check; one already past it works on the cleared cache it took.
						this.Clear();
						this._data = null;
					}

					if (this.watcher != null)
					{
                        // Events are switched off before disposal so no new handler starts against
                        // a half-disposed site.
						lock (this.watcher)
						{
							this.watcher.EnableRaisingEvents = false;
							this.watcher.Dispose();
							this.watcher = null;
						}
					}
				}

				this._isDisposed = true;
            }
        }

		/// <summary>
		/// Confirms the site is disposed
		/// </summary>
		public bool IsDisposed
		{
			get
			{
				return this._isDisposed;
			}
		}
		#endregion
    }
}
