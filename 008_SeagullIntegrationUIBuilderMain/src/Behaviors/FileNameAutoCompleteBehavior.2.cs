/*
 * Provides path autocompletion for a DevExpress ComboBoxEdit. When the typed text ends in a
 * directory separator, that directory is listed on a background task; other keys narrow the list
 * already loaded by prefix. RefreshFileNames cancels any earlier listing before it starts a new
 * one, and it marshals the results back to the UI thread as the combo's ItemsSource, with the
 * popup shown. Only local and librarian file systems get suggestions. The last listed directory is
 * remembered so that repeated keys on the same path do not list it again.
 */
namespace Seagull.IntegrationUI.Builder.Main.Behaviors
{
   using System;
   using System.Collections.Generic;
   using System.IO;
   using System.Linq;
   using System.Threading;
   using System.Threading.Tasks;
   using System.Windows;
   using System.Windows.Input;

   using DevExpress.Xpf.Editors;

   using Seagull.Repository;
   using Seagull.Repository.FileTargets;
   using Seagull.Framework.Utility;
   using Seagull.Wpf.Interactivity.Behaviors;

   using Path = Seagull.Repository.Path;

   internal class FileNameAutoCompleteBehavior : BehaviorBase<ComboBoxEdit>
   {
      /// <summary>
      /// Last directory path that was listed. Empty means the next path ending in a separator is
      /// listed even if it matches an earlier one.
      /// </summary>
      private string _currentDirectory = string.Empty;

      public static readonly DependencyProperty FileSystemProperty = DependencyProperty.Register(
         "FileSystem",
         typeof(FileSystem),
         typeof(FileNameAutoCompleteBehavior),
         new PropertyMetadata(null));

      public static readonly DependencyProperty FoldersOnlyProperty = DependencyProperty.Register(
         "FoldersOnly",
         typeof(bool),
         typeof(FileNameAutoCompleteBehavior),
         new PropertyMetadata(false));

      /// <summary>
      /// Created lazily by CancelToken and discarded on each new listing, so a cancelled listing
      /// cannot affect the next one.
      /// </summary>
      private CancellationTokenSource _tokenSource;

      /// <summary>
      /// Task of the latest listing, waited on briefly when a newer listing cancels it.
      /// </summary>
      private Task _findFilesTask;

      public FileSystem FileSystem
      {
         get
         {
            return (FileSystem)this.GetValue(FileSystemProperty);
         }

         set
         {
            this.SetValue(FileSystemProperty, value);
         }
      }

      public bool FoldersOnly
      {
         get
         {
            return (bool)this.GetValue(FoldersOnlyProperty);
         }

         set
         {
            this.SetValue(FoldersOnlyProperty, value);
         }
      }

      public override void OnConnectHandlers()
      {
         base.OnConnectHandlers();

         if (this.AssociatedComboBox == null)
         {
            throw new InvalidOperationException("This behavior only works for DevExpress.Xpf.Editors.ComboBoxEdit");
         }

         this.AssociatedComboBox.ImmediatePopup = true;
         this.AssociatedComboBox.KeyUp += this.OnKeyUp;
         this.AssociatedComboBox.PopupClosed += this.OnPopupClosed;
      }

      public override void OnDisconnectHandlers()
      {
         this.AssociatedComboBox.PopupClosed -= this.OnPopupClosed;
         this.AssociatedComboBox.KeyUp -= this.OnKeyUp;
         base.OnDisconnectHandlers();
      }

      protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
      {
         // Changing the file system invalidates suggestions: autocomplete stays on only for
         // supported kinds (null included), and items from the old file system are dropped.
         if (e.Property == FileSystemProperty && this.AssociatedComboBox != null)
         {
            this.AssociatedComboBox.AutoComplete = this.IsValidFileSystem(e.NewValue as FileSystem);
            this.AssociatedComboBox.ItemsSource = null;
         }
      }

      private ComboBoxEdit AssociatedComboBox
      {
         get
         {
            return this.AssociatedObject;
         }
      }

      /// <summary>
      /// Creates a source on first read after RefreshFileNames has discarded the old one. It is
      /// read from inside the worker task, so the first listing after a reset creates its source
      /// there.
      /// </summary>
      private CancellationToken CancelToken
      {
         get
         {
            if (this._tokenSource == null)
            {
               this._tokenSource = new CancellationTokenSource();
            }

            return this._tokenSource.Token;
         }
      }

      private RepositorySettings RepositorySettings
      {
         get
         {
            return this.FileSystem == null ? (RepositorySettings)null : this.FileSystem.Settings;
         }
      }

      /// <summary>
      /// Clears any selected text and puts the caret at the end, so typing continues after the
      /// chosen item.
      /// </summary>
      private void OnPopupClosed(object sender, ClosePopupEventArgs e)
      {
         this.AssociatedComboBox.Select(0, 0);
         this.AssociatedComboBox.CaretIndex = this.AssociatedComboBox.Text.Length;
      }

      private void OnKeyUp(object sender, KeyEventArgs e)
      {
         if (!this.IsValidFileSystem(this.FileSystem))
         {
            return;
         }
         
         // Arrow and Page Up/Down keys move through the list or the text and must not start a
         // listing or narrow the items.
         if (e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Prior || e.Key == Key.Next)
         {
            return;
         }

         // Empty text clears suggestions and forgets the listed directory, so the next typed
         // directory is listed again.
         if (string.IsNullOrEmpty(this.AssociatedComboBox.Text))
         {
            this.AssociatedComboBox.ItemsSource = null;
            this.AssociatedComboBox.ClosePopup();
            this._currentDirectory = string.Empty;
            return;
         }

         // Only the text left of the selection start counts, so a selected tail in the editor is
         // ignored when deciding what to list.
         string currentPath = this.AssociatedComboBox.Text.Substring(0, this.AssociatedComboBox.SelectionStart);
         // Non-local file systems use '/' as the separator; the local one uses the platform
         // separator.
         var dirSeparators = (this.FileSystem != null && !(this.FileSystem is LocalFileSystem))
                                ? System.IO.Path.AltDirectorySeparatorChar.ToString()
                                : System.IO.Path.DirectorySeparatorChar.ToString();
         if (currentPath.EndsWith(dirSeparators))
         {
             if (this.FileSystem is LibrarianFileSystem && !Path.HasLibPrefix(currentPath) && !"lib://".StartsWith(currentPath, StringComparison.CurrentCultureIgnoreCase))
             {
                 currentPath = string.Format("lib://{0}", currentPath.TrimStart('/'));
             }

            // Listing happens only when the directory differs from the last listed one, so
            // repeated key-ups on "C:\data\" do not restart the search.
            if (currentPath != this._currentDirectory)
            {
               this.RefreshFileNames(currentPath);
               this._currentDirectory = currentPath;
            }
         }
         else
         {
            var allItems = this.AssociatedComboBox.ItemsSource as IEnumerable<string>;
            if (allItems != null)
            {
               // The list is narrowed only when at least one item matches and at least one is
               // dropped. E.g. with items "C:\a\x.txt" and "C:\a\y.txt", typing "C:\a\x" leaves
               // just the first.
               var matchingItems = allItems.Where(item => item.StartsWith(currentPath, StringComparison.CurrentCultureIgnoreCase)).OrderBy(item => item);
               var numConsiderationItems = matchingItems.Count();
               if (matchingItems != null && numConsiderationItems > 0 && numConsiderationItems < allItems.Count())
               {
                  this.AssociatedComboBox.ItemsSource = matchingItems;
                  // Forgetting the directory makes retyping the separator list the full directory
                  // again after narrowing.
                  this._currentDirectory = string.Empty;
               }
            }
         }
      }

      private void RefreshFileNames(string directoryPath)
      {
          // The path must end in '\' or '/' and suit the current file system; otherwise nothing is
          // listed.
          if (!directoryPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString())
              && !directoryPath.EndsWith(System.IO.Path.AltDirectorySeparatorChar.ToString()))
         {
            return;
         }

         if (!this.IsValidPath(directoryPath))
         {
            return;
         }

         // Cancels the previous listing, waits up to 10 ms for it, and drops its token source so
         // CancelToken builds a fresh one for this run.
         if (this._tokenSource != null && this._findFilesTask != null)
         {
            this._tokenSource.Cancel();
            this._findFilesTask.Wait(10);
            this._tokenSource.Dispose();
            this._tokenSource = null;
         }

         // Dependency properties are read here on the UI thread, because the DependencyObject
         // cannot be read from the worker task.
         var settings = this.RepositorySettings;
         var isFoldersOnly = this.FoldersOnly;
         this._findFilesTask = Task.Factory.StartNew(
            () =>
            {
               // Any exception, such as a path the Uri constructor rejects, is swallowed and
               // leaves the current items unchanged.
               try
               {
                  IEnumerable<string> fileNames = null;

                  if (directoryPath.StartsWith("file://"))
                  {
                     directoryPath = directoryPath.Substring("file://".Length);
                  }

                  var uri = new Uri(directoryPath);
                  // A UNC path naming only the server, such as "\\server\", has AbsolutePath "/",
                  // so the server's share names are listed instead of a folder.
                  if (uri.IsUnc && uri.AbsolutePath == "/")
                  {
                     fileNames = NetworkShareUtility.EnumerateShareNames(directoryPath).OrderBy(str => str);
                  }
                  else
                  {
                     // Lists folders, and also files unless FoldersOnly is set. The combined list
                     // is sorted by full name; the folders-only list keeps repository order.
                     var repository = Repository.CreateInstance(uri.OriginalString, settings);
                     if (isFoldersOnly)
                     {
                        fileNames = repository.GetFolders(this.CancelToken).Select(item => item.FullName);
                     }
                     else
                     {
                        fileNames = repository.GetFolders(this.CancelToken).Select(item => item.FullName)
                           .Concat(repository.GetFiles(this.CancelToken).Select(item => item.FullName)).OrderBy(str => str);
                     }
                  }

                  // The sequences are lazy, so they are listed here on the worker thread, where any
                  // exception the enumeration raises is caught.
                  fileNames = fileNames.ToList();
                  // Items and the popup belong to the UI thread, so the result is applied through
                  // the dispatcher.
                  this.Dispatcher.Invoke(
                     (Action)delegate
                        {
                           this.AssociatedComboBox.ItemsSource = fileNames;
                           this.AssociatedComboBox.ShowPopup();
                        });
               }
               catch
               {
               }
            });
      }

      /// <summary>
      /// Null counts as supported here, so key handling still runs without a file system, but
      /// IsValidPath then refuses every path and nothing is listed.
      /// </summary>
      private bool IsValidFileSystem(FileSystem fileSystem)
      {
          return fileSystem == null || fileSystem is LocalFileSystem || fileSystem is LibrarianFileSystem;
      }

      /// <summary>
      /// Local file systems accept any path and librarian ones need the lib prefix; anything else,
      /// null included, is refused.
      /// </summary>
      private bool IsValidPath(string path)
      {
          if (this.FileSystem is LocalFileSystem)
         {
            return true;
         }
          else if (this.FileSystem is LibrarianFileSystem)
          {
              return Path.HasLibPrefix(path);
          }

          return false;
      }
   }
}
