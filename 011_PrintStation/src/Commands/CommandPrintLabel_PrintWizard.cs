/*
 * Runs a modal print wizard for a repository label file, in either a full flow (read the label
 * format, edit print setup, print) or an instant flow (print only). Execute builds or reuses the
 * wizard pages, hides the browser, navigator and breadcrumb, and blocks in ShowDialog. Page events
 * start the read and print work, which is posted at Background dispatcher priority onto the task
 * manager's queue. Task completion events post back to the dispatcher to mark a page done, or to
 * close the wizard and show messages. Printer and copy choices are stored per file in
 * PrintSetupCacheSingleton and reused the next time the setup page initializes.
 */
using PrintStation.Controls.BreadCrumbControl;
using PrintStation.Controls.FolderNavigator;
using PrintStation.Controls.LabelBrowser;
using PrintStation.Support;
using PrintStation.Tasks;
using PrintStation.UI.PrintWizard;
using PrintStation.UI.MessageResponse;
using Seagull.BarTender.Print;
using Seagull.BarTender.PrintServer;
using Seagull.BarTender.PrintServer.Tasks;
using Seagull.Librarian;
using Seagull.Repository;
using System;
using System.IO;
using System.Windows;
using System.Windows.Threading;

namespace PrintStation.Commands
{
  /// <summary>
  /// Command object that keeps wizard state between Execute calls: the pages are created once and
  /// reused, while a new wizard window is built on each call.
  /// </summary>
  class CommandPrintLabel_PrintWizard : ICommand
  {
    #region Definitions;

    /// <summary>
    /// Full adds the reading, setup and printing pages; InstantPrint adds only the printing page
    /// and prints with the label's own setup, apart from the site default printer.
    /// </summary>
    public enum WizardMode
    {
      Full = 0, InstantPrint = 1
    }

    #endregion;

    public CommandPrintLabel_PrintWizard(AppData appData, Window owner, LabelBrowser labelBrowser,
      FolderNavigator folderNavigator, BreadCrumbControl breadCrumb)
    {
      // Defaults to the full flow; a caller switches to InstantPrint by setting Mode before
      // Execute.
      Mode = WizardMode.Full;

      _appData = appData;
      _owner = owner;
      _labelBrowser = labelBrowser;
      _folderNavigator = folderNavigator;
      _breadCrumb = breadCrumb;
    }

    /// <summary>
    /// Read in Execute to choose the pages, and read again in PrintDocument and
    /// PrintPreviewDocument to decide whether the setup page's values are applied.
    /// </summary>
    public WizardMode Mode { get; set; }
    #region ICommand;

    /// <summary>
    /// Returns false when there is no task manager or the file no longer exists; otherwise returns
    /// true, even when the item is not a RepositoryFile and nothing is shown.
    /// </summary>
    public bool Execute(ICommandItem item)
    {
      TaskManager taskManager = TaskManagerSingleton.GetInstance();

      if (taskManager == null)
      {
        return false;
      }

      // Only repository files open the wizard; any other item skips straight to returning true.
      if (item != null && item.Data != null && item.Data is RepositoryFile)
      {
        _repositoryFile = item.Data as RepositoryFile;

        // user can delete the file even after it is selected in the tree view;

        if (_repositoryFile.Exists() == false)
        {
          // The message names the missing file, and returning false reports that the command did
          // not run.
          MessageBox.Show(string.Format(Properties.Resources.Message_NavigationToFileFailed, _repositoryFile.Name),
            Properties.Resources.Control_MainWindowTitle);
          return false;
        }

        // A new window is needed on each run because the previous one was closed by the finish or
        // cancel paths; its handlers are attached here each time.
        _printWizardWindow = new PrintWizardWindow(_owner, _appData);

        // Events

        _printWizardWindow.WizardCanceled += PrintWizardWindow_WizardCanceled;
        _printWizardWindow.WizardFinished += PrintWizardWindow_WizardFinished;
        _printWizardWindow.WizardPreview += PrintWizardWindow_WizardPreview;

        if (Mode == WizardMode.Full)
        {
          // Handlers are attached only when a page is first created, so repeated Execute calls
          // reuse the page without stacking duplicate subscriptions.
          if (_readingLabelFormatPage == null)
          {
            _readingLabelFormatPage = new ReadingLabelFormatPage();

            _readingLabelFormatPage.ReadLabelFormat += ReadLabelFormatPage_ReadLabelFormat;

            _readingLabelFormatPage.CancelReading += ReadLabelFormatPage_CancelReading;
          }

          // Refreshed on every run so a reused page previews the current item, not the one from an
          // earlier run.
          _readingLabelFormatPage.PreviewImageDataContext = item;

          if (_printLabelFormatPage == null)
          {
            _printLabelFormatPage = new PrintLabelFormatPage();

            _printLabelFormatPage.Initialize += LabelFormatPrintPage_Initialize;
          }

          // The document preview is hidden when EnableDocumentPrintPreview is false.
          _printLabelFormatPage.HideDocumentPrintPreview = _appData.EnableDocumentPrintPreview == false;

          // Printer selection;

          var allowPrinterSelection = this._appData.AllowPrinterSelection;
          bool? cmdSetting;
          // A command-line toggle overrides the app setting only when the owner is Main with
          // UseCommandLineValues set; a toggle with no value keeps the app setting. For example, a
          // setting of true with a toggle of false disables printer selection.
          if (
            this._owner != null
            && (this._owner is Main)
            && (this._owner as Main).UseCommandLineValues
          )
          {
            cmdSetting = this._appData.GetCommandLineToggle("AllowPrinterSelection");
            if (cmdSetting.HasValue)
            {
              allowPrinterSelection = cmdSetting.Value;
            }
          }
          _printLabelFormatPage.IsPrinterSelectionEnabled = allowPrinterSelection;

          // Print quantity disabling;

          var disablePrintQuantity = this._appData.DisablePrintQuantity;
          // Same override rule as printer selection: a command-line value, when present, replaces
          // the app setting.
          if (
            this._owner != null
            && (this._owner is Main)
            && (this._owner as Main).UseCommandLineValues
          )
          {
            bool? cmdDisablePrintQuantity = this._appData.GetCommandLineToggle("DisablePrintQuantity");
            if (cmdDisablePrintQuantity.HasValue)
            {
              disablePrintQuantity = cmdDisablePrintQuantity.Value;
            }
          }
          _printLabelFormatPage.IsPrintQuantityDisabled = disablePrintQuantity;

          _printLabelFormatPage.PreviewImageDataContext = item;

          if (_printingPage == null)
          {
            _printingPage = new PrintingPage();
            // The status message is set once, when the cached page is created.
            _printingPage.StatusMessage = Properties.Resources.Message_PrintingStatus;

            _printingPage.StartPrinting += PrintingPage_StartPrinting;
            _printingPage.CancelPrinting += PrintingPage_CancelPrinting;
          }

          _printingPage.PreviewImageDataContext = item;

          // The order of Add calls is the page order: read the format, then print setup, then
          // printing.
          _printWizardWindow.Add(_readingLabelFormatPage);
          _printWizardWindow.Add(_printLabelFormatPage);
          _printWizardWindow.Add(_printingPage);
        }
        else if (Mode == WizardMode.InstantPrint)
        {
          if (_printingPage == null)
          {
            _printingPage = new PrintingPage();
            _printingPage.StatusMessage = Properties.Resources.Message_PrintingStatus;

            _printingPage.StartPrinting += PrintingPage_StartPrinting;
            _printingPage.CancelPrinting += PrintingPage_CancelPrinting;
          }

          // In this mode the preview context is the repository file itself rather than the command
          // item.
          _printingPage.PreviewImageDataContext = _repositoryFile;

          _printWizardWindow.Add(_printingPage);
        }

        // The browser items and the navigation controls stay hidden while the wizard is open;
        // WizardFinished and WizardCanceled put them back.
        _labelBrowser.ShowBrowserItems = false;

        // Remembering the prior visibility means only controls hidden here are shown again later;
        // a navigator that was already hidden or collapsed stays that way.
        _restoreFolderNavigator = (_folderNavigator.Visibility == Visibility.Visible);

        if (_restoreFolderNavigator)
        {
          _folderNavigator.Visibility = System.Windows.Visibility.Hidden;
        }

        _restoreBreadCrumb = (_breadCrumb.Visibility == Visibility.Visible);

        if (_restoreBreadCrumb)
        {
          _breadCrumb.Visibility = System.Windows.Visibility.Hidden;
        }

        // Blocks until a finish, cancel or error path closes the window.
        _printWizardWindow.ShowDialog();
      }

      return true;
    }

    #endregion;

    #region Read blank label format;

    /// <summary>
    /// Raised by the reading page; the read uses the full name of the file chosen in Execute.
    /// </summary>
    void ReadLabelFormatPage_ReadLabelFormat(object sender, EventArgs e)
    {
      GetLabelFormatData(_repositoryFile.FullName);
    }

    void ReadLabelFormatPage_CancelReading(object sender, EventArgs e)
    {
      // Handlers are detached before the abort, so a late Completed or Aborted from the cancelled
      // task no longer reaches this command.
      _getLabelFormatTask.Completed -= GetLabelData_TaskCompleted;
      _getLabelFormatTask.Aborted -= TaskAborted;

      TerminateTask(_getLabelFormatTask);
      WizardCanceled();
    }

    private void GetLabelFormatData(string labelFilename)
    {
      try
      {
        // Creating the format and the task runs on the UI thread; any exception from either is
        // caught below and turned into an error message that cancels the wizard.
        _labelFormat = new LabelFormat(labelFilename);

        _getLabelFormatTask = new GetLabelFormatTask(_labelFormat);

        // Don't close it now because we'll need it for some other operations;

        _getLabelFormatTask.CloseFormatAfterCompletion = false;

        // Queuing is deferred at Background priority so the dispatcher keeps handling input, such
        // as Cancel, while the read runs.
        _printWizardWindow.Dispatcher.BeginInvoke(DispatcherPriority.Background,
          new DispatcherOperationCallback(GetLabelData_RunBackground), _getLabelFormatTask);
      }
      catch (Exception ex)
      {
        var messages = new Messages();

        messages.Add(new Message(ex.Message, 0, MessageSeverity.Error, ""));

        CancelWizardAndDisplayMessages(messages);
      }
    }

    // We need to launch a background task so managed to communicate with the BarTender Print Server, in order to let
    // the other events (especially the Cancel event when such event comes);

    object GetLabelData_RunBackground(object taskIn)
    {
      // Handlers are attached immediately before queuing; if there is no task manager, the task is
      // never queued and no completion arrives.
      GetLabelFormatTask task = taskIn as GetLabelFormatTask;

      task.Completed += new EventHandler<TaskEventArgs>(this.GetLabelData_TaskCompleted);
      task.Aborted += new EventHandler<TaskEventArgs>(this.TaskAborted);

      TaskManager taskManager = TaskManagerSingleton.GetInstance();

      if (taskManager != null)
      {
        taskManager.TaskQueue.QueueTask(task);
      }

      return null;
    }

    /// <summary>
    /// Complete stores the loaded format and posts the page update; Error posts nothing; any other
    /// status posts the error path, which cancels the wizard and shows the task's messages.
    /// </summary>
    void GetLabelData_TaskCompleted(object sender, TaskEventArgs e)
    {
      GetLabelFormatTask task = sender as GetLabelFormatTask;

      switch (task.Status)
      {
        case TaskStatus.Complete:
          // Replaces the format created in GetLabelFormatData; LabelFormatPrintPage_Initialize
          // reads the printer and copy settings from it.
          _labelFormat = task.LabelFormat;

          _printWizardWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
            new DispatcherOperationCallback(GetLabelData_CompletedForUI), task);
          break;

        case TaskStatus.Error:
          break;

        default:
          _printWizardWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
            new DispatcherOperationCallback(GetLabelData_ErrorForUI), task);
          break;
      }
    }

    object GetLabelData_CompletedForUI(object taskIn)
    {
      // Tells the reading page the format has been read.
      _readingLabelFormatPage.ReadingLabelFormatIsDone = true;

      return null;
    }

    object GetLabelData_ErrorForUI(object taskIn)
    {
      // Reads the messages from the field rather than from taskIn; these are the same task unless
      // another read has been started since.
      CancelWizardAndDisplayMessages(_getLabelFormatTask.Messages);

      return null;
    }

    /// <summary>
    /// Printer precedence is cached entry, then site default, then the label's own printer. For
    /// example, with label printer P1, site default P2 and cached P3, the page gets P3; with no
    /// cache entry it gets P2; with neither it gets P1. If no format has been loaded, the page is
    /// left unchanged.
    /// </summary>
    private void LabelFormatPrintPage_Initialize(object sender, EventArgs e)
    {
      // Fill the print setup page with information about this printing activity;

      PrintLabelFormatPage page = sender as PrintLabelFormatPage;

      if (_labelFormat != null)
      {
        string btPrinterName = _labelFormat.PrintSetup.PrinterName;
        string siteDefaultPrinterName = _appData.SiteDefaultPrinter;

        string currentPrinterName;

        if (string.IsNullOrEmpty(siteDefaultPrinterName) == false)
        {
          currentPrinterName = siteDefaultPrinterName;
        }
        else
        {
          currentPrinterName = btPrinterName;
        }
        // Check if the printer and copies are already used when priting this file;

        PrintSetupItem item = PrintSetupCacheSingleton.GetInstance().Find(_labelFormat.FileName);

        if (item != null)
        {
          currentPrinterName = item.PrinterName;
        }

        page.DocumentFileName = _labelFormat.FileName;
        page.PrinterName = currentPrinterName;

        // Copy fields the format does not support are hidden and never assigned; the visible ones
        // take the cached count if there is one, otherwise the label's own.
        page.HideIdenticalCopies = (_labelFormat.PrintSetup.SupportsIdenticalCopies == false);
        page.HideSerializedCopies = (_labelFormat.PrintSetup.SupportsSerializedLabels == false);

        if (page.HideIdenticalCopies == false)
        {
          page.IdenticalCopies = (item == null) ?
            _labelFormat.PrintSetup.IdenticalCopiesOfLabel :
            item.IdenticalCopies;
        }

        if (page.HideSerializedCopies == false)
        {
          page.SerializedCopies = (item == null) ?
            _labelFormat.PrintSetup.NumberOfSerializedLabels :
            item.SerializedCopies;
        }
        // Cleared after the page is filled, so only later user edits count as changes;
        // PrintDocument writes the cache only when this flag is set.
        page.PrintSetupDataChanged = false;
      }
    }

    #endregion;

    #region Library Print job;

    /// <summary>
    /// Shared by the read and print tasks; ends the engine that raised the abort.
    /// </summary>
    private void TaskAborted(object sender, TaskEventArgs e)
    {
      e.TaskEngine.Terminate();
    }

    // PrintingPage event;

    private void PrintingPage_StartPrinting(object sender, EventArgs e)
    {
      // Printing opens a new task from the file path rather than reusing the format loaded by the
      // read step.
      PrintDocument(_repositoryFile.FullName);
    }

    // PrintingPage event;

    private void PrintingPage_CancelPrinting(object sender, EventArgs e)
    {
      // Detaching before aborting keeps a late completion of the cancelled print from closing the
      // wizard a second time.
      _printTask.Completed -= PrintLabelFormat_TaskCompleted;
      _printTask.Aborted -= TaskAborted;

      TerminateTask(_printTask);
      WizardCanceled();
    }

    private void PrintDocument(string labelFilename)
    {
      try
      {
        // The site default printer is applied first; in full mode the page's printer then
        // overwrites it, so the user's choice wins. In instant mode the site default is used if
        // set, otherwise the label's own printer.
        _printTask = new BtTask_Print(labelFilename);

        string siteDefaultPrinter = _appData.SiteDefaultPrinter;

        if (string.IsNullOrEmpty(siteDefaultPrinter) == false)
        {
          _printTask.LabelFormat.PrintSetup.PrinterName = siteDefaultPrinter;
        }

        // We'll do more than a print if the wizard mode is full;

        if (Mode == WizardMode.Full)
        {
          _printTask.IdenticalCopies = _printLabelFormatPage.IdenticalCopies;
          _printTask.SerializedCopies = _printLabelFormatPage.SerializedCopies;
          _printTask.LabelFormat.PrintSetup.PrinterName = _printLabelFormatPage.PrinterName;

          // The cache is written, keyed by the label path, only when the user changed the setup
          // page.
          if (_printLabelFormatPage.PrintSetupDataChanged)
          {
            PrintSetupItem item = new PrintSetupItem();

            item.PrinterName = _printLabelFormatPage.PrinterName;
            item.IdenticalCopies = _printTask.IdenticalCopies;
            item.SerializedCopies = _printTask.SerializedCopies;

            PrintSetupCacheSingleton.GetInstance().Add(labelFilename, item);
          }
        }

        // The format is saved after printing only under the OnCertainQueryFailure condition.
        _printTask.SaveAfterPrint = true;
        _printTask.SaveAfterPrintCondition = PrintLabelFormatTask.SaveAfterPrintConditions.OnCertainQueryFailure;

        // NOTE: The LabelFormat is not acutally closed if the user cancels the printing (it's cached);

        _printTask.CloseFormatAfterCompletion = false;

        { // Determine how to save back the file after printing;

          // A plain file path is saved in native format; any other path type is saved in
          // spreadsheet format.
          bool isFileTypePath = RepositoryClientSupport.GetPathType(labelFilename) == RepositoryClientSupport.PathType.File;
          _printTask.SaveType = isFileTypePath ? PrintLabelFormatTask.SaveTypes.NativeFileFormat : PrintLabelFormatTask.SaveTypes.SpreadsheetFormat;

          _printWizardWindow.Dispatcher.BeginInvoke(DispatcherPriority.Background,
            new DispatcherOperationCallback(PrintLabelFormat_RunBackground), _printTask);
        }
      }
      catch (Exception ex)
      {
        var messages = new Messages();

        messages.Add(new Message(ex.Message, 0, MessageSeverity.Error, ""));

        CancelWizardAndDisplayMessages(messages);
      }
    }

    // We need to launch a background task so managed to communicate with the BarTender Print Server, in order to let
    // the other events (especially the Cancel event when such event comes);

    object PrintLabelFormat_RunBackground(object taskIn)
    {
      BtTask_Print task = taskIn as BtTask_Print;

      task.Completed += new EventHandler<TaskEventArgs>(this.PrintLabelFormat_TaskCompleted);
      task.Aborted += new EventHandler<TaskEventArgs>(this.TaskAborted);

      // Window activation is posted before the task is queued.
      ActivateTopWindow();

      TaskManager taskManager = TaskManagerSingleton.GetInstance();

      if (taskManager != null)
      {
        taskManager.TaskQueue.QueueTask(task);
      }

      return null;
    }

    /// <summary>
    /// Same status handling as the read task: Complete posts completion, Error posts nothing, and
    /// any other status posts the error path.
    /// </summary>
    void PrintLabelFormat_TaskCompleted(object sender, TaskEventArgs e)
    {
      BtTask_Print task = sender as BtTask_Print;

      switch (task.Status)
      {
        case TaskStatus.Complete:
          _printWizardWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
            new DispatcherOperationCallback(PrintLabelFormat_CompletedForUI), task);
          break;

        case TaskStatus.Error:
          break;

        default:
          _printWizardWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
            new DispatcherOperationCallback(PrintLabelFormat_ErrorForUI), task);
          break;
      }
    }

    object PrintLabelFormat_CompletedForUI(object taskIn)
    {
      // On success the page is marked done and the wizard closed; print messages are shown only
      // when the file has FileInfo, and then the UI is restored.
      _printingPage.PrintingIsDone = true;

      _printWizardWindow.Close();

      if (_repositoryFile.FileInfo != null)
      {
        DisplayPrintMessages(_printTask.Messages, _repositoryFile.FileInfo.FullName);
      }

      WizardFinished();

      return null;
    }

    object PrintLabelFormat_ErrorForUI(object taskIn)
    {
      // Closes the wizard, shows the task's messages and restores the UI through WizardCanceled.
      CancelWizardAndDisplayMessages(_printTask.Messages);
      return null;
    }

    #endregion;

    #region Print Preview;

    /// <summary>
    /// Builds a preview task, applies the setup page values and cache rule exactly as PrintDocument
    /// does, then finishes the wizard and passes the task to the main window, which runs the
    /// preview; the task is not queued here.
    /// </summary>
    private void PrintPreviewDocument(string labelFilename)
    {
      try
      {
        BtTask_PrintPreview task = new BtTask_PrintPreview(labelFilename);

        // We'll do more than a print if the wizard mode is full;

        if (Mode == WizardMode.Full)
        {
          task.IdenticalCopies = _printLabelFormatPage.IdenticalCopies;
          task.SerializedCopies = _printLabelFormatPage.SerializedCopies;
          task.PrinterName = _printLabelFormatPage.PrinterName;

          if (_printLabelFormatPage.PrintSetupDataChanged)
          {
            PrintSetupItem item = new PrintSetupItem();

            item.PrinterName = _printLabelFormatPage.PrinterName;
            item.IdenticalCopies = task.IdenticalCopies;
            item.SerializedCopies = task.SerializedCopies;

            PrintSetupCacheSingleton.GetInstance().Add(labelFilename, item);
          }
        }

        ActivateTopWindow();
        WizardFinished();

        // The cast throws if the main window is not Main; that exception lands in the catch below.
        Main mainWindow = (PrintStation.Main)Application.Current.MainWindow;

        if (mainWindow != null)
        {
          mainWindow.ShowPrintPreview(task);
        }
      }
      catch (Exception ex)
      {
        // Preview errors are shown as messages but, unlike the print path, do not run
        // WizardCanceled.
        var messages = new Messages();

        messages.Add(new Message(ex.Message, 0, MessageSeverity.Error, ""));

        if (_repositoryFile.FileInfo != null)
        {
          DisplayPrintMessages(messages, _repositoryFile.FileInfo.FullName);
        }
      }
    }

    #endregion;

    #region Print Wizard Window Events;

    // PrintWizardWindow custom event;

    private void PrintWizardWindow_WizardFinished(object sender, EventArgs e)
    {
      WizardFinished();
    }

    // PrintWizardWindow custom event;

    private void PrintWizardWindow_WizardCanceled(object sender, EventArgs e)
    {
      WizardCanceled();
    }

    // PrintWizardWindow custom event;

    private void PrintWizardWindow_WizardPreview(object sender, EventArgs e)
    {
      WizardPreview();
    }

    #endregion;

    #region Utility;

    /// <summary>
    /// Any exception from the abort is swallowed so the cancel handlers always go on to
    /// WizardCanceled.
    /// </summary>
    private void TerminateTask(Task task)
    {
      TaskManager taskManager = TaskManagerSingleton.GetInstance();

      try
      {
        if (taskManager != null)
        {
          taskManager.AbortTask(task);
        }
      }
      catch (System.Exception)
      {
        // Don't care at this time;
      }
    }

    /// <summary>
    /// The window opens only when it has messages to show; it is owned by the main window because
    /// the wizard may already be closed.
    /// </summary>
    private void DisplayPrintMessages(Messages messages, string labelFormatName)
    {
      string labelFormatNameMessage = string.Format(Properties.Resources.Control_LabelFormat, System.IO.Path.GetFileName(labelFormatName));

      MessagesWindow printMessagesWindow = new MessagesWindow(labelFormatNameMessage, messages, _appData);

      if (printMessagesWindow.HasMessages)
      {
        printMessagesWindow.Owner = Application.Current.MainWindow;
        printMessagesWindow.Title = Properties.Resources.Control_PrintCompleted;

        printMessagesWindow.ShowDialog();
      }
    }

    private void CancelWizardAndDisplayMessages(Messages messages)
    {
      // The wizard closes before the messages appear; WizardCanceled then closes it again and
      // restores the UI.
      _printWizardWindow.Close();

      if (_repositoryFile.FileInfo != null)
      {
        DisplayPrintMessages(messages, _repositoryFile.FileInfo.FullName);
      }

      WizardCanceled();
    }

    /// <summary>
    /// Shared exit path after success or preview: shows the browser items again and each control
    /// that Execute hid, then reactivates the top window.
    /// </summary>
    private void WizardFinished()
    {
      _printWizardWindow.Close();

      _labelBrowser.ShowBrowserItems = true;

      if (_restoreFolderNavigator)
      {
        _folderNavigator.Visibility = System.Windows.Visibility.Visible;
      }

      if (_restoreBreadCrumb)
      {
        _breadCrumb.Visibility = System.Windows.Visibility.Visible;
      }

      ActivateTopWindow();
    }

    /// <summary>
    /// Same restore steps as WizardFinished, used for cancel and error exits.
    /// </summary>
    private void WizardCanceled()
    {
      _printWizardWindow.Close();

      _labelBrowser.ShowBrowserItems = true;

      if (_restoreFolderNavigator)
      {
        _folderNavigator.Visibility = System.Windows.Visibility.Visible;
      }

      if (_restoreBreadCrumb)
      {
        _breadCrumb.Visibility = System.Windows.Visibility.Visible;
      }

      ActivateTopWindow();
    }

    private void WizardPreview()
    {
      PrintPreviewDocument(_repositoryFile.FullName);
    }

    private void ActivateTopWindow()
    {
      // Posted at Normal priority, so activation runs after the work already queued, such as
      // closing the wizard.
      _printWizardWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
        new DispatcherOperationCallback(PrintWizard_ActivateTopWindow), null);
    }

    object PrintWizard_ActivateTopWindow(object notUsed)
    {
      // We need to activate the top window so it gets input focus for the screen reader, otherwise all scripts would activate the top window

      Window topWindow = GetTopParent();

      if (topWindow != null)
      {
        topWindow.Activate();
      }

      return null;
    }

    /// <summary>
    /// Starts from the label browser's parent and steps up first, so that parent itself is never
    /// tested. The loop stops at the first ancestor whose direct base type is Window; a class that
    /// derives from Window through an intermediate class does not match.
    /// </summary>
    private Window GetTopParent()
    {
      // Navigation tree control could be hosted in another control on a window, and we need to navigate through all hierarchy;

      DependencyObject parent = _labelBrowser.Parent;

      do
      {
        parent = LogicalTreeHelper.GetParent(parent);
      } while (parent.GetType().BaseType != typeof(Window));

      return parent as Window;
    }

    #endregion;

    #region Member Variables;

    /// <summary>
    /// Set by each Execute call; the read, print, preview and message handlers all use it.
    /// </summary>
    private RepositoryFile _repositoryFile;

    /// <summary>
    /// Loaded by the read step and used to fill the setup page.
    /// </summary>
    private LabelFormat _labelFormat;

    private AppData _appData;

    /// <summary>
    /// The current read and print tasks; the cancel handlers detach from them and abort them.
    /// </summary>
    private GetLabelFormatTask _getLabelFormatTask;

    private BtTask_Print _printTask;

    private PrintWizardWindow _printWizardWindow;

    private ReadingLabelFormatPage _readingLabelFormatPage;

    private PrintLabelFormatPage _printLabelFormatPage;

    private PrintingPage _printingPage;

    private Window _owner;

    private LabelBrowser _labelBrowser;

    private FolderNavigator _folderNavigator;
    /// <summary>
    /// Record whether Execute hid these controls, so the exit paths show again only the ones it
    /// hid.
    /// </summary>
    private bool _restoreFolderNavigator;

    private BreadCrumbControl _breadCrumb;
    private bool _restoreBreadCrumb;

    #endregion;

  }
}
