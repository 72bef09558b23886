/*
 * Backs the editor for one print action. Most bound properties read from the wrapped PrintAction
 * and write back to it. Their setters pass the old value, the new value and a lambda that applies
 * whichever value it is given to UndoRedoOperation.SubmitAndExecute. The constructor runs while
 * undo recording is suppressed and sets up the "use" check boxes, wait mode, timeout, database
 * source and advanced-printing grids from the stored action. A printer change looks up paper trays
 * on a background task and applies the result on the UI thread, with flags and a cancellation
 * source against re-entrant bindings and stale lookups. Importing document settings reads the
 * document with the print engine on a background task and then swaps a cloned snapshot of the
 * action in one undoable step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using Seagull.BarTender.Print;
using Seagull.Data;
using Seagull.Framework.Collections;
using Seagull.Framework.Extensions;
using Seagull.Framework.Serialization;
using Seagull.Framework.Undo;
using Seagull.Framework.Utility;
using Seagull.Data.TextFileClient;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Integrations;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.Librarian;
using Seagull.Librarian.LocationSetup;
using Seagull.Repository;
using Seagull.Repository.FileTargets;
using FileTarget = global::BarTender.Services.Integrations.FileTarget;
using Seagull.Wpf;
using Seagull.Wpf.Mvvm.Services;
using DevExpress.Xpf.Grid;
using DelimitationType = BarTender.Services.Integrations.Actions.DelimitationType;
using Printer = Seagull.IntegrationUI.Builder.Main.Utilities.Printer;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    using Performance = Seagull.BarTender.Print.Performance;
    /// <summary>
    /// Members used here but not declared here, such as UndoRedoOperation, WaitForCompletion,
    /// _variableListProvider and NotifyOfPropertyChange, come from PrintActionViewModelBase or its
    /// bases.
    /// </summary>
    public class PrintActionViewModel : PrintActionViewModelBase
    {
        /// <summary>
        /// The order of steps matters. The use flags must be set before the per-field copies that
        /// test them. DatabaseSources must be built before SelectDefaultDatabaseSource, which maps
        /// the stored record set against it. The grids are filled before the advanced-printing
        /// collections are captured and the show flags are set.
        /// </summary>
        public PrintActionViewModel(PrintAction integrationAction, IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {
            _printAction = integrationAction;
            //	Undo/Redo to be suppressed only for the init part
            using (UndoRedoOperation.UndoSuppressor)
            {
                #region Use print setting
                // Each use flag is true only when the stored value is non-blank. The blocks below
                // copy a value into its backing field only when its flag is set, so a blank stored
                // value leaves the field at string.Empty.
                SetUsePrintOptionOverrides();
                #endregion

                #region Current PaperTray
                if (_usePaperTray)
                {
                    _paperTray = _printAction.PaperTray;
                }
                #endregion

                #region Current Printer
                if (_usePrinter)
                {
                    // With allowUndo false the tray lookup still runs on a background task.
                    // _printerName and the tray list are filled in later on the UI thread, but
                    // PrinterName already reads the action's stored printer.
                    UpdatePrinterAndPaperTray(_printAction.Printer, false);
                }
                #endregion

                #region Current CopiesPerSerialNumber
                if (_useCopies)
                {
                    _copiesPerSerialNumber = _printAction.CopiesPerSerialNumber;
                }
                #endregion

                #region Current SerialNumbers
                if (_useSerialNumbers)
                {
                    _serialNumbers = _printAction.SerialNumbers;
                }
                #endregion

                #region Current RecordRange
                if (_useRecordRange)
                {
                    _recordRange = _printAction.RecordRange;
                }
                #endregion

                #region Current JobName
                if (_useJobName)
                {
                    _jobName = _printAction.JobName;
                }
                #endregion

                #region Current Timeout
                // Example: a stored timeout of 3000 turns the check box on and builds the interval
                // from 3000. A stored 0 or -1 turns it off and builds the interval from 5000, so
                // the check box has a starting value if it is enabled later.
                _canUseTimeout = _printAction.PrintJobTimeout > 0;
                _timeOut = new TimeInterval(_printAction.PrintJobTimeout > 0 ? _printAction.PrintJobTimeout : 5000);
                #endregion

                #region Current WaitTypeValue
                // WaitForCompletion false maps to NotWait. WaitForPrintJobToComplete true maps to
                // WaitTimeout. Otherwise a timeout of exactly 0 means WaitToCompletes. Assigning
                // WaitTypeValue runs its setter, which writes the matching flags and timeout back
                // to the action.
                if (_printAction.WaitForCompletion == false)
                {
                    WaitTypeValue = WaitType.NotWait;
                }
                else
                {
                    if (_printAction.WaitForPrintJobToComplete == true)
                    {
                        WaitTypeValue = WaitType.WaitTimeout;
                    }
                    else
                    {
                        // Example: WaitForCompletion true, WaitForPrintJobToComplete false and a
                        // stored timeout of 3000 give WaitTimeout. The setter then sets
                        // WaitForPrintJobToComplete true and writes the interval's milliseconds
                        // back, because _canUseTimeout is already true.
                        WaitTypeValue = _printAction.PrintJobTimeout == 0 ? WaitType.WaitToCompletes : WaitType.WaitTimeout;
                    }
                }
                #endregion

                #region Media Handling

                // The media handling editor receives the printer name only once here. The handler
                // below keeps its action list in step with later printer changes.
                MediaHandlingViewModel = new MediaHandlingViewModel(_printAction.MediaHandling, PrinterName, UndoRedoOperation) { VariableListProvider = _variableListProvider };
                PropertyChanged += (s, e) =>
                {
                    // The action list is built as enabled only when the name is non-empty, the
                    // printer is installed and PrinterUtility.IsSeagullDriver accepts it. A typed
                    // name of a printer that is not installed therefore gets the restricted list.
                    if (e.PropertyName == Utility.GetPropertyName(() => PrinterName))
                    {
                        MediaHandlingViewModel.SetMediaHandlingActionCollection(PrinterName, !string.IsNullOrEmpty(PrinterName) && Printer.IsInstalled(PrinterName) && PrinterUtility.IsSeagullDriver(PrinterName));
                    }
                };
                #endregion

                #region Database source

                // The text-file settings are copied into fields because UpdateCurrentRecordSet
                // later builds a fresh text-file record set from these fields and from the file
                // view model. Seeding both here lets that rebuild reproduce the stored record set.
                if (CurrentRecordSet != null)
                {
                    if (CurrentRecordSet.Type == RecordSetType.TextFile)
                    {
                        // The file-selection view models are seeded with the stored file target
                        // only for the matching record set type. Otherwise their lazy getters
                        // create them with an empty FileTarget.
                        _databaseTextFileViewModel = new FileStorageSiteSelectionViewModel(CurrentRecordSet.FileTarget);

                        _delimitation = CurrentRecordSet.Delimitation;
                        _fieldDelimiter = CurrentRecordSet.FieldDelimiter;
                        _numberOfFields = CurrentRecordSet.NumberOfFields;
                        _useFieldNamesFromFirstRecord = CurrentRecordSet.UseFieldNamesFromFirstRecord;
                    }
                    else if (CurrentRecordSet.Type == RecordSetType.SAPIDoc)
                    {
                        _databaseSAPIDocFileViewModel = new FileStorageSiteSelectionViewModel(CurrentRecordSet.FileTarget);
                    }
                }

                // This must be built before SelectDefaultDatabaseSource, because
                // MapRecordSetTypeToDatabaseSource accepts a candidate only if it is a key of
                // DatabaseSources.
                DatabaseSources = GetDatabaseSourceDictionary();

                #endregion

                #region NamedDataSources
                SetNamedSubStringsFromAction();
                #endregion

                #region QueryPrompts
                SetQueryPromptsFromAction();
                #endregion

                #region Advanced Printing

                // These references are what the CanShow setters hand back to the action when a
                // section is shown again after being hidden.
                _savedNamedDataSources = _printAction.NamedDataSources;
                _savedQueryPrompts = _printAction.QueryPrompts;

                // A hidden section leaves its collection null on the action.
                CanShowNamedDataSources = _printAction.NamedDataSources != null && _printAction.NamedDataSources.Count > 0;
                CanShowQueryPrompts = _printAction.QueryPrompts != null && _printAction.QueryPrompts.Count > 0;

                // This can set UseDataSource and the selected source, and both rebuild the
                // action's record set through UpdateCurrentRecordSet. The text-file fields and
                // file view models above must already be in place.
                SelectDefaultDatabaseSource();
                #endregion
            }
        }

        #region Private fields

        /// <summary>
        /// CopiesPerSerialNumber and SerialNumbers store this string to mean unlimited. The Copies
        /// and SerialNumbers getters show Resources.Unlimited for it instead.
        /// </summary>
        private static readonly string UnlimitedValue = "-1";

        /// <summary>
        /// Used by BrowseDocument to find the starting folder for the document dialog.
        /// </summary>
        private readonly DotNetLocationManager _folderLocationManager = new DotNetLocationManager();
        private readonly PrintAction _printAction;

        /// <summary>
        /// Holds the latest tray-lookup task; each call to UpdatePrinterAndPaperTray replaces it.
        /// </summary>
        Task _printerAndPaperTrayTask;
        /// <summary>
        /// A new source is created for each tray lookup, and the previous one is cancelled, so only
        /// the last printer chosen gets applied.
        /// </summary>
        CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// The printer whose tray lookup is in flight. A repeat request for the same name is
        /// dropped until the lookup clears this after handing its result to the UI thread.
        /// </summary>
        string _threadPrinterName = string.Empty;
        /// <summary>
        /// True only while UpdatePrinterAndPaperTrayOnUIThread writes the name and tray list.
        /// Binding echoes that call UpdatePrinterAndPaperTray in that window return at once.
        /// </summary>
        bool _isUpdatingPrinterAndPaperTray;
        /// <summary>
        /// Re-entry guard for UpdateNonInstalledPrinter; it is set around its single undo
        /// submission.
        /// </summary>
        bool _isUpdatingNonInstalledPrinterAndPaperTray;

        /// <summary>
        /// Matches a whole value that starts and ends with '%', for example "%Tray%". Such values
        /// are kept as a tray name even when the printer's tray list lacks them.
        /// </summary>
        private string trayRegex = @"^%.*?%$";

        #region Use print action

        /// <summary>
        /// Only supplies the FileSystem property; nothing shown here assigns a target to it.
        /// </summary>
        private FileTarget _fileTarget = new FileTarget();

        /// <summary>
        /// Each use flag below pairs with a value field. The value field keeps the last entered
        /// value while the flag is off, and the action holds string.Empty. Turning the flag back on
        /// copies the remembered value into the action.
        /// </summary>
        private bool _usePrinter;
        private string _printerName = string.Empty;

        private bool _usePaperTray;
        private List<string> _paperTrayCollection;
        private string _paperTray = string.Empty;

        private bool _useCopies;
        private string _copiesPerSerialNumber = string.Empty;

        private bool _useSerialNumbers;
        private string _serialNumbers = string.Empty;

        private bool _useRecordRange;
        private string _recordRange = string.Empty;

        private bool _useJobName;
        private string _jobName = string.Empty;

        private bool _canUseTimeout;
        /// <summary>
        /// Replaced in the constructor from the stored PrintJobTimeout, so this initial value never
        /// reaches the action.
        /// </summary>
        private TimeInterval _timeOut = new TimeInterval(10);

        /// <summary>
        /// Only the WaitTypeValue setter changes this, and that setter also writes
        /// WaitForPrintJobToComplete, PrintJobTimeout and WaitForCompletion to match.
        /// </summary>
        private WaitType _waitTypeValue;
        #endregion

        #region Database Source fields

        private Dictionary<DatabaseSource, string> _databaseSourceTypes;
        /// <summary>
        /// Starts as TextFile. SelectDefaultDatabaseSource or UpdateDatabaseOptions replace it once
        /// a stored or imported record set is recognised.
        /// </summary>
        private DatabaseSource _selectedDatabaseSource = DatabaseSource.TextFile;
        /// <summary>
        /// Filled lazily by the RecordSetVariables getter. OnCollectionChanged replaces it when the
        /// variable lists change.
        /// </summary>
        private List<string> _recordSetVariables;
        private string _selectedRecordSetVariable = string.Empty;

        private FileStorageSiteSelectionViewModel _databaseTextFileViewModel;
        private FileStorageSiteSelectionViewModel _databaseSAPIDocFileViewModel;

        // Text file settings
        private DelimitationType _delimitation;
        /// <summary>
        /// The four text-file fields mirror the current text-file record set. Their setters write
        /// both the field and the record set, but only while that record set is a text file.
        /// </summary>
        private string _fieldDelimiter;
        private int _numberOfFields;
        private bool _useFieldNamesFromFirstRecord;
        #endregion

        #region Advanced Printing settings fields
        /// <summary>
        /// Grid rows for named data sources. Edits reach the action through
        /// NamedSubStrings_ListChanged.
        /// </summary>
        private GridControlBindingList<NamedSubStringItem> _namedSubStrings;
        private bool _canShowNamedDataSources;
        /// <summary>
        /// Holds the action's named data sources while the section is hidden, because the hidden
        /// action stores null.
        /// </summary>
        private SerializableBinaryStringDictionary _savedNamedDataSources;

        private bool _canShowQueryPrompts;
        /// <summary>
        /// Holds the action's query prompts while the section is hidden, in the same way as
        /// _savedNamedDataSources.
        /// </summary>
        private List<QueryPromptData> _savedQueryPrompts;
        private GridControlBindingList<QueryPromptDataItem> _queryPrompts;
        #endregion

        #endregion

        #region Properties

        #region FileSystem

        /// <summary>
        /// Reads through to _fileTarget, so it reflects whatever FileSystem a new FileTarget
        /// carries.
        /// </summary>
        public FileSystem FileSystem
        {
            get
            {
                return _fileTarget.FileSystem;
            }
        }
        #endregion

        #region General setting tab

        /// <summary>
        /// The path is stored on the action directly and no copy is kept. Undo restores the
        /// previous path through the same lambda.
        /// </summary>
        public string DocumentFile
        {
            get
            {
                return _printAction.Document;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    DocumentFile,
                    value,
                    settingValue =>
                    {
                        _printAction.Document = settingValue;
                        NotifyOfPropertyChange(() => DocumentFile);
                        // The import command is enabled only for a resolvable path, so it has to
                        // be re-evaluated whenever the path changes.
                        NotifyOfPropertyChange(() => CanImportDocumentSettings);
                        // If copies/serialize unlimited, defaults to 1
                        if (_copiesPerSerialNumber.Equals(UnlimitedValue))
                        {
                            // Example: after an import stored "-1" for copies, choosing another
                            // document sets copies to "1", so the new document does not inherit an
                            // unlimited count.
                            UpdateCopies("1");
                        }
                        if (_serialNumbers.Equals(UnlimitedValue))
                        {
                            UpdateSerialNumbers("1");
                        }
                    });
            }
        }

        public bool CloseAtEndOfPrintJob
        {
            get
            {
                return _printAction.CloseDocumentAfterPrint;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    CloseAtEndOfPrintJob,
                    value,
                    settingValue =>
                    {
                        _printAction.CloseDocumentAfterPrint = settingValue;
                        NotifyOfPropertyChange(() => CloseAtEndOfPrintJob);
                    });
            }
        }

        public bool SaveAfterPrint
        {
            get
            {
                return _printAction.SaveAfterPrint;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    SaveAfterPrint,
                    value,
                    settingValue =>
                    {
                        _printAction.SaveAfterPrint = settingValue;
                        NotifyOfPropertyChange(() => SaveAfterPrint);
                    });
            }
        }

        /// <summary>
        /// Inverts the action's GenerateThumbnail flag, so checking the box sets GenerateThumbnail
        /// to false and unchecking it sets it to true.
        /// </summary>
        public bool SkipThumbnailGeneration
        {
            get
            {
                return !_printAction.GenerateThumbnail;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    SkipThumbnailGeneration,
                    value,
                    settingValue =>
                    {
                        _printAction.GenerateThumbnail = !settingValue;
                        NotifyOfPropertyChange(() => SkipThumbnailGeneration);
                    });
            }
        }

        public string SaveCondition
        {
            get
            {
                return _printAction.SaveCondition;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    SaveCondition,
                    value,
                    settingValue =>
                    {
                        _printAction.SaveCondition = settingValue;
                        NotifyOfPropertyChange(() => SaveCondition);
                    });
            }
        }

        /// <summary>
        /// True only when DynamicConcurrentDictionary.HasUnresolvedVariables reports false for the
        /// current path. A path still holding variable placeholders cannot be opened for import.
        /// </summary>
        public bool CanImportDocumentSettings
        {
            get
            {
                if (DynamicConcurrentDictionary.HasUnresolvedVariables(DocumentFile) == false)
                    return true;
                return false;
            }
        }


        /// <summary>
        /// The import asks for confirmation and then runs StartTaskToReadSettingsFromDocument under
        /// a modal progress window. The values read are applied later on the UI thread by
        /// ApplyDocumentSetting.
        /// </summary>
        public void ImportDocumentSettings()
        {
            // With no path set, the user is sent to the document dialog first. Cancelling that
            // dialog ends the import without asking anything else.
            if(string.IsNullOrWhiteSpace(DocumentFile))
                if (!BrowseDocument())
                    return;

            INotification notification = IoC.Get<INotification>();
            if (notification.Notify(Resources.PrintAction_ImportDocumentSettingMessage, Resources.AreUSure, NotificationResultOption.OkCancel, NotificationImage.Question) != NotificationResult.Ok)
                return;

            // The progress window's cancel callback triggers this source. The background read
            // checks it before starting the engine, and the continuation discards results once it
            // is set.
            using (CancellationTokenSource cancelSource = new CancellationTokenSource())
            {
                try
                {
                    ProgressWindowViewModel progressWin = new ProgressWindowViewModel
                    {
                        Title = Resources.PrintAction_Importing,
                        Message = Resources.PrintAction_ImportingOneMomentPlease,
                        RunningTask = StartTaskToReadSettingsFromDocument(cancelSource.Token)
                    };
                    // ShowDialog returns when the window closes. The using block then disposes the
                    // token source.
                    progressWin.ShowDialog(() => cancelSource.Cancel());
                }
                catch (Exception ex)
                {
                    // Only exceptions thrown while building or showing the progress window land
                    // here. Failures inside the background read are reported by the task's
                    // continuation.
                    notification.Notify(ex.Message, Resources.Error, NotificationResultOption.Ok, NotificationImage.Error);
                }
            }
        }

        /// <summary>
        /// Default extension for the document dialog in BrowseDocument.
        /// </summary>
        public static string BtwFileExtension = ".btw";
        #endregion

        #region Print properties tab
        /// <summary>
        /// Turning the flag off stores an empty printer on the action but keeps _printerName, so
        /// turning it back on restores the previous printer.
        /// </summary>
        public bool UsePrinter
        {
            get
            {
                return _usePrinter;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    UsePrinter,
                    value,
                    settingValue =>
                    {
                        _usePrinter = settingValue;
                        NotifyOfPropertyChange(() => UsePrinter);
                        _printAction.Printer = settingValue ? _printerName : string.Empty;
                        NotifyOfPropertyChange(() => PrinterName);
                        NotifyOfPropertyChange(() => CanShowAdvancedPrintDialog);
                        NotifyOfPropertyChange(() => PrinterAllowDefaultButton);

                        // Paper tray use depends on printer use, so the action's tray is
                        // recomputed here and UsePaperTray is re-notified.
                        UpdatePaperTrayOnUsePaperTray();
                        NotifyOfPropertyChange(() => UsePaperTray);
                    });

                //	Use the default printer IF use printer is checked
                if (UsePrinter && string.IsNullOrWhiteSpace(_printerName))
                {
                    // This runs only on a direct set, outside the recorded lambda, so redo does
                    // not repeat it. The default printer is applied without its own undo step,
                    // after the background tray lookup.
                    UpdatePrinterAndPaperTray(PrinterUtility.GetDefaultPrinterName(), false);
                }
            }
        }

        /// <summary>
        /// Keeps the advanced options button disabled for an unused or blank printer. The getter
        /// runs again whenever a binding re-reads it.
        /// </summary>
        public bool CanShowAdvancedPrintDialog
        {
            get
            {
                if (!UsePrinter || string.IsNullOrWhiteSpace(PrinterName))
                    return false;

                // A printer that is not installed cannot be queried, so the dialog is allowed.
                // ShowAdvancedPrinterOptions then assumes full support.
                if (!Printer.IsInstalled(PrinterName))
                    return true;

                // Querying the driver can be slow, so a busy cursor is shown before
                // IsSeagullDriver is called.
                BusyCursor.Wait();
                return PrinterUtility.IsSeagullDriver(PrinterName);
            }
        }

        public bool PrinterAllowDefaultButton
        {
            get
            {
                return UsePrinter;
            }
        }

        /// <summary>
        /// The default tray button needs tray use on and a non-empty tray list. A non-installed
        /// printer has a null list, so its button stays disabled.
        /// </summary>
        public bool PaperTrayAllowDefaultButton
        {
            get
            {
                return (UsePaperTray && _paperTrayCollection != null && _paperTrayCollection.Count > 0);
            }
        }

        /// <summary>
        /// Reads the action's printer, which is empty while UsePrinter is off, even though
        /// _printerName may still hold a name.
        /// </summary>
        public string PrinterName
        {
            get
            {
                return _printAction.Printer;
            }
            set
            {
                // A name that is not installed has no trays to look up. The name and a null tray
                // list are recorded together at once, so undo restores both the old name and the
                // old list.
                if (!Printer.IsInstalled(value))
                {
                    object[] oldValues = new object[2] { _printerName, _paperTrayCollection };
                    object[] newValues = new object[2] { value, null };

                    UndoRedoOperation.SubmitAndExecute(
                        oldValues,
                        newValues,
                        settingValues =>
                        {
                            _printerName = (string) settingValues[0];
                            _printAction.Printer = _printerName;
                            NotifyOfPropertyChange(() => PrinterName);
                            NotifyOfPropertyChange(() => CanShowAdvancedPrintDialog);
                            NotifyOfPropertyChange(() => PrinterAllowDefaultButton);

                            PaperTrayCollection = (List<string>) settingValues[1];
                            NotifyOfPropertyChange(() => PaperTrayAllowDefaultButton);
                        });

                    return;
                }

                // Installed printers go through the asynchronous lookup with an undo step, so the
                // tray list is filled before the name is applied.
                UpdatePrinterAndPaperTray(value);
            }
        }

        /// <summary>
        /// Reports false whenever UsePrinter is off, whatever _usePaperTray holds, because a tray
        /// means nothing without a chosen printer.
        /// </summary>
        public bool UsePaperTray
        {
            get
            {
                if (!UsePrinter)
                    return false;
                return _usePaperTray;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    UsePaperTray,
                    value,
                    settingValue =>
                    {
                        _usePaperTray = settingValue;
                        NotifyOfPropertyChange(() => UsePaperTray);

                        UpdatePaperTrayOnUsePaperTray();
                    });
            }
        }

        /// <summary>
        /// Assigned from tray lookups on the UI thread and from non-installed printer changes,
        /// which set it to null. It carries no undo step of its own; undo comes from the printer
        /// change that owns it.
        /// </summary>
        public List<string> PaperTrayCollection
        {
            get
            {
                return _paperTrayCollection;
            }
            set
            {
                _paperTrayCollection = value;
                NotifyOfPropertyChange(() => PaperTrayCollection);
            }
        }

        /// <summary>
        /// The setter writes both the remembered tray and the action. It does not check the value
        /// against the tray list; that check happens only when the printer or tray use changes.
        /// </summary>
        public string PaperTray
        {
            get
            {
                return _printAction.PaperTray;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    PaperTray,
                    value,
                    settingValue =>
                    {
                        _paperTray = settingValue;
                        _printAction.PaperTray = _paperTray;
                        NotifyOfPropertyChange(() => PaperTray);
                    });
            }
        }

        /// <summary>
        /// Off stores an empty string on the action and keeps _copiesPerSerialNumber for later. On
        /// restores the remembered value.
        /// </summary>
        public bool UseCopies
        {
            get
            {
                return _useCopies;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    UseCopies,
                    value,
                    settingValue =>
                    {
                        _useCopies = settingValue;
                        NotifyOfPropertyChange(() => UseCopies);

                        _printAction.CopiesPerSerialNumber = _useCopies ? _copiesPerSerialNumber : string.Empty;
                        NotifyOfPropertyChange(() => Copies);
                    });

                // Example: turning copies on when nothing was entered before gives "1". Like the
                // printer default, this happens outside the recorded lambda.
                if (UseCopies && string.IsNullOrWhiteSpace(this.Copies))
                {
                    UpdateCopies("1");
                }
            }
        }

        /// <summary>
        /// For display, "-1" is shown as the Resources.Unlimited text. Any other stored string is
        /// shown as it is.
        /// </summary>
        public string Copies
        {
            get
            {
                if (IsUnlimitedCopies)
                {
                    return Resources.Unlimited;
                }
                else
                {
                    return _printAction.CopiesPerSerialNumber;
                }
            }
            set
            {
                // UpdateCopies writes the value to both the field and the action and notifies
                // IsUnlimitedCopies.
                UndoRedoOperation.SubmitAndExecute(
                    this.Copies,
                    value,
                    settingValue =>
                    {
                        UpdateCopies(settingValue);
                    });
            }
        }

        /// <summary>
        /// True only when the action's value is exactly "-1". SetUsePrintOptionOverrides treats
        /// that case as "not overridden".
        /// </summary>
        public bool IsUnlimitedCopies
        {
            get
            {
                return _printAction.CopiesPerSerialNumber.Equals(UnlimitedValue);
            }
        }

        /// <summary>
        /// Follows the same pattern as UseCopies: off clears the action and keeps _serialNumbers,
        /// on restores it, and a blank value becomes "1".
        /// </summary>
        public bool UseSerialNumbers
        {
            get
            {
                return _useSerialNumbers;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    UseSerialNumbers,
                    value,
                    settingValue =>
                    {
                        _useSerialNumbers = settingValue;
                        NotifyOfPropertyChange(() => UseSerialNumbers);

                        _printAction.SerialNumbers = settingValue ? _serialNumbers : string.Empty;
                        NotifyOfPropertyChange(() => SerialNumbers);
                    });

                if (UseSerialNumbers && string.IsNullOrWhiteSpace(this.SerialNumbers))
                {
                    UpdateSerialNumbers("1");
                }
            }
        }

        /// <summary>
        /// Shows Resources.Unlimited for "-1", as Copies does.
        /// </summary>
        public string SerialNumbers
        {
            get
            {
                if (IsUnlimitedSerialNumbers)
                {
                    return Resources.Unlimited;
                }
                else
                {
                    return _printAction.SerialNumbers;
                }
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    this.SerialNumbers,
                    value,
                    settingValue =>
                    {
                        UpdateSerialNumbers(settingValue);
                    });
            }
        }

        public bool IsUnlimitedSerialNumbers
        {
            get
            {
                return _printAction.SerialNumbers.Equals(UnlimitedValue);
            }
        }

        /// <summary>
        /// Off stores an empty range on the action but keeps _recordRange, so turning it back on
        /// restores the last range.
        /// </summary>
        public bool UseRecordRange
        {
            get
            {
                return _useRecordRange;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    UseRecordRange,
                    value,
                    settingValue =>
                    {
                        _useRecordRange = settingValue;
                        NotifyOfPropertyChange(() => UseRecordRange);

                        _printAction.RecordRange = settingValue ? _recordRange : string.Empty;
                        NotifyOfPropertyChange(() => RecordRange);
                    });
            }
        }

        /// <summary>
        /// The setter writes the action even while UseRecordRange is off. ApplyDocumentSetting
        /// relies on this when it assigns an imported range.
        /// </summary>
        public string RecordRange
        {
            get
            {
                return _printAction.RecordRange;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    RecordRange,
                    value,
                    settingValue =>
                    {
                        _recordRange = settingValue;
                        _printAction.RecordRange = _recordRange;
                        NotifyOfPropertyChange(() => RecordRange);
                    });
            }
        }

        /// <summary>
        /// Follows the same keep-and-restore pattern for the job name.
        /// </summary>
        public bool UseJobName
        {
            get
            {
                return _useJobName;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    UseJobName,
                    value,
                    settingValue =>
                    {
                        _useJobName = settingValue;
                        NotifyOfPropertyChange(() => UseJobName);

                        _printAction.JobName = settingValue ? _jobName : string.Empty;
                        NotifyOfPropertyChange(() => JobName);
                    });
            }
        }

        public string JobName
        {
            get
            {
                return _printAction.JobName;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    JobName,
                    value,
                    settingValue =>
                    {
                        _jobName = settingValue;
                        _printAction.JobName = _jobName;
                        NotifyOfPropertyChange(() => JobName);
                    });
            }
        }
        #endregion

        #region Print job options tab

        /// <summary>
        /// Example: off stores -1 as PrintJobTimeout; on stores the current interval's
        /// milliseconds. The interval itself is kept either way.
        /// </summary>
        public bool CanUseTimeout
        {
            get
            {
                return _canUseTimeout;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    CanUseTimeout,
                    value,
                    settingValue =>
                    {
                        _canUseTimeout = settingValue;
                        _printAction.PrintJobTimeout = settingValue ? (int)_timeOut.TimeIntervalMilliseconds : -1;
                        NotifyOfPropertyChange(() => CanUseTimeout);

                    });
            }
        }

        /// <summary>
        /// Writes the milliseconds straight to PrintJobTimeout, even when CanUseTimeout is off or
        /// the wait mode is not WaitTimeout.
        /// </summary>
        public TimeInterval Timeout
        {
            get
            {
                return _timeOut;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    this.Timeout,
                    value,
                    settingValue =>
                    {
                        _timeOut = settingValue;
                        _printAction.PrintJobTimeout = (int)settingValue.TimeIntervalMilliseconds;
                        NotifyOfPropertyChange(() => Timeout);
                    });
            }
        }

        /// <summary>
        /// The old value is taken from the field, so undo restores the previous mode and the lambda
        /// rewrites the action's flags for it.
        /// </summary>
        public WaitType WaitTypeValue
        {
            get
            {
                return _waitTypeValue;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    _waitTypeValue,
                    value,
                    settingValue =>
                    {
                        _waitTypeValue = settingValue;
                        // NotWait and WaitToCompletes both clear WaitForPrintJobToComplete and
                        // store a timeout of 0. Only WaitForCompletion tells them apart. The
                        // constructor reverses this mapping.
                        switch (_waitTypeValue)
                        {
                            case WaitType.NotWait:
                                _printAction.WaitForPrintJobToComplete = false;
                                _printAction.PrintJobTimeout = 0;
                                WaitForCompletion = false;
                                break;
                            case WaitType.WaitToCompletes:
                                _printAction.WaitForPrintJobToComplete = false;
                                _printAction.PrintJobTimeout = 0;
                                WaitForCompletion = true;
                                break;
                            case WaitType.WaitTimeout:
                                _printAction.WaitForPrintJobToComplete = true;
                                // Example: with the timeout check box off, WaitTimeout stores -1.
                                // With it on and an interval of 3000, the interval's milliseconds
                                // are stored.
                                _printAction.PrintJobTimeout = CanUseTimeout ? (int)_timeOut.TimeIntervalMilliseconds : -1;
                                WaitForCompletion = true;
                                break;
                        }
                        NotifyOfPropertyChange(() => WaitTypeValue);
                    });
            }
        }

        #endregion

        #region Other options Tab
        public bool IsInteractive
        {
            get
            {
                return _printAction.IsInteractive;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    IsInteractive,
                    value,
                    settingValue =>
                    {
                        _printAction.IsInteractive = settingValue;
                        NotifyOfPropertyChange(() => IsInteractive);
                    });
            }
        }

        /// <summary>
        /// The value is passed to the action without a range check.
        /// </summary>
        public int MaximumRetriesOnEngineFailure
        {
            get
            {
                return _printAction.MaximumRetriesOnEngineFailure;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    MaximumRetriesOnEngineFailure,
                    value,
                    settingValue =>
                    {
                        _printAction.MaximumRetriesOnEngineFailure = settingValue;
                        NotifyOfPropertyChange(() => MaximumRetriesOnEngineFailure);
                    });            
            }
        }

        public bool ResendFailedJobs
        {
            get
            {
                return _printAction.ResendFailedJobs;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    _printAction.ResendFailedJobs,
                    value,
                    settingValue =>
                    {
                        _printAction.ResendFailedJobs = settingValue;
                        NotifyOfPropertyChange(() => ResendFailedJobs);
                    });
            }
        }
        #endregion

        #region Media Handling tab

        /// <summary>
        /// Created once in the constructor and never replaced. ApplyDocumentSetting refreshes its
        /// content through Refresh.
        /// </summary>
        public MediaHandlingViewModel MediaHandlingViewModel { get; private set; }
        #endregion

        #region Database tab
        /// <summary>
        /// Turning the database off removes every record set from the action. Turning it on
        /// rebuilds one from the currently selected source through UpdateCurrentRecordSet.
        /// </summary>
        public bool UseDataSource
        {
            get
            {
                return _printAction.UseDatabase;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    UseDataSource,
                    value,
                    settingValue =>
                    {
                        _printAction.UseDatabase = settingValue;
                        if (_printAction.UseDatabase == false)
                        {
                            this.CurrentRecordSet = null;
                        }
                        else
                        {
                            UpdateCurrentRecordSet();
                        }
                        NotifyOfPropertyChange(() => UseDataSource);
                    });
            }
        }

        public Dictionary<DatabaseSource, string> DatabaseSources
        {
            get
            {
                return _databaseSourceTypes;
            }
            set
            {
                _databaseSourceTypes = value;
                NotifyOfPropertyChange(() => DatabaseSources);
            }
        }

        /// <summary>
        /// The setter records an undo step with isMinor false. The constructor-time default passes
        /// true instead.
        /// </summary>
        public DatabaseSource SelectedDatabaseSource
        {
            get
            {
                return _selectedDatabaseSource;
            }
            set
            {
                SetSelectedDatabaseSource(value, false);
            }
        }
        /// <summary>
        /// The getter builds the list on first use. The setter notifies only when the contents
        /// actually differ.
        /// </summary>
        public List<string> RecordSetVariables
        {
            get
            {
                if (_recordSetVariables == null)
                {
                    _recordSetVariables = GetRecordSetVariables();
                }
                return _recordSetVariables;
            }
            set
            {
                if (_recordSetVariables == null)
                {
                    _recordSetVariables = new List<string>();
                }

                // A missing list is treated as empty, so the first assignment of a non-empty list
                // always counts as a change.
                if (!_recordSetVariables.SequenceEqual(value))
                {
                    _recordSetVariables = value;
                    NotifyOfPropertyChange(() => RecordSetVariables);

                    if (_recordSetVariables.Count > 0)
                    {
                        // Keeps the current selection if it is still offered. Otherwise it moves
                        // to the first variable, which also rebuilds the record set through the
                        // SelectedRecordSetVariable setter.
                        if (!_recordSetVariables.Any(variable => variable == SelectedRecordSetVariable))
                        {
                            SelectedRecordSetVariable = _recordSetVariables[0];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The getter can change state: the first read with no selection stores the first available
        /// variable without recording an undo step.
        /// </summary>
        public string SelectedRecordSetVariable
        {
            get
            {
                //Record set Variable none selected default selection is Available Record Set Variables first Item
                if (String.IsNullOrWhiteSpace(_selectedRecordSetVariable) && RecordSetVariables.Count > 0)
                {
                    _selectedRecordSetVariable = RecordSetVariables[0];
                }

                return _selectedRecordSetVariable;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    SelectedRecordSetVariable,
                    value,
                    settingValue =>
                    {
                        _selectedRecordSetVariable = settingValue;
                        // The record set is rebuilt from SelectedDatabaseSource. When that source
                        // is not Variable, the new name is only remembered.
                        UpdateCurrentRecordSet();
                        NotifyOfPropertyChange(() => SelectedRecordSetVariable);
                    });
            }
        }

        /// <summary>
        /// Created lazily with an empty FileTarget when the stored action had no text-file record
        /// set. Later reads return the same instance.
        /// </summary>
        public FileStorageSiteSelectionViewModel DatabaseTextFileViewModel
        {
            get
            {
                if (_databaseTextFileViewModel == null)
                {
                    _databaseTextFileViewModel = new FileStorageSiteSelectionViewModel(new FileTarget());
                }
                return _databaseTextFileViewModel;
            }
        }

        /// <summary>
        /// Created lazily in the same way for SAP IDoc files.
        /// </summary>
        public FileStorageSiteSelectionViewModel DatabaseSAPIDocFileViewModel
        {
            get
            {
                if (_databaseSAPIDocFileViewModel == null)
                {
                    _databaseSAPIDocFileViewModel = new FileStorageSiteSelectionViewModel(new FileTarget());
                }
                return _databaseSAPIDocFileViewModel;
            }
        }

        public DelimitationType Delimitation
        {
            get
            {
                return _delimitation;
            }
            set
            {
                // Changes are ignored unless the action's record set is a text file, so these
                // fields cannot drift from the record set while another source is selected.
                if (!IsCurrentRecordSetTextFile)
                    return;

                UndoRedoOperation.SubmitAndExecute(
                    Delimitation,
                    value,
                    settingValue =>
                    {
                        _delimitation = settingValue;
                        CurrentRecordSet.Delimitation = settingValue;
                        NotifyOfPropertyChange(() => Delimitation);
                        NotifyOfPropertyChange(() => EnableFieldDelimiter);
                    });
            }
        }

        public string FieldDelimiter
        {
            get
            {
                return _fieldDelimiter;
            }
            set
            {
                if (!IsCurrentRecordSetTextFile)
                    return;

                UndoRedoOperation.SubmitAndExecute(
                    FieldDelimiter,
                    value,
                    settingValue =>
                    {
                        _fieldDelimiter = settingValue;
                        CurrentRecordSet.FieldDelimiter = settingValue;
                        NotifyOfPropertyChange(() => FieldDelimiter);
                    });
            }
        }

        /// <summary>
        /// Only the Custom delimitation uses a typed delimiter character. Every other kind leaves
        /// the box disabled.
        /// </summary>
        public bool EnableFieldDelimiter
        {
            get
            {
                return Delimitation == DelimitationType.Custom;
            }
        }

        public int NumberOfFields
        {
            get
            {
                return _numberOfFields;
            }
            set
            {
                if (!IsCurrentRecordSetTextFile)
                    return;

                UndoRedoOperation.SubmitAndExecute(
                    NumberOfFields,
                    value,
                    settingValue =>
                    {
                        _numberOfFields = settingValue;
                        CurrentRecordSet.NumberOfFields = settingValue;
                        NotifyOfPropertyChange(() => NumberOfFields);
                    });
            }
        }

        /// <summary>
        /// Runs the text file analyzer on the chosen file and pushes what it finds through the
        /// normal setters. Each value is undoable and is ignored unless the record set is a text
        /// file.
        /// </summary>
        public void FindNumberOfFields()
        {
            if (String.IsNullOrWhiteSpace(DatabaseTextFileViewModel.FileDataSystem.File.Path))
            {
                return;
            }
            try
            {
                TextFileAnalyzer analyzer = new TextFileAnalyzer(DatabaseTextFileViewModel.FileDataSystem.File.Path);
                // Nothing changes when the analyzer reports failure, and any exception from
                // reading the file is swallowed below.
                if (analyzer.AnalyzeFile() == true)
                {
                    DelimitationType? delimitationType = ConvertToDelimitationType(analyzer.Delimitation);

                    if (delimitationType.HasValue == true)
                    {
                        // Only the four delimitation kinds that ConvertToDelimitationType maps are
                        // applied. Any other result keeps the current delimitation, although the
                        // field count and delimiter are still updated.
                        Delimitation = delimitationType.Value;
                    }

                    NumberOfFields = analyzer.FieldCount;
                    FieldDelimiter = analyzer.Delimiter.ToString();
                }
            }
            catch
            {
            }

        }
        /// <summary>
        /// Writes the flag into the text-file record set in the same way as the other text-file
        /// settings.
        /// </summary>
        public bool UseFieldNamesFromFirstRecord
        {
            get
            {
                return _useFieldNamesFromFirstRecord;
            }
            set
            {
                if (!IsCurrentRecordSetTextFile)
                    return;

                UndoRedoOperation.SubmitAndExecute(
                    UseFieldNamesFromFirstRecord,
                    value,
                    settingValue =>
                    {
                        _useFieldNamesFromFirstRecord = settingValue;
                        CurrentRecordSet.UseFieldNamesFromFirstRecord = settingValue;
                        NotifyOfPropertyChange(() => UseFieldNamesFromFirstRecord);
                    });
            }
        }



        #endregion

        #region Private properties
        /// <summary>
        /// The action is treated as having at most one record set. The getter returns the first
        /// one, or null when the list is missing or empty.
        /// </summary>
        RecordSetData CurrentRecordSet
        {
            get
            {
                if (_printAction.RecordSets != null)
                {
                    if (_printAction.RecordSets.Count > 0)
                    {
                        return _printAction.RecordSets[0];
                    }
                }
                return null;
            }

            set
            {
                // Assigning clears the list before adding, so there is never more than one.
                // Assigning null leaves the list empty.
                if (_printAction.RecordSets.Count > 0)
                {
                    _printAction.RecordSets.Clear();
                }

                if (value != null)
                {
                    _printAction.RecordSets.Add(value);
                }
            }
        }

        /// <summary>
        /// True only when the root integration's first action has the same GUID as this action.
        /// </summary>
        bool IsFirstChild
        {
            get
            {
                Integration rootIntegration = _printAction.FindRootIntegration();
                return rootIntegration != null
                       && rootIntegration.FindFirstIntegrationAction().GUID == _printAction.GUID;
            }
        }

        /// <summary>
        /// Only the root integration's type is checked. ApplyDocumentSetting uses this to choose
        /// "CurrentRecord" over "EventData".
        /// </summary>
        bool IsParentDatabaseIntegration
        {
            get
            {
                Integration rootIntegration = _printAction.FindRootIntegration();
                return rootIntegration is DatabaseIntegration;
            }
        }

        /// <summary>
        /// Looks only at the direct parent. IsChildOfForEachDatabaseRecordActionGroup, by contrast,
        /// walks every ancestor.
        /// </summary>
        bool IsParentForEachDbRecordAction
        {
            get
            {
                return ((IntegrationAction)_printAction).Parent is ForEachDatabaseRecordAction;
            }
        }

        /// <summary>
        /// Example: a print action inside a group inside a per-record action returns true here,
        /// while IsParentForEachDbRecordAction returns false for it.
        /// </summary>
        bool IsChildOfForEachDatabaseRecordActionGroup
        {
            get
            {
                IntegrationAction parent = ((IntegrationAction)_printAction).Parent;
                while (parent != null)
                {
                    if (parent is ForEachDatabaseRecordAction)
                    {
                        return true;
                    }
                    parent = parent.Parent;
                }
                return false;
            }
        }

        /// <summary>
        /// This is the guard used by the four text-file setters.
        /// </summary>
        bool IsCurrentRecordSetTextFile
        {
            get
            {
                return (CurrentRecordSet != null && CurrentRecordSet.Type == RecordSetType.TextFile);
            }
        }
        #endregion

        #endregion

        #region ViewModelBase Method

        /// <summary>
        /// Called when the surrounding variable or action collections change. It refreshes the
        /// record-set variable list and the offered sources, because either can add or drop the
        /// Variable and CurrentRecord choices.
        /// </summary>
        public override void OnCollectionChanged()
        {
            base.OnCollectionChanged();

            if (_printAction == null)
                return;

            List<string> recordSetVariables = GetRecordSetVariables();
            // The comparison keeps the RecordSetVariables setter, and its selection fallback, from
            // running when nothing changed.
            if (!recordSetVariables.SequenceEqual(RecordSetVariables))
            {
                RecordSetVariables = GetRecordSetVariables();                
            }

            Dictionary<DatabaseSource, string> sourceDictionary = GetDatabaseSourceDictionary();
            if (DatabaseSources != null && !sourceDictionary.SequenceEqual(DatabaseSources))
            {
                DatabaseSources = sourceDictionary;
                // Example: moving the action out of a per-record group drops CurrentRecord. If
                // that was selected, the default is chosen again from the stored record set.
                // Variable is always rechecked, because the variable list that backs it may have
                // changed.
                if (!DatabaseSources.Any(source => source.Key == SelectedDatabaseSource) || SelectedDatabaseSource == DatabaseSource.Variable)
                {
                    SelectDefaultDatabaseSource();
                }
            }
        }
        #endregion

        #region Update Methods
        /// <summary>
        /// Maps a stored record set to the editor's source choice. It returns null when the type
        /// has no case, such as ODBC or OLEDB, or when the candidate is not currently offered.
        /// </summary>
        DatabaseSource? MapRecordSetTypeToDatabaseSource(RecordSetData recordSetData)
        {
            DatabaseSource? candidateSource = null;

            switch (recordSetData.Type)
            {
                case RecordSetType.TextFile:
                    candidateSource = DatabaseSource.TextFile;
                    break;
                case RecordSetType.SAPIDoc:
                    candidateSource = DatabaseSource.SAPIDocFile;
                    break;
                // The data-source kind is decided by the variable name. Example: "CurrentRecord"
                // outside a per-record group is not offered, so it falls through to Variable.
                // Variable is accepted only if some record-set variable exists.
                case RecordSetType.DataSource:
                    //With event data
                    if (DatabaseSources.Keys.Contains(DatabaseSource.IntegrationEventData) && String.Compare("EventData", recordSetData.DataSourceVariableName) == 0)
                    {
                        candidateSource = DatabaseSource.IntegrationEventData;
                    }
                    //Within CurrentRecord action
                    else if (DatabaseSources.Keys.Contains(DatabaseSource.CurrentRecord) && String.Compare("CurrentRecord", recordSetData.DataSourceVariableName) == 0)
                    {
                        candidateSource = DatabaseSource.CurrentRecord;
                    }
                    //Variable
                    else
                    {
                        candidateSource = DatabaseSource.Variable;
                    }
                    break;
            }

            if (candidateSource.HasValue && DatabaseSources.Any(source => source.Key == candidateSource.Value))
            {
                return candidateSource;
            }

            return null;
        }

        /// <summary>
        /// Sets UseDataSource and the selection from the stored record set. A record set it cannot
        /// map turns the database off, and the UseDataSource lambda then clears the action's record
        /// sets.
        /// </summary>
        void SelectDefaultDatabaseSource()
        {
            if (this.CurrentRecordSet != null)
            {
                DatabaseSource? defaultSource = MapRecordSetTypeToDatabaseSource(this.CurrentRecordSet);

                if (defaultSource.HasValue)
                {
                    // The stored variable stays selected instead of the first one offered.
                    if (defaultSource.Value == DatabaseSource.Variable && RecordSetVariables.Contains(this.CurrentRecordSet.DataSourceVariableName))
                    {
                        // Both the UseDataSource lambda and SetSelectedDatabaseSource rebuild the
                        // record set through UpdateCurrentRecordSet. The stored name must
                        // therefore be set before them, or the Variable case would fall back to
                        // the first variable.
                        _selectedRecordSetVariable = this.CurrentRecordSet.DataSourceVariableName;
                    }
                    UseDataSource = true;
                    SetSelectedDatabaseSource(defaultSource.Value, true);
                    return;
                }
            }

            UseDataSource = false;
        }

        /// <summary>
        /// Replaces the action's single record set with one built from the selected source and the
        /// editor's current fields. Sources without a case leave it untouched.
        /// </summary>
        void UpdateCurrentRecordSet()
        {
            switch (SelectedDatabaseSource)
            {
                case DatabaseSource.IntegrationEventData:
                    this.CurrentRecordSet = new RecordSetData
                    {
                        Type = RecordSetType.DataSource,
                        DataSourceVariableName = "EventData"
                    };
                    break;
                case DatabaseSource.CurrentRecord:
                    this.CurrentRecordSet = new RecordSetData
                    {
                        Type = RecordSetType.DataSource,
                        DataSourceVariableName = "CurrentRecord"
                    };
                    break;
                case DatabaseSource.Variable:
                    // GetDatabaseSourceDictionary offers Variable only when the list is non-empty,
                    // so index 0 exists when the choice came from that dictionary.
                    if (String.IsNullOrWhiteSpace(this.SelectedRecordSetVariable))
                    {
                        this.SelectedRecordSetVariable = RecordSetVariables[0];
                    }
                    this.CurrentRecordSet = new RecordSetData
                    {
                        Type = RecordSetType.DataSource,
                        DataSourceVariableName = this.SelectedRecordSetVariable
                    };
                    break;
                // The new record set takes its file from the text file view model and its settings
                // from the fields. This is why those were seeded from the stored record set in the
                // constructor.
                case DatabaseSource.TextFile:
                    this.CurrentRecordSet = new RecordSetData { Type = RecordSetType.TextFile };
                    this.CurrentRecordSet.Type = RecordSetType.TextFile;
                    this.CurrentRecordSet.FileTarget = DatabaseTextFileViewModel.FileDataSystem.File;
                    this.CurrentRecordSet.Delimitation = Delimitation;
                    this.CurrentRecordSet.FieldDelimiter = FieldDelimiter;
                    this.CurrentRecordSet.NumberOfFields = NumberOfFields;
                    this.CurrentRecordSet.UseFieldNamesFromFirstRecord = UseFieldNamesFromFirstRecord;
                    break;
                case DatabaseSource.SAPIDocFile:
                    // The IDoc record set gets AddIfNone false and takes its file from the IDoc
                    // file view model.
                    this.CurrentRecordSet = new RecordSetData { Type = RecordSetType.SAPIDoc, AddIfNone = false };
                    this.CurrentRecordSet.FileTarget = DatabaseSAPIDocFileViewModel.FileDataSystem.File;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Used by both the bound property and the default selection. The trailing flags are passed
        /// on to SubmitAndExecute unchanged, with isMinor being the caller's choice.
        /// </summary>
        void SetSelectedDatabaseSource(DatabaseSource databaseSource, bool isMinor)
        {
            UndoRedoOperation.SubmitAndExecute(
                _selectedDatabaseSource,
                databaseSource,
                settingValue =>
                {
                    _selectedDatabaseSource = settingValue;
                    UpdateCurrentRecordSet();
                    NotifyOfPropertyChange(() => SelectedDatabaseSource);
                }, true, isMinor);
        }

        void UpdateFileStorageSiteSelectionViewModel(FileStorageSiteSelectionViewModel viewModel, FileTarget fileTarget)
        {
            viewModel.FileDataSystem.File = fileTarget;
            // The self-assignment runs the FileDataSystem setter again after the file changed
            // inside it.
            viewModel.FileDataSystem = viewModel.FileDataSystem;
        }

        /// <summary>
        /// Integration event data, text file and IDoc file are always offered. CurrentRecord is
        /// offered only inside a per-record group, and Variable only when a record-set variable
        /// exists. Example: a top-level action with no such variables gets three entries.
        /// </summary>
        Dictionary<DatabaseSource, string> GetDatabaseSourceDictionary()
        {
            Dictionary<DatabaseSource, string> sourceDictionary = new Dictionary<DatabaseSource, string>();
            sourceDictionary.Add(DatabaseSource.IntegrationEventData, Resources.PrintAction_DatabaseOptions_DatabaseSource_IntegrationInputData);
            if (IsChildOfForEachDatabaseRecordActionGroup)
            {
                sourceDictionary.Add(DatabaseSource.CurrentRecord , Resources.PrintAction_DatabaseOptions_DatabaseSource_CurrentRecord);
            }
            if (RecordSetVariables.Count > 0)
            {
                sourceDictionary.Add(DatabaseSource.Variable, Resources.PrintAction_DatabaseOptions_DatabaseSource_Variable);
            }
            sourceDictionary.Add(DatabaseSource.TextFile, Resources.PrintAction_DatabaseOptions_DatabaseSource_TextFile);
            sourceDictionary.Add(DatabaseSource.SAPIDocFile, Resources.PrintAction_DatabaseOptions_DatabaseSource_SAPIDocFile);

            return sourceDictionary;
        }

        #endregion

        #region Helper Methods

        #region Database options

        /// <summary>
        /// Union removes duplicates and keeps the first occurrence. Example: integration variables
        /// rs1 and rs2 plus action variables rs2 and rs3 give rs1, rs2, rs3.
        /// </summary>
        List<String> GetRecordSetVariables()
        {
            return GetRecordSetVariablesCollection(_variableListProvider.IntegrationVariableList).Union(GetRecordSetVariablesCollection(_variableListProvider.ActionVariableList)).ToList();
        }
        /// <summary>
        /// Selects the names of variables whose type is exactly DbRecordSet. A null list yields an
        /// empty sequence.
        /// </summary>
        IEnumerable<String> GetRecordSetVariablesCollection(List<VariableInfoExt> variableInfoExtList)
        {
            if (variableInfoExtList != null)
            {
                Type dbRecordSetType = typeof(DbRecordSet);
                var recordSetCollection = variableInfoExtList.Where(info => dbRecordSetType.Equals(info.VariableType))
                                    .Select(info => info.VariableName);
                // The returned query is lazy and is evaluated again each time the caller
                // enumerates it.
                if (recordSetCollection != null && recordSetCollection.Count() > 0)
                {
                    return recordSetCollection;
                }
            }
            return new List<string>();
        }

        /// <summary>
        /// Maps the analyzer's delimitation enum to the action's enum member by member. Any other
        /// analyzer value yields null, so the caller leaves Delimitation alone.
        /// </summary>
        DelimitationType? ConvertToDelimitationType(Seagull.Data.TextFileClient.DelimitationType type)
        {
            switch (type)
            {
                case Seagull.Data.TextFileClient.DelimitationType.Commas:
                    return DelimitationType.Commas;
                case Seagull.Data.TextFileClient.DelimitationType.Consecutive:
                    return DelimitationType.Consecutive;
                case Seagull.Data.TextFileClient.DelimitationType.QuotesAndCommas:
                    return DelimitationType.QuotesAndCommas;
                case Seagull.Data.TextFileClient.DelimitationType.Tabs:
                    return DelimitationType.Tabs;
                default:
                    return null;
            }
        }

        #endregion

        #region Advanced Print
        /// <summary>
        /// Only item edits, additions and deletions rewrite the action. Other list notifications,
        /// such as resets, leave it unchanged.
        /// </summary>
        public void NamedSubStrings_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged ||
                e.ListChangedType == ListChangedType.ItemAdded ||
                e.ListChangedType == ListChangedType.ItemDeleted)
            {
                UpdateNamedSubStringsToAction();
            }
        }

        /// <summary>
        /// Rebuilds the action's dictionary from the grid on every edit. The grid rows are the
        /// working copy, and the dictionary is always derived from them.
        /// </summary>
        void UpdateNamedSubStringsToAction()
        {
            if (NamedSubStrings == null)
            {
                return;
            }

            if (_printAction.NamedDataSources == null)
            {
                _printAction.NamedDataSources = new SerializableBinaryStringDictionary();
            }

            // The dictionary is cleared and refilled, so a deleted row disappears from the action.
            _printAction.NamedDataSources.Clear();

            foreach (NamedSubStringItem namedSubStringItem in NamedSubStrings)
            {
                // Rows with an empty name are skipped, and for duplicate names the first row wins.
                // Example: rows A=1, A=2 and an unnamed row give {A: 1}.
                if (!string.IsNullOrEmpty(namedSubStringItem.Name) && !_printAction.NamedDataSources.Keys.Contains(namedSubStringItem.Name))
                {
                    _printAction.NamedDataSources.Add(namedSubStringItem.Name, (SerializableString) namedSubStringItem.RealValue);
                }
            }
        }

        /// <summary>
        /// The event handler moves from the old list to the new one, so only the list currently
        /// shown writes back to the action.
        /// </summary>
        public GridControlBindingList<NamedSubStringItem> NamedSubStrings
        {
            get
            {
                return _namedSubStrings;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    NamedSubStrings,
                    value,
                    settingValue =>
                    {
                        if (_namedSubStrings != null)
                            _namedSubStrings.ListChanged -= NamedSubStrings_ListChanged;

                        _namedSubStrings = settingValue;
                        _namedSubStrings.ListChanged += NamedSubStrings_ListChanged;
                        NotifyOfPropertyChange(() => NamedSubStrings);
                    });
            }
        }

        /// <summary>
        /// Hiding stores the action's dictionary in _savedNamedDataSources and sets the action's
        /// value to null. Showing hands the saved reference back, so undoing a hide restores the
        /// same entries.
        /// </summary>
        public bool CanShowNamedDataSources
        {
            get
            {
                return _canShowNamedDataSources;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    CanShowNamedDataSources,
                    value,
                    settingValue =>
                    {
                        if (!settingValue)
                        {
                            _savedNamedDataSources = _printAction.NamedDataSources;
                            _printAction.NamedDataSources = null;
                        }
                        else
                        {
                            _printAction.NamedDataSources = _savedNamedDataSources;
                        }

                        _canShowNamedDataSources = settingValue;

                        NotifyOfPropertyChange(() => CanShowNamedDataSources);
                    });
            }
        }


        /// <summary>
        /// Builds a new grid list from the action's dictionary. A null dictionary leaves the
        /// current grid as it is.
        /// </summary>
        void SetNamedSubStringsFromAction()
        {
            if (_printAction.NamedDataSources == null)
            {
                return;
            }

            GridControlBindingList<NamedSubStringItem> temp = new GridControlBindingList<NamedSubStringItem>();

            foreach (KeyValuePair<string, SerializableString> substr in _printAction.NamedDataSources)
            {
                temp.Add(new NamedSubStringItem(substr));
            }

            NamedSubStrings = temp;
        }

        /// <summary>
        /// Works like CanShowNamedDataSources: hiding stores the prompts in _savedQueryPrompts and
        /// nulls them on the action, and showing restores them.
        /// </summary>
        public bool CanShowQueryPrompts
        {
            get
            {
                return _canShowQueryPrompts;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    CanShowQueryPrompts,
                    value,
                    settingValue =>
                    {
                        if (!settingValue)
                        {
                            _savedQueryPrompts = _printAction.QueryPrompts;
                            _printAction.QueryPrompts = null;
                        }
                        else
                        {
                            _printAction.QueryPrompts = _savedQueryPrompts;
                        }
                        _canShowQueryPrompts = settingValue;
                        NotifyOfPropertyChange(() => CanShowQueryPrompts);
                    });
            }
        }


        /// <summary>
        /// The ListChanged subscription moves with the list, as for NamedSubStrings.
        /// </summary>
        public GridControlBindingList<QueryPromptDataItem> QueryPrompts
        {
            get
            {
                return _queryPrompts;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    QueryPrompts,
                    value,
                    settingValue =>
                    {
                        if (_queryPrompts != null)
                            _queryPrompts.ListChanged -= QueryPrompts_ListChanged;

                        _queryPrompts = settingValue;
                        _queryPrompts.ListChanged += QueryPrompts_ListChanged;
                        NotifyOfPropertyChange(() => QueryPrompts);
                    });
            }
        }

        /// <summary>
        /// Builds a grid row for each stored prompt. A null prompt list leaves the grid unchanged.
        /// </summary>
        void SetQueryPromptsFromAction()
        {
            if (_printAction.QueryPrompts == null)
            {
                return;
            }
            GridControlBindingList<QueryPromptDataItem> temp = new GridControlBindingList<QueryPromptDataItem>();
            foreach (QueryPromptData queryPrompt in _printAction.QueryPrompts)
            {
                temp.Add(new QueryPromptDataItem(queryPrompt));
            }

            QueryPrompts = temp;
        }

        public void QueryPrompts_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged ||
                e.ListChangedType == ListChangedType.ItemAdded ||
                e.ListChangedType == ListChangedType.ItemDeleted)
            {
                UpdateQueryPromptsToAction();
            }
        }

        /// <summary>
        /// Rebuilds the action's prompt list from the grid after each edit, in the same way as the
        /// named data sources.
        /// </summary>
        void UpdateQueryPromptsToAction()
        {
            if (QueryPrompts == null)
            {
                return;
            }

            if (_printAction.QueryPrompts == null)
            {
                _printAction.QueryPrompts = new List<QueryPromptData>();
            }

            _printAction.QueryPrompts.Clear();

            foreach (QueryPromptDataItem queryPromptData in QueryPrompts)
            {
                if (queryPromptData.Name != null)
                {
                    // Only a null name skips a row; an empty name is kept. A duplicate name keeps
                    // the first row, found by scanning the prompts already added.
                    bool bFound = false;
                    for (int i = 0; i < _printAction.QueryPrompts.Count; i++)
                    {
                        if (_printAction.QueryPrompts[i].Name == queryPromptData.Name)
                        {
                            bFound = true;
                            break;
                        }
                    }

                    if (!bFound)
                    {
                        // Copies the four prompt fields into new QueryPromptData objects, so the
                        // action does not share objects with the grid rows.
                        _printAction.QueryPrompts.Add(new QueryPromptData
                        {
                            Name = queryPromptData.Name, Value = queryPromptData.Value,
                            DefaultReply = queryPromptData.DefaultReply, UserPrompt = queryPromptData.UserPrompt
                        });
                    }
                }
            }
        }

        #endregion

        #region Return Value

        /// <summary>
        /// The getter shows no variable when the action does not wait for completion. The setter
        /// stores the name as VariableNameHelper.ValidateVariableName returns it.
        /// </summary>
        public override String ResponseVariable
        {
            get
            {
                if (!WaitForCompletion)
                    return "";
                return VariableNameHelper.ValidateVariableFormat(_printAction.PrintResponseVariable);
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                        _printAction.PrintResponseVariable,
                        value,
                        settingValue =>
                        {
                            _printAction.PrintResponseVariable = VariableNameHelper.ValidateVariableName(settingValue);
                            NotifyOfPropertyChange(() => ResponseVariable);
                        }, true, false);
            }
        }
        #endregion

        #region Service Url

        /// <summary>
        /// Stored on the action without validation. The trailing flags are passed to
        /// SubmitAndExecute as in ResponseVariable.
        /// </summary>
        public String PrintServer
        {
            get
            {
                return _printAction.PrintServer;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                        PrintServer,
                        value,
                        settingValue =>
                        {
                            _printAction.PrintServer = settingValue;
                            NotifyOfPropertyChange(() => PrintServer);
                        }, true, false);
            }
        }
        #endregion

        /// <summary>
        /// Returns true only if the dialog's callback has run by the time Open returns. The
        /// callback assigns DocumentFile, which records an undo step and resets unlimited copies
        /// and serial numbers.
        /// </summary>
        public bool BrowseDocument()
        {
            var filePathDialog = IoC.Get<IntegrationFileDialog>();
            filePathDialog.Filter = Resources.IntegrationFileDialog_BarTenderDocumentDescription;
            filePathDialog.DefaultExt = BtwFileExtension;
            try
            {
                // Starts from the location manager's label formats folder. The block below
                // replaces it with a folder derived from the current path.
                filePathDialog.InitialDirectory = ((LocationManager)_folderLocationManager).GetLocation("BarTender", "Label Formats");
                if (!string.IsNullOrEmpty(DocumentFile))
                {
                    Uri uri = new Uri(DocumentFile);
                    // A UNC path to a share root or to an existing folder is used as the folder
                    // itself. Any other path opens in the folder that contains it.
                    if (uri.IsUnc && (uri.AbsolutePath == "/" || Directory.Exists(DocumentFile)))
                    {
                        filePathDialog.InitialDirectory = DocumentFile;
                    }
                    else
                    {
                        // A path that Uri cannot parse, such as a relative file name, throws. The
                        // empty catch then keeps whichever initial folder was already set.
                        filePathDialog.InitialDirectory = Seagull.Repository.Path.GetDirectory(DocumentFile);
                    }
                }
            }
            catch
            {
            }

            bool fileSelected = false;
            filePathDialog.Open((selectedFileName) =>
            {
                DocumentFile = selectedFileName;
                fileSelected = true;
            });
            return fileSelected;
        }

        /// <summary>
        /// Builds the advanced printer options dialog from the action and the printer's
        /// capabilities. Confirming it applies the seven returned flags as one undoable change.
        /// </summary>
        public void ShowAdvancedPrinterOptions()
        {
            BusyCursor.Wait();
            PerformancePrinterSupport support = null;
            if (Printer.IsInstalled(PrinterName))
            {
                support = PrinterUtility.PrinterSupportsPerformance(PrinterName);
            }
            else
            {
                // A printer that is not installed cannot be queried, so every capability is
                // assumed supported and all options stay editable.
                support = new PerformancePrinterSupport
                              {
                                  m_prnSupportsFormatCache = true,
                                  m_prnSupportsGraphicCache = true,
                                  m_prnSupportsLabelFormat = true,
                                  m_prnSupportsSerialization = true,
                                  m_prnSupportsStaticGraphic = true,
                                  m_prnSupportsStaticLabel = true
                              };
            }

            var advPrinterOptionsDialogViewModel = new AdvancedPrinterOptionsDialogViewModel(_printAction, support);

            // Only a true dialog result applies. A false or null result keeps the action's flags.
            if (IoC.Get<IWindowManager>().ShowDialog(advPrinterOptionsDialogViewModel).Equals(true))
            {
                // Snapshots of the seven flags are taken before and after, so one undo step
                // restores all of them together.
                var oldValues = new
                {
                    _printAction.AllowFormatCaching,
                    _printAction.AllowGraphicsCaching,
                    _printAction.AllowSerialization,
                    _printAction.AllowStaticGraphics,
                    _printAction.AllowStaticObjects,
                    _printAction.AllowVariableDataOptimization,
                    _printAction.WarnWhenUsingTrueTypeFonts
                };

                var newValues = new
                {
                    advPrinterOptionsDialogViewModel.AllowFormatCaching,
                    advPrinterOptionsDialogViewModel.AllowGraphicsCaching,
                    advPrinterOptionsDialogViewModel.AllowSerialization,
                    advPrinterOptionsDialogViewModel.AllowStaticGraphics,
                    advPrinterOptionsDialogViewModel.AllowStaticObjects,
                    advPrinterOptionsDialogViewModel.AllowVariableDataOptimization,
                    advPrinterOptionsDialogViewModel.WarnWhenUsingTrueTypeFonts
                };
                UndoRedoOperation.SubmitAndExecute(
                    oldValues,
                    newValues,
                    settingValue =>
                    {
                        _printAction.AllowFormatCaching = settingValue.AllowFormatCaching;
                        _printAction.AllowGraphicsCaching = settingValue.AllowGraphicsCaching;
                        _printAction.AllowSerialization = settingValue.AllowSerialization;
                        _printAction.AllowStaticGraphics = settingValue.AllowStaticGraphics;
                        _printAction.AllowStaticObjects = settingValue.AllowStaticObjects;
                        _printAction.AllowVariableDataOptimization = settingValue.AllowVariableDataOptimization;
                        _printAction.WarnWhenUsingTrueTypeFonts = settingValue.WarnWhenUsingTrueTypeFonts;
                    });
            }

            // Focus goes back to the main window after the dialog, whether or not it was
            // confirmed.
            Application.Current.MainWindow.Focus();
        }

        #region UsePaperTray

        /// <summary>
        /// Writes the remembered tray to the action only when tray use is on and the tray is still
        /// valid. Otherwise it stores an empty tray, and _paperTray stays unchanged so it can be
        /// restored later.
        /// </summary>
        private void UpdatePaperTrayOnUsePaperTray()
        {
            if (UsePaperTray)
            {
                //When trayRegex TextBox in enabled and user input <PaperTray> as direct value to Print Action. it will not show in Collection but is a valid tray name.
                if (Regex.IsMatch(_paperTray, trayRegex) ||
                    (PaperTrayCollection != null && PaperTrayCollection.Contains(_paperTray)))
                {
                    // Example: "%Tray%" is kept even with a null tray list. "Tray 2" is kept only
                    // if the current list contains it.
                    _printAction.PaperTray = _paperTray;
                }
                else
                {
                    _printAction.PaperTray = String.Empty;
                }
            }
            else
            {
                _printAction.PaperTray = String.Empty;
            }

            NotifyOfPropertyChange(() => PaperTray);
            NotifyOfPropertyChange(() => PaperTrayAllowDefaultButton);
        }

        #endregion

        #region Update Printer And PaperTray

        /// <summary>
        /// Records a printer name that has no trays to look up, together with a null tray list, as
        /// one synchronous undo step. Blank names and the current name are ignored.
        /// </summary>
        public void UpdateNonInstalledPrinter(string newPrinter)
        {
            // The flag is set around the single undo submission. A call that arrives while it is
            // running, such as one from a binding echo, is dropped.
            if (_isUpdatingNonInstalledPrinterAndPaperTray)
            {
                return;
            }

            if (String.IsNullOrWhiteSpace(newPrinter) || String.Equals(newPrinter, PrinterName))
            {
                return;
            }
            _isUpdatingNonInstalledPrinterAndPaperTray = true;

            object[] oldValues = new object[2] { _printerName, _paperTrayCollection };
            object[] newValues = new object[2] { newPrinter, null };

            UndoRedoOperation.SubmitAndExecute(
                oldValues,
                newValues,
                settingValues =>
                {
                    _printerName = (string)settingValues[0];
                    _printAction.Printer = _printerName;
                    NotifyOfPropertyChange(() => PrinterName);
                    NotifyOfPropertyChange(() => CanShowAdvancedPrintDialog);

                    PaperTrayCollection = (List<string>)settingValues[1];
                    NotifyOfPropertyChange(() => PaperTrayAllowDefaultButton);
                });

            _isUpdatingNonInstalledPrinterAndPaperTray = false;
        }

        /// <summary>
        /// Starts a background tray lookup for an installed printer and applies the name and list
        /// on the UI thread. A newer call cancels an older lookup. With allowUndo false nothing is
        /// recorded; this is used for the constructor and the default printer.
        /// </summary>
        public void UpdatePrinterAndPaperTray(string newPrinterName, bool allowUndo = true)
        {
            //UpdatePrinterAndPaperTray is driggered on 3 TWO-WAY Binding Printer combobox controls, when Printer name is changed in one, other TWO comboboxs will update with same value and trigger UpdatePrinterAndPaperTray again. This flag avoid recursive issue.
            if (_isUpdatingPrinterAndPaperTray)
            {
                return;
            }
            //On ui thread TwoWay Binding property being triggered on every keystroke.
            if (String.IsNullOrWhiteSpace(newPrinterName))
            {
                return;
            }
            // A name equal to the lookup in flight or to the applied printer is ignored. Example:
            // typing "AB" twice while its lookup runs starts only one lookup.
            if (String.Equals(_threadPrinterName, newPrinterName) || String.Equals(newPrinterName, _printerName))
            {
                return;
            }

            // The name is claimed before starting, so repeat calls for it return at the check
            // above.
            _threadPrinterName = newPrinterName;

            //Cancel when user switch the printer in a short time.
            if (_cancellationTokenSource != null)
            {
                // Example: choosing "A" and then "AB" quickly cancels the "A" lookup. The "A" task
                // then stops at its cancellation check, and only "AB" is applied.
                _cancellationTokenSource.Cancel();
            }

            _cancellationTokenSource = new CancellationTokenSource();
            CancellationToken cancelToken = _cancellationTokenSource.Token;

            //Find Printer PaperTray Collection on the thread Exists for long network.
            string oldPrinterName = this.PrinterName;
            // The old name and tray list are captured before the task starts, so undo returns to
            // the state from before this change.
            List<string> oldPaperTrayCollection = this._paperTrayCollection;

            _printerAndPaperTrayTask = Task.Factory.StartNew(() =>
            {
                List<String> newPaperTrayCollection = null;
                if (Printer.IsInstalled(newPrinterName))
                {
                    Printer.GetPaperTrays(newPrinterName, out newPaperTrayCollection, cancelToken);
                }

                // A cancelled lookup ends here with a cancellation exception and applies nothing.
                // _threadPrinterName is then left holding whatever name the newer call set.
                cancelToken.ThrowIfCancellationRequested();

                //Update PrinterName and PaperTrayCollection on UI Thread.
                if (allowUndo)
                {
                    object[] oldValues = new object[2] { oldPrinterName, oldPaperTrayCollection };
                    object[] newValues = new object[2] { newPrinterName, newPaperTrayCollection };

                    UndoRedoOperation.SubmitAndExecute(
                        oldValues,
                        newValues,
                        settingValue =>
                        {
                            UpdatePrinterAndPaperTrayOnUIThread((string)settingValue[0], (List<string>)settingValue[1]);
                        });
                }
                else
                {
                    // Without undo the result is applied directly, still marshalled to the UI
                    // thread by the called method.
                    UpdatePrinterAndPaperTrayOnUIThread(newPrinterName, newPaperTrayCollection);
                }

                //Once the thread complete, user can trigger UpdatePrinterAndPaperTray
                _threadPrinterName = "";
            }, cancelToken);
        }

        /// <summary>
        /// Applies a printer name and tray list on the UI thread, from both the background lookup
        /// and the document import. The flag set inside makes bound comboboxes that echo the change
        /// back return early.
        /// </summary>
        void UpdatePrinterAndPaperTrayOnUIThread(string printerName, List<String> paperTrayCollection)
        {
            Execute.OnUIThread(() =>
            {
                _isUpdatingPrinterAndPaperTray = true;
                _printerName = printerName;
                _printAction.Printer = _printerName;
                PaperTrayCollection = paperTrayCollection;

                //Clear the Paper Tray if it is not existed in current installed paper tray list.
                if (!string.IsNullOrWhiteSpace(this.PaperTray))
                {
                    // The tray is cleared only when the new list exists and lacks it. A null list,
                    // as for a printer that is not installed, and any "%...%" value keep the tray.
                    if (!Regex.IsMatch(this.PaperTray, trayRegex) &&
                        (PaperTrayCollection != null && !PaperTrayCollection.Contains(this.PaperTray)))
                    {
                        // Clearing goes through the PaperTray setter, so it records its own undo
                        // step.
                        this.PaperTray = "";
                    }
                }

                NotifyOfPropertyChange(() => PrinterName);
                NotifyOfPropertyChange(() => CanShowAdvancedPrintDialog);
                NotifyOfPropertyChange(() => PaperTrayAllowDefaultButton);

                // The flag is reset only after every notification has run, because the notified
                // bindings are what call UpdatePrinterAndPaperTray again.
                _isUpdatingPrinterAndPaperTray = false;

            });
        }
        #endregion

        /// <summary>
        /// Keeps the remembered value and the action equal and notifies IsUnlimitedCopies, which
        /// changes when "-1" is written or replaced.
        /// </summary>
        private void UpdateCopies(string copies)
        {
            _copiesPerSerialNumber = copies;
            _printAction.CopiesPerSerialNumber = _copiesPerSerialNumber;
            NotifyOfPropertyChange(() => Copies);
            NotifyOfPropertyChange(() => IsUnlimitedCopies);
        }

        /// <summary>
        /// Works like UpdateCopies for serial numbers and IsUnlimitedSerialNumbers.
        /// </summary>
        private void UpdateSerialNumbers(string serialNumbers)
        {
            _serialNumbers = serialNumbers;
            _printAction.SerialNumbers = _serialNumbers;
            NotifyOfPropertyChange(() => SerialNumbers);
            NotifyOfPropertyChange(() => IsUnlimitedSerialNumbers);
        }

        /// <summary>
        /// Derives every use flag from the action's current values and notifies all of them. It
        /// runs at construction and again after an import rewrites the action.
        /// </summary>
        private void SetUsePrintOptionOverrides()
        {
            _usePrinter = !string.IsNullOrWhiteSpace(_printAction.Printer);
            _usePaperTray = !string.IsNullOrWhiteSpace(_printAction.PaperTray);
            // "-1" does not count as an override. Example: stored copies "-1" leave UseCopies off,
            // while Copies still shows the Unlimited text.
            _useCopies = !string.IsNullOrWhiteSpace(_printAction.CopiesPerSerialNumber) && !IsUnlimitedCopies;
            _useSerialNumbers = !string.IsNullOrWhiteSpace(_printAction.SerialNumbers) && !IsUnlimitedSerialNumbers;
            _useRecordRange = !string.IsNullOrWhiteSpace(_printAction.RecordRange);
            _useJobName = !string.IsNullOrWhiteSpace(_printAction.JobName);

            NotifyOfPropertyChange(() => UsePrinter);
            NotifyOfPropertyChange(() => PrinterAllowDefaultButton);
            NotifyOfPropertyChange(() => CanShowAdvancedPrintDialog);

            NotifyOfPropertyChange(() => UsePaperTray);
            NotifyOfPropertyChange(() => PaperTrayAllowDefaultButton);

            NotifyOfPropertyChange(() => UseCopies);
            NotifyOfPropertyChange(() => IsUnlimitedCopies);

            NotifyOfPropertyChange(() => UseSerialNumbers);
            NotifyOfPropertyChange(() => IsUnlimitedSerialNumbers);

            NotifyOfPropertyChange(() => UseRecordRange);
            NotifyOfPropertyChange(() => UseJobName);
        }


        /// <summary>
        /// The returned task is the continuation, so the progress window stays open until the
        /// result has been reported or handed to the UI thread.
        /// </summary>
        Task StartTaskToReadSettingsFromDocument(CancellationToken cancelToken)
        {
            return Task<Dictionary<String, Object>>.Factory.StartNew(() =>
            {
                // Cancellation is checked only before the engine starts. Once it is running,
                // opening the document completes, and the continuation discards the result.
                cancelToken.ThrowIfCancellationRequested();

                using (Engine engine = new Engine())
                {
                    Dictionary<String, Object> resultParams = new Dictionary<string, object>();

                    engine.Start();
                    // Each setting object is stored under a fixed string key that
                    // ApplyDocumentSetting looks up. A missing key skips the matching section
                    // there.
                    LabelFormatDocument format = engine.Documents.Open(DocumentFile);

                    resultParams.Add("Prompts", format.Prompts);
                    resultParams.Add("PrintSetup", format.PrintSetup);
                    resultParams.Add("PrintSetup.Performance", format.PrintSetup.Performance);
                    resultParams.Add("PageSetup.MediaHandling", format.PageSetup.MediaHandling);
                    resultParams.Add("PageSetup.Tray", format.PageSetup.Tray);
                    resultParams.Add("SubStrings", format.SubStrings);
                    resultParams.Add("DatabaseConnections", format.DatabaseConnections);


                    // The document is closed without saving, so importing never changes the
                    // document file.
                    format.Close(SaveOptions.DoNotSaveChanges);
                    engine.Stop();

                    return resultParams;
                }
            }, cancelToken
            ).ContinueWith(taskResult =>
            {
                // A cancelled read does nothing, and no error is shown either.
                if (taskResult.IsCanceled ||
                    cancelToken.IsCancellationRequested)
                {
                    return;
                }

                //	Default behavior swallows any exception on the background thread
                if (taskResult.Exception != null)
                {
                    // The inner exception's message is preferred as the body, and the outer
                    // message becomes the caption. Both are shown on the UI thread.
                    string errorMessage = taskResult.Exception.InnerException != null ? taskResult.Exception.InnerException.Message : taskResult.Exception.Message;

                    INotification notification = IoC.Get<INotification>();
                    Execute.OnUIThread(() => notification.Notify(errorMessage, taskResult.Exception.Message, NotificationResultOption.Ok, NotificationImage.Error));
                }
                else
                {
                    Execute.OnUIThread(() => { ApplyDocumentSetting(taskResult.Result); });
                }
            }
            );
        }

        /// <summary>
        /// Fills a cloned action with each setting group that was read and records the old and new
        /// clones as one undo step. The lambda applies only the groups that were read, so undo
        /// restores exactly those.
        /// </summary>
        void ApplyDocumentSetting(Dictionary<String, Object> resultParams)
        {
            if (resultParams == null || resultParams.Count == 0)
                return;

            // Two independent clones are made: one is edited with the imported values, and one is
            // kept unchanged as the undo target.
            PrintAction newPrintAction = Serializer.Clone<PrintAction>(_printAction);
            PrintAction oldPrintAction = Serializer.Clone<PrintAction>(_printAction);

            #region NamedDataSources
            SubStrings subStrings = resultParams.ContainsKey("SubStrings") ? resultParams["SubStrings"] as SubStrings : null;
            if (subStrings != null)
            {
                // Only named substrings are copied, as name and value pairs. Other substring types
                // are dropped.
                newPrintAction.NamedDataSources.Clear();
                foreach (SubString subString in subStrings)
                {
                    if (subString.Type == SubstringType.Named)
                    {
                        newPrintAction.NamedDataSources.Add(subString.Name, (SerializableString) subString.Value);
                    }
                }
            }
            #endregion

            #region QueryPrompts
            Seagull.BarTender.Print.Database.DatabaseConnections dbConnections = resultParams.ContainsKey("DatabaseConnections") ? resultParams["DatabaseConnections"] as Seagull.BarTender.Print.Database.DatabaseConnections : null;
            Seagull.BarTender.Print.Database.QueryPrompts queryPrompts = null;
            if (dbConnections != null)
            {
                queryPrompts = dbConnections.QueryPrompts;
                if (queryPrompts != null)
                {
                    // Each document prompt becomes a QueryPromptData whose value is the prompt's
                    // default reply.
                    newPrintAction.QueryPrompts.Clear();
                    foreach (Seagull.BarTender.Print.Database.QueryPrompt prompt in queryPrompts)
                    {
                        QueryPromptData promptData = new QueryPromptData { Name = prompt.Name, Value = prompt.DefaultReply };
                        newPrintAction.QueryPrompts.Add(promptData);
                    }
                }
                #endregion

                #region Database Source
                // Record sets are rebuilt from the document's connections whenever connections
                // were read, even if the prompt collection was null.
                newPrintAction.RecordSets.Clear();
                foreach (var dbConnection in dbConnections)
                {
                    if (dbConnection is Seagull.BarTender.Print.Database.ODBC)
                    {
                        Seagull.BarTender.Print.Database.ODBC odbc = dbConnection as Seagull.BarTender.Print.Database.ODBC;
                        newPrintAction.RecordSets.Add(new RecordSetData
                                                          {
                                                              Type = RecordSetType.ODBC,
                                                              Name = odbc.Name,
                                                              UserId = odbc.UserID,
                                                              SQLStatement = odbc.SQLStatement
                                                          });
                    }
                    else if (dbConnection is Seagull.BarTender.Print.Database.OLEDB)
                    {
                        Seagull.BarTender.Print.Database.OLEDB oledb = dbConnection as Seagull.BarTender.Print.Database.OLEDB;
                        newPrintAction.RecordSets.Add(new RecordSetData
                        {
                            Type = RecordSetType.OLEDB,
                            Name = oledb.Name,
                            UserId = oledb.UserID,
                            SQLStatement = oledb.SQLStatement
                        });
                    }
                    else if (dbConnection is Seagull.BarTender.Print.Database.SAPIDoc)
                    {
                        Seagull.BarTender.Print.Database.SAPIDoc sapiDoc = dbConnection as Seagull.BarTender.Print.Database.SAPIDoc;
                        newPrintAction.RecordSets.Add(new RecordSetData
                        {
                            Type = RecordSetType.SAPIDoc,
                            Name = sapiDoc.Name,
                            FileName = sapiDoc.IDocFileName
                        });
                    }
                    else if (dbConnection is Seagull.BarTender.Print.Database.TextFile)
                    {
                        // A text-file connection becomes a data-source record set instead of a
                        // file. It uses "CurrentRecord" under a database integration or directly
                        // inside a per-record action, and "EventData" otherwise.
                        RecordSetData dataRecordSetData = new RecordSetData
                        {
                            Type = RecordSetType.DataSource,
                            DataSourceVariableName = IsParentDatabaseIntegration || IsParentForEachDbRecordAction ? "CurrentRecord" : "EventData"
                        };
                        newPrintAction.RecordSets.Add(dataRecordSetData);
                    }

                }
            }
            #endregion

            #region MediaHandlings
            Seagull.BarTender.Print.MediaHandling mediaHandling = resultParams.ContainsKey("PageSetup.MediaHandling") ? resultParams["PageSetup.MediaHandling"] as Seagull.BarTender.Print.MediaHandling : null;
            if (mediaHandling != null)
            {
                // The document's media handling enums are converted by name, or failing that by
                // number, through FindNearestEnum.
                newPrintAction.MediaHandling.Action = FindNearestEnum<MediaHandlingAction>(mediaHandling.Action);
                newPrintAction.MediaHandling.Occurrence = FindNearestEnum<MediaHandlingOccurrence>(mediaHandling.Occurrence);
                newPrintAction.MediaHandling.DataItemType = FindNearestEnum<MediaHandlingItemType>(mediaHandling.DataItemType);
                newPrintAction.MediaHandling.DataItemName = mediaHandling.DataItemName;
                newPrintAction.MediaHandling.IgnoreCase = mediaHandling.IgnoreCase;
                newPrintAction.MediaHandling.NumberLables = mediaHandling.NumberLabels;
            }
            #endregion

            #region PrintSettings
            PrintSetup printSetup = resultParams.ContainsKey("PrintSetup") ? resultParams["PrintSetup"] as PrintSetup : null;
            if (printSetup != null)
            {
                Prompts prompts = resultParams.ContainsKey("Prompts") ? resultParams["Prompts"] as Prompts : null;
                // Interactive only when the document enables prompting and has at least one
                // prompt.
                newPrintAction.IsInteractive = printSetup.EnablePrompting && prompts != null && prompts.Count > 0;
                // Unsupported identical copies or serial numbers import as an empty string.
                // Unlimited values are turned into "-1" later, in the lambda.
                newPrintAction.CopiesPerSerialNumber = printSetup.SupportsIdenticalCopies ? printSetup.IdenticalCopiesOfLabel.ToString() : String.Empty;
                newPrintAction.SerialNumbers = printSetup.SupportsSerializedLabels ? printSetup.NumberOfSerializedLabels.ToString() : String.Empty;
                newPrintAction.JobName = printSetup.JobName;
                newPrintAction.UseDatabase = printSetup.UseDatabase;
                newPrintAction.RecordRange = printSetup.RecordRange;
                newPrintAction.Printer = printSetup.PrinterName;
            }
            #endregion

            #region Advanced print options
            Performance performance = resultParams.ContainsKey("PrintSetup.Performance") ? resultParams["PrintSetup.Performance"] as Performance : null;
            if (performance != null)
            {
                newPrintAction.AllowFormatCaching = performance.AllowFormatCaching;
                newPrintAction.AllowGraphicsCaching = performance.AllowGraphicsCaching;
                newPrintAction.AllowSerialization = performance.AllowSerialization;
                newPrintAction.AllowStaticGraphics = performance.AllowStaticGraphics;
                newPrintAction.AllowStaticObjects = performance.AllowStaticObjects;
                newPrintAction.AllowVariableDataOptimization = performance.AllowVariableDataOptimization;
                newPrintAction.WarnWhenUsingTrueTypeFonts = performance.WarnWhenUsingTrueTypeFonts;
            }
            #endregion

            #region Paper Tray
            // The tray is taken through as string, so a value of another type imports as null. The
            // lambda turns null into an empty string.
            if (resultParams.ContainsKey("PageSetup.Tray"))
            {
                newPrintAction.PaperTray = resultParams["PageSetup.Tray"] as string;
            }
            #endregion

            // The lambda applies the clone it is given through the editor's own setters. Some of
            // those record their own undo steps.
            UndoRedoOperation.SubmitAndExecute(
                oldPrintAction,
                newPrintAction,
                settingValue =>
                {
                    #region Media Handling
                    // The media handling editor reloads from the clone's media handling.
                    if (mediaHandling != null)
                    {
                        MediaHandlingViewModel.Refresh(settingValue.MediaHandling);
                    }
                    #endregion

                    #region NameDataSources
                    if (subStrings != null)
                    {
                        _printAction.NamedDataSources = settingValue.NamedDataSources;
                        _savedNamedDataSources = _printAction.NamedDataSources;
                        // The shown state follows the imported content: an empty import hides the
                        // section through its setter.
                        CanShowNamedDataSources = _savedNamedDataSources != null && _savedNamedDataSources.Count > 0;

                        SetNamedSubStringsFromAction();
                    }
                    #endregion

                    #region QueryPrompts
                    if (queryPrompts != null)
                    {
                        _printAction.QueryPrompts = settingValue.QueryPrompts;
                        _savedQueryPrompts = _printAction.QueryPrompts;
                        CanShowQueryPrompts = _savedQueryPrompts != null && _savedQueryPrompts.Count > 0;

                        SetQueryPromptsFromAction();
                    }
                        
                    #endregion

                    #region Database source
                    if (dbConnections != null)
                    {
                        _printAction.RecordSets = settingValue.RecordSets;
                    }
                    _printAction.UseDatabase = settingValue.UseDatabase;
                    // Re-derives the database selection and fields from the applied record sets
                    // and database flag.
                    UpdateDatabaseOptions(_printAction.UseDatabase, _printAction.RecordSets);
                    #endregion

                    #region Paper Tray
                    if (resultParams.ContainsKey("PageSetup.Tray"))
                    {
                        // Tray use follows whether the imported tray is blank, and the value goes
                        // straight into the field and the action, without checking the tray list.
                        _paperTray = settingValue.PaperTray ?? string.Empty;
                        _printAction.PaperTray = _paperTray;
                        _usePaperTray = !string.IsNullOrWhiteSpace(_paperTray);
                        NotifyOfPropertyChange(() => PaperTray);
                        NotifyOfPropertyChange(() => UsePaperTray);
                    }
                    #endregion

                    #region Print Settings
                    if (printSetup != null)
                    {
                        IsInteractive = settingValue.IsInteractive;
                        // Example: a document with unlimited identical copies stores "-1", so
                        // Copies then shows Resources.Unlimited and UseCopies ends up off.
                        Copies = printSetup.IsIdenticalCopiesUnlimited ? UnlimitedValue : settingValue.CopiesPerSerialNumber;
                        SerialNumbers = printSetup.IsNumberSerializedLabelsUnlimited ? UnlimitedValue : settingValue.SerialNumbers;

                        JobName = settingValue.JobName;

                        // The record range is kept only when the document uses a database.
                        RecordRange = settingValue.UseDatabase ? settingValue.RecordRange : string.Empty;

                        // A changed printer has its trays looked up synchronously here without
                        // cancellation, and the result is applied through the same UI-thread
                        // method as a background lookup.
                        if (!String.Equals(this.PrinterName, settingValue.Printer))
                        {
                            List<String> printerPaperTrayCollection = null;
                            if (Printer.IsInstalled(settingValue.Printer))
                            {
                                Printer.GetPaperTrays(settingValue.Printer, out printerPaperTrayCollection, CancellationToken.None);
                            }
                            UpdatePrinterAndPaperTrayOnUIThread(settingValue.Printer, printerPaperTrayCollection);
                        }
                        // Runs after the values above are written, so the use check boxes match
                        // the imported values.
                        SetUsePrintOptionOverrides();
                    }
                    #endregion

                    #region Advanced print settings
                    if (performance != null)
                    {
                        _printAction.AllowFormatCaching = settingValue.AllowFormatCaching;
                        _printAction.AllowGraphicsCaching = settingValue.AllowGraphicsCaching;
                        _printAction.AllowSerialization = settingValue.AllowSerialization;
                        _printAction.AllowStaticGraphics = settingValue.AllowStaticGraphics;
                        _printAction.AllowStaticObjects = settingValue.AllowStaticObjects;
                        _printAction.AllowVariableDataOptimization = settingValue.AllowVariableDataOptimization;
                        _printAction.WarnWhenUsingTrueTypeFonts = settingValue.WarnWhenUsingTrueTypeFonts;
                    }
                    #endregion

                });
        }

        /// <summary>
        /// Matches the source selection and text-file fields to the given record sets. It does this
        /// only when the database is on and there is exactly one record set; otherwise the
        /// selection stays as it was.
        /// </summary>
        void UpdateDatabaseOptions(bool useDatabase, List<RecordSetData> recordSets)
        {
            // _selectedDatabaseSource is assigned directly, without an undo step, so the rebuild
            // through UseDataSource below uses the new source.
            if (useDatabase && recordSets.Count == 1)
            {
                RecordSetData recordSet = recordSets[0];
                if (recordSet.Type == RecordSetType.TextFile)
                {
                    _selectedDatabaseSource = DatabaseSource.TextFile;
                    _delimitation = recordSet.Delimitation;
                    _fieldDelimiter = recordSet.FieldDelimiter;
                    _numberOfFields = recordSet.NumberOfFields;
                    _useFieldNamesFromFirstRecord = recordSet.UseFieldNamesFromFirstRecord;
                    NotifyOfPropertyChange(() => Delimitation);
                    NotifyOfPropertyChange(() => FieldDelimiter);
                    NotifyOfPropertyChange(() => EnableFieldDelimiter);
                    NotifyOfPropertyChange(() => NumberOfFields);
                    NotifyOfPropertyChange(() => UseFieldNamesFromFirstRecord);
                    UpdateFileStorageSiteSelectionViewModel(_databaseTextFileViewModel, recordSets[0].FileTarget);
                    
                }
                else if (recordSet.Type == RecordSetType.SAPIDoc)
                {
                    _selectedDatabaseSource = DatabaseSource.SAPIDocFile;
                    UpdateFileStorageSiteSelectionViewModel(_databaseSAPIDocFileViewModel, recordSets[0].FileTarget);
                }
                else if (recordSet.Type == RecordSetType.DataSource)
                {
                    if (recordSet.DataSourceVariableName == "EventData")
                    {
                        _selectedDatabaseSource = DatabaseSource.IntegrationEventData;
                    }
                    else if (recordSet.DataSourceVariableName == "CurrentRecord")
                    {
                        _selectedDatabaseSource = DatabaseSource.CurrentRecord;
                    }
                    else
                    {
                        _selectedDatabaseSource = DatabaseSource.Variable;
                    }
                }
            }

            // When its lambda runs with true, UseDataSource rebuilds the record set from the
            // selection made above through UpdateCurrentRecordSet.
            UseDataSource = useDatabase;
            NotifyOfPropertyChange(() => UseDataSource);
            NotifyOfPropertyChange(() => SelectedDatabaseSource);
        }

        /// <summary>
        /// Converts a value from one enum type to another: first by member name, then by integer
        /// value. If neither matches it returns the destination's default.
        /// </summary>
        T_Dest FindNearestEnum<T_Dest>(object srcEnumItem)
        {
            try
            {
                // Enum.Parse also accepts a numeric string. A source value with no named member
                // therefore still converts to the same number.
                return (T_Dest)Enum.Parse(typeof(T_Dest), srcEnumItem.ToString());

            }
            catch
            {
                // Reached only when parsing fails. The integer forms produced by ChangeType<int>
                // are compared, and the first destination member with an equal value is returned.
                foreach (T_Dest enumItem in Enum.GetValues(typeof(T_Dest)))
                {
                    if (enumItem.ChangeType<int>() == srcEnumItem.ChangeType<int>())
                    {
                        return enumItem;
                    }
                }
            }

            return default(T_Dest);
        }


        /// <summary>
        /// Fills an object's public properties from a dictionary, recursing into nested
        /// dictionaries. Every public property name must be a key, or the lookup throws
        /// KeyNotFoundException.
        /// </summary>
        T ConvertDictionaryToObject<T>(Dictionary<string, object> properties, object result = null)
        {
            if (result == null)
                result = Activator.CreateInstance(typeof(T), true);

            foreach (PropertyInfo dest in result.GetType().GetProperties())
            {
                // A nested dictionary fills the property's current value when the property has a
                // getter, and a new instance of the property type otherwise.
                if (properties[dest.Name] is Dictionary<string, object>)
                {
                    object subValue = dest.GetGetMethod() != null ? dest.GetValue(result, null) : Activator.CreateInstance(dest.PropertyType, true);
                    ConvertDictionaryToObject<object>(properties[dest.Name] as Dictionary<string, object>, subValue);
                }
                else if (dest.GetSetMethod() != null)
                {
                    // Plain values are assigned only to properties with a public setter; the
                    // others are skipped.
                    dest.SetValue(result, properties[dest.Name], null);
                }
            }

            return (T)result;
        }
        #endregion

        #region for Integration action help
        /// <summary>
        /// The help topic page opened for this action type.
        /// </summary>
        public override string HelpIndex
        {
            get { return "Action_PrintDocument.htm"; }
        }
        #endregion
    }
}
