using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Diagnostics;
using System.Linq;

using PrintStation.Controls.BreadCrumbControl;
using PrintStation.Controls.HistoryNavigator;
using PrintStation.Controls.HistoryNavigator.Helpers;
using PrintStation.Controls.FolderNavigator.Support;
using PrintStation.Controls.LabelBrowser.Core;
using PrintStation.Controls.LabelBrowser.Events;
using PrintStation.Library;
using PrintStation.Library.Collections;
using PrintStation.Library.Helpers;

using PrintStation.DocumentLibrary;
using PrintStation.DocumentLibrary.FileTypes;
using PrintStation.DocumentLibrary.Events;
using PrintStation.Commands;

using PrintStation.Support;
using PrintStation.HistoryItems;
using PrintStation.Tasks;

using PrintStation.UI.Controls;
using PrintStation.UI.Windows;

using Seagull.BtSystem.Support;
using Seagull.Framework.About;
using Seagull.Framework.Utility;
using Seagull.BarTender.PrintServer;
using Seagull.Repository;
using Seagull.Wpf;

using ISite = PrintStation.DocumentLibrary.ISite;

namespace PrintStation
{
   /// <summary>
   /// Interaction logic for Main.xaml
   /// </summary>
   public partial class Main : Window
   {
      #region Member variables

      private bool _fullScreen;
      private bool _inAdminSetupMode;

      private const int _defaultWidth = 1000;
      private const int _defaultHeight = 700;

      /// <summary>
      /// AppData class that holds application settings.
      /// </summary>
      private AppData _appData;

      /// <summary>
      /// The document library sites.
      /// </summary>
      private List<ISite> _homeSites = new List<ISite>();

      /// <summary>
      /// The document library site currently loaded and whose files are being displayed.
      /// </summary>
      private ISite _currentSite;
      private bool _currentSiteNeedsUpdated;

      /// <summary>
      /// The data for the current site.
      /// </summary>
      private SiteData _currentSiteData;
      private string _singleSiteRootPath = string.Empty;
      private static bool _cancelFolderNavigatorProcessing = false;

      /// <summary>
      /// The last site, defined by document libarary id,
      /// that was selected when exiting Print Station.
      /// </summary>
      private Guid _lastDocumentLibraryDisplayedId;

      /// <summary>
      /// The current table loaded into the display.
      /// </summary>
      private ResourceDictionary _homeView = new ResourceDictionary();
      private ResourceDictionary _thumbnailView = new ResourceDictionary();
      private ResourceDictionary _tileView = new ResourceDictionary();
      private ResourceDictionary _fileSystemFileToolTipView = new ResourceDictionary();
      private ResourceDictionary _librarianFileToolTipView = new ResourceDictionary();
      private ResourceDictionary _folderToolTipView = new ResourceDictionary();

      /// <summary>
      /// Flag to determine whether or not the control key is pressed.
      /// </summary>
      private bool _ctrlPressed;

      private double _browserVerticalOffset;

      /// <summary>
      /// Culture specific sizes for the zoom slider.
      /// </summary>
      private ZoomSliderData _zoomSliderData;

      private string _commandLineRootFolderName;
      private string _commandLineFolder;
      private string _commandLineInstructionalText;

      private bool _shuttingDown;

      private Path _currentPathBeingShown;
      private static object _currentPathBeingShownLock = new object();
      #endregion Member varaibles

      #region Constructors
      public Main(AppData appData)
      {
         try
         {
            UseCommandLineValues = true;
            _appData = appData;
            _appData.SettingsSaving += AppData_Saving;

            InitializeComponent();
            LoadMainWindowState();

            bool? fullScreenOnCommandLine;
            fullScreenOnCommandLine = _appData.GetCommandLineToggle("FullScreen");
            // A command-line FullScreen toggle overrides the stored setting, and a null result
            // falls back to it. Permission is not checked at startup.
            SetFullScreen(fullScreenOnCommandLine != null ? fullScreenOnCommandLine.Value : 
                                                            _appData.ShowFullScreenAtStartup, false);

            // Configure settings from AppData
            _browser.Zoom = _appData.ZoomLevel;
            _searchTextBox.Visibility = _appData.EnableDocumentSearch ? Visibility.Visible : Visibility.Collapsed;
            _breadCrumb.Visibility = Visibility.Collapsed;
            _breadCrumb.Clicked += BreadCrumb_Clicked;

            _browser.ClickWaitMilliseconds = _appData.ClickWaitMilliseconds;
            _browser.SingleClickToPrint = _appData.ClickPrintMethod == AppData.ClickMethod.SingleClick;
            _browser.ItemClicked += Browser_ItemClicked;
            _browser.ItemRequested += Browser_ItemRequested;
            _browser.NoSearchItemsFoundString = Properties.Resources.Message_NoSearchItemsFound;

            _thumbnailView.MergedDictionaries.Add(Application.LoadComponent(new Uri("/PrintStation;component/UI/Views/RepositoryThumbnailView.xaml", UriKind.Relative)) as ResourceDictionary);
            _tileView.MergedDictionaries.Add(Application.LoadComponent(new Uri("/PrintStation;component/UI/Views/RepositoryTileView.xaml", UriKind.Relative)) as ResourceDictionary);
            _homeView.MergedDictionaries.Add(Application.LoadComponent(new Uri("/PrintStation;component/UI/Views/HomeView.xaml", UriKind.Relative)) as ResourceDictionary);
            _fileSystemFileToolTipView = Application.LoadComponent(new Uri("/PrintStation;component/UI/Views/FileSystemFileToolTipView.xaml", UriKind.Relative)) as ResourceDictionary;
            _librarianFileToolTipView = Application.LoadComponent(new Uri("/PrintStation;component/UI/Views/LibrarianFileToolTipView.xaml", UriKind.Relative)) as ResourceDictionary;
            _folderToolTipView = Application.LoadComponent(new Uri("/PrintStation;component/UI/Views/FolderToolTipView.xaml", UriKind.Relative)) as ResourceDictionary;

            _browser.Resources = _thumbnailView;

            _lastDocumentLibraryDisplayedId = _appData.LastDocumentLibraryDisplayedId;
            _labelTitle.Text = GetSiteTitle();
            ArrangeBrowserItems(AppData.ArrangeItems.ByName);

            // Build a simple showHelp  menu based on installed products.
            bool showTechSupport = Seagull.Framework.Utility.HelpUtility.CanShowTechSupport;
            bool showSysInfo = SeagullAppManager.IsInstalled("SysInfo.exe");
            bool showSupportCollector = SeagullAppManager.IsInstalled("SupportCollector.exe");
            _menuItemSystemInfo.Visibility = showSysInfo ? Visibility.Visible : Visibility.Collapsed;
            _menuItemSendInfo.Visibility = showSupportCollector ? Visibility.Visible : Visibility.Collapsed;
            _menuItemTechSupport.Visibility = showTechSupport ? Visibility.Visible : Visibility.Collapsed;
            _menuItemGettingStarted.Visibility = Seagull.Framework.Utility.HelpUtility.GettingStartedFileExists() ? Visibility.Visible : Visibility.Collapsed;
            _separatorSupport.Visibility = (showSysInfo || showSupportCollector || showTechSupport) ? Visibility.Visible : Visibility.Collapsed;

            _folderTreeViewNavigator.Selected += FolderTreeViewNavigator_Selected;
            _folderTreeViewNavigator.Expanded += FolderTreeViewNavigator_Expanded;
            _folderTreeViewNavigator.SetLoadingNode = new FolderNode(Properties.Resources.Control_NavigatorLoadingMessage, null, null, null) { ShowLoadingBar = true };

            // These bounds match the slider's Minimum and Maximum in the XAML and clamp Ctrl+wheel
            // zooming.
            _zoomSliderData = new ZoomSliderData { Minimum = 125, Maximum = 500, SmallMultiplier = 1, MediumMultiplier = 2, LargeMultiplier = 3, ExtraLargeMultiplier = 4 };

            _printPreviewPanel.PreviewFinished += PrintPreview_Finished;

            _historyNavigator.HomeHistoryItemTemplate = new HomeHistoryItem();
         }
         catch (Exception ex)
         {
            // Any failure during construction is shown to the user, and the window is still
            // created.
            DisplayUnknownError(ex);
         }
      }
      #endregion Constructors

      #region Thread locking

      /// <summary>
      /// The path is read by pool threads and by the dispatcher, so access goes through a lock.
      /// </summary>
      private Path CurrentPathBeingShown
      {
         get
         {
            lock (_currentPathBeingShownLock)
            {
               return _currentPathBeingShown;
            }
         }
         set
         {
            lock (_currentPathBeingShownLock)
            {
               _currentPathBeingShown = value;
            }
         }
      }

      #endregion Thread locking

      #region Properties

      public bool UseCommandLineValues { get; private set; }

      #endregion Properties

      #region Command execution

      public void ExecuteElementCommand(DocumentBrowserItem browserItem)
      {
         if (browserItem == null)
         {
            return;
         }

         RepositoryFile repositoryFile = browserItem.Data as RepositoryFile;
         if (repositoryFile == null)
         {
            return;
         }

         // Items without a FileType, or whose type has no execute command, are clicked without any
         // effect.
         if (repositoryFile.FileInfo != null && repositoryFile.FileInfo.Custom.ContainsKey("FileType"))
         {
            FileTypeBase fileType = repositoryFile.FileInfo.Custom.GetPropertyValue<FileTypeBase>("FileType");
            if (fileType != null)
            {
               PrintStation.Commands.ICommand command = fileType.GetExecuteCommand(repositoryFile.FullName);
               if (command != null)
               {
                  command.Execute(new PrintStationCommandItem(repositoryFile){BrowserItem=browserItem});
               }
            }
         }


      }
      #endregion Command execution

      #region Key Event Handlers

      /// <summary>
      /// OnKeyDown handles any keug down events that need to be routed
      /// to the control holding selected items.
      /// </summary>
      /// <param name="e"></param>
      protected override void OnKeyDown(KeyEventArgs e)
      {
         // Equality means only Ctrl may be held. With Ctrl+Shift, the Ctrl shortcuts and
         // Ctrl+wheel zoom do not apply.
         _ctrlPressed = (Keyboard.Modifiers == ModifierKeys.Control);

         if (!e.IsRepeat && e.IsDown)
         {
            if (!_inAdminSetupMode)
            {
               // As deifned by http://accessibility.ccohs.ca/tutorials/keyboardfunctionkeys/
               // Ctrl+F and F3 activate search.
               if ((_ctrlPressed && e.Key == Key.F) || e.Key == Key.F3)
               {
                  _searchTextBox.Focus();
               }
            }            

            // The first Escape clears the search. A second one leaves full screen, if view options
            // may be changed.
            if (e.Key == Key.Escape)
            {
               if (_searchTextBox.HasText)
               {
                  _searchTextBox.Clear();
               }
               else if (_fullScreen && _appData.AllowChangingViewOptions)
               {
                  SetFullScreen(false, true);
               }
            }

            if (!_inAdminSetupMode && _appData.AllowChangingViewOptions)
            {
               if (_ctrlPressed && e.Key == Key.I)
               {
                  SetBrowserView(AppData.SiteView.Thumbnail);
               }

               if (_ctrlPressed && e.Key == Key.D)
               {
                  SetBrowserView(AppData.SiteView.Tile);
               }
            }

            if (e.Key == Key.F11 && _appData.AllowChangingViewOptions)
            {
               SetFullScreen(!_fullScreen, true);
            }

            if (e.Key == Key.F12 && !_inAdminSetupMode)
            {
               ShowSetupWindow();
            }
            // F1 help works in setup as well.
            if (e.Key == Key.F1)
            {
               ShowHelp();
            }
         }

         base.OnKeyDown(e);
      }

      protected override void OnKeyUp(KeyEventArgs e)
      {
         _ctrlPressed = (Keyboard.Modifiers == ModifierKeys.Control);

         base.OnKeyUp(e);
      }

      protected override void OnMouseUp(MouseButtonEventArgs e)
      {
         if (!_inAdminSetupMode)
         {
            // Mouse back and forward buttons move through history except while in setup.
            if (e.ChangedButton == MouseButton.XButton1)
            {
               _historyNavigator.ClickBack();
               e.Handled = true;
            }
            if (e.ChangedButton == MouseButton.XButton2)
            {
               _historyNavigator.ClickForward();
               e.Handled = true;
            }
         }

         base.OnMouseUp(e);
      }
      #endregion Key Event Handlers

      #region Window  Event Handlers
      protected override void OnClosing(CancelEventArgs e)
      {
         // cancel the closing when close button is clicked and the app is in full-screen mode
         // the user does not have the proper permissions to exit full-screen.
         if (_fullScreen && (CheckExitFullScreenPermission() == false))
         {
            e.Cancel = true;
         }

         if (!e.Cancel)
         {
            base.OnClosing(e);
         }
      }
      #endregion Window  Event Handlers

      #region History Event Handlers

      private void HomeButtonClicked(object sender, HistoryEventArgs e)
      {
         // With the tree shown and more or fewer than one site, there is no home grid to go to, so
         // the click is ignored. It runs before BusyCursor so the cursor is not changed for
         // nothing.
         if (_appData.ShowNavigationTree && _homeSites.Count != 1)
         {
            return;
         }
         BusyCursor.Wait();

         if (e != null)
         {
            if (e.LastViewedNavigationItem is SiteHistoryItem)
            {
               SiteHistoryItem siteHistoryItem = e.LastViewedNavigationItem as SiteHistoryItem;
               if (siteHistoryItem != null)
               {
                  siteHistoryItem.VerticalScrollBarOffset = _browser.BrowserListBoxScrollBarVerticalOffset;
               }
            }
            else if (e.LastViewedNavigationItem is AdminHistoryItem)
            {
               // Leaving setup through Home only restores the browser layout. None of the Accepted
               // processing runs.
               ResetViewAfterSetUpWindowClose();
            }
         }

         ShowDefaultView(true);
         UpdateLabelBrowser();
      }

      #endregion History Event Handlers

      #region CurrentSite Event Handlers

      private void CurrentSite_FolderChanged(object sender, FoldersChangedEventArgs e)
      {
         if (e != null)
         {
            // Update the UI.
            Application.Current.Dispatcher.BeginInvoke
            (
                new UpdateBrowser(() =>
                {
                   char[] pathSeparators = new char[] { System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar };
                   switch (e.ActionType)
                   {
                      case LibraryChangeAction.Add:
                         if (_appData.ShowNavigationTree)
                         {
                            if (e.FolderData != null && e.FolderData.Folder != null)
                            {
                               IFolderNode parentNode = _folderTreeViewNavigator.GetParentNodeByPath(e.FolderData.Folder.FullName, pathSeparators);

                               if (parentNode != null && parentNode is FolderNode)
                               {
                                  FolderNode parentNodeFolder = parentNode as FolderNode;
                                  IFolderNode nodeToCheck = _folderTreeViewNavigator.GetChildByPath(parentNodeFolder, e.FolderData.Folder.FullName);
                                  // A folder that is already in the tree is not added a second
                                  // time.
                                  if (nodeToCheck == null)
                                  {
                                     FolderNode nodeToAdd = new FolderNode(e.FolderData.Folder.Name, e.FolderData.Folder.FullName, e.FolderData.Folder, parentNodeFolder);

                                     FolderNavigatorAddSortedChild(parentNodeFolder, nodeToAdd);

                                     // Preview images are fetched on a pool thread only when the
                                     // tree shows images.
                                     if (_appData.ImageLocation != AppData.ImageDockLocation.None)
                                     {
                                        ThreadPool.QueueUserWorkItem(o =>
                                        {
                                           PrePopulateFolderNode(nodeToAdd);
                                           DocumentItemWorker.GetPreviewAndComment(nodeToAdd);
                                        });
                                     }

                                     _folderTreeViewNavigator.Refresh();
                                  }
                               }
                            }
                         }
                         break;

                      case LibraryChangeAction.Delete:
                         // If the folder being viewed was deleted, the view moves up to its parent
                         // directory.
                         if (CurrentPathBeingShown.Equals(e.FolderName))
                         {
                            if (e.FolderData != null)
                            {
                               if (e.FolderData.Site != null)
                               {
                                  string directory = Path.GetDirectory(e.FolderName);
                                  ViewFolder(e.FolderData.Site as Site, directory);
                               }
                            }
                         }

                         if (_appData.ShowNavigationTree && !string.IsNullOrEmpty(e.FolderName))
                         {
                            IFolderNode parentNode = _folderTreeViewNavigator.GetParentNodeByPath(e.FolderName, pathSeparators);
                            if (parentNode != null)
                            {
                               IFolderNode nodeToRemove = _folderTreeViewNavigator.GetChildByPath(parentNode, e.FolderName);
                               if (nodeToRemove != null)
                               {
                                  if (nodeToRemove is FolderNode)
                                  {
                                     // The parent is selected before the child is removed, so the
                                     // tree never keeps a selection on a node that has been taken
                                     // out.
                                     if (nodeToRemove.IsSelected)
                                     {
                                        _folderTreeViewNavigator.SetAsSelected(parentNode, false);
                                        parentNode.Children.Remove(nodeToRemove);
                                     }
                                     else
                                     {
                                        parentNode.Children.Remove(nodeToRemove);
                                     }

                                     _folderTreeViewNavigator.Refresh();
                                  }
                               }

                               // Since we just deleted a folder check to see 
                               // if the parent node has any chilren left if  
                               // not set the expand to be false since we
                               // deleted (potentialy) the last child.
                               if (parentNode.Children.Count == 0)
                               {
                                  _folderTreeViewNavigator.SetAsExpanded(parentNode, false);
                               }

                               if (_folderTreeViewNavigator.ShowRootNode)
                               {
                                  return;
                               }
                            }
                         }

                         break;

                      case LibraryChangeAction.Rename:
                         if (CurrentPathBeingShown.Equals(e.OldFolderName, StringComparison.CurrentCultureIgnoreCase))
                         {
                            if (e.FolderData != null)
                            {
                               if (e.FolderData.Site != null)
                               {
                                  ViewFolder(e.FolderData.Site as Site, e.FolderName);
                               }
                            }
                         }

                         if (_appData.ShowNavigationTree)
                         {
                            if (e.FolderData != null && e.FolderData.Folder != null)
                            {
                               IFolderNode parentNode = _folderTreeViewNavigator.GetParentNodeByPath(e.OldFolderName, pathSeparators);
                               if (parentNode != null)
                               {
                                  int nodeToRenameIndex = _folderTreeViewNavigator.GetChildIndexByPath(parentNode, e.OldFolderName);
                                  if (nodeToRenameIndex > -1)
                                  {
                                     IFolderNode nodeToRename = parentNode.Children[nodeToRenameIndex];
                                     nodeToRename.Data = e.FolderData.Folder;
                                     nodeToRename.DisplayName = e.FolderData.Folder.Name;
                                     nodeToRename.FullPath = e.FolderData.Folder.FullName;

                                     // The node is updated in place and then removed and re-added,
                                     // so it moves to its sorted position under the new name.
                                     parentNode.Children.RemoveAt(nodeToRenameIndex);
                                     FolderNavigatorAddSortedChild(parentNode, nodeToRename);
                                     _folderTreeViewNavigator.Refresh();
                                  }
                               }
                            }
                         }
                         break;
                   }
                }),
                new object[0]
            );
         }
      }

      private void FolderTreeViewNavigator_Selected(object sender, FolderNavigatorClickedArgs e)
      {
         if (e == null)
         {
            return;
         }

         if (e.SelectedNode == null)
         {
            return;
         }

         if (e.SelectedNode.Data != null && e.SelectedNode.Data is LocationData)
         {
            // Only nodes carrying LocationData navigate when selected.
            LocationData selectedData = e.SelectedNode.Data as LocationData;
            if (selectedData.Site != null && selectedData.Path != null)
            {
               ViewFolder(selectedData.Site as Site, selectedData.Path.ToString());
            }
         }
      }

      private void FolderTreeViewNavigator_Expanded(object sender, FolderNavigatorClickedArgs e)
      {
         // Children that are already populated or still loading only trigger prefetching of the
         // next level, not another read of this node.
         if (e.SelectedNode.ChildrenPopulated || e.SelectedNode.ChildrenPopulating)
         {
            PrePopulateFolderNodeThread(e.SelectedNode);
            PrePopulateFolderNodeImageThread(e.SelectedNode, false);
            return;
         }

         e.SelectedNode.ShowLoadingBar = true;
         ThreadPool.QueueUserWorkItem(o =>
         {
            if (_currentSite != null)
            {
               // This reads through _currentSite, not the site stored in the node's LocationData.
               // Nothing is loaded when no site is current.
               SiteData expandedFolderSiteData = _currentSite.GetDataForPath(e.SelectedNode.FullPath, true);
               UpdatedFolderNodesChildren(e.SelectedNode, expandedFolderSiteData);

               PrePopulateFolderNodeThread(e.SelectedNode);
               PrePopulateFolderNodeImageThread(e.SelectedNode, false);
            }
         });
      }
      #endregion CurrentSite Event Handlers

      #region Control Event Handlers
      /// <summary>
      /// Serves both history buttons, as wired in the XAML. e.CurrentNavigationItem is the entry
      /// being moved to, and e.LastViewedNavigationItem is the one being left. A missing target is
      /// treated as Home.
      /// </summary>
      private void BackButtonClicked(object sender, HistoryEventArgs e)
      {
         if (e == null || e.CurrentNavigationItem == null)
         {
            this.HomeButtonClicked(null, e);
            return;
         }

         HistoryItem currentHistoryItem = e.CurrentNavigationItem as HistoryItems.HistoryItem;
         HistoryItem previousHistoryItem = e.LastViewedNavigationItem as HistoryItems.HistoryItem;

         if (currentHistoryItem != null)
         {
            if (previousHistoryItem != null)
            {
               if (previousHistoryItem is SiteHistoryItem)
               {
                  (previousHistoryItem as SiteHistoryItem).VerticalScrollBarOffset = _browser.BrowserListBoxScrollBarVerticalOffset;
               }
            }
            if (currentHistoryItem is HomeHistoryItem)
            {
               this.HomeButtonClicked(null, e);
            }
            else if (currentHistoryItem is SiteHistoryItem)
            {
               // Leaving setup by history navigation is handled as if setup had been accepted, so
               // the changed settings take effect.
               if (previousHistoryItem is AdminHistoryItem)
               {
                  ResetViewAfterSetUpWindowClose();
                  PrintStationSetupWindow_Accepted(sender);
               }

               SiteHistoryItem siteHistoryItem = currentHistoryItem as SiteHistoryItem;
               // The offset is held until SetLabelBrowserItemsForFolder reloads the folder and
               // then applies it.
               _browserVerticalOffset = siteHistoryItem.VerticalScrollBarOffset;
               if (siteHistoryItem.Site != null)
               {
                  this.ViewFolder(siteHistoryItem.Site as Site, siteHistoryItem.Folder);
               }
            }
            else if (currentHistoryItem is AdminHistoryItem)
            {
               // Moving between two setup entries does nothing, so the setup page is not
               // initialized again.
               if (previousHistoryItem is AdminHistoryItem)
               {
                  // don't do anything
                  return;
               }
               this.ShowSetupWindow();
            }
         }
      }

      private void BreadCrumb_Clicked(object sender, BreadCrumbEventArgs e)
      {
         if (!string.IsNullOrEmpty(e.Path))
         {
            // Breadcrumb paths always belong to the current site.
            ViewFolder(_currentSite as Site, e.Path);
         }
      }

      private void Main_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
      {
         //use a constant 10 points multiplier
         double amountToAdjust = 10;

         // Every wheel notch changes zoom by 10, whatever the delta size, and the result is
         // clamped. For example, 495 plus one notch up gives 500.
         if (_ctrlPressed && _appData.AllowChangingViewOptions)
         {
            if (e.Delta > 0) //scrolling up
            {
               if ((_browser.Zoom + amountToAdjust) > _zoomSliderData.Maximum)
               {
                  _browser.Zoom = _zoomSliderData.Maximum;
               }
               else
               {
                  _browser.Zoom += amountToAdjust;
               }
            }

            if (e.Delta < 0) //scrolling down
            {
               if ((_browser.Zoom - amountToAdjust) < _zoomSliderData.Minimum)
               {
                  _browser.Zoom = _zoomSliderData.Minimum;
               }
               else
               {
                  _browser.Zoom -= amountToAdjust;
               }
            }
         }
      }

      // Toggle fullscreen.
      private void FullScreen_Click(object sender, RoutedEventArgs e)
      {
         SetFullScreen(!_fullScreen, true);
      }

      /// <summary>
      /// Thread function to fade the escape message away.
      /// </summary>
      /// <param name="escMessage">Unused object parameter.</param>
      private object FadeEscMessageAway(object escMessage)
      {
         try
         {
            Library.Graphics.Yield.Wait(1500);

            Library.Graphics.FadeOutEffect effect = new Library.Graphics.FadeOutEffect(0.8);
            effect.Completed += FadeEsc_Completed;
            effect.Start(_fullScreenEscMessage);
         }
         catch (Exception ex)
         {
            DisplayUnknownError(ex);
         }

         return null;
      }

      /// <summary>
      /// Event handler called when the esc message has completed it's FadeOut animation.
      /// </summary>
      private void FadeEsc_Completed(object sender, EventArgs e)
      {
         try
         {
            // Removing the animation frees Opacity, so the next ShowFullScreenEscMessage can set
            // it back to 1 and show the message.
            _fullScreenEscMessage.BeginAnimation(Control.OpacityProperty, null);
            _fullScreenEscMessage.Visibility = Visibility.Collapsed;
            _mainGrid.InvalidateVisual();
         }
         catch (Exception ex)
         {
            DisplayUnknownError(ex);
         }
      }

      /// <summary>
      /// Called when window is about to close.
      /// </summary>
      private void Window_Closing(object sender, CancelEventArgs e)
      {
         // Window state and the last site and path are written here. Window_Closed then persists
         // them with _appData.Save.
         ShutdownApplication();
      }

      /// <summary>
      /// Called when this window is loaded into memory and content is rendered.
      /// </summary>

      private void Window_Loaded(object sender, RoutedEventArgs e)
      {
         try
         {

            // reset the security support parent window to be this window and not the splash window because the splash window will soon not exist
            // and security support will use special windows as it's parent sometimes.
            SecuritySupport.ParentWindow = this;

            // Load label formats from library.
            int count = _appData.PublicLibraries.PrintSiteDataCollection.Count;
            // With no configured libraries the startup window is shown. Otherwise the browser is
            // built on a later dispatcher pass.
            if (count == 0)
            {
               OpenStartUpWindow();
            }
            else
            {
               Splash.Instance.LoadingProgressText = Properties.Resources.Message_Searching;
               InitializeLabelBrowser();

               try
               {
                  Splash.Instance.Close();
               }
               catch (Exception) { }

               // Need to activate the main window to get it to shuffle to the front.
               Activate();
            }

            if (_appData.LastMainWindowState == WindowState.Maximized)
            {
               WindowState = WindowState.Maximized;
            }
         }
         catch (Exception ex)
         {
            Splash.Instance.Close();
            DisplayUnknownError(ex);
         }
      }

      /// <summary>
      /// Event handler called when the window load process is done. At this point all initial dialogs and loading should be done.
      /// </summary>
      private void Window_ContentRendered(object sender, EventArgs e)
      {
         // Start BarTender.
         StartBarTender();

         if (_appData.OpenDocumentsOnStartup)
         {
            // Documents can only be loaded once the task manager has been started on the line
            // above.
            LoadBarTenderDocuments(true);
         }

         Activate();
      }

      /// <summary>
      /// Event handler called when the StartupWindow exit button is clicked.
      /// </summary>
      private void StartupWindow_ExitButtonClick(object sender, RoutedEventArgs e)
      {
         Close();
      }

      /// <summary>
      /// Event handler called when the StartupWindow ok button is clicked.
      /// </summary>
      private void StartupWindow_OKButtonClick(object sender, RoutedEventArgs e)
      {
         BusyCursor.Wait();
         StartupWindow startupWindow = sender as StartupWindow;

         // Create and add a site from the selected folder.
         PrintSiteData newSite = new PrintSiteData();
         // sender must be the StartupWindow. The new site is created by InitializeLabelBrowser,
         // which rebuilds all sites from settings.
         newSite.Location = startupWindow.SiteLocation;
         newSite.Name = Properties.Resources.Control_PrintSiteDefaultSeed;
         _appData.PublicLibraries.PrintSiteDataCollection.Add(newSite);

         // Configure the view.
         InitializeLabelBrowser();
      }

      /// <summary>
      /// Event handler called when user clicks administrator setup button.
      /// </summary>
      private void Setup_Click(object sender, RoutedEventArgs e)
      {
         ShowSetupWindow();
      }

      /// <summary>
      /// Event handler called when the about button is clicked.
      /// </summary>
      private void About_Click(object sender, RoutedEventArgs e)
      {
         ShowAbout();
      }

      /// <summary>
      /// Event handler called when the help button is clicked
      /// </summary>
      private void Help_Click(object sender, RoutedEventArgs e)
      {
         ShowHelp();
      }

      private void GettingStarted_Click(object sender, RoutedEventArgs e)
      {
         Seagull.Framework.Utility.HelpUtility.ShowGettingStartedFile();
      }

      private void KnowledgeBase_Click(object sender, RoutedEventArgs e)
      {
         Seagull.Framework.Utility.HelpUtility.ShowKnowledgeBaseOnTheWeb();
      }

      private void TrainingVideos_Click(object sender, RoutedEventArgs e)
      {
         Seagull.Framework.Utility.HelpUtility.ShowTrainingVideosOnTheWeb();
      }

      private void TechSupport_Click(object sender, RoutedEventArgs e)
      {
         Seagull.Framework.Utility.HelpUtility.ShowTechSupport(null);
      }

      private void SystemInfo_Click(object sender, RoutedEventArgs e)
      {
         SeagullAppManager.LaunchSystemInfo();
      }

      private void SendInfo_Click(object sender, RoutedEventArgs e)
      {
         SeagullAppManager.LaunchSupportCollector();
      }

      /// <summary>
      /// Event handler called when the register button is clicked.
      /// </summary>
      private void Register_Click(object sender, RoutedEventArgs e)
      {
         Seagull.Framework.Utility.HelpUtility.ShowRegisterOnTheWeb();
      }

      /// <summary>
      /// Event handler called when the seagull web site button is clicked.
      /// </summary>
      private void Web_Click(object sender, RoutedEventArgs e)
      {
         Seagull.Framework.Utility.HelpUtility.ShowSeagullOnTheWeb();
      }

      /// <summary>
      /// Event handler called when  the list view button is clicked.
      /// </summary>
      private void ThumbnailViewButton_Click(object sender, RoutedEventArgs e)
      {
         SetBrowserView(AppData.SiteView.Thumbnail);
      }

      /// <summary>
      /// Event handler called when  the tile view button is clicked.
      /// </summary>
      private void TileViewButton_Click(object sender, RoutedEventArgs e)
      {
         SetBrowserView(AppData.SiteView.Tile);
      }

      /// <summary>
      /// Event handler called when search text is changed.
      /// </summary>
      private void PerformSearch_Event(object sender, RoutedEventArgs e)
      {
         _browser.SearchString = _searchTextBox.Text;
         _appData.LastSearchTerm = _searchTextBox.Text;
      }

      /// <summary>
      /// event handler called when extended information is requested on an item.
      /// </summary>
      private void Browser_ItemRequested(object sender, BrowserItemRequestedEventArgs e)
      {
         if (e.RequestedItem != null)
         {
            // Preview and comment are loaded on a pool thread, one work item per requested item.
            ThreadPool.QueueUserWorkItem(DocumentItemWorker.GetPreviewAndComment, e.RequestedItem);
         }
      }

      /// <summary>
      /// Event handler called when an item in the label browser is clicked.
      /// </summary>
      private void Browser_ItemClicked(object sender, BrowserItemClickedEventArgs e)
      {
         IBrowserItem clickedItem = e.ClickedItem;
         if (clickedItem.Data != null)
         {
            // A site opens its root, a folder is navigated to, and a file runs its command.
            if (clickedItem.Data is Site)
            {
               SetViewForSite(clickedItem.Data as Site);
            }
            else if (clickedItem.Data is RepositoryItem)
            {
               if (clickedItem.Data is RepositoryFolder)
               {
                  // If it is a folder change current view to show the new folder.
                  RepositoryFolder folder = clickedItem.Data as RepositoryFolder;
                  ViewFolder(_currentSite as Site, folder);
               }

               if (clickedItem.Data is RepositoryFile)
               {
                  BusyCursor.Wait();
                  ExecuteElementCommand(clickedItem as DocumentBrowserItem);
               }
            }
         }
      }
      #endregion Control Event Handlers

      #region Document Site Event Handlers
      private void SiteData_FoldersChanged(object sender, FoldersChangedEventArgs e)
      {
         //update the UI
         Application.Current.Dispatcher.BeginInvoke
         (
             new UpdateBrowser(() =>
             {
                switch (e.ActionType)
                {
                   case LibraryChangeAction.Add:
                      if (e.FolderData != null)
                      {
                         // Deletes fall back to matching by name when the event carries no item
                         // object.
                         if (e.FolderData.Folder != null)
                         {
                            AddItemToBrowser(e.FolderData.Folder);
                         }
                      }
                      break;

                   case LibraryChangeAction.Delete:
                      if (e.FolderData != null)
                      {
                         if (e.FolderData.Folder != null)
                         {
                            RemoveItemFromBrowser(e.FolderData.Folder);
                         }
                         else
                         {
                            if (!string.IsNullOrEmpty(e.FolderName))
                            {
                               RemoveItemFromBrowserByName(e.FolderName);
                            }
                         }
                      }
                      break;
                }
             }),
             new object[0]
         );
      }

      private void SiteData_FilesChanged(object sender, FilesChangedEventArgs e)
      {
         //update the UI
         Application.Current.Dispatcher.BeginInvoke
         (
             new UpdateBrowser(() =>
             {
                switch (e.ActionType)
                {
                   case LibraryChangeAction.Add:
                      if (e.File != null)
                      {
                         AddItemToBrowser(e.File);
                      }
                      break;

                   case LibraryChangeAction.Delete:
                      if (e.File != null)
                      {
                         RemoveItemFromBrowser(e.File);
                      }
                      else
                      {
                         if (!string.IsNullOrEmpty(e.FileName))
                         {
                            RemoveItemFromBrowserByName(e.FileName);
                         }
                      }
                      break;
                }
             }),
             new object[0]
         );
      }
      #endregion Document Site Event Handlers

      #region Thread Management
      /// <summary>
      /// Event handler called when the printstation window is closed.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void Window_Closed(object sender, EventArgs e)
      {
         // Must be set before _appData.Save below, which raises SettingsSaving.
         _shuttingDown = true;

         // get open doucment and set settings.
         if (_appData.OpenDocumentsOnStartup)
         {
            BtTask_GetOpenDocument openDocumentTask = new BtTask_GetOpenDocument();

            // Queue a task and wait for its execution to begin.
            TaskManager manager = TaskManagerSingleton.GetInstance();
            if (manager != null)
            {
               // Clear out any outstanding tasks.
               manager.TaskQueue.Clear();

               // Queue the "get open documents" task.
               TaskStatus status = manager.TaskQueue.QueueTaskAndWait(openDocumentTask, 10000);
               if (TaskStatus.Completed == status)
               {
                  // Save result
                  _appData.MRU = openDocumentTask.OpenDocumentPathsCollection.ToArray<string>();
               }
            }
         }

         try
         {
            // Save the application settings.
            _appData.Save();
         }
         catch
         {
         }

         // Shutdown the application.
         Application.Current.Shutdown();
      }

      /// <summary>
      /// Event handler called when the printstation setup window is canceled.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void PrintStationSetupWindow_Canceled(object sender, EventArgs e)
      {
         ResetViewAfterSetUpWindowClose();

         // Make sure we have a currentSite before updating the UI.
         if (_currentSite == null)
         {
            ShowDefaultView();
         }
      }

      /// <summary>
      /// Event handler called when the printstation setup window is accepted.
      /// </summary>
      /// <param name="sender"></param>
      private void PrintStationSetupWindow_Accepted(object sender)
      {
         ResetViewAfterSetUpWindowClose();
         _searchTextBox.Clear();

         // Make sure we have a currentSite before updating the UI.
         if (_currentSite == null)
         {
            ShowDefaultView();
         }
         else
         {
            // The current site was rebuilt during setup, so the breadcrumb root and the folder
            // view are refreshed from the new object.
            if (_currentSiteNeedsUpdated)
            {
               _currentSiteNeedsUpdated = false;

               _breadCrumb.RootName = _currentSite.Name;
               _breadCrumb.RootPath = _currentSite.RootFolder;

               // Update the current site to properly reflect the current
               // site view settings, but only vakidate the folder site if
               // the site being viewed is actually part of the folder sites.

               if (CurrentPathBeingShown.Contains(new Path(_currentSite.RootFolder)))
               {
                  if (_appData.ShowFolders || _appData.ShowNavigationTree)
                  {
                     ViewFolder(_currentSite as Site, CurrentPathBeingShown.ToString());
                  }
                  else
                  {
                     ViewFolder(_currentSite as Site, _currentSite.RootFolder);
                  }
               }
               else
               {
                  ViewFolder(_currentSite as Site, _currentSite.RootFolder);
               }
            }

            // Update the UI to reflect the current site view settings.
            if (_homeSites.Count > 1)
            {
               ShowNavigationButtons(true);
               _historyNavigator.IsHomeButtonEnabled = !_appData.ShowNavigationTree;
            }
            else if (_homeSites.Count == 1)
            {
               ShowNavigationButtons(false);
            }
         }

         // If we're showing the tree we blind selecting the proper node.
         if (_appData.ShowNavigationTree && CurrentPathBeingShown != null)
         {
            SetFolderNavigatorFolders(CurrentPathBeingShown.ToString(), true);
         }

         // Restart bartender if sites were added or deleted.
         if (_printStationSetupWindow.RequiresDocumentCacheReload)
         {
            RestartBarTender();
            LoadBarTenderDocuments(false);
         }

         // Show the button view just  in case the user  checked it in setup.
         _buttonView.Visibility = _appData.AllowChangingViewOptions ? Visibility.Visible : Visibility.Collapsed;
         _searchTextBox.Visibility = _appData.EnableDocumentSearch ? Visibility.Visible : Visibility.Collapsed;

         UpdateLabelBrowser();
      }


      private void MenuItemSlider_Loaded(object sender, RoutedEventArgs e)
      {
         // Set value to zoom level from options.
         Slider slider = sender as Slider;
         if (slider != null)
         {
            // The slider lives in a DataTemplate, so it is reached through sender and synced to
            // the current zoom whenever it loads.
            slider.Value = _browser.Zoom;
         }
      }

      private void MenuItemSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
      {
         Slider slider = sender as Slider;
         if (slider != null)
         {
            // The slider value is rounded to a whole number before it becomes the zoom.
            _browser.Zoom = Math.Round(slider.Value, 0);
         }
      }

      private void SmallTileView_Click(object sender, RoutedEventArgs e)
      {
         _browser.Zoom = _zoomSliderData.Small;
      }

      private void MediumTileView_Click(object sender, RoutedEventArgs e)
      {
         _browser.Zoom = _zoomSliderData.Medium;
      }

      private void LargeTileView_Click(object sender, RoutedEventArgs e)
      {
         _browser.Zoom = _zoomSliderData.Large;
      }

      private void ExtraLargeTileView_Click(object sender, RoutedEventArgs e)
      {
         _browser.Zoom = _zoomSliderData.ExtraLarge;
      }

      /// <summary>
      /// Called when user clicks the view button (not the menu button).
      /// </summary> 
      private void SwitchViewButton_Click(object sender, RoutedEventArgs e)
      {
         if (_currentSite != null)
         {
            switch (_appData.CurrentSiteView)
            {
               case AppData.SiteView.Tile:
                  SetBrowserView(AppData.SiteView.Thumbnail);
                  break;

               case AppData.SiteView.Thumbnail:
                  SetBrowserView(AppData.SiteView.Tile);
                  break;
            }
         }
      }

      /// <summary>
      /// Fires an event when the settings are need to be updated with
      /// things such as session only data.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void AppData_Saving(object sender, CancelEventArgs e)
      {
         // Window_Closed sets _shuttingDown before calling _appData.Save, so closing does not
         // rebuild sites that are about to be disposed.
         if (_shuttingDown) return;

         // Create two lists to help with updating the home site as well
         // as missaligned files and folders.
         List<Site> updatedPrintSites = new List<Site>();
         List<Site> deletedPrintSites = new List<Site>();

         // Changed sites are rebuilt first. Then any home site whose id no longer appears in the
         // settings is collected as deleted.
         if (_appData.PublicLibraries.PrintSiteDataCollection != null)
         {
            foreach (PrintSiteData printSite in _appData.PublicLibraries.PrintSiteDataCollection)
            {
               UpdateOrAddPrintSite(printSite, updatedPrintSites, deletedPrintSites);
            }
         }

         // Now loop through the home site list to find any changes we may need to make.
         bool printSiteFoundInData;
         for (int i = 0; i < _homeSites.Count; ++i)
         {
            printSiteFoundInData = false;
            Site homePrintSite = _homeSites[i] as Site;
            if (homePrintSite != null)
            {
               foreach (PrintSiteData printSite in _appData.PublicLibraries.PrintSiteDataCollection)
               {
                  if (homePrintSite.SiteId == printSite.Id)
                  {
                     printSiteFoundInData = true;
                  }
               }

               if (!printSiteFoundInData)
               {
                  if (_currentSite != null)
                  {
                     if (_currentSite.SiteId == homePrintSite.SiteId)
                     {
                        // The current site is dropped when its library was removed.
                        // PrintStationSetupWindow_Accepted then shows the default view.
                        _currentSite = null;
                     }
                  }

                  // Add the current print site to this list and not the list of changed
                  // sites because the site has been deleted and we need to make sure
                  // we clean up the site pointers in the history stacks, the folder
                  // navigator, and other images as necessary.
                  deletedPrintSites.Add(homePrintSite);
               }
            }
         }

         if (updatedPrintSites.Count > 0)
         {
            // delete the old pointers saved in the history stack
            Stack<IHistoryItem> backHistoryStack = _historyNavigator.BackHistoryStack;
            Stack<IHistoryItem> forwardHistoryStack = _historyNavigator.ForwardHistoryStack;

            for (int i = 0; i < updatedPrintSites.Count; i++)
            {
               Site changedPrintSite = updatedPrintSites[i];
               ResetHistoryStackItemsForSite(backHistoryStack, changedPrintSite);
               ResetHistoryStackItemsForSite(forwardHistoryStack, changedPrintSite);
            }
         }

         if (deletedPrintSites.Count > 0)
         {
            // delete the old pointers saved in the history stack
            Stack<IHistoryItem> backHistoryStack = _historyNavigator.BackHistoryStack;
            Stack<IHistoryItem> forwardHistoryStack = _historyNavigator.ForwardHistoryStack;

            for (int i = 0; i < deletedPrintSites.Count; i++)
            {
               Site deletedPrintSite = deletedPrintSites[i];

               DeleteHistoryStackItemsWithSite(backHistoryStack, deletedPrintSite);
               DeleteHistoryStackItemsWithSite(forwardHistoryStack, deletedPrintSite);

               _homeSites.Remove(deletedPrintSite);
               deletedPrintSite.Dispose();

               // delete the old pointers saved as the root folder of a folder navigator tree
               for (int rootNodesIndex = _folderTreeViewNavigator.RootNodes.Count - 1; rootNodesIndex >= 0; rootNodesIndex--)
               {
                  IFolderNode rootNode = _folderTreeViewNavigator.RootNodes[rootNodesIndex];
                  if (rootNode.FullPath.Equals(deletedPrintSite.RootFolder, StringComparison.CurrentCultureIgnoreCase))
                  {
                     _folderTreeViewNavigator.RootNodes.RemoveAt(rootNodesIndex);
                     break;
                  }
               }

               if (_currentSite != null)
               {
                  if (_currentSite.SiteId == deletedPrintSite.SiteId)
                  {
                     _currentSite = null;
                  }
               }
            }
         }

         // All roots are rebuilt from _homeSites, so the tree order follows the site order. Each
         // root performs a blocking folder read on this thread.
         _folderTreeViewNavigator.RootNodes.Clear();
         foreach (Site homeSite in _homeSites)
         {
            // Add the new folders making sure to expand the folder navigator index if something new was added.
            SetFolderNavigatorRootFolder(homeSite, _currentPathBeingShown == null ? string.Empty : _currentPathBeingShown.ToString(), true);
         }

         // In tree mode the home grid is not used, so home entries are removed from both history
         // stacks.
         if (_appData.ShowNavigationTree)
         {
            DeleteHomeHistoryStackItems(_historyNavigator.BackHistoryStack);
            DeleteHomeHistoryStackItems(_historyNavigator.ForwardHistoryStack);
         }
      }
      #endregion Document Site Event Handlers

      #region Local Methods

      /// <summary>
      /// Handles the decision of which title should
      /// appear where ever the title should appear.
      /// </summary>
      /// <returns></returns>
      private string GetSiteTitle()
      {
         // The command-line text wins over the title override, which wins over the default title.
         if (!string.IsNullOrEmpty(_commandLineInstructionalText))
         {
            return _commandLineInstructionalText;
         }
         else if (_appData.OverrideDefaultTitle)
         {
            return _appData.SiteTitle;
         }
         else
         {
            return Properties.Resources.Control_DefaultTitle;
         }
      }

      /// <summary>
      /// Either updates an existing print site or adds a print site
      /// </summary>
      /// <param name="siteData">Site data to update or add based on changed or not.</param>
      /// <param name="changed">Sites that were changed by either addition or change.</param>
      /// <param name="deleted">Sites thast were deleted.</param>
      private void UpdateOrAddPrintSite(PrintSiteData siteData, List<Site> changed, List<Site> deleted)
      {
         // The flag is cleared before the rebuild. AddSiteToSiteCollection does not depend on it.
         if (siteData.HasChanged)
         {
            siteData.HasChanged = false;

            // Has changed
            bool printSiteFoundInHomeSites = false;
            for (int i = 0; i < _homeSites.Count; ++i)
            {
               Site homePrintSite = _homeSites[i] as Site;
               if (homePrintSite != null && homePrintSite.SiteId == siteData.Id)
               {
                  printSiteFoundInHomeSites = true;

                  // release the resources used by the old site and remove it from the list.
                  homePrintSite.Dispose();
                  // The list is changed during the loop, which is sound only because of the break
                  // that follows.
                  _homeSites.RemoveAt(i);

                  // Create a new site from that data.
                  Site updatedPrintSite = AddSiteToSiteCollection(siteData, true);
                  if (updatedPrintSite == null)
                  {
                     // If the updated print site is null it's because the new permission settings
                     // mean the site isn't visable by the logged in user so we need to totaly 
                     // clean up all references to the site.
                     deleted.Add(homePrintSite);
                  }
                  else
                  {
                     // The site is updated so we need to make sure we refresh all of it's data
                     // referances as needed.
                     changed.Add(updatedPrintSite);
                  }

                  // If we have a current site we need to check if it  is the same as
                  // the one being updated and if so, set up a variable to refresh
                  // the current site when the setup window is closed.
                  if (_currentSite != null)
                  {
                     if (updatedPrintSite != null && _currentSite.SiteId == updatedPrintSite.SiteId)
                     {
                        // The flag is consumed in PrintStationSetupWindow_Accepted, which reloads
                        // the folder with the rebuilt site.
                        _currentSiteNeedsUpdated = true;
                        _currentSite = updatedPrintSite;
                     }
                  }

                  break;
               }
            }

            // If we didn't find the site, it's new, so add it.
            if (!printSiteFoundInHomeSites)
            {
               AddSiteToSiteCollection(siteData, true);
            }
         }
         else
         {
            // Make sure the sort order is up to date based on the user settings.  This is important to 
            // make sure we don't re-sort every time or two sites were the same active site because they
            // share the same document library.
            int librarySortOrderIndex = _appData.LibrarySortOrder.IndexOf(siteData.Id);

            // if this is the site we're looking for
            for (int i = 0; i < _homeSites.Count; ++i)
            {
               // This branch runs only for sites whose settings did not change. It keeps
               // _homeSites in LibrarySortOrder without rebuilding the Site object.
               if (_homeSites[i] is Site && _homeSites[i].SiteId == siteData.Id)
               {
                  // if the site needs reordered
                  if (librarySortOrderIndex != -1 && i != librarySortOrderIndex)
                  {
                     // remove and insert accordingly
                     Site changedPrintSite = _homeSites[i] as Site;
                     _homeSites.RemoveAt(i);
                     // The list is one shorter after RemoveAt. Insert accepts an index equal to
                     // Count and appends in that case. A sort position past the shortened list
                     // falls back to Add.
                     if (librarySortOrderIndex <= _homeSites.Count)
                     {
                        _homeSites.Insert(librarySortOrderIndex, changedPrintSite);
                     }
                     else
                     {
                        _homeSites.Add(changedPrintSite);
                     }
                     // At most one site is moved per call. The next save moves any others that are
                     // still out of place.
                     return;
                  }
               }
            }
         }
      }

      private void ResetHistoryStackItemsForSite(Stack<IHistoryItem> stack, Site changedSite)
      {
         if (stack == null) return;
         if (changedSite == null) return;

         // Popping into a temporary stack reverses the order, and pushing back restores it, so the
         // history order is kept. An entry is skipped when it equals the entry just kept below it.
         // Once a site object is swapped, two neighbouring entries can become equal, and this step
         // merges them into one.
         Stack<IHistoryItem> stackTemp = new Stack<IHistoryItem>();
         while (stack.Count > 0)
         {
            IHistoryItem historyItem = stack.Pop();

            if (historyItem is SiteHistoryItem)
            {
               SiteHistoryItem siteHistoryItem = historyItem as SiteHistoryItem;
               if (siteHistoryItem.Site != null && siteHistoryItem.Site.SiteId == changedSite.SiteId)
               {
                  siteHistoryItem.Site = changedSite;
               }
            }

            if (stackTemp.Count == 0 || !historyItem.AreEqual(stackTemp.Peek()))
            {
               stackTemp.Push(historyItem);
            }
         }

         while (stackTemp.Count > 0)
         {
            stack.Push(stackTemp.Pop());
         }
      }

      /// <summary>
      /// Drops every SiteHistoryItem for the deleted site and keeps all other entries in their
      /// order. Removing an entry can leave two equal neighbours, so they are merged. For example,
      /// a stack of A, X, A, where X belongs to the deleted site, becomes a single A.
      /// </summary>
      private void DeleteHistoryStackItemsWithSite(Stack<IHistoryItem> stack, Site deletedSite)
      {
         if (stack == null) return;
         if (deletedSite == null) return;

         Stack<IHistoryItem> stackTemp = new Stack<IHistoryItem>();
         while (stack.Count > 0)
         {
            IHistoryItem historyItem = stack.Pop();
            SiteHistoryItem currentHistoryItem = historyItem as SiteHistoryItem;
            if (currentHistoryItem != null && currentHistoryItem.Site != null)
            {
               if (currentHistoryItem.Site.SiteId != deletedSite.SiteId)
               {
                  if (stackTemp.Count == 0 || !historyItem.AreEqual(stackTemp.Peek()))
                  {
                     stackTemp.Push(historyItem);
                  }
               }
            }
            else
            {
               if (stackTemp.Count == 0 || !historyItem.AreEqual(stackTemp.Peek()))
               {
                  stackTemp.Push(historyItem);
               }
            }
         }

         while (stackTemp.Count > 0)
         {
            stack.Push(stackTemp.Pop());
         }
      }

      /// <summary>
      /// Removes HomeHistoryItem entries while the tree is shown. The exception is when exactly one
      /// home site exists: a home entry whose Folder equals that site's root, ignoring case, is
      /// kept. Adjacent duplicates are merged as in the other stack filters.
      /// </summary>
      private void DeleteHomeHistoryStackItems(Stack<IHistoryItem> stack)
      {
         if (stack == null || !_appData.ShowNavigationTree) return;

         Stack<IHistoryItem> stackTemp = new Stack<IHistoryItem>();
         while (stack.Count > 0)
         {
            IHistoryItem historyItem = stack.Pop();

            if (!(historyItem is HomeHistoryItem))
            {
               // check for a generic home history item
               if (stackTemp.Count == 0 || !historyItem.AreEqual(stackTemp.Peek()))
               {
                  stackTemp.Push(historyItem);
               }
            }
            else if(_homeSites.Count == 1 && historyItem is HomeHistoryItem)
            {
               // check for a root site home history item
               HomeHistoryItem currentHistoryItem = historyItem as HomeHistoryItem;
               if (_homeSites[0].RootFolder.Equals(currentHistoryItem.Folder, StringComparison.CurrentCultureIgnoreCase))
               {
                  if (stackTemp.Count == 0 || !historyItem.AreEqual(stackTemp.Peek()))
                  {
                     stackTemp.Push(historyItem);
                  }
               }
            }
         }

         while (stackTemp.Count > 0)
         {
            stack.Push(stackTemp.Pop());
         }
      }

      /// <summary>
      /// Clear whatever is in the search textbox and in the browser.
      /// </summary>
      private void ClearSearch()
      {
         _searchTextBox.Clear();
         _browser.SearchString = string.Empty;
      }

      private void InitializeLabelBrowser()
      {
         System.Windows.Application currentApp = System.Windows.Application.Current;
         // BeginInvoke defers the work until the current handler has returned. Window_Loaded
         // therefore closes the splash before the browser is built.
         currentApp.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new DispatcherOperationCallback(InitializeLabelBrowserAsync), null);
      }

      private object InitializeLabelBrowserAsync(object notUsed)
      {
         BusyCursor.Wait();

         _browser.ShowExtension = _appData.ShowFileExtension;
         _showExtensionButton.IsChecked = _browser.ShowExtension;

         // These must be read before InitializePrintSites, because CreatePrintSites and
         // ShowDefaultView decide which site and folder to open from them.
         _commandLineRootFolderName = GetCommandLineString("RootFolderName");
         _commandLineFolder = GetCommandLineString("Folder");
         _commandLineInstructionalText = GetCommandLineString("InstructionalText");
         // /Title is only a fallback when /InstructionalText is missing or empty.
         if (string.IsNullOrEmpty(_commandLineInstructionalText))
         {
            _commandLineInstructionalText = GetCommandLineString("Title");
         }
         _labelTitle.Text = GetSiteTitle();

         InitializePrintSites();
         if (_appData.ShowNavigationTree)
         {
            _historyNavigator.IsHomeButtonVisible = false;
         }

         // Only 1 to 5 columns are applied. Any other stored value leaves the browser's own column
         // count unchanged.
         int tileViewColumns = _appData.TileViewColumns;
         if ((tileViewColumns > 0) && (tileViewColumns <= 5))
         {
            _browser.TileViewColumns = tileViewColumns;
         }

         ArrangeBrowserItems(_appData.LastArrangeItems);
         UpdateLabelBrowser();

         return null;
      }
     
      private string GetCommandLineString(string argumentName)
      {
         // Matches arguments of the form /Name=value, with a case-insensitive prefix; the first
         // match wins. Surrounding double quotes are trimmed, so /Folder="C:\Labels" yields
         // C:\Labels. The executable path in the first argument never matches. The result is null
         // when the argument is absent, and "/Folder=" yields an empty string, which callers treat
         // the same as absent.
         string argumentIndicator = "/" + argumentName + "=";
         foreach (string arg in System.Environment.GetCommandLineArgs())
         {
            if (arg.StartsWith(argumentIndicator, StringComparison.InvariantCultureIgnoreCase))
            {
               // Found it
               return arg.Substring(argumentIndicator.Length).Trim(new char[] { '"' });
            }
         }

         //Arg not issued get out of here
         return null;
      }

      private void SetViewForHomeSite()
      {
         ClearCurrentSiteDataEvents();

         ShowBreadCrumb(false);
         SetCurrentSite(null);
         ClearSearch();
         _browser.Clear();
         _browser.ErrorText = string.Empty;
         _browser.Sorter = null;
         _folderTreeViewNavigator.ClearSelectedItem();

         HomeItem browserHomeItem;
         foreach (ISite printSite in _homeSites)
         {
            browserHomeItem = new HomeItem();
            browserHomeItem.Name = printSite.Name;
            browserHomeItem.Data = printSite;
            browserHomeItem.ShowToolTip = _appData.ShowInformationOnHover;
            browserHomeItem.ShowInfo = _appData.ShowFileInformation;
            browserHomeItem.ShowComment = _appData.ShowFileComments;
            browserHomeItem.CustomToolTipResourceDictionary = _folderToolTipView;
            _browser.Items.Add(browserHomeItem);

            GetSiteInformation(browserHomeItem);
         }

         // The home grid gets a history entry only when the tree is hidden, matching the removal
         // of home entries in tree mode.
         if (!_appData.ShowNavigationTree)
         {
            AddHistoryItem(null, string.Empty, false);
         }

         _browser.Resources = _homeView;
         _labelTitle.Text = GetSiteTitle();
         _browser.BrowserListBoxScrollBarVerticalOffset = 0;
         _browser.RefreshBrowser();
      }

      private void OpenStartUpWindow()
      {
         StartupWindow startupWindow = new StartupWindow(_mainGrid);
         startupWindow.OKButtonClick += new RoutedEventHandler(StartupWindow_OKButtonClick);
         startupWindow.ExitButtonClick += new RoutedEventHandler(StartupWindow_ExitButtonClick);

         try
         {
            Splash.Instance.Close();
         }
         catch (Exception) { }

         // Need to activate the main window to get it to shuffle to the front.
         Activate();

         startupWindow.SetValue(Grid.RowProperty, 0);
         startupWindow.SetValue(Grid.RowSpanProperty, 3);
         startupWindow.Show();
      }

      /// <summary>
      /// Sorts the child nodes and adds the childToAdd to the end of the list if needed.
      /// </summary>
      /// <param name="parentFolder">The parent node to revieve a child.</param>
      /// <param name="childToAdd">The child node to add where indicated.</param>
      private void FolderNavigatorAddSortedChild(IFolderNode parentFolder, IFolderNode childToAdd)
      {
         if (parentFolder == null || childToAdd == null)
         {
            return;
         }

         NaturalStringComparer comp = new NaturalStringComparer();
         // The children must already be in comparer order. When the new name sorts at or after the
         // last child, it is appended without scanning. Otherwise it goes before the first child
         // that compares greater, so a name equal to an existing one lands after it. For example,
         // with children A, C: adding B inserts at index 1, and adding D appends.
         if (parentFolder.Children.Count == 0 || comp.Compare(parentFolder.Children[parentFolder.Children.Count - 1].DisplayName, childToAdd.DisplayName) <= 0)
         {
            parentFolder.Children.Add(childToAdd);
         }
         else
         {
            for (int i = 0; i < parentFolder.Children.Count; i++)
            {
               if (comp.Compare(parentFolder.Children[i].DisplayName, childToAdd.DisplayName) > 0)
               {
                  parentFolder.Children.Insert(i, childToAdd);
                  break;
               }
            }
         }
      }

      private void SetViewForSite(ISite site)
      {
         // The target path is recorded before the async request, so the callback can tell whether
         // it is still the latest navigation.
         CurrentPathBeingShown = new Path(site.RootFolder);
         _breadCrumb.RootName = site.Name;
         _breadCrumb.RootPath = site.RootFolder;

         BusyCursor.Wait();
         site.GetDataAsyncForPath(site.RootFolder, true,
             (path, e) =>
             {
                // A site whose root cannot be read is removed from the home list, and the view
                // returns home.
                if (e.SiteData == null)
                {
                   SetCurrentSite(site);
                   RemoveSiteFromCollection(site);

                   HomeButtonClicked(null, null);
                   return;
                }

                // A response for a path the user has already navigated away from is ignored.
                if (CurrentPathBeingShown.Equals(path, StringComparison.CurrentCultureIgnoreCase))
                {
                   SetCurrentSite(site);
                   if (e.SiteData.Files.Count > 0 || !_appData.ShowNavigationTree)
                   {
                      _breadCrumb.SetPath(path);
                      UpdateCurrentSiteDataEvents(e.SiteData);
                      SetLabelBrowserItemsForFolder(e.SiteData);

                      // _singleSiteRootPath is only set here. AddHistoryItem uses it to record a
                      // visit to the single site's root as a home entry.
                      _singleSiteRootPath = site.RootFolder;
                      SetFolderNavigatorFolders(site.RootFolder, true);
                      AddHistoryItem(site, site.RootFolder, true);                      
                      ShowViewButtons(true);
                   }
                   else
                   {
                      // bypass double rooted print site folders if there are no files
                      if (e.SiteData.Folders.Count > 0)
                      {
                         ViewFolder(site as Site, e.SiteData.Folders[0]);
                      }
                      else
                      {
                         SetFolderNavigatorFolders(site.RootFolder, true);
                         _breadCrumb.SetPath(path);
                         SetLabelBrowserItemsForFolder(e.SiteData);
                         AddHistoryItem(site, site.RootFolder, true);

                      }
                   }
                }
             }
         );
      }

      private void AddHistoryItem(ISite site, string folder, bool showRootFolder)
      {
         // A visit to the single site's root is recorded as a home entry, so Back returns to the
         // home view. For example, with one site rooted at R, viewing R adds a HomeHistoryItem
         // while viewing R\A adds a SiteHistoryItem.
         if (site == null || (_homeSites.Count == 1 && _singleSiteRootPath.Equals(folder)))
         {
            _historyNavigator.AddHistoryItem(new HomeHistoryItem() { Site = null, Folder = folder, ShowRootFolder = showRootFolder });
         }
         else
         {
            _historyNavigator.AddHistoryItem(new SiteHistoryItem() { Site = site, Folder = folder, ShowRootFolder = showRootFolder });
         }
      }

      private void UpdateCurrentHistoryItemVerticalOffset(double currentOffset)
      {
         HistoryItems.HistoryItem currentHistoryItem = _historyNavigator.CurrentNavigationItem as HistoryItems.HistoryItem;
         if (currentHistoryItem != null)
         {
            if (currentHistoryItem is SiteHistoryItem)
            {
               (currentHistoryItem as SiteHistoryItem).VerticalScrollBarOffset = currentOffset;
            }
         }
      }

      private void SetCurrentSite(ISite site)
      {
         // The old site is unsubscribed before the swap, so its folder events cannot change the
         // new view.
         if (_currentSite != null)
         {
            _currentSite.FolderChanged -= CurrentSite_FolderChanged;
            _currentSite.SiteDeleted -= CurrentSite_SiteDeleted;
         }

         _currentSite = site;
         ShowNavigationTree(_appData.ShowNavigationTree);

         if (_currentSite == null)
         {
            CreateCenteredFolderNavigatorView(null, true);
            ShowBreadCrumb(false);
         }
         else
         {
            Site printSite = site as Site;
            ShowBreadCrumb(true);

            if (printSite != null)
            {
               _breadCrumb.RootName = site.Name;
               _breadCrumb.RootPath = site.RootFolder;

               // Set the sort order to match the current site.  Be careful
               // in calling this method because every refresh resets the
               // sort order by temporarily changing the sort order for this
               // site, so exececution of the following line of code should
               // only occur when changing which site is in view.
               if (printSite.SortBy == Site.SortFlags.ByFileType)
               {
                  _browser.Sorter = new DocumentBrowserSorter.CompareByType();
               }
               else if (printSite.SortBy == Site.SortFlags.ByName)
               {
                  _browser.Sorter = new DocumentBrowserSorter.CompareByName();
               }
            }
            
            _currentSite.FolderChanged += CurrentSite_FolderChanged;
            _currentSite.SiteDeleted += CurrentSite_SiteDeleted;
         }
      }

      private void CurrentSite_SiteDeleted(object sender, EventArgs e)
      {
         Site deletedSite = sender as Site;
         if (deletedSite != null)
         {
            RemoveSiteFromCollection(deletedSite);
         }
         SetViewForHomeSite();
      }

      /// <summary>
      /// Match the a given site to the site removed from the _homeSite list.
      /// This is processed rather than using an equals function because make
      /// a change to a site in the documentLibrary is actually not a true change
      /// to the object, it's properties also result in no object change.  However
      /// usersInfo Visibility limitations in document library do change.
      /// </summary>
      /// <param name="site">Document Library to be compared with a home site.</param>
      private void RemoveSiteFromCollection(ISite site)
      {
         // Only the first entry with the matching SiteId is removed.
         lock (_homeSites)
         {
            bool removedSite = false;
            int removeTargetIndex = 0;
            for (; removeTargetIndex < _homeSites.Count; ++removeTargetIndex)
            {
               if (_homeSites[removeTargetIndex].SiteId == site.SiteId)
               {
                  removedSite = true;
                  break;
               }
            }

            if (removedSite)
            {
               _homeSites.RemoveAt(removeTargetIndex);
            }
         }
      }

      private void GetSubFolderInformation(DocumentBrowserItem browserFolderItem)
      {
         if (browserFolderItem != null && browserFolderItem.Data != null)
         {
            RepositoryFolder folder = browserFolderItem.Data as RepositoryFolder;
            if (folder != null)
            {
               if (_currentSite != null)
               {
                  _currentSite.GetDataAsyncForPath(folder.FullName, true,
                      (path, e) =>
                      {
                         // Failures are ignored, and the item keeps no SiteData.
                         if (e.SiteData != null && e.Exception == null)
                         {
                            browserFolderItem.SiteData = e.SiteData;
                         }
                      }
                  );
               }
            }
         }
      }

      private void GetSiteInformation(HomeItem browserHomeItem)
      {
         if (browserHomeItem != null && browserHomeItem.Data != null)
         {
            Site homeSite = browserHomeItem.Data as Site;
            if (homeSite != null)
            {
               homeSite.GetDataAsyncForPath(homeSite.RootFolder, true,
                   (path, e) =>
                   {
                      if (e.SiteData != null && e.Exception == null)
                      {
                         browserHomeItem.SiteData = e.SiteData;
                      }
                   }
               );
            }
         }
      }

      private void SetLabelBrowserItemsForFolder(SiteData siteData)
      {
         if (siteData == null)
         {
            return;
         }

         _browser.Clear();
         ClearSearch();
         _browser.ErrorText = string.Empty;

         // List files first
         foreach (RepositoryFile file in siteData.Files)
         {
            _browser.Items.Add(CreateDocumentBrowserItem(file));
         }

         if (_appData != null)
         {
            // List folders after all files only if showing folders.
            if (_appData.ShowFolders)
            {
               for (int i = 0; i < siteData.Folders.Count; i++)
               {
                  RepositoryFolder nextFolder = siteData.Folders[i];
                  if (nextFolder != null)
                  {
                     DocumentBrowserItem browserFolderItem = CreateDocumentBrowserItem(nextFolder);
                     _browser.Items.Add(browserFolderItem);

                     // ShowInfo only requires clearing the space on the item if
                     // there isn't anything to show.  Fill in information only
                     // when available.
                     GetSubFolderInformation(browserFolderItem);
                  }
               }
            }
         }

         // The "no items" text is shown only for a genuinely empty folder. AddItemToBrowser and
         // RemoveItemFromBrowserByName keep it in step as items come and go.
         if (_browser.Items.Count == 0)
         {
            _browser.ErrorText = Properties.Resources.Message_NoBrowserItemsFound;
         }

         // Set the resource table to match the current view.
         // This is done here due to the thumbnail view needing to 
         // get the size and not being able to do so until the page is 
         // actually loaded.
         SetBrowserView(_appData.CurrentSiteView);
         _browser.RefreshBrowser();

         // Check to see if we need to set the vertical offset
         _browser.BrowserListBoxScrollBarVerticalOffset = _browserVerticalOffset;
         _browserVerticalOffset = 0;
      }

      /// <summary>
      /// Used to change the current site from the left folder navigator
      /// </summary>
      /// <param name="pathToSelect">The path of the new current folder.</param>
      /// <param name="showRootNode">Nullable value used to select whether or not the
      /// folder navigator tree should show just the root folder.</param>
      private void SetFolderNavigatorFolders(string pathToSelect, bool? showRootNode)
      {
         // because the method can be overloaded for new folder roots we need the option in the overrload version to allow setting the default to NULL
         // in the overloaded version show root is the parameter that sets whether or not to show all sites or only the current root folder.  In the
         // case where the show folders option of app data is false and the root folder is the last path shown in the repository then it is important
         // that the node be selected becauase files will be verifeid to be in the view.
         if (showRootNode != null)
         {
            if (showRootNode.Value)
            {
               _folderTreeViewNavigator.ShowRootNode = true;
            }
            else
            {
               _folderTreeViewNavigator.ShowRootNode = false;
            }
         }

         _folderTreeViewNavigator.SetPath(pathToSelect);
      }

      /// <summary>
      /// Overload called when initializing the page only.
      /// </summary>
      private void SetFolderNavigatorRootFolder(ISite site, string folder, bool showRootFolder)
      {
         // The loading node is shown only while the tree has no roots. It is hidden once a root is
         // added or processing is cancelled.
         if (_folderTreeViewNavigator.RootNodes.Count < 1)
         {
            _folderTreeViewNavigator.ShowLoadingNode = true;
         }

         SiteData siteData = null;
         try
         {

            // This is a blocking read on the calling thread. Any exception leaves siteData null,
            // and then no root is added for the site.
            siteData = site.GetDataForPath(site.RootFolder, true);

         }
         catch
         {
         }

         if (siteData == null)
         {
            return;
         }

         // Go through the root files and see if any happen to be folders. Add those 
         // to the rootPath of this new tree.
         SetFolderNavigatorRootFolder(site, siteData, site.Title);

         // The flag is static and cleared when consumed, so a failed navigation cancels exactly
         // one root build.
         if (_cancelFolderNavigatorProcessing)
         {
            _cancelFolderNavigatorProcessing = false;
            _folderTreeViewNavigator.ShowLoadingNode = false;
            SetCurrentSite(null);
            return;
         }

         if (_folderTreeViewNavigator.RootNodes.Count > 0)
         {
            _folderTreeViewNavigator.ShowLoadingNode = false;
         }
      }

      /// <summary>
      /// Sets a print site folder as a root.
      /// </summary>
      /// <param name="site"></param>
      /// <param name="siteData"></param>
      private void SetFolderNavigatorRootFolder(ISite site, SiteData siteData, string title)
      {
         if (siteData == null || siteData.RootFolder == null)
         {
            return;
         }

         FolderNode printSiteRoot = new FolderNode(title, siteData.RootFolder.FullName,
                                                   new LocationData(site, siteData.RootFolder.FullName, siteData.RootFolder), null);
         // The root's direct folders are added right here, so the root is marked populated. Each
         // child shows a loading bar until its own children are read.
         printSiteRoot.ChildrenPopulated = true;
         // Selection is decided by an exact, case-sensitive string comparison of the paths.
         if ((CurrentPathBeingShown != null) && (CurrentPathBeingShown.ToString().Equals(printSiteRoot.FullPath)))
         {
            printSiteRoot.IsSelected = true;
         }
         foreach (RepositoryFolder repoFolder in siteData.Folders)
         {
            bool isSelectedFolder = false;
            if ((CurrentPathBeingShown != null) && (CurrentPathBeingShown.ToString().Equals(repoFolder.FullName)))
            {
               isSelectedFolder = true;
            }
            FolderNavigatorAddSortedChild(printSiteRoot, new FolderNode(repoFolder.Name, repoFolder.FullName, new LocationData(site, repoFolder.FullName, repoFolder), printSiteRoot) { ShowLoadingBar = true, IsSelected = isSelectedFolder });
         }

         PrePopulateFolderNodeThread(printSiteRoot);
         PrePopulateFolderNodeImageThread(printSiteRoot, true);

         _folderTreeViewNavigator.RootNodes.Add(printSiteRoot);
      }

      /// <summary>
      /// Call when a node needs to preview it's children ,so let's tell a thread to do it
      /// </summary>
      /// <param name="folderNode">The folder node to populate child data</param>
      private void PrePopulateFolderNodeThread(IFolderNode folderNode)
      {
         if (folderNode == null || folderNode.Children.Count == 0)
         {
            return;
         }

         // nodeHasChildren becomes true when any child has children after population. It decides
         // whether the centered image view applies.
         bool nodeHasChildren = false;
         ThreadPool.QueueUserWorkItem(o =>
         {
            for (int i = 0; i < folderNode.Children.Count; i++)
            {
               IFolderNode node = folderNode.Children[i];
               if (node != null)
               {
                  PrePopulateFolderNode(node);

                  if (node.Children.Count > 0)
                  {
                     nodeHasChildren = true;
                  }
               }
            }

            CreateCenteredFolderNavigatorView(folderNode, nodeHasChildren);
         });
      }

      /// <summary>
      /// Create a Center Image view for an expanded folder that
      /// does not containg fodler children.
      /// </summary>
      /// <param name="folderNode">The folder node to create the view for.</param>
      /// <param name="nodeHasChildren">Flag indicating if the node has any folder children.</param>
      private void CreateCenteredFolderNavigatorView(IFolderNode folderNode, bool nodeHasChildren)
      {
         const string filterFileName = "TopDockPanelDockLocation.xaml";
         const string centeredImageFileName = "FolderViewCenterImage.xaml";

         bool err = (FolderTreeNavigatorMergedDictionaryIndex(filterFileName) == -1);

         int resourceIndex = FolderTreeNavigatorMergedDictionaryIndex(centeredImageFileName);
         // The centered image dictionary is used only for a root node whose children have no
         // subfolders. Images must also be enabled, and the top-dock dictionary must already be
         // merged (err is false). In every other case, including a null node from SetCurrentSite,
         // the dictionary is removed if present.
         if (nodeHasChildren == false && _folderTreeViewNavigator.RootNodes.Contains(folderNode)
                                      && _appData.ImageLocation != AppData.ImageDockLocation.None && err == false)
         {
            if (resourceIndex == -1)
            {
               // Callers include pool threads, so the merged dictionaries are changed only through
               // the dispatcher.
               Application.Current.Dispatcher.Invoke(
             DispatcherPriority.Background,
             new ThreadStart(() =>
             {
                _folderTreeViewNavigator.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("/PrintStation;component/UI/Views/" + centeredImageFileName, UriKind.Relative) });
             })
          );
            }
         }
         else if (resourceIndex > -1)
         {
            Application.Current.Dispatcher.Invoke(
             DispatcherPriority.Background,
             new ThreadStart(() =>
             {
                _folderTreeViewNavigator.Resources.MergedDictionaries.RemoveAt(resourceIndex);
             })
          );
         }
      }

      /// <summary>
      /// Populates the child nodes of the node to be expanded setting values
      /// as needed.  If a child node contians files, then shows that it's
      /// children contain files.  If a child node also have folder under it
      /// then that folders children contain...... see where I'm going with this
      /// yeah it's kind of a recursive thing.
      /// </summary>
      /// <param name="child">The child of the node that was expanded.</param>
      private void PrePopulateFolderNode(IFolderNode child)
      {
         // Nothing is populated while no site is current, even though the node carries its own
         // site.
         if (child == null || _currentSite == null)
         {
            return;
         }

         if (child.ChildrenPopulating || child.ChildrenPopulated)
         {
            return;
         }

         // This is where the cool stuff happens.
         if (child.Data != null && child.Data is LocationData)
         {
            LocationData childData = child.Data as LocationData;
            // ChildrenPopulating is set before the blocking read, so a second caller returns early
            // instead of reading the same folder again. UpdatedFolderNodesChildren clears it.
            child.ChildrenPopulating = true;

            SiteData nestedSiteData = childData.Site.GetDataForPath(child.FullPath, true);
            UpdatedFolderNodesChildren(child, nestedSiteData);
         }
      }

      /// <summary>
      /// When user clicks on the expand button, populate the child image to indicate
      /// that empty or full folder that it'll contain.
      /// </summary>
      /// <param name="folderNode">The parent folder node root node.</param>
      private void PrePopulateFolderNodeImageThread(IFolderNode folderNode, bool isRootNode)
      {
         // We need to show the root node preview control so check for that use case.
         if (folderNode == null || (folderNode.Children.Count == 0 && !isRootNode))
         {
            return;
         }

         // We create a thread pool task because it limits the cost of creating threads
         // and it won't query the file system as many times as it was. ^___^
         ThreadPool.QueueUserWorkItem(e =>
         {
            if (isRootNode)
            {
               DocumentItemWorker.GetPreviewAndComment(folderNode);
            }

            for (int i = 0; i < folderNode.Children.Count; i++)
            {
               DocumentItemWorker.GetPreviewAndComment(folderNode.Children[i]);
            }
         });
      }

      private void UpdatedFolderNodesChildren(IFolderNode nodeToUpdate, SiteData siteData)
      {
         if (nodeToUpdate == null)
         {
            return;
         }

         // When called from a pool thread, the method re-enters itself through a synchronous
         // Dispatcher.Invoke. The worker is blocked until the tree has been updated.
         if (Application.Current.Dispatcher.CheckAccess())
         {
            bool validSiteData = true;
            if (siteData == null || siteData.Folders == null || siteData.Folders.Count == 0)
            {
               validSiteData = false;
            }

            if (validSiteData)
            {
               foreach (RepositoryFolder childFolder in siteData.Folders)
               {
                  // Children are matched by name, so repeated population adds no duplicates.
                  if (!nodeToUpdate.ContainsChild(childFolder.Name))
                  {
                     bool isSelectedFolder = false;
                     if ((_currentPathBeingShown != null) && (_currentPathBeingShown.ToString().Equals(childFolder.FullName)))
                     {
                        isSelectedFolder = true;
                     }
                     
                     nodeToUpdate.Children.Add(new FolderNode(childFolder.Name, childFolder.FullName, 
                                                              new LocationData(siteData.Owner, childFolder.FullName, childFolder), nodeToUpdate) { IsSelected = isSelectedFolder });
                  }
               }
            }
            // The loading flags are cleared even when siteData is null or has no folders. Such a
            // node ends up populated with no children.
            nodeToUpdate.ShowLoadingBar = false;
             nodeToUpdate.ChildrenPopulated = true;
             nodeToUpdate.ChildrenPopulating = false;
         }
         else
         {
            Application.Current.Dispatcher.Invoke(
             DispatcherPriority.Background,
             new ThreadStart(() =>
             {
                UpdatedFolderNodesChildren(nodeToUpdate, siteData);
             })
          );
         }
      }

      private void UpdateCurrentSiteDataEvents(SiteData siteData)
      {
         // Clear links to old site data.
         ClearCurrentSiteDataEvents();

         _currentSiteData = siteData;
         _currentSiteData.FilesChanged += SiteData_FilesChanged;
         _currentSiteData.FoldersChanged += SiteData_FoldersChanged;
      }

      private void ClearCurrentSiteDataEvents()
      {
         if (_currentSiteData != null)
         {
            _currentSiteData.FilesChanged -= SiteData_FilesChanged;
            _currentSiteData.FoldersChanged -= SiteData_FoldersChanged;
         }
      }

      private DocumentBrowserItem CreateDocumentBrowserItem(RepositoryItem repoItem)
      {
         DocumentBrowserItem browserItem = new DocumentBrowserItem(repoItem.Name);
         browserItem.Data = repoItem;
         browserItem.ShowToolTip = _appData.ShowInformationOnHover;
         browserItem.ShowInfoInToolTip = _appData.ShowFileInformation;
         browserItem.ShowCommentInToolTip = _appData.ShowFileComments;

         if (repoItem is RepositoryFile)
         {
            RepositoryFile repoFile = repoItem as RepositoryFile;
            // Requires a non-null FileType custom property; a null value throws here. The same
            // holds for folders below.
            browserItem.Image = repoFile.FileInfo.Custom.GetPropertyValue<FileTypeBase>("FileType").DefaultImage;
            if (repoFile.FileInfo.Librarian.Supported)
            {
               browserItem.CustomToolTipResourceDictionary = _librarianFileToolTipView;
            }
            else
            {
               browserItem.CustomToolTipResourceDictionary = _fileSystemFileToolTipView;
            }
         }
         else if (repoItem is RepositoryFolder)
         {
            RepositoryFolder repoFolder = repoItem as RepositoryFolder;
            browserItem.Image = repoFolder.DirectoryInfo.Custom.GetPropertyValue<FileTypeBase>("FileType").DefaultImage;
            browserItem.IsFolder = true;
            browserItem.CustomToolTipResourceDictionary = _folderToolTipView;
         }

         return browserItem;
      }

      private void AddItemToBrowser(RepositoryItem item)
      {
         DocumentBrowserItem browserItem = CreateDocumentBrowserItem(item);

         // The count is taken before the add. The "no items" text is cleared only when the list
         // was empty and that exact text is showing, so other error text stays.
         int count = _browser.Items == null ? 0 : _browser.Items.Count;
         _browser.Items.Add(browserItem);

         // ShowInfo only requires clearing the space on the item if
         // there isn't anything to show.  Fill in information only
         // when available.
         if (item is RepositoryFolder)
         {
            GetSubFolderInformation(browserItem);
         }

         // Check if we need to remove the "no matches found data"
         if (count == 0 &&
             _browser.ErrorText == Properties.Resources.Message_NoBrowserItemsFound)
         {
            _browser.ErrorText = string.Empty;
         }

         _browser.RefreshBrowser();
      }

      private void RemoveItemFromBrowser(RepositoryItem item)
      {
         RemoveItemFromBrowserByName(item.Name);

      }

      private void RemoveItemFromBrowserByName(string name)
      {
         if (string.IsNullOrEmpty(name))
         {
            return;
         }

         IBrowserItem targetRemoveItem = null;
         int findItemIndex = 0;
         // Names are compared ignoring case. When several items match, the last one is removed,
         // and only one item per call.
         for (; findItemIndex < _browser.Items.Count; ++findItemIndex)
         {
            if (string.Compare(_browser.Items[findItemIndex].Name, name, true) == 0)  // ignore case
            {
               targetRemoveItem = _browser.Items[findItemIndex];
            }
         }

         int count = _browser.Items == null ? 0 : _browser.Items.Count;
         if (targetRemoveItem != null)
         {
            _browser.Items.Remove(targetRemoveItem);
            if (count > 0 && _browser.Items.Count == 0)
            {
               _browser.ErrorText = Properties.Resources.Message_NoBrowserItemsFound;
            }
            _browser.RefreshBrowser();
         }
      }

      /// <summary>
      /// ViewFolder of a RepositoryFolder
      /// </summary>
      /// <param name="site">The site being viewed for the LabelBrowser.</param>
      /// <param name="folder">RepositoryFolder that you want the folder to be viewed.</param>
      private void ViewFolder(Site site, RepositoryFolder folder)
      {
         if (folder == null) return;
         ViewFolder(site, folder.FullName);
      }

      /// <summary>
      /// ViewFolder of a path
      /// </summary>
      /// <param name="site">The site being viewed for the LabelBrowser.</param>
      /// <param name="folderPath">Path to the folder you want to be viewed.</param>
      private void ViewFolder(Site site, string folderPath)
      {
         if (string.IsNullOrEmpty(folderPath)) return;
         if (site == null) return;

         Path tmpPath = new Path(folderPath);

         SetCurrentSite(site);
         CurrentPathBeingShown = tmpPath;
         Mouse.OverrideCursor = Cursors.Wait;

         // Requests are asynchronous. The CurrentPathBeingShown check in the callback drops
         // results from earlier clicks, so only the last requested folder is shown.
         site.GetDataAsyncForPath(
             CurrentPathBeingShown.ToString(),
             true,
             (path, e) =>
             {
                if (e.SiteData != null && CurrentPathBeingShown.Equals(path, StringComparison.CurrentCultureIgnoreCase))
                {
                   ShowBreadCrumb(true);

                   _breadCrumb.SetPath(path);
                   // The scroll offset must be stored on the entry being left before the new entry
                   // is pushed. Reversing these two lines would save it on the new folder instead.
                   UpdateCurrentHistoryItemVerticalOffset(_browser.BrowserListBoxScrollBarVerticalOffset);
                   AddHistoryItem(site, path, _folderTreeViewNavigator.ShowRootNode);
                   UpdateCurrentSiteDataEvents(e.SiteData);
                   SetLabelBrowserItemsForFolder(e.SiteData);
                   ShowViewButtons(true);
                   SetFolderNavigatorFolders(path, true);
                }
                else if (e.Exception != null)
                {
                   // Cancel folder navigator processing just in case the error occured
                   // where the site couldn't be initialized to a valid point.
                   _cancelFolderNavigatorProcessing = true;

                   System.Windows.MessageBox.Show(string.Format(Properties.Resources.Message_NavigationToFolderFailed, path),
                                               Properties.Resources.Control_MainWindowTitle);
                }

                // The cursor is reset on every outcome, including a stale response or null
                // SiteData without an exception. In those cases nothing else changes.
                Mouse.OverrideCursor = null;
             }
         );
      }

      /// <summary>
      /// Creates Print Sites out of the app data sites
      /// </summary>
      private void CreatePrintSites()
      {
         // Clear out the old sites.
         _browser.Clear();

         // The previous sites are disposed before the list is rebuilt from settings.
         foreach (ISite site in _homeSites)
         {
            site.Dispose();
         }
         _homeSites.Clear();

         // Create a tmp list which is a copy of the persisted data sites
         List<PrintSiteData> masterSites = new List<PrintSiteData>();
         PrintSiteData siteData;
         PrintSiteData singleSiteData;
         bool commandLineTargetFound = false;
         if (_appData.PublicLibraries.PrintSiteDataCollection != null)
         {
            foreach (PrintSiteData printSiteData in _appData.PublicLibraries.PrintSiteDataCollection)
            {
               // Setup command line overrides (command-line arguments > app settings)
               if (!commandLineTargetFound && IsCommandLineDocumentTarget(printSiteData))
               {
                  commandLineTargetFound = true;
                  siteData = (PrintSiteData)printSiteData.Clone();
                  _lastDocumentLibraryDisplayedId = siteData.Id;
                  // When the site was matched by /RootFolderName, a /Folder value replaces its
                  // location unless the two are already equal, ignoring case.
                  if (!string.IsNullOrEmpty(_commandLineFolder) && !siteData.Location.Equals(_commandLineFolder, StringComparison.CurrentCultureIgnoreCase))
                  {
                     siteData.Location = _commandLineFolder;
                  }
                  masterSites.Add(siteData);
               }
               else
               {
                  masterSites.Add(printSiteData);
               }
            }
         }

         // No site matched and no root folder name was given, so a /Folder value is applied to the
         // site listed first in LibrarySortOrder. Without a sort order, it is applied to the first
         // configured site.
         if (string.IsNullOrEmpty(_commandLineRootFolderName))
         {
            if (!commandLineTargetFound)
            {
               if (!string.IsNullOrEmpty(_commandLineFolder))
               {

                  // Since  no root folder was  specified  we must be on a case station
                  // so  for such a station we'll save the  folder  override to the sort  order
                  // item with the lowest value if it exists.
                  if (_appData.LibrarySortOrder != null && _appData.LibrarySortOrder.Count > 0)
                  {
                     if (masterSites.Count > 0)
                     {
                        for (int i = 0; i < masterSites.Count; i++)
                        {
                           if (masterSites[i].Id == _appData.LibrarySortOrder[0])
                           {
                              singleSiteData = (PrintSiteData)masterSites[i].Clone();
                              if (!string.IsNullOrEmpty(_commandLineFolder))
                              {
                                 singleSiteData.Location = _commandLineFolder;
                              }
                              // Only the sort-order branch points the last-displayed id at the
                              // overridden site. The first-site branch below leaves the stored id
                              // as it is.
                              _lastDocumentLibraryDisplayedId = singleSiteData.Id;
                              masterSites[i] = singleSiteData;
                           }
                        }
                     }
                  }
                  else if (masterSites.Count > 0)
                  {
                     singleSiteData = (PrintSiteData)masterSites[0].Clone();
                     if (!string.IsNullOrEmpty(_commandLineFolder))
                     {
                        singleSiteData.Location = _commandLineFolder;
                     }
                     masterSites[0] = singleSiteData;
                  }
               }
            }
         }
         else
         {
            // If the named root folder is not configured, the user is told, and all sites load
            // without any override.
            if (!commandLineTargetFound)
            {
               System.Windows.MessageBox.Show(string.Format(Properties.Resources.Message_CommandLineRootFolderNotFound,
                                                            _commandLineRootFolderName),
                                              Properties.Resources.Control_MainWindowTitle,
                                              MessageBoxButton.OK);
            }
         }

         // add sites
         foreach (PrintSiteData site in masterSites)
         {
            AddSiteToSiteCollection(site, false);
         }
      }

      /// <summary>
      /// /RootFolderName takes precedence and is compared with the site name case-sensitively. When
      /// it is given, /Folder plays no part in matching. Otherwise /Folder is compared with the
      /// site location, ignoring case.
      /// </summary>
      private bool IsCommandLineDocumentTarget(PrintSiteData data)
      {
         if (!string.IsNullOrEmpty(_commandLineRootFolderName))
         {
            if (data.Name.Equals(_commandLineRootFolderName, StringComparison.CurrentCulture))
            {
               return true;
            }
         }
         else if (!string.IsNullOrEmpty(_commandLineFolder))
         {
            if (data.Location.Equals(_commandLineFolder, StringComparison.CurrentCultureIgnoreCase))
            {
               return true;
            }
         }

         return false;
      }

      private Site AddSiteToSiteCollection(PrintSiteData siteData, bool initializeRootPath)
      {
         // Determine if the logged on user has permission to see this site.
         WindowsIdentity currentLoggedInUser = WindowsIdentity.GetCurrent();
         bool isVisible = true;
         // A public root folder is visible to every user. Any other site is hidden unless the
         // current user's SID, or one of the user's group SIDs, matches an entry in
         // ValidVisibleUsers. A null or empty list hides the site.
         if (!siteData.IsPublicRootFolder)
         {
            isVisible = false;
            if (siteData.ValidVisibleUsers != null)
            {
               if (siteData.ValidVisibleUsers.Count > 0)
               {
                  SecurityIdentifier securityIdToCompare;
                  foreach (UserAccountInfo validUser in siteData.ValidVisibleUsers)
                  {
                     // Building a SecurityIdentifier from a malformed SID string throws
                     // ArgumentException out of this method.
                     securityIdToCompare = new SecurityIdentifier(validUser.SID);
                     if (currentLoggedInUser.User == securityIdToCompare)
                     {
                        isVisible = true;
                        break;
                     }
                  }

                  if (!isVisible)
                  {
                     foreach (IdentityReference identity in currentLoggedInUser.Groups)
                     {
                        if (identity is SecurityIdentifier)
                        {
                           SecurityIdentifier nextIdentityId = identity as SecurityIdentifier;
                           if (nextIdentityId != null)
                           {
                              foreach (UserAccountInfo validUser in siteData.ValidVisibleUsers)
                              {
                                 securityIdToCompare = new SecurityIdentifier(validUser.SID);
                                 if (nextIdentityId == securityIdToCompare)
                                 {
                                    isVisible = true;
                                    break;
                                 }
                              }
                           }
                        }
                     }
                  }
               }
            }
         }

         if (!isVisible)
         {
            // Callers treat a null return as "not visible to this user". CreateSingleSystemSite
            // also yields null when the site cannot be created.
            return null;
         }

         // The site is visible, so add it to the collection.
         Site newDocLibSite = CreateSingleSystemSite(siteData);
         if (newDocLibSite != null)
         {
            if (initializeRootPath)
            {
               newDocLibSite.InitalizeRootPath();
            }

            // use the sort order if available
            if (_appData.LibrarySortOrder != null)
            {
               int newSiteIndex = _appData.LibrarySortOrder.IndexOf(siteData.Id);

               // The site is inserted at its sort position only when that index already exists;
               // otherwise it is appended. Example: sort index 3 with only 2 sites loaded puts the
               // site at position 2. A later save through UpdateOrAddPrintSite moves it once more
               // sites are present.
               if (newSiteIndex != -1 && newSiteIndex < _homeSites.Count)
               {
                  _homeSites.Insert(newSiteIndex, newDocLibSite);
               }
               else
               {
                  _homeSites.Add(newDocLibSite);
               }
            }
            else
            {
               _homeSites.Add(newDocLibSite);
            }
         }

         return newDocLibSite;

      }

      private void ShowDefaultView()
      {
         ShowDefaultView(false);
      }

      private void ShowDefaultView(bool goToHomeSiteRoot)
      {
         // The view depends on the number of visible sites. With none, an empty message is shown.
         // With one, the last path is reopened. With several, the last library is reopened, or
         // else the home grid or first site.
         if (_homeSites.Count == 0)
         {
            _browser.Items.Clear();
            _browser.ErrorText = Properties.Resources.Message_NoBrowserItemsFound;
            _browser.RefreshBrowser();
            ShowBreadCrumb(false);
         }
         else if (_homeSites.Count == 1)
         {
            // Each root path is initialized before it is viewed.
            _homeSites[0].InitalizeRootPath();

            if (!goToHomeSiteRoot && !string.IsNullOrEmpty(_appData.LastSitePathShown))
            {
               Path currentRootSitePath = new Path(_homeSites[0].RootFolder);
               Path lastFolderBeingShown = new Path(_appData.LastSitePathShown);

               // The saved path is reused only when Path.Contains reports the site root within it.
               // A subfolder also needs folders or the tree to be shown; otherwise the site root
               // is opened.
               if (lastFolderBeingShown.Contains(currentRootSitePath))
               {
                  if (_appData.ShowFolders || _appData.ShowNavigationTree)
                  {
                     ViewFolder(_homeSites[0] as Site, _appData.LastSitePathShown);
                  }
                  else
                  {
                     SetViewForSite(_homeSites[0]);
                  }
               }
               else
               {
                  SetViewForSite(_homeSites[0]);
               }
            }
            else
            {
               SetViewForSite(_homeSites[0]);
            }

            ShowNavigationButtons(false);
            ShowViewButtons(true);
         }
         else
         {
            ShowNavigationTree(_appData.ShowNavigationTree);
            ShowBreadCrumb(true);

            bool libraryFound = false;
            foreach (ISite site in _homeSites)
            {
               site.InitalizeRootPath();

               // If we haven't found the library and the one we're on matches the one from
               // last time set it as the current library.
               if (!libraryFound)
               {
                  if (_lastDocumentLibraryDisplayedId != Guid.Empty && site.SiteId == _lastDocumentLibraryDisplayedId)
                  {
                     // Special use case where if a command line folder or rootfolder are passed in
                     // the view should be set for the folder and not the site because site is
                     // always initialized to the site root folder.
                     if (!string.IsNullOrEmpty(_commandLineRootFolderName) || !string.IsNullOrEmpty(_commandLineFolder))
                     {
                        SetViewForSite(site);
                     }
                     else if (!string.IsNullOrEmpty(_appData.LastSitePathShown))
                     {
                        ViewFolder(site as Site, _appData.LastSitePathShown);
                     }
                     else
                     {
                        SetViewForSite(site);
                     }

                     libraryFound = true;
                     ShowNavigationButtons(true);
                     ShowViewButtons(true);
                  }
               }
            }

            // Clear the last site chosen here so it doesn't read strange when exiting
            // the preview window and the last site chosen variable doesn't exist (dead site)
            if (_lastDocumentLibraryDisplayedId != Guid.Empty)
            {
               _lastDocumentLibraryDisplayedId = Guid.Empty;
            }

            // In tree mode the first site is opened, because the home grid is not used. Otherwise
            // the home grid is shown.
            if (!libraryFound)
            {
               if (_appData.ShowNavigationTree)
               {
                  SetViewForSite(_homeSites[0]);
               }
               else
               {
                  SetViewForHomeSite();
               }

               ShowNavigationButtons(true);
               ShowViewButtons(false);
            }
         }
      }

      private void InitializePrintSites()
      {
         CreatePrintSites();
         // The startup window appears only when no sites are configured at all. If sites are
         // configured but hidden from this user, ShowDefaultView shows the empty message instead.
         if (_homeSites.Count == 0 && _appData.PublicLibraries.PrintSiteDataCollection.Count == 0)
         {
            OpenStartUpWindow();
         }
         else
         {
            FolderNavigatorImageDockLocation(_appData.ImageLocation);
            foreach (Site site in _homeSites)
            {
               SetFolderNavigatorRootFolder(site, site.RootFolder, true);
            }
            ShowDefaultView();
         }
      }

      private Site CreateSingleSystemSite(PrintSiteData printSiteData)
      {
         Site docLibSite = null;
         try
         {
            // Library-prefixed locations are only supported by the matching edition;
            // their separators are normalized to forward slashes.
            if (Path.HasLibPrefix(printSiteData.Location))
            {
               // Returning null here makes AddSiteToSiteCollection skip the site as if it were
               // hidden.
               if (!BtEditionHelper.IsBtEdition(BtEdition.Constellation, true))
               {
                  return null;
               }

               // This writes the normalized location back into the caller's PrintSiteData.
               printSiteData.Location = printSiteData.Location.Replace('\\', '/');
            }

            docLibSite = new Site(printSiteData.Name, printSiteData.Location);
            docLibSite.Title = printSiteData.Name;
            docLibSite.SiteId = printSiteData.Id;
            docLibSite.IsPublicRootFolder = printSiteData.IsPublicRootFolder;

            // Building a site from this data counts as applying it. Clearing the flag keeps
            // UpdateOrAddPrintSite from rebuilding the site again on the next save.
            printSiteData.HasChanged = false;

            CommandPrintLabel labelCommand = new CommandPrintLabel(_appData, this, _browser, _folderTreeViewNavigator, _breadCrumb);
            CommandRunCommandFile commandFileCommand = new CommandRunCommandFile(_appData, this, _browser, _folderTreeViewNavigator, _breadCrumb);

            // File system native document objects.
            FileTypeBase newButtonFileTypeBtw = new FileTypeBtw();
            FileTypeBase newButtonFileTypeBtxml = new FileTypeBtXml();
            FileTypeBase newButtonFileTypeBtb = new FileTypeBtBatch();
            // The shortcut type is built from the three native types. It is registered below with
            // the label print command.
            FileTypeLnk newButtonFileTypeLnk = new FileTypeLnk(new FileTypeBase[] { newButtonFileTypeBtw, newButtonFileTypeBtxml, newButtonFileTypeBtb });

            // Query object mapping filter.
            FileTypeFilterer fileTypeFilterer = new FileTypeFilterer();

            // The file filter property is now included as a string value that is loaded into the CommandFileFilter
            // class for easy filtering based on sites and directories.
            fileTypeFilterer.FirstPassFilterString = printSiteData.FilterString;

            // Add file types to the filterer.
            fileTypeFilterer.AddFileType(CreateLabelBrowserFileType(InitializeFileType(newButtonFileTypeBtw), labelCommand, PrintStation.Properties.Resources.Control_BarTenderLabelFormatDescription));
            fileTypeFilterer.AddFileType(CreateLabelBrowserFileType(InitializeFileType(newButtonFileTypeBtxml), commandFileCommand, PrintStation.Properties.Resources.Control_BarTenderXMLScriptDescription));
            fileTypeFilterer.AddFileType(CreateLabelBrowserFileType(InitializeFileType(newButtonFileTypeBtb), commandFileCommand, PrintStation.Properties.Resources.Control_BarTenderBatchDescription));
            fileTypeFilterer.AddFileType(CreateLabelBrowserFileType(InitializeFileType(newButtonFileTypeLnk), labelCommand, PrintStation.Properties.Resources.Control_BarTenderLabelFormatDescription));

            // Create a new button type for Folders after the last command has been created and sent in.
            // This doesn't have an execute command, due to the fact that it will always be a single click
            // object due to it's need to change the tree as well as itself in the browser.
            FileTypeFolder newButtonFileTypeFolder = new FileTypeFolder();
            newButtonFileTypeFolder.StringDescription = Properties.Resources.Control_Folder;
            newButtonFileTypeFolder.StringDateModified = Properties.Resources.Control_DateModified;
            newButtonFileTypeFolder.StringFileSize = Properties.Resources.Control_FileSize;
            fileTypeFilterer.AddFileType(newButtonFileTypeFolder);

            docLibSite.Filterer = fileTypeFilterer;
         }
         catch
         {
         }

         return docLibSite;
      }

      private FileTypeBase InitializeFileType(FileTypeBase fileType)
      {
         // Configure the standard button types.
         fileType.ImageCreateSize = _appData.ThumbnailCreateSize;
         fileType.ImageDecodeSize = _appData.ThumbnailDecodeSize;

         return fileType;
      }

      private FileTypeBase CreateLabelBrowserFileType(FileTypeBase fileTypeObject, PrintStation.Commands.ICommand executeCommand, string descriptionResourceName)
      {
         // Configure the execute command.
         fileTypeObject.ExecuteCommand = executeCommand;

         // Configure the strings for the item.
         fileTypeObject.StringDescription = descriptionResourceName;
         fileTypeObject.StringDateModified = Properties.Resources.Control_DateModified;
         fileTypeObject.StringFileSize = Properties.Resources.Control_FileSize;

         return fileTypeObject;
      }

      /// <summary>
      /// Sets the UI views for the "sites" label browser.
      ///  The method expects AppData to be up-to-date first.
      /// </summary>
      /// <param name="browserViewID">The browser type to show.</param>
      private void SetBrowserView(AppData.SiteView browserViewID)
      {
         // Without a current site only the split-button icon is reset. The chosen view is not
         // stored.
         if (_currentSite != null)
         {
            UpdateViewButtons(browserViewID);

            switch (browserViewID)
            {
               case AppData.SiteView.Thumbnail:
                  _browser.Resources = _thumbnailView;
                  _currentViewIcons.Visibility = Visibility.Visible;
                  _currentViewDetails.Visibility = Visibility.Hidden;
                  _appData.CurrentSiteView = AppData.SiteView.Thumbnail;
                  break;

               case AppData.SiteView.Tile:
                  _browser.Resources = _tileView;
                  _currentViewIcons.Visibility = Visibility.Hidden;
                  _currentViewDetails.Visibility = Visibility.Visible;
                  _appData.CurrentSiteView = AppData.SiteView.Tile;
                  break;
            }

            _browser.RefreshBrowser();

            return;
         }

         _currentViewIcons.Visibility = Visibility.Visible;
         _currentViewDetails.Visibility = Visibility.Hidden;
      }

      private void UpdateViewButtons(AppData.SiteView browserViewID)
      {
         _thumbnailViewRadioButton.IsChecked = false;

         if (browserViewID == AppData.SiteView.Thumbnail)
         {
            _thumbnailViewRadioButton.IsChecked = true;
         }

         // The two radio buttons are always opposite. Any value other than Thumbnail checks the
         // tile button.
         _tileViewRadioButton.IsChecked = !_thumbnailViewRadioButton.IsChecked;
      }

      /// <summary>
      /// Updates which labels are displayed on screen.
      /// </summary>
      private void UpdateLabelBrowser()
      {
      }

      private void ShowNavigationButtons(bool show)
      {
         _historyNavigator.IsBackButtonVisible = true;
         _historyNavigator.IsForwardButtonVisible = true;
         _historyNavigator.IsHomeButtonVisible = !_appData.ShowNavigationTree;

         // Navigation buttons are hidden only when show is false and neither folders nor the tree
         // are shown. Home stays hidden whenever the tree is shown.
         if (!show &&
             !_appData.ShowFolders &&
             !_appData.ShowNavigationTree)
         {
            _historyNavigator.IsBackButtonVisible = false;
            _historyNavigator.IsForwardButtonVisible = false;
            _historyNavigator.IsHomeButtonVisible = false;
         }
      }

      private void ShowViewButtons(bool show)
      {
         _buttonView.Visibility = _appData.AllowChangingViewOptions ? Visibility.Visible : Visibility.Collapsed;
         // Hiding clears both radio checks and disables the view menu items. Showing leaves the
         // checks unchanged.
         _thumbnailViewRadioButton.IsChecked = show ? _thumbnailViewRadioButton.IsChecked : false;
         _tileViewRadioButton.IsChecked = show ? _tileViewRadioButton.IsChecked : false;

         _thumbnailViewButton.IsEnabled = show;
         _tileViewButton.IsEnabled = show;
      }

      /// <summary>
      /// Shows or hides the treeview navigator based on the passed in parameter.
      /// </summary>
      /// <param name="show">TRUE to show, FALSE to hide.</param>
      private void ShowNavigationTree(bool show)
      {
         _folderTreeViewNavigator.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
      }

      /// <summary>
      /// Shows or hides the breadcrumb and label title based on the passed in parameter.
      /// </summary>
      /// <param name="show">TRUE to show, FALSE to hide.</param>
      private void ShowBreadCrumb(bool show)
      {
         // The breadcrumb and the title are never shown together. The breadcrumb is forced off
         // when folders are hidden, and when a single site has no path or is at its root.
         if (_appData.ShowFolders == false)
         {
            show = false;
         }
         // now we need to hide the breadcrumb if only one site exists and the site's root folder is the current path being viewed
         if (_homeSites.Count == 1)
         {
            if (CurrentPathBeingShown == null)
            {
               show = false;
            }
            else if (CurrentPathBeingShown.Equals(_homeSites[0].RootFolder))
            {
               show = false;
            }
         }

         _breadCrumb.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
         _labelTitle.Visibility = show ? Visibility.Collapsed : Visibility.Visible;
      }

      /// <summary>
      /// In order to support preview images and comments for the FolderViewNavigator need to add merged dictionaries
      /// onto the resource collection of the control.  Add Invoke because of threading errors.
      /// </summary>
      /// <param name="location">The image location to switch too, null or Top</param>
      private void FolderNavigatorImageDockLocation(AppData.ImageDockLocation location)
      {
         const string filterFileName = "TopDockPanelDockLocation.xaml";

         int resourceIndex = FolderTreeNavigatorMergedDictionaryIndex(filterFileName);
         // OnTop merges the top-dock dictionary once. Any other location removes it, and None also
         // hides the tree icons.
         if (location == AppData.ImageDockLocation.OnTop)
         {
            if (resourceIndex == -1)
            {
               //if thsis folder view think is set to top we need to add templates to the resources folder
               Application.Current.Dispatcher.Invoke(
              DispatcherPriority.Background,
             new ThreadStart(() =>
             {
                _folderTreeViewNavigator.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("/PrintStation;component/UI/Views/" + filterFileName, UriKind.Relative) });
             })
           );
            }

         }
         else if (resourceIndex > -1)
         {
            Application.Current.Dispatcher.Invoke(
             DispatcherPriority.Background,
             new ThreadStart(() =>
             {
                _folderTreeViewNavigator.Resources.MergedDictionaries.RemoveAt(resourceIndex);
             }));

         }
         if (location == AppData.ImageDockLocation.None)
         {
            _folderTreeViewNavigator.ShowIcons = false;
         }
         else
         {
            _folderTreeViewNavigator.ShowIcons = true;
         }
         _folderTreeViewNavigator.Refresh();
      }

      /// <summary>
      /// Matches by the end of a dictionary's Source and returns the first hit. Dictionaries
      /// without a Source are skipped. The result is -1 when the name is empty or not found.
      /// </summary>
      private int FolderTreeNavigatorMergedDictionaryIndex(string resourceFileNameWithExtension)
      {
         int index = -1;
         if (string.IsNullOrEmpty(resourceFileNameWithExtension))
         {
            return index;
         }

         for (int i = 0; i < _folderTreeViewNavigator.Resources.MergedDictionaries.Count; i++)
         {
            if (_folderTreeViewNavigator.Resources.MergedDictionaries[i].Source != null && _folderTreeViewNavigator.Resources.MergedDictionaries[i].Source.ToString().EndsWith(resourceFileNameWithExtension))
            {
               index = i;
               break;
            }
         }

         return index;
      }

      private void UpdateViewToggles(System.Windows.Controls.Primitives.ToggleButton toggleButton, bool isChecked)
      {
         toggleButton.IsChecked = isChecked;
      }


      private void LoadBarTenderDocuments(bool loadMRU)
      {
         if (_appData == null)
         {
            return;
         }

         if (_appData.OpenDocumentsOnStartup)
         {
            TaskManager currentTaskManager = TaskManagerSingleton.GetInstance();
            int documentCounter = 0;

            // MRU documents are opened first, and only files that still exist count. Files from
            // the current folder then fill the remaining slots, skipping any already opened.
            // Example: a limit of 5 with 3 existing MRU entries opens up to 2 more from the
            // folder.
            bool useMRU = false;
            List<string> openedDocumentList = new List<string>();

            if (loadMRU)
            {
               string[] mru = _appData.MRU;
               useMRU = (mru != null && mru.Length > 0);

               if (useMRU)
               {
                  for (int i = 0; i < mru.Length && documentCounter < _appData.OpenDocumentLimit; ++i)
                  {
                     RepositoryItem lastOpenedFile = RepositoryFile.FromPath(mru[i], null);
                     if (lastOpenedFile.Exists())
                     {
                        BarTenderTaskHelper.LoadBarTenderDocument(mru[i], currentTaskManager);
                        openedDocumentList.Add(mru[i]);
                        documentCounter++;
                     }
                  }
               }
            }

            // load the rest of the documents if load setting is there and the number hasn't been reached yet.
            if (documentCounter < _appData.OpenDocumentLimit)
            {
               if (_currentSiteData != null)
               {
                  foreach (RepositoryFile file in _currentSiteData.Files)
                  {
                     if (file.FileInfo != null && (file.FileInfo.Custom.ContainsKey("FileType")))
                     {
                        if (documentCounter >= _appData.OpenDocumentLimit)
                        {
                           break;
                        }

                        // Only load btw file types into the mru
                        FileTypeBase fileType = file.FileInfo.Custom.GetPropertyValue<FileTypeBase>("FileType");
                        // Only label format files are opened from the folder. Scripts and batch
                        // files are skipped.
                        if (fileType is FileTypeBtw)
                        {
                           string openSingleFileName = file.FullName;
                           if (!string.IsNullOrEmpty(openSingleFileName))
                           {
                              if (!useMRU || !openedDocumentList.Contains(openSingleFileName))
                              {
                                 BarTenderTaskHelper.LoadBarTenderDocument(openSingleFileName, currentTaskManager);
                                 openedDocumentList.Add(openSingleFileName);
                                 documentCounter++;
                              }
                           }
                        }
                     }
                  }
               }
            }
         }
      }

      private void DisplayUnknownError(Exception ex)
      {
         string caption = Properties.Resources.Control_MainWindowTitle;
         string baseString = Properties.Resources.Message_Unknown;
         // The message includes the exception text and its stack trace.
         string unknown = baseString + "\n\n " + ex.Message + " \n\n" + ex.StackTrace;
         System.Windows.MessageBox.Show(unknown, caption);
      }

      public void ShowPrintPreview(Seagull.BarTender.PrintServer.Tasks.Task task)
      {
         BtTask_PrintPreview printPreviewTask = task as BtTask_PrintPreview;
         if (printPreviewTask != null)
         {
            _labelTitle.Text = string.Format(PrintStation.Properties.Resources.Control_PrintPreviewTitle, System.IO.Path.GetFileName(printPreviewTask.DocumentName));
            _folderTreeViewNavigator.SaveSelectedItem = true;
            _searchTextBox.Visibility = Visibility.Collapsed;
            _historyNavigator.Visibility = Visibility.Collapsed;
            _buttonView.Visibility = Visibility.Collapsed;
            _breadCrumb.Visibility = Visibility.Collapsed;
            _menuItemAdminSetup.IsEnabled = false;

            // estimate the size of the menubar+hotbar in pixels. The browser height is measured in DIP (device-independent pixel)
            // and is correct only for DPI = 96. Add 1 pixel to separate those two areas.
            Size menuSizeInPixels = WindowUtility.GetElementPixelSize(_menuBar);
            _printPreviewPanel.ShowPrintPreview(printPreviewTask, 0, (int)(menuSizeInPixels.Height - _browser.Margin.Top - 1));
         }
      }

      /// <summary>
      /// Handler for the print preview finished event.
      /// </summary>
      private void PrintPreview_Finished(object sender, EventArgs e)
      {
         _printPreviewPanel.Visibility = Visibility.Collapsed;
         ResetViewAfterSetUpWindowClose();
      }

      /// <summary>
      /// Show the Admin Setup window.
      /// </summary>
      private void ShowSetupWindow()
      {
         // Nothing to do if Print Station is already in Setup Mode.
         if (_inAdminSetupMode) return;

         // Zoom and view are saved before the permission check, so they are stored even when setup
         // is refused.
         WriteOutSiteZoomAndView();
         SecuritySupport.ParentWindow = this;
         if (!SecuritySupport.HasAdministerPermission())
         {
            return;
         }

         bool canOpenAdminWindow = true;
         BusyCursor.Wait();

         // We don't want the settings in the Setup page to be replaced by settings in the command line.
         UseCommandLineValues = false;

         // Handle configuration setup access.
         if (!string.IsNullOrEmpty(_appData.AdminPassword))
         {
            AdminPasswordWindow passwordWindow = new AdminPasswordWindow(_appData.AdminPassword);
            passwordWindow.Owner = this;

            bool? dialogResult = passwordWindow.ShowDialog();
            if (dialogResult == false && dialogResult != null)
            {
               canOpenAdminWindow = false;
            }
         }

         if (canOpenAdminWindow)
         {
            // Show the admin page.
            _printStationSetupWindow.Initialize(_appData.LastSetupTab, _appData);

            _labelTitle.Text = PrintStation.Properties.Resources.Control_AdministrativeSetupTitle;
            ShowNavigationTree(false);
            ShowBreadCrumb(false);
            _searchTextBox.Visibility = Visibility.Collapsed;
            _browserDockPanel.Visibility = Visibility.Collapsed;

            // add the history item before showing the navigation buttons because of their visibility dependencies.
            _historyNavigator.AddHistoryItem(new AdminHistoryItem() { ShowRootFolder = true, AdminWindow = _printStationSetupWindow });

            ShowNavigationButtons(true);
            _menuItemAdminSetup.IsEnabled = false;
            _buttonView.Visibility = Visibility.Collapsed;
            _printStationSetupWindow.Visibility = Visibility.Visible;
            // The mode flag is set last. Until then, keyboard and mouse handlers still treat the
            // window as the browser.
            _inAdminSetupMode = true;
            BusyCursor.Wait();
         }
      }

      /// <summary>
      /// Starts the help file
      /// </summary>
      private void ShowHelp()
      {
         PrintStation.Support.HelpUtility.ShowHelp("PrintStationOverview");
      }

      /// <summary>
      /// Shows the about dia.
      /// </summary>
      private void ShowAbout()
      {
         BusyCursor.Wait();

         // Configure the about dialog and launch.
         AboutDialog aboutMe = new AboutDialog();
         if (_fullScreen)
         {
            aboutMe.TopMost = true;
         }
         aboutMe.Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
         aboutMe.Title = PrintStation.Properties.Resources.Control_MainWindowTitle;
         aboutMe.CollectData();
         aboutMe.CenterOnOwner((int)this.Left, (int)this.Top, (int)this.Width, (int)this.Height);
         aboutMe.ShowDialog();
      }

      /// <summary>
      /// Arrange items in an orderly way to the labelBrowser.
      /// arranged.
      /// </summary>
      /// <param name="arrangeByType">Arrange either by name of file type.</param>
      private void ArrangeBrowserItems(AppData.ArrangeItems arrangeItemsBy)
      {
         // Nothing happens until a site is current. The site's SortBy is set along with the
         // browser sorter so that SetCurrentSite restores the same order later.
         if (_currentSite != null)
         {
            Site printSite = _currentSite as Site;
            if (printSite != null)
            {
               if (arrangeItemsBy == AppData.ArrangeItems.ByType)
               {
                  printSite.SortBy = Site.SortFlags.ByFileType;
                  _browser.Sorter = new DocumentBrowserSorter.CompareByType();
               }
               else if (arrangeItemsBy == AppData.ArrangeItems.ByName)
               {
                  printSite.SortBy = Site.SortFlags.ByName;
                  _browser.Sorter = new DocumentBrowserSorter.CompareByName();
               }
            }
         }
      }

      /// <summary>
      /// Takes the data stored in the main window "remembered settings" class and assigns
      /// the data to the main window.
      /// </summary>
      private void LoadMainWindowState()
      {
         // Load the window position and size settings or set defaults as needed.
         Rect lastWindowLocationAndSize = _appData.LastMainWindowPositionAndSize;
         if (lastWindowLocationAndSize != Rect.Empty)
         {
            // A stored rectangle of zero size counts as never saved.
            if ((lastWindowLocationAndSize.Width == 0) && (lastWindowLocationAndSize.Height == 0))
            {
               SetDefaultWindowState();
            }
            else
            {
               Left = lastWindowLocationAndSize.Left;
               Top = lastWindowLocationAndSize.Top;
               Width = lastWindowLocationAndSize.Width;
               Height = lastWindowLocationAndSize.Height;

               // Load the WindowState last.
               this.WindowState = _appData.LastMainWindowState;
            }
         }
         else
         {
            SetDefaultWindowState();
         }
      }

      /// <summary>
      /// Saves information about the main window size to the application data object.
      /// </summary>
      private void SaveMainWindowState()
      {
         // Save position and dimensions of the display.
         if (RestoreBounds != Rect.Empty)
         {
            _appData.LastMainWindowPositionAndSize = RestoreBounds;
         }

         // Save the size information.
         _appData.LastMainWindowState = this.WindowState;
      }

      /// <summary>
      /// Sets the position of the window to default values.
      /// </summary>
      private void SetDefaultWindowState()
      {
         // The size is two thirds of the screen, but at least 1000 by 700. For example, 1920x1080
         // gives 1280x720, and 1280x800 gives 1000x700 because 853 and 533 are below the minimum.
         System.Windows.Forms.Screen printStationScreen =
             System.Windows.Forms.Screen.FromHandle((new WindowInteropHelper(this)).Handle);

         this.Width = Math.Max(_defaultWidth, printStationScreen.Bounds.Width * 2 / 3);
         this.Height = Math.Max(_defaultHeight, printStationScreen.Bounds.Height * 2 / 3);

         this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
      }

      /// <summary>
      /// Saves the main window UI data, print site UI data, and the
      /// MRU from the last session before exiting.
      /// </summary>
      private void ShutdownApplication()
      {
         // Save the window state.
         SaveMainWindowState();
         WriteOutSiteZoomAndView();
         // The arrangement is always saved as ByName, whatever was used during the session.
         _appData.LastArrangeItems = AppData.ArrangeItems.ByName;
         _appData.LastDocumentLibraryDisplayedId = _currentSite == null ? Guid.Empty : _currentSite.SiteId;

         _appData.LastSitePathShown = (_currentPathBeingShown == null) ? string.Empty : _currentPathBeingShown.ToString();
      }

      private void WriteOutSiteZoomAndView()
      {
         if (_browser != null)
         {
            _appData.ZoomLevel = _browser.Zoom;
            _appData.ShowFileExtension = _browser.ShowExtension;
         }
      }

      /// <summary>
      /// Start BarTender and track it for execution and display.
      /// </summary>
      private void StartBarTender()
      {
         if (_appData != null)
         {
            // If a number of open documents should be set up, then use the
            // number stored in AppData.
            int documentLimit = 0;
            if (_appData.LimitOpenDocuments)
            {
               documentLimit = _appData.OpenDocumentLimit;
            }

            // If documents should be closed after a time of inactivity, then
            // set up an auto close parameter.
            int documentClose = 0;
            if (_appData.CloseUnusedDocuments)
            {
               documentClose = _appData.OpenDocumentIdleTime;
            }

            // Determine waiting strategy for BarCodeXpress documents.
            int codeXpressInactivityTimeOutSeconds = -1;

            // Start BarTender and make sure the Printstation window is 
            // the task host.
            IntPtr windowHandle = (new WindowInteropHelper(this)).Handle;
            // The window handle is assigned on both sides of StartInstance. A limit or idle time
            // of 0 is passed when the matching option is off.
            TaskManagerSingleton.ParentWindow = windowHandle;
            TaskManagerSingleton.StartInstance(documentLimit, documentClose, codeXpressInactivityTimeOutSeconds);
            TaskManagerSingleton.ParentWindow = windowHandle;
         }
      }

      /// <summary>
      /// Shutdown BarTender and restart BarTender.  Adding a bartender or changing
      /// user permissions will call this method to restart bartender because otherwise
      /// no library sites were added or searching for database sites was wonky.
      /// </summary>
      private void RestartBarTender()
      {
         TaskManagerSingleton.DeleteInstance();
         StartBarTender();
      }

      private void ResetViewAfterSetUpWindowClose()
      {
         _printStationSetupWindow.Visibility = Visibility.Collapsed;
         _browserDockPanel.Visibility = Visibility.Visible;
         _historyNavigator.Visibility = Visibility.Visible;

         // Leaving setup or print preview pushes the current location, so history resumes from the
         // folder in view.
         this.AddHistoryItem(_currentSite, _currentPathBeingShown == null ? string.Empty : _currentPathBeingShown.ToString(), _folderTreeViewNavigator.ShowRootNode);

         // Show the button view - in case the user checked in setup.
         _buttonView.Visibility = _appData.AllowChangingViewOptions ? Visibility.Visible : Visibility.Collapsed;
         _searchTextBox.Visibility = _appData.EnableDocumentSearch ? Visibility.Visible : Visibility.Collapsed;
         _labelTitle.Text = GetSiteTitle();
         _menuItemAdminSetup.IsEnabled = true;
         _inAdminSetupMode = false;
         ShowNavigationTree(_appData.ShowNavigationTree);
         FolderNavigatorImageDockLocation(_appData.ImageLocation);
         ShowBreadCrumb(true);
      }

      private void SetFullScreen(bool fullScreen, bool checkPermission)
      {
         if (fullScreen)
         {
            // Save size and positioning for restore.
            SaveMainWindowState();


            ResizeMode = ResizeMode.NoResize;
            _fullScreen = true;
            _enterFullScreenItem.Visibility = Visibility.Collapsed;
            _exitFullScreenItem.Visibility = Visibility.Visible;

            // Execute the full screen command.
            WindowStyle = WindowStyle.None;
            // Passing through Normal forces a new maximize with the borderless style, so a window
            // that was already maximized also fills the screen.
            WindowState = WindowState.Normal;
            WindowState = WindowState.Maximized;

            if (!_appData.ShowToolbarInFullScreen)
            {
               _toolbarPanel.Visibility = Visibility.Collapsed;
            }

            _mainGrid.InvalidateVisual();

            // Show message
            ShowFullScreenEscMessage();

            // Need to activate the main window to get it to shuffle to the front.
            Activate();
         }
         else
         {
            // cancel the closing when the app is in full-screen mode
            // the user does not have the proper permissions to exit full-screen.
            if (!checkPermission || (checkPermission == true && CheckExitFullScreenPermission()))
            {
               // checkPermission is false only for the constructor's startup setting, which leaves
               // full screen without a permission prompt.
               ResizeMode = ResizeMode.CanResize;
               WindowStyle = WindowStyle.ThreeDBorderWindow;

               LoadMainWindowState();
               _fullScreen = false;
               _exitFullScreenItem.Visibility = Visibility.Collapsed;
               _enterFullScreenItem.Visibility = Visibility.Visible;
               _toolbarPanel.Visibility = Visibility.Visible;
               _mainGrid.InvalidateVisual();

               // Need to activate the main window to get it to shuffle to the front.
               Activate();
            }
         }
      }

      /// <summary>
      /// Check to see if the user has permission to exit full-screen from
      /// the application data and current user access permission.
      /// </summary>
      /// <returns>True if permission is granted, false if not.</returns>
      private bool CheckExitFullScreenPermission()
      {
         SecuritySupport.ParentWindow = this;
         if (!SecuritySupport.HasExitFullScreenPermission())
         {
            return false;
         }

         bool exitFullScreen = true;

         //cancel the closing and show dialog if the app is set to require a password to exit full-screen mode
         //MainWindow.IsLoaded might be false when shutting down app, just skip this in the case it is false. 
         if (this.IsLoaded && _appData.RequireAdminPasswordToExitFullscreen && !string.IsNullOrEmpty(_appData.AdminPassword))
         {
            AdminPasswordWindow passwordWindow = new AdminPasswordWindow(_appData.AdminPassword);
            passwordWindow.Owner = this;

            bool? dialogResult = passwordWindow.ShowDialog();
            // Only an explicit false result refuses. Any other result lets full screen end.
            if (dialogResult == false && dialogResult != null)
            {
               exitFullScreen = false;

            }

         }

         return exitFullScreen;
      }
      private void ShowFullScreenEscMessage()
      {
         _fullScreenEscMessage.Opacity = 1;
         _fullScreenEscMessage.Visibility = Visibility.Visible;
         _folderTreeViewNavigator.Refresh();

         Application currentApp = Application.Current;
         // Queued at Background priority, so the fade starts only after pending layout and
         // rendering have finished.
         currentApp.Dispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(FadeEscMessageAway), null);
      }

      private void _showExtensionButton_Click(object sender, RoutedEventArgs e)
      {
         // The menu item is not IsCheckable in the XAML, so the handler flips the check mark
         // itself and keeps it equal to ShowExtension.
         _showExtensionButton.IsChecked = _browser.ShowExtension = !_showExtensionButton.IsChecked;
      }

      private delegate void UpdateBrowser();
      #endregion Local Methods


   }
}
