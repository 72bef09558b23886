/*
 * Watches a remote SFTP folder by polling it on a timer and raising created, deleted, renamed and
 * changed events the way a FileSystemWatcher would. Setting EnableRaisingEvents to true starts a
 * one-shot timer, and each TimerCallback lists the folder through a lazily built SFTP client and
 * compares the listing with the one cached in folderObjects for that path. Added and removed names
 * are then matched up as renames, and entries left over become creations or deletions. Size and
 * modification-time differences between entries with the same name become change events. The cache
 * is keyed by folder path, and each new listing replaces the cached one at the end of every poll.
 */
using System;
using System.Threading;
using System.IO;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SBSftpCommon;
using SBSimpleSftp;
using SBSSHCommon;
using SBSSHKeyStorage;
using Seagull.Repository.Exceptions;

namespace Seagull.Repository.Repositories.SFTP
{
	internal class SFTP_Watcher : RepositoryWatcher
	{
		/// <summary>
		/// Runs once before the first watcher is created, so the SFTP library license is in place
		/// before any client is built.
		/// </summary>
		static SFTP_Watcher()
		{
			SFTPUtilities.ApplySecureBlackBoxLicense();
		}

		private object _watcherLock = new object();
		private bool _watcherRunning = false;
		private NotifyFilters _notifyFilter;
		/// <summary>
		/// NotifyFilter is masked with these flags, so any other NotifyFilters bits a caller sets
		/// are dropped silently.
		/// </summary>
		private NotifyFilters _validNotifyFilters = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.Size | NotifyFilters.LastWrite;
		private const int DefaultPollingInterval = 3000;

		private const int AuthTypePublicKey = 2;
		private const int AuthTypePassword = 4;
		private const int AuthTypeKeyboard = 16;

		/// <summary>
		/// Bit flags passed to IsAttributeIncluded to check whether the server reported a size or a
		/// modification time for an entry.
		/// </summary>
		private const int SftpAttributeSize = 1;
		private const int SftpAttributeMTime = 128;

		private SBSimpleSftp.TElSimpleSFTPClient _sftpClient;

		/// <summary>
		/// Last listing seen for each polled folder path. A path with no entry yet has no baseline,
		/// so its first poll raises no events.
		/// </summary>
		private Dictionary<string, List<TElSftpFileInfo>> folderObjects = new Dictionary<string, List<TElSftpFileInfo>>();
		private Timer _timer;
		private int _pollingInterval = DefaultPollingInterval;
		private bool _isDisposed;
		private string _path = string.Empty;

		public override string Path
		{
			get
			{
				return _path;
			}

			set
			{
				// Rejects null and empty paths because GetDirectoryObjects and SetupClient both
				// parse the path as a Uri.
				if (string.IsNullOrEmpty(value))
				{
					throw new RepositoryException(Seagull.Repository.Properties.Resources.Msg_Repository_Watcher_PathNullOrEmpty);
				}

				// The path cannot change while polling runs, because cached listings are keyed by
				// paths built from it.
				lock (_watcherLock)
				{
					if (_watcherRunning)
					{
						throw new RepositoryException(Seagull.Repository.Properties.Resources.MSG_Repository_Watcher_CannotChangePath);
					}
				}

				_path = value;
			}
		}

		public override bool EnableRaisingEvents
		{
			get
			{
				lock (_watcherLock)
				{
					return _watcherRunning;
				}
			}

			set
			{
				lock (_watcherLock)
				{
					// Setting the current value again returns at once and does not restart the
					// timer.
					if (_watcherRunning == value)
					{
						return;
					}

					if (value)
					{
						StartPolling();
					}
					else
					{
						StopPolling();
					}

					_watcherRunning = value;
				}
			}
		}

		public override NotifyFilters NotifyFilter
		{
			get
			{
				return _notifyFilter;
			}

			set
			{
				_notifyFilter = value & _validNotifyFilters;
			}
		}


		private void StartPolling(int dueTime = 0, int interval = DefaultPollingInterval) 
		{
			if (_timer != null)
			{
				_timer.Dispose();
			}

			_pollingInterval = interval;
			_timer = new Timer(TimerCallback);
			// Period is Infinite, so the timer fires once, and TimerCallback re-arms it after each
			// poll. This keeps polls from overlapping when a poll takes longer than the interval.
			_timer.Change(dueTime, Timeout.Infinite);
		}

		private void TimerCallback(object state)
		{
			Stopwatch sw = new Stopwatch();
			int dueTime = 0;
			bool isRunning;

			if (CancelToken.IsCancellationRequested)
			{
				EnableRaisingEvents = false;
				return;
			}

			try
			{
				do
				{
					lock (_watcherLock)
					{
						isRunning = _watcherRunning;
					}

					sw.Restart();

					PollingFolderStatus();

					sw.Stop();
					// Waits only for what is left of the interval. With 3000 ms and a poll taking
					// 1200 ms, the next poll is due in 1800 ms. A poll taking 3500 ms gives -500,
					// so the loop polls again at once without re-arming the timer.
					dueTime = Math.Min(_pollingInterval - (int)sw.Elapsed.TotalMilliseconds, _pollingInterval);

					// Cancellation is checked before and after each poll. Turning
					// EnableRaisingEvents off here disposes the timer, so the callback must not
					// re-arm it below.
					if (CancelToken.IsCancellationRequested)
					{
						EnableRaisingEvents = false;
						isRunning = false;
					}
				}
				while (dueTime <= 0 && isRunning != false);

				if (isRunning)
				{
					_timer.Change(dueTime, Timeout.Infinite);
				}
			}
			catch (Exception e)
			{
				// Any failure, such as a connection or listing error, stops polling before the
				// error event is raised, so the watcher does not keep retrying.
				EnableRaisingEvents = false;
				OnError(new RepositoryWatcherErrorEventArgs(e));
			}
		}

		/// <summary>
		/// Stops the monitoring of changes.
		/// </summary>
		private void StopPolling()
		{
			// The flag is cleared first so that a callback already running sees it and does not
			// re-arm the timer.
			lock (_watcherLock)
			{
				_watcherRunning = false;
			}

			if (_timer != null)
			{
				_timer.Dispose();
				_timer = null;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (!_isDisposed)
			{
				if (disposing && _timer != null)
				{
					_timer.Dispose();
				}

				_isDisposed = true;
			}
		}

		private void PollingFolderStatus()
		{
			// With no valid filter flags set, nothing is listed and the cached listings are left
			// unchanged.
			if (_notifyFilter == 0)
			{
				return;
			}

			PollFolder(_path);
		}

		private void PollFolder(string uriPath)
		{
			List<TElSftpFileInfo> objects = GetDirectoryObjects(uriPath);
			List<TElSftpFileInfo> oldObjects = null;

			// On the first poll of a path oldObjects stays null. SetDifference and
			// DetectFileChanges then return nothing, so this poll only records the baseline.
			if (!folderObjects.Keys.Contains(uriPath))
			{
				folderObjects.Add(uriPath, objects);
			}
			else
			{
				oldObjects = folderObjects[uriPath];
			}

			List<TElSftpFileInfo> deletedItems = SetDifference(oldObjects, objects, IsNameEqual);
			List<TElSftpFileInfo> addedItems = SetDifference(objects, oldObjects, IsNameEqual);

			// Subfolders are polled before this folder's own events are raised, so events for
			// nested items come first.
			if (IncludeSubdirectories)
			{
				foreach (TElSftpFileInfo item in objects)
				{
					if (item.Attributes.Directory)
					{
						PollFolder($"{uriPath}/{item.Name}");
					}
				}
			}

			// Must run before the Created loop, because it removes each rename match from
			// addedItems. Otherwise a renamed item would also be reported as created.
			DetectDeletedOrRenamedItems(deletedItems, addedItems, uriPath);

			foreach (TElSftpFileInfo addedItem in addedItems)
			{
				RepositoryItem item = null;

				if (addedItem.Attributes.Directory && NotifingFor(NotifyFilters.DirectoryName))
				{
					item = new SFTP_Folder($"{uriPath}/{addedItem.Name}", RepositorySettings);
				}
				else if (!addedItem.Attributes.Directory && NotifingFor(NotifyFilters.FileName))
				{
					item = new SFTP_File($"{uriPath}/{addedItem.Name}", RepositorySettings);
				}

				if (item != null)
				{
					OnCreated(new RepositoryWatcherEventArgs(WatcherChangeTypes.Created, item.FullName, item.Name, item));
				}
			}

			if (NotifingFor(NotifyFilters.Size) || NotifingFor(NotifyFilters.LastWrite))
			{
				DetectFileChanges(oldObjects, objects, uriPath);
			}

			// Stored only after all events are raised. If any step throws, the old listing stays
			// and the next poll compares against it again.
			folderObjects[uriPath] = objects;
		}

		/// <summary>
		/// Returns the items of x that have no equal in y, in x's order. If either list is null, it
		/// returns an empty list rather than treating the missing side as empty.
		/// </summary>
		private static List<T> SetDifference<T>(List<T> x, List<T> y, Func<T, T, bool> IsEqual)
		{
			List<T> result = new List<T>();

			if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
			{
				return result;
			}

			foreach (T item in x)
			{
				bool itemMatched = false;

				foreach (T compareItem in y)
				{
					if (IsEqual(item, compareItem))
					{
						itemMatched = true; break;
					}
				}

				if (itemMatched == false)
				{
					result.Add(item);
				}
			}

			return result;
		}

		private static bool IsNameEqual(TElSftpFileInfo x, TElSftpFileInfo y)
		{
			if (ReferenceEquals(x, y))
			{
				return true;
			}

			if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
			{
				return false;
			}

			// Check if the names match
			if (!x.Name.Equals(y.Name, StringComparison.CurrentCultureIgnoreCase))
			{
				return false; // Names do not match, not equal
			}

			return true;
		}

		private List<TElSftpFileInfo> GetDirectoryObjects(string uriPath)
		{
			if (_sftpClient == null)
			{
				SetupClient();
			}

			// Opens the connection again if it has dropped since the last poll.
			if (!_sftpClient.Active)
			{
				_sftpClient.Open();
			}

			Uri uri = new Uri(uriPath);
			// Only the unescaped path part of the URI is sent to the server. For example, a path
			// segment "my%20docs" is listed as "my docs".
			string filePath = Uri.UnescapeDataString(uri.AbsolutePath);

			// List the remote directory and get all files that match the specified mask.
			ArrayList foundObjects = new ArrayList();

			if (string.IsNullOrWhiteSpace(Filter))
			{
				_sftpClient.ListDirectory(filePath, foundObjects);
			}
			else
			{
				_sftpClient.ListDirectory(filePath, foundObjects, Filter, false, true, true);
			}

			List<TElSftpFileInfo> objects = new List<TElSftpFileInfo>(foundObjects.Count);

			foreach (TElSftpFileInfo item in foundObjects)
			{
				// The server's own "." and ".." entries are dropped so they never show up as
				// created or deleted items.
				if (!item.Name.Equals(".", StringComparison.CurrentCultureIgnoreCase) && !item.Name.Equals("..", StringComparison.CurrentCultureIgnoreCase))
				{
					objects.Add(item);
				}
			}

			return objects;
		}

		private void DetectDeletedOrRenamedItems(List<TElSftpFileInfo> deletedItems, List<TElSftpFileInfo> addedItems, string uriPath)
		{
			foreach (TElSftpFileInfo item in deletedItems)
			{
				// A deleted item is paired with an added item when both report the same set of
				// attributes. A size or modification time counts only when the added item reports
				// it, and then it must be equal.
				List<TElSftpFileInfo> matchItems = addedItems.FindAll((i) =>
				{
					// The items must be deleted and created with the same properties
					// a directory will not have any size and we have no other way to know
					// it is a file or folder unless we include a little bit of logic
					// such as IncludeSubdirectories polling
					// indeed it will lose accuracy when it cannot detect which objects are 
					// directories or files by computing the changes at the whole level when
					// the IncludeSubdirectories polling is disabled

					if (i.Attributes.IncludedAttributes != item.Attributes.IncludedAttributes)
					{
						return false;
					}

					bool isEqualSize = true;

					if (i.Attributes.IsAttributeIncluded(SftpAttributeSize))
					{
						if (i.Attributes.Size == item.Attributes.Size)
						{
							isEqualSize = true;
						}
						else
						{
							isEqualSize = false;
						}
					}

					bool isEqualMTime = true;

					if (i.Attributes.IsAttributeIncluded(SftpAttributeMTime))
					{
						if (i.Attributes.MTime == item.Attributes.MTime)
						{
							isEqualMTime = true;
						}
						else
						{
							isEqualMTime = false;
						}
					}

					if (isEqualSize)
					{
						return isEqualMTime;
					}

					return false;
				});

				// Exactly one candidate counts as a rename. If two new files share the deleted
				// file's size and time, neither is chosen: the old one is reported as deleted and
				// both new ones as created.
				if (matchItems.Count == 1) // Renamed
				{
					TElSftpFileInfo matchItem = matchItems[0];
					addedItems.Remove(matchItem);

					if (matchItem.Attributes.Directory && NotifingFor(NotifyFilters.DirectoryName))
					{
						string oldFullName = $"{uriPath}/{item.Name}";

						List<TElSftpFileInfo> oldSubFolderObjects;
						// The cached listing for the old subfolder path is always dropped. It
						// moves to the new path only when that path has no entry yet.
						if (folderObjects.TryGetValue(oldFullName, out oldSubFolderObjects))
						{
							folderObjects.Remove(oldFullName);
						}

						string newFullName = $"{uriPath}/{matchItem.Name}";
						if (oldSubFolderObjects != null && !folderObjects.ContainsKey(newFullName))
						{
							folderObjects.Add(newFullName, oldSubFolderObjects);
						}

						var repFolder = new SFTP_Folder($"{uriPath}/{matchItem.Name}", this.RepositorySettings);
						OnRenamed(new RepositoryRenameEventArgs(WatcherChangeTypes.Renamed, repFolder.FullName, repFolder.Name, oldFullName, item.Name, repFolder));
					}
					else if (NotifingFor(NotifyFilters.FileName))
					{
						var oldFullName = $"{uriPath}/{item.Name}";
						var repFile = new SFTP_File($"{uriPath}/{matchItem.Name}", this.RepositorySettings);
						OnRenamed(new RepositoryRenameEventArgs(WatcherChangeTypes.Renamed, repFile.FullName, repFile.Name, oldFullName, item.Name, repFile));
					}
				}
				else //Deleted
				{
					RepositoryItem deletedItem = null;

					// A deleted folder first reports every cached item below it as deleted, depth
					// first, and drops those cache entries.
					if (item.Attributes.Directory && NotifingFor(NotifyFilters.DirectoryName))
					{
						RemoveDirectory($"{uriPath}/{item.Name}");
						deletedItem = new SFTP_Folder($"{uriPath}/{item.Name}", this.RepositorySettings);
					}
					else if (NotifingFor(NotifyFilters.FileName))
					{
						deletedItem = new SFTP_File($"{uriPath}/{item.Name}", this.RepositorySettings);
					}

					if (deletedItem != null)
					{
						OnDeleted(new RepositoryWatcherEventArgs(WatcherChangeTypes.Deleted, deletedItem.FullName, deletedItem.Name, deletedItem));
					}
				}
			}
		}

		/// <summary>
		/// Walks only the cached listings, so items under a folder that was never polled raise no
		/// events. Its events carry a null item because the entries no longer exist on the server.
		/// </summary>
		private void RemoveDirectory(string directoryUriPath)
		{
			if (folderObjects.Keys.Contains(directoryUriPath))
			{
				List<TElSftpFileInfo> objects = folderObjects[directoryUriPath];

				foreach (TElSftpFileInfo item in objects)
				{
					if (item.Attributes.Directory)
					{
						RemoveDirectory($"{directoryUriPath}/{item.Name}");

						if (NotifingFor(NotifyFilters.DirectoryName))
						{
							OnDeleted(new RepositoryWatcherEventArgs(WatcherChangeTypes.Deleted, $"{directoryUriPath}/{item.Name}", item.Name, null));
						}

					}
					else if (NotifingFor(NotifyFilters.FileName))
					{
						OnDeleted(new RepositoryWatcherEventArgs(WatcherChangeTypes.Deleted, $"{directoryUriPath}/{item.Name}", item.Name, null));
					}
				}

				folderObjects.Remove(directoryUriPath);
			}
		}

		/// <summary>
		/// Pairs entries by case-insensitive name. An attribute counts only when both listings
		/// report it, so a size that appears or disappears alone does not cause a change event.
		/// </summary>
		private void DetectFileChanges(List<TElSftpFileInfo> oldList, List<TElSftpFileInfo> newList, string uriPath)
		{
			if (ReferenceEquals(oldList, null) || ReferenceEquals(newList, null))
			{
				return;
			}

			foreach (TElSftpFileInfo item in oldList)
			{
				foreach (TElSftpFileInfo compareItem in newList)
				{
					if (item.Name.Equals(compareItem.Name, StringComparison.CurrentCultureIgnoreCase))
					{
						bool isSizeDifferent = false;
						bool isMTimeDifferent = false;

						if (item.Attributes.IsAttributeIncluded(SftpAttributeSize) && compareItem.Attributes.IsAttributeIncluded(SftpAttributeSize))
						{
							isSizeDifferent = !(item.Attributes.Size == compareItem.Attributes.Size);
						}

						if (item.Attributes.IsAttributeIncluded(SftpAttributeMTime) && compareItem.Attributes.IsAttributeIncluded(SftpAttributeMTime))
						{
							isMTimeDifferent = item.Attributes.MTime != compareItem.Attributes.MTime;
						}

						if (isSizeDifferent || isMTimeDifferent)
						{
							RepositoryItem changedItem = null;

							if (compareItem.Attributes.Directory && NotifingFor(NotifyFilters.DirectoryName))
							{
								changedItem = new SFTP_Folder($"{uriPath}/{compareItem.Name}", this.RepositorySettings);
							}
							else if (NotifingFor(NotifyFilters.FileName))
							{
								changedItem = new SFTP_File($"{uriPath}/{compareItem.Name}", this.RepositorySettings);
							}

							if (changedItem != null)
							{
								OnChanged(new RepositoryWatcherEventArgs(WatcherChangeTypes.Changed, changedItem.FullName, changedItem.Name, changedItem));
							}
						}
					}
				}
			}
		}

		private void SetupClient()
		{
			if (_sftpClient == null)
			{
				_sftpClient = new TElSimpleSFTPClient();
				_sftpClient.KeyStorage = new TElSSHMemoryKeyStorage();
				_sftpClient.OnKeyValidate += _sftpClient_OnKeyValidate;
				_sftpClient.ThreadSafe = true;
			}

			// Settings taken from the watched path are merged into any settings already supplied,
			// or they become the settings when none exist.
			if (this.RepositorySettings == null)
			{
				this.RepositorySettings = RepositorySettings.FromUri(new Uri(_path));
			}
			else
			{
				this.RepositorySettings.MergeUriSettings(new Uri(_path));
			}

			_sftpClient.Address = this.RepositorySettings.Connection.Server;

			// A port of -1 means none was given, so the client keeps its default port.
			if (this.RepositorySettings.Connection.Port != -1)
			{
				_sftpClient.Port = this.RepositorySettings.Connection.Port;
			}

			// Password and keyboard authentication are always enabled. Public key authentication
			// is added only after a key loads.
			_sftpClient.AuthenticationTypes = AuthTypePassword | AuthTypeKeyboard;

			//load private key from file, but don't prompt for password
			if (!string.IsNullOrWhiteSpace(this.RepositorySettings.Authorization.PublicKeyFile))
			{
				var sshKey = new TElSSHKey();

				//try to load it, if it fails, then throw an exception right away
				int result = sshKey.LoadPrivateKey(this.RepositorySettings.Authorization.PublicKeyFile, this.RepositorySettings.Authorization.Password.Value);

				// LoadPrivateKey returns 0 on success. Any other code is put into the exception
				// text, and setup stops with no connection made.
				if (result == 0)
				{
					_sftpClient.KeyStorage.Add(sshKey);  //only when the file is successfully loaded, it's added to the storage
					_sftpClient.Username = this.RepositorySettings.Authorization.UserName;
					_sftpClient.AuthenticationTypes = _sftpClient.AuthenticationTypes | AuthTypePublicKey;
				}
				else
				{
					_sftpClient.AuthenticationTypes = _sftpClient.AuthenticationTypes & ~AuthTypePublicKey;
					throw new RepositoryException($"Public key file {this.RepositorySettings.Authorization.PublicKeyFile} could not be loaded due to error {result.ToString()}");
				}
			}
			else if (!string.IsNullOrWhiteSpace(this.RepositorySettings.Authorization.UserName))
			{
				_sftpClient.AuthenticationTypes = _sftpClient.AuthenticationTypes & ~AuthTypePublicKey;
				_sftpClient.Password = this.RepositorySettings.Authorization.Password.Value;
				_sftpClient.Username = this.RepositorySettings.Authorization.UserName;
			}
			else
			{
				// A watcher with neither a key file nor a user name cannot authenticate, so setup
				// fails here.
				throw new RepositoryException($"Could not connect to SFTP server {this.RepositorySettings.Connection.Server}. Details {"Username or public key was not provided"}");
			}
		}

		private void _sftpClient_OnKeyValidate(object Sender, TElSSHKey ServerKey, ref bool Validate)
		{
			Validate = true;
		}

		private bool NotifingFor(NotifyFilters filter)
		{
			// Every bit of the given filter must be set. A combined argument such as Size |
			// LastWrite needs both bits to return true.
			return (_notifyFilter & filter) == filter;
		}
	}
}
