/*
 * Adds file and folder suggestions to a DevExpress ComboBoxEdit as the user types a path. After
 * each key release, the typed text is reduced to its directory part, and that directory is listed
 * on a background task through the repository or network-share utilities. The results are pushed
 * back to the combo box on the UI thread. The last listed directory is remembered so that typing
 * within the same folder reuses the existing items instead of rescanning, and a new scan cancels
 * any one still running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Editors;
using Seagull.Framework.Utility;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.Repository;
using System.Threading.Tasks;
using Seagull.Repository.FileTargets;
using Seagull.Wpf.Interactivity.Behaviors;
using System.Windows;
using System.Threading;
using System.Windows.Input;

namespace Seagull.IntegrationUI.Builder.Main.Behaviors {
	/// <summary>
	/// Provides a simple autocompletion behavior to a text box.
	/// Inspired by How to Implement AutoComplete TextBox in WPF http://www.codeproject.com/Articles/36494/How-to-Implement-AutoComplete-TextBox-in-WPF 
	/// </summary>
	internal class FileNameAutoCompleteBehavior : BehaviorBase<ComboBoxEdit> {
		#region Fields
		/// <summary>
		/// Changing this property clears the combo box items, which forces the next key press to
		/// rescan.
		/// </summary>
		public static readonly DependencyProperty FileSystemProperty =
			DependencyProperty.Register("FileSystem", typeof(FileSystem), typeof(FileNameAutoCompleteBehavior), new PropertyMetadata(null));

		/// <summary>
		/// When true, only folders are offered; otherwise files follow the folders.
		/// </summary>
		public static readonly DependencyProperty FoldersOnlyProperty =
			DependencyProperty.Register("FoldersOnly", typeof(bool), typeof(FileNameAutoCompleteBehavior), new PropertyMetadata(false));

		/// <summary>
		/// Directory (with trailing separator) whose contents are currently shown; compared in
		/// RefreshFileNames to skip redundant scans.
		/// </summary>
		private string _currentDirectory = string.Empty;
		/// <summary>
		/// Created lazily by CancelToken and disposed and nulled when a newer scan supersedes the
		/// running one.
		/// </summary>
		private CancellationTokenSource _tokenSource;
		private Task _findFilesTask;
		#endregion Fields

		#region Properties

		public FileSystem FileSystem {
			get { return (FileSystem)GetValue(FileSystemProperty); }
			set { SetValue(FileSystemProperty, value); }
		}

		public bool FoldersOnly {
			get { return (bool)GetValue(FoldersOnlyProperty); }
			set { SetValue(FoldersOnlyProperty, value); }
		}

		#endregion Properties

		#region Methods
		public override void OnConnectHandlers() {
			base.OnConnectHandlers();
			if (this.AssociatedComboBox == null) {
				throw new InvalidOperationException("This behavior only works for DevExpress.Xpf.Editors.ComboBoxEdit");
			}

			// The popup opens immediately and the list is filtered by prefix against the typed
			// text, while the editor's own autocompletion is turned off.
			this.AssociatedComboBox.ImmediatePopup = true;
			this.AssociatedComboBox.AutoComplete = false;
			this.AssociatedComboBox.IncrementalFiltering = true;
			this.AssociatedComboBox.FilterCondition = FilterCondition.StartsWith;
			this.AssociatedComboBox.KeyUp += this.OnKeyUp;
			this.AssociatedComboBox.PopupClosed += this.OnPopupClosed;
			this.AssociatedComboBox.PopupContentSelectionChanged += this.OnPopupContentSelectionChanged;
		}


		public override void OnDisconnectHandlers() {
			this.AssociatedComboBox.PopupClosed -= this.OnPopupClosed;
			this.AssociatedComboBox.KeyUp -= this.OnKeyUp;
			this.AssociatedComboBox.PopupContentSelectionChanged -= this.OnPopupContentSelectionChanged;
			base.OnDisconnectHandlers();
		}

		/// <summary>
		/// Only the FileSystem property reacts here; a null items source makes the cached-directory
		/// check in RefreshFileNames fail, so the next key press rescans.
		/// </summary>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			if (this.AssociatedComboBox == null) {
				return;
			}

			if (e.Property == FileSystemProperty) {
				this.AssociatedComboBox.ItemsSource = null;
			}
		}

		#endregion Methods

		#region Properties

		private ComboBoxEdit AssociatedComboBox {
			get { return this.AssociatedObject; }
		}

		private CancellationToken CancelToken {
			get {
				if (this._tokenSource == null) {
					this._tokenSource = new CancellationTokenSource();
				}
				return this._tokenSource.Token;
			}
		}

		private RepositorySettings RepositorySettings {
			get {
				if (this.FileSystem == null) {
					return null;
				}
				return this.FileSystem.Settings;
			}
		}
		#endregion Properties

		#region Event Handling - UI

		/// <summary>
		/// Replaces the current combobox text with the selection from the dropdown list.
		/// </summary>
		private void OnPopupContentSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
			// Only the first added item is used; items are plain path strings as produced by
			// RefreshFileNames.
			if (e.AddedItems != null && e.AddedItems.Count > 0) {
				this.AssociatedComboBox.Text = (string)e.AddedItems[0];
			}
		}

		/// <summary>
		/// Prevent the textbox from selecting all of the text when the dropdown closes.
		/// Have to select no text and put the caret at the end of the line.
		/// </summary>
		private void OnPopupClosed(object sender, ClosePopupEventArgs e) {
			this.AssociatedComboBox.Select(0, 0);
			this.AssociatedComboBox.CaretIndex = this.AssociatedComboBox.Text.Length;
		}

		/// <summary>
		/// Updates the suggestions list.
		/// </summary>
		private void OnKeyUp(object sender, KeyEventArgs e) {
			// Only refresh the list when using relevant file systems.
			if (!this.IsValidFileSystem(this.FileSystem)) {
				return;
			}

			// Skip these special cases.
			if (e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Left || e.Key == Key.Right
				|| e.Key == Key.Prior /* Page Up */ || e.Key == Key.Next /* Page Down */) {
				return;
			}

			// Special clause for when the text box is empty.
			if (string.IsNullOrEmpty(this.AssociatedComboBox.Text)) {
				// Resetting the cached directory means the next typed path always triggers a fresh
				// scan.
				this.AssociatedComboBox.ItemsSource = null;
				this.AssociatedComboBox.ClosePopup();
				this._currentDirectory = string.Empty;
				return;
			}

			// Update the suggestions list.
			string directoryName = this.AssociatedComboBox.Text;
			this.RefreshFileNames(directoryName);
		}

		#endregion Event Handling - UI

		#region Methods

		private void RefreshFileNames(string directoryPath) {
			if (this.FileSystem is LibrarianFileSystem && !Seagull.Repository.Path.HasLibPrefix(directoryPath)
				&& !"lib://".StartsWith(directoryPath, StringComparison.CurrentCultureIgnoreCase)) {
				directoryPath = string.Format("lib://{0}", directoryPath.TrimStart('/'));
			}

			// Local paths (or a null file system) use the platform separator, and other file
			// systems use the alternate one.
			string pathSeparator = this.FileSystem != null && !(this.FileSystem is LocalFileSystem)
				? System.IO.Path.AltDirectorySeparatorChar.ToString() : System.IO.Path.DirectorySeparatorChar.ToString();

			// Text not ending in a separator names a partial entry, so only its parent directory
			// is listed. Paths the parser rejects, or that have no directory part, end the refresh
			// silently.
			if (!directoryPath.EndsWith(pathSeparator)) {
				try {
					directoryPath = Seagull.Repository.Path.GetDirectory(directoryPath);
				} catch {
					return;
				}
				if (string.IsNullOrWhiteSpace(directoryPath)) {
					return;
				}
				directoryPath = Seagull.Repository.Path.AppendDirectorySeparator(directoryPath);
			}

			// If we're still displaying the same directory, we don't need to refresh the list.
			if (directoryPath == this._currentDirectory && this.AssociatedComboBox.ItemsSource != null) {
				// Same folder and items still loaded: the prefix filter on the existing list is
				// enough.
				return;
			}

			this._currentDirectory = directoryPath;

			// A null file system passes IsValidFileSystem but fails here, so nothing is listed for
			// it.
			if (!this.IsValidPath(directoryPath)) {
				return;
			}

			// Stop the other recursive scan if it's still processing.
			if (this._tokenSource != null && this._findFilesTask != null) {
				// Waits at most 10 ms for the old task before replacing its token source.
				this._tokenSource.Cancel();
				this._findFilesTask.Wait(10);
				this._tokenSource.Dispose();
				this._tokenSource = null;
			}

			// Refresh in an asynchronous task.
			var settings = this.RepositorySettings;
			// Captured on the UI thread because dependency properties cannot be read from the
			// background task.
			var isFoldersOnly = this.FoldersOnly;

			// Hidden-entry filtering applies only to local file systems; a null helper lets every
			// entry through.
			var hiddenFilesHelper = this.FileSystem is LocalFileSystem
				? new HiddenFilesHelper() : null;

			// All failures inside the task are swallowed, leaving the previous suggestions in
			// place.
			this._findFilesTask = Task.Factory.StartNew(() => {
				try {
					IEnumerable<string> fileNames = null;
					if (directoryPath.StartsWith("file://")) {
						directoryPath = directoryPath.Substring("file://".Length);
					}

					Uri uri = new Uri(directoryPath);
					// Find local machine shares on UNC paths.
					if (uri.IsUnc && uri.AbsolutePath == "/") {
						// A UNC path naming only a server (absolute path "/") lists its disk
						// shares, sorted, instead of folder contents.
						fileNames = NetworkShareUtility.EnumerateShareNames(directoryPath, NetworkShareUtility.ShareType.Disk, true)
							.OrderBy(str => str);
					} else {
						// Look up files using UNC, local, S3, or Librarian paths.
						using (Seagull.Repository.Repository r = Seagull.Repository.Repository.CreateInstance(uri.OriginalString, settings)) {
							// Folders and files are sorted separately, so all folders come before
							// any file.
							fileNames = (
									from item in r.GetFolders(this.CancelToken)
									where hiddenFilesHelper == null || hiddenFilesHelper.IsDirectoryVisible(item.FullName)
									select item.FullName
								).OrderBy(str => str);

							if (!isFoldersOnly) {
								fileNames = fileNames.Concat(
									(from item in r.GetFiles(this.CancelToken)
									where hiddenFilesHelper == null || hiddenFilesHelper.IsFileVisible(item.FullName)
									select item.FullName
								).OrderBy(str => str));
							}
						}
					}

					// Update the behavior UI on its own UI thread.
					this.Dispatcher.Invoke(new Action(() => {
						// The combo box is touched only through the dispatcher because the task
						// runs off the UI thread.
						this.AssociatedComboBox.ItemsSource = fileNames;
						this.AssociatedComboBox.ShowPopup();
					}));
				} catch {
					// Intentionally do nothing if there's an exception while refreshing the view.
				}
			});
		}

		/// <summary>
		/// Other file system types are ignored entirely, so typing produces no suggestions for
		/// them.
		/// </summary>
		private bool IsValidFileSystem(FileSystem fileSystem) {
			return fileSystem == null || fileSystem is LocalFileSystem || fileSystem is LibrarianFileSystem;
		}

		private bool IsValidPath(string path) {
			if (this.FileSystem is LocalFileSystem) {
				return true;
			} else if (this.FileSystem is LibrarianFileSystem && Seagull.Repository.Path.HasLibPrefix(path)) {
				return true;
			}

			return false;
		}
		#endregion Methods
	}
}
