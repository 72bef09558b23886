/*
 * Backs the editor page for one print action: each bindable property reads from or writes to the
 * wrapped PrintAction model, and almost every write goes through
 * UndoRedoOperation.SubmitAndExecute with a lambda that applies whatever value it is given, so the
 * same code serves both the change and its reversal. Each "Use" toggle keeps the last typed
 * override in a private field, while the model holds an empty string whenever that override is
 * off. A printer change looks up paper trays on a background task and applies the result on the UI
 * thread; flags and a cancellation source make sure only the latest request is applied. The
 * database page maps the model's first RecordSetData to a DatabaseSource choice and back.
 * Importing settings opens the document in a print engine off the UI thread, then applies the
 * result as one undoable step built from two snapshots of the whole action.
 */
using Caliburn.Micro;
using DevExpress.Xpf.Grid;
using Seagull.BarTender.Print;
using Seagull.BarTender.Print.Database;
using Seagull.Data.TextFileClient;
using Seagull.Framework.Collections;
using Seagull.Framework.Extensions;
using Seagull.Framework.Serialization;
using Seagull.Framework.Undo;
using Seagull.Framework.Utility;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.Models;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.Librarian.LocationSetup;
using Seagull.Repository;
using Seagull.Repository.FileTargets;
using Seagull.Wpf;
using Seagull.Wpf.Mvvm.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using DelimitationType = BarTender.Services.Integrations.Actions.DelimitationType;
using Printer = Seagull.IntegrationUI.Builder.Main.Utilities.Printer;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    /// <summary>
    /// The constructor reads the model's override strings, timeout and record sets once to seed the
    /// local fields, so the action must already be fully populated when it is passed in.
    /// </summary>
    public class PrintActionViewModel : PrintActionViewModelBase
    {
        /// <summary>
        /// Used only by BrowseDocument to choose the starting folder of the file dialog.
        /// </summary>
        private DotNetLocationManager _folderLocationManager = new DotNetLocationManager();
        private PrintAction _printAction;
        /// <summary>
        /// Holds the most recent printer and tray lookup task; each call to
        /// UpdatePrinterAndPaperTray replaces it.
        /// </summary>
        private Task _printerAndPaperTrayTask;
        /// <summary>
        /// Replaced on every printer lookup, after the previous source has been cancelled, so a
        /// slower earlier lookup cannot overwrite a newer choice.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Name of the printer whose trays are being looked up. A repeat request for the same name
        /// returns early while the lookup runs, and a completed lookup resets this to empty.
        /// </summary>
        private string _threadPrinterName = string.Empty;
        /// <summary>
        /// Set while the UI-thread apply step runs, so property changes raised during that step
        /// cannot start another printer lookup.
        /// </summary>
        private bool _isUpdatingPrinterAndPaperTray = false;
        /// <summary>
        /// Re-entrance guard for UpdateNonInstalledPrinter, cleared once its undo submission
        /// returns.
        /// </summary>
        private bool _isUpdatingNonInstalledPrinterAndPaperTray = false;
        /// <summary>
        /// Matches any value that starts and ends with a percent sign. Tray values of that shape
        /// are kept even when the printer's tray list does not contain them.
        /// </summary>
        private string trayRegex = "^%.*?%$";

        /// <summary>
        /// Exposes only FileSystem and is never replaced in this class.
        /// </summary>
        private FileTarget _fileTarget = new FileTarget();
        /// <summary>
        /// Each Use flag records whether its override is on, and is derived from whether the
        /// matching model string is non-blank.
        /// </summary>
        private bool _usePrinter;
        /// <summary>
        /// The private string fields remember the last value entered, so turning an override off
        /// (which empties the model) and back on restores that value.
        /// </summary>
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
        /// <summary>
        /// Fallback interval used whenever the model's timeout is not positive.
        /// </summary>
        private TimeInterval _timeOut = new TimeInterval(10);
        /// <summary>
        /// One of three wait modes, decoded from the sign of PrintJobTimeout in the constructor and
        /// encoded back in WaitTypeValue.
        /// </summary>
        private WaitType _waitTypeValue;
        /// <summary>
        /// Maps each database source choice that is currently offered to its display text;
        /// OnCollectionChanged rebuilds it.
        /// </summary>
        private Dictionary<DatabaseSource, string> _databaseSourceTypes;
        private DatabaseSource _selectedDatabaseSource;
        /// <summary>
        /// Lazily filled list of the names of variables whose type is exactly DbRecordSet.
        /// </summary>
        private List<string> _recordSetVariables;
        private string _selectedRecordSetVariable;
        /// <summary>
        /// Both file view models are created from the model's record set when one exists, otherwise
        /// lazily with an empty FileTarget.
        /// </summary>
        private FileStorageSiteSelectionViewModel _databaseTextFileViewModel;
        private FileStorageSiteSelectionViewModel _databaseSAPIDocFileViewModel;
        private DelimitationType _delimitation;
        private string _fieldDelimiter;
        private int _numberOfFields;
        private bool _useFieldNamesFromFirstRecord;
        /// <summary>
        /// The two saved fields keep the model's collections while their section is hidden, because
        /// hiding sets the model's copy to null.
        /// </summary>
        private bool _canShowNamedDataSources;
        private SerializableBinaryStringDictionary _savedNamedDataSources;
        /// <summary>
        /// Rows edited in the grid; every add, change or delete is copied into the model's
        /// NamedDataSources.
        /// </summary>
        private GridControlBindingList<NamedSubStringItem> _namedSubStrings;

        private bool _canShowQueryPrompts;
        private List<QueryPromptData> _savedQueryPrompts;
        /// <summary>
        /// Rows edited in the grid; every add, change or delete is copied into the model's
        /// QueryPrompts.
        /// </summary>
        private GridControlBindingList<QueryPromptDataItem> _queryPrompts;

        public PrintActionViewModel(PrintAction integrationAction, ActionGroupViewModel parentActionGroupViewModel, IntegrationViewModelBase integrationViewModel, OptionsPageContainerBase optionsPageContainer)
            : base(integrationAction, parentActionGroupViewModel, integrationViewModel, optionsPageContainer)
        {            
            _printAction = integrationAction;
            // Must run before the checks below, because those checks read the Use flags it
            // derives.
            SetUsePrintOptionOverrides();
            if (_usePaperTray == true)
            {
                // Seeds the remembered value so turning the override off and on again restores
                // what the model held.
                _paperTray = _printAction.PaperTray;
            }
            if (_usePrinter == true)
            {
                bool allowUndo = false;
                // No undo entry is created while loading. The lookup runs in the background, so
                // _printerName stays empty until it finishes; that is also why the same-name check
                // in UpdatePrinterAndPaperTray does not stop this call.
                UpdatePrinterAndPaperTray(_printAction.Printer, allowUndo);
            }
            if (_useCopies == true)
            {
                _copiesPerSerialNumber = _printAction.CopiesPerSerialNumber;
            }
            if (_useSerialNumbers == true)
            {
                _serialNumbers = _printAction.SerialNumbers;
            }
            if (_useRecordRange == true)
            {
                _recordRange = _printAction.RecordRange;
            }
            if (_useJobName == true)
            {
                _jobName = _printAction.JobName;
            }
            // For example, a timeout of 5000 gives TimeInterval(5000) and WaitTimeout, 0 gives
            // TimeInterval(10) and NotWait, and -1 gives TimeInterval(10) and WaitToCompletes.
            _timeOut = new TimeInterval(_printAction.PrintJobTimeout > 0 ? _printAction.PrintJobTimeout : 10);
            switch (_printAction.PrintJobTimeout)
            {
                case 0:
                    _waitTypeValue = WaitType.NotWait;
                    break;
                case -1:
                    _waitTypeValue = WaitType.WaitToCompletes;
                    break;
                default:
                    _waitTypeValue = WaitType.WaitTimeout;
                    break;
            }

            // Receives the model's printer name as it stands now; the handler below keeps it
            // current after later changes.
            this.MediaHandlingViewModel = new MediaHandlingViewModel(_printAction.MediaHandling, this.PrinterName, this.UndoRedoOperation);
            this.MediaHandlingViewModel.VariableListProvider = _variableListProvider;
            // Whenever PrinterName is announced, the media handling choices are rebuilt. The flag
            // passed in is true only for a non-empty, installed printer for which
            // PrinterUtility.IsSeagullDriver returns true.
            this.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == Utility.GetPropertyName<string>(() => this.PrinterName))
                    {
                        this.MediaHandlingViewModel.SetMediaHandlingActionCollection(this.PrinterName, !string.IsNullOrEmpty(this.PrinterName) && Printer.IsInstalled(this.PrinterName) && PrinterUtility.IsSeagullDriver(this.PrinterName));
                    }
                };

            //setup database page
            if (CurrentRecordSet != null)
            {
                // Delimitation, delimiter, field count and header flag are copied only for a text
                // file record set; for every other type they keep their defaults.
                if (CurrentRecordSet.Type == RecordSetType.TextFile)
                {
                    _databaseTextFileViewModel = new FileStorageSiteSelectionViewModel(CurrentRecordSet.FileTarget);
                    _delimitation = CurrentRecordSet.Delimitation;
                    _fieldDelimiter = CurrentRecordSet.FieldDelimiter;
                    _numberOfFields = CurrentRecordSet.NumberOfFields;
                    _useFieldNamesFromFirstRecord = CurrentRecordSet.UseFieldNamesFromFirstRecord;
                }
                if (CurrentRecordSet.Type == RecordSetType.SAPIDoc)
                {
                    _databaseSAPIDocFileViewModel = new FileStorageSiteSelectionViewModel(CurrentRecordSet.FileTarget);
                }
            }
            // Must be built before SelectDefaultDatabaseSource, because
            // MapRecordSetTypeToDatabaseSource checks which keys are offered.
            DatabaseSources = GetDatabaseSourceDictionary();

            // The setup setters below each go through SubmitAndExecute, and run inside the
            // UndoSuppressor scope.
            using (UndoRedoOperation.UndoSuppressor)
            {
                SetNamedSubStringsFromAction();
                SetQueryPromptsFromAction();
                // Stores the starting collections, so the first time a section is hidden and shown
                // again, the model's data comes back.
                _savedNamedDataSources = _printAction.NamedDataSources;
                _savedQueryPrompts = _printAction.QueryPrompts;
                // A section is shown only when the model has at least one entry for it.
                CanShowNamedDataSources = _printAction.NamedDataSources != null && _printAction.NamedDataSources.Count > 0;
                CanShowQueryPrompts = _printAction.QueryPrompts != null && _printAction.QueryPrompts.Count > 0;
                // Runs last because it depends on DatabaseSources, RecordSetVariables and the
                // record set fields set above.
                SelectDefaultDatabaseSource();                
            }
        }

        /// <summary>
        /// Comes from the private FileTarget created with this object, not from any record set.
        /// </summary>
        public FileSystem FileSystem
        {
            get
            {
                return _fileTarget.FileSystem;
            }
        }                

        #region --- properties ---

        /// <summary>
        /// Also announces CanImportDocumentSettings, because that flag is computed from this path.
        /// </summary>
        public string DocumentFile
        {
            get
            {
                return _printAction.Document;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute<string>(this.DocumentFile, value, (settingValue) =>
                {
                    _printAction.Document = settingValue;
                    NotifyOfPropertyChange(() => DocumentFile);
                    NotifyOfPropertyChange(() => CanImportDocumentSettings);
                }
                );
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
                UndoRedoOperation.SubmitAndExecute<bool>(this.CloseAtEndOfPrintJob, value, (settingValue) =>
                {
                    _printAction.CloseDocumentAfterPrint = settingValue;
                    NotifyOfPropertyChange(() => CloseAtEndOfPrintJob);
                }
                );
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
                UndoRedoOperation.SubmitAndExecute<bool>(this.SaveAfterPrint, value, (settingValue) =>
                {
                    _printAction.SaveAfterPrint = settingValue;
                    NotifyOfPropertyChange(() => SaveAfterPrint);
                }
                );
            }
        }

        /// <summary>
        /// Import stays disabled while DynamicConcurrentDictionary.HasUnresolvedVariables reports
        /// unresolved variables in the document path.
        /// </summary>
        public bool CanImportDocumentSettings
        {
            get
            {
                return !DynamicConcurrentDictionary.HasUnresolvedVariables(DocumentFile);
            }
        }

        /// <summary>
        /// Asks for a document if none is set and stops if the user cancels the dialog. After a
        /// confirmation prompt, it reads the document in the background behind a progress dialog
        /// whose cancel button signals the token.
        /// </summary>
        public void ImportDocumentSettings()
        {
            if (string.IsNullOrWhiteSpace(DocumentFile))
            {
                if (!BrowseDocument())
                {
                    return;
                }
            }

            INotification notificationService = IoC.Get<INotification>();
            if (notificationService.Notify(Resources.PrintAction_ImportDocumentSettingMessage, Resources.AreUSure, NotificationResultOption.OKCancel, NotificationImage.Warning) != NotificationResult.OK)
            {
                return;
            }

            using (CancellationTokenSource cancelSource = new CancellationTokenSource())
            {
                try
                {
                    ProgressWindowViewModel dialog = new ProgressWindowViewModel();
                    dialog.Title = Resources.PrintAction_Importing;
                    dialog.Message = Resources.PrintAction_ImportingOneMomentPlease;
                    // The task starts here, before the dialog is shown. Cancelling only sets the
                    // token, which the background work checks when it starts and the continuation
                    // checks before applying anything.
                    dialog.RunningTask = StartTaskToReadSettingsFromDocument(cancelSource.Token);
                    dialog.ShowDialog(() =>
                    {
                        cancelSource.Cancel();
                    });
                }
                catch (Exception ex)
                {
                    notificationService.Notify(ex.Message, Resources.Error, NotificationResultOption.OK, NotificationImage.Error);
                }
            }
        }

        /// <summary>
        /// Turning the override on writes the remembered _printerName back to the model; turning it
        /// off empties the model's Printer but keeps _printerName.
        /// </summary>
        public bool UsePrinter
        {
            get
            {
                return _usePrinter;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute<bool>(this.UsePrinter, value, (settingValue) =>
                {
                    _usePrinter = settingValue;

                    NotifyOfPropertyChange(() => UsePrinter);
                    this._printAction.Printer = settingValue == true ? _printerName : string.Empty;
                    NotifyOfPropertyChange(() => PrinterName);
                    NotifyOfPropertyChange(() => CanShowAdvancedPrintDialog);
                    NotifyOfPropertyChange(() => PrinterAllowDefaultButton);

                    // Paper tray handling depends on this toggle, because the UsePaperTray getter
                    // returns false whenever UsePrinter is off.
                    UpdatePaperTrayOnUsePaperTray();
                    NotifyOfPropertyChange(() => UsePaperTray);
                });

                // Runs outside the undo lambda: when nothing is remembered, the default printer is
                // looked up in the background and no undo entry is added.
                if (UsePrinter && string.IsNullOrWhiteSpace(_printerName))
                {
                    bool allowUndo = false;
                    UpdatePrinterAndPaperTray(PrinterUtility.GetDefaultPrinterName(), allowUndo);
                }
            }
        }

        /// <summary>
        /// True when no printer override is set would be false; for a printer that is not installed
        /// it returns true; for an installed printer it shows a busy cursor and returns whether the
        /// driver passes PrinterUtility.IsSeagullDriver.
        /// </summary>
        public bool CanShowAdvancedPrintDialog
        {
            get
            {
                if (!UsePrinter || string.IsNullOrWhiteSpace(this.PrinterName))
                {
                    return false;
                }
                if (Printer.IsInstalled(this.PrinterName) == false)
                {
                    return true;
                }
                BusyCursor.Wait();
                return PrinterUtility.IsSeagullDriver(this.PrinterName);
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
        /// The default button needs at least one known tray, so it is off while the tray list is
        /// null or empty.
        /// </summary>
        public bool PaperTrayAllowDefaultButton
        {
            get
            {
                return UsePaperTray && this._paperTrayCollection != null && this._paperTrayCollection.Count > 0;
            }
        }

        /// <summary>
        /// Reads the model. A printer that is not installed is applied at once as one undo step
        /// that also clears the tray list. An installed printer goes through the background tray
        /// lookup.
        /// </summary>
        public string PrinterName
        {
            get
            {
                return _printAction.Printer;
            }
            set
            {
                if (Printer.IsInstalled(value) == false)
                {
                    var oldPrinterName = _printerName;
                    var oldPaperTrayCollection = _paperTrayCollection;
                    var newPrinterName = value;
                    //allow undo of changing not installed printer name
                    UndoRedoOperation.SubmitAndExecute<object[]>(
                            new object[] { oldPrinterName, oldPaperTrayCollection },
                            new object[] { newPrinterName, null },
                            (settingValues) =>
                            {
                                this._printerName = (string)settingValues[0];
                                this._printAction.Printer = this._printerName;
                                NotifyOfPropertyChange(() => PrinterName);
                                NotifyOfPropertyChange(() => CanShowAdvancedPrintDialog);
                                NotifyOfPropertyChange(() => PrinterAllowDefaultButton);

                                this.PaperTrayCollection = (List<string>)settingValues[1];
                                NotifyOfPropertyChange(() => PaperTrayAllowDefaultButton);
                            }
                        );
                }
                else
                {
                    UpdatePrinterAndPaperTray(value);
                }
            }
        }

        /// <summary>
        /// Returns false whenever UsePrinter is off, yet _usePaperTray is left unchanged, so the
        /// choice comes back when the printer override is turned on again.
        /// </summary>
        public bool UsePaperTray
        {
            get
            {
                if (!UsePrinter)
                {
                    return false;
                }
                return _usePaperTray;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute<bool>(this.UsePaperTray, value, (settingValue) =>
                {
                    _usePaperTray = settingValue;

                    NotifyOfPropertyChange(() => UsePaperTray);
                    UpdatePaperTrayOnUsePaperTray();
                });
            }
        }

        /// <summary>
        /// Not undoable on its own; undo of a tray list happens through the printer updates, which
        /// carry the collection as part of their value pair.
        /// </summary>
        public List<string> PaperTrayCollection
        {
            get
            {
                return this._paperTrayCollection;
            }
            set
            {
                this._paperTrayCollection = value;
                NotifyOfPropertyChange(() => PaperTrayCollection);
            }
        }

        public string PaperTray
        {
            get
            {
                return _printAction.PaperTray;
            }
            set
            {
                // Writes both the remembered field and the model, so the value survives the
                // UsePaperTray toggle.
                UndoRedoOperation.SubmitAndExecute<string>(this.PaperTray, value, (settingValue) =>
                {
                    this._paperTray = settingValue;
                    this._printAction.PaperTray = this._paperTray;
                    NotifyOfPropertyChange(() => PaperTray);
                }
                );
            }
        }

        /// <summary>
        /// Works like UsePrinter: the model receives the remembered copies when the override is on
        /// and an empty string when it is off.
        /// </summary>
        public bool UseCopies
        {
            get
            {
                return _useCopies;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute<bool>(this.UseCopies, value, (settingValue) =>
                {
                    _useCopies = settingValue;

                    NotifyOfPropertyChange(() => UseCopies);
                    _printAction.CopiesPerSerialNumber = _useCopies ? _copiesPerSerialNumber : string.Empty;
                    NotifyOfPropertyChange(() => Copies);
                });

                // Turning copies on with nothing entered fills in "1" through UpdateCopies,
                // outside the undo lambda, so that default is not its own undo step.
                if (UseCopies && string.IsNullOrWhiteSpace(Copies))
                {
                    UpdateCopies("1");
                }
            }
        }

        public string Copies
        {
            get
            {
                return _printAction.CopiesPerSerialNumber;
            }
            set
            {
                // The lambda calls UpdateCopies, so the remembered field, the model and the
                // notification all stay in step for both apply and undo.
                UndoRedoOperation.SubmitAndExecute<string>(Copies, value, settingValue =>
                {
                    UpdateCopies(settingValue);
                });
            }
        }

        public bool UseSerialNumbers
        {
            get
            {
                return _useSerialNumbers;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute<bool>(this.UseSerialNumbers, value, (settingValue) =>
                {
                    _useSerialNumbers = settingValue;

                    NotifyOfPropertyChange(() => UseSerialNumbers);
                    _printAction.SerialNumbers = settingValue == true ? _serialNumbers : string.Empty;
                    NotifyOfPropertyChange(() => SerialNumbers);
                });

                // As with copies, an empty serial number count becomes "1" when the override is
                // switched on.
                if (UseSerialNumbers && string.IsNullOrWhiteSpace(SerialNumbers))
                {
                    UpdateSerialNumbers("1");
                }
            }
        }

        public string SerialNumbers
        {
            get
            {
                return _printAction.SerialNumbers;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute<string>(SerialNumbers, value, (settingValue) =>
                {
                    UpdateSerialNumbers(settingValue);
                });
            }
        }

        /// <summary>
        /// Unlike copies and serial numbers, turning this on with an empty range leaves it empty.
        /// </summary>
        public bool UseRecordRange
        {
            get
            {
                return _useRecordRange;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute<bool>(this.UseRecordRange, value, (settingValue) =>
                {
                    _useRecordRange = settingValue;

                    NotifyOfPropertyChange(() => UseRecordRange);
                    _printAction.RecordRange = settingValue == true ? _recordRange : string.Empty;
                    NotifyOfPropertyChange(() => RecordRange);
                }
                );
            }
        }

        public string RecordRange
        {
            get
            {
                return _printAction.RecordRange;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute<string>(RecordRange, value, settingValue =>
                {
                    this._recordRange = settingValue;
                    this._printAction.RecordRange = this._recordRange;
                    NotifyOfPropertyChange(() => RecordRange);
                });
            }
        }

        public bool UseJobName
        {
            get
            {
                return _useJobName;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute<bool>(this.UseJobName, value, (settingValue) =>
                {
                    _useJobName = settingValue;

                    NotifyOfPropertyChange(() => UseJobName);
                    _printAction.JobName = settingValue == true ? _jobName : string.Empty;
                    NotifyOfPropertyChange(() => JobName);
                }
                );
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
                UndoRedoOperation.SubmitAndExecute<string>(JobName, value, settingValue =>
                {
                    this._jobName = settingValue;
                    this._printAction.JobName = this._jobName;
                    NotifyOfPropertyChange(() => JobName);
                }
                );
            }
        }

        public TimeInterval Timeout
        {
            get
            {
                return _timeOut;
            }
            set
            {
                // Writes TimeIntervalMilliseconds into PrintJobTimeout whatever the current wait
                // mode is.
                UndoRedoOperation.SubmitAndExecute<TimeInterval>(Timeout, value, (settingValue) =>
                {
                    _timeOut = settingValue;
                    _printAction.PrintJobTimeout = settingValue.TimeIntervalMilliseconds;
                    NotifyOfPropertyChange(() => Timeout);
                }
                );
            }
        }

        /// <summary>
        /// Encodes the wait mode into the model. NotWait gives flag false and timeout 0,
        /// WaitTimeout gives flag true and the current interval in milliseconds, and
        /// WaitToCompletes gives flag true and -1; these match the values the constructor decodes.
        /// </summary>
        public WaitType WaitTypeValue
        {
            get
            {
                return _waitTypeValue;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute<WaitType>(_waitTypeValue, value, (settingValue) =>
                {
                    _waitTypeValue = settingValue;
                    switch (_waitTypeValue)
                    {
                        case WaitType.NotWait:
                            _printAction.WaitForPrintJobToComplete = false;
                            _printAction.PrintJobTimeout = 0;
                            break;
                        case WaitType.WaitTimeout:
                            _printAction.WaitForPrintJobToComplete = true;
                            _printAction.PrintJobTimeout = Timeout.TimeIntervalMilliseconds;
                            break;
                        case WaitType.WaitToCompletes:
                            _printAction.WaitForPrintJobToComplete = true;
                            _printAction.PrintJobTimeout = -1;
                            break;
                    }
                    NotifyOfPropertyChange(() => WaitTypeValue);
                }
                );
            }
        }

        /// <summary>
        /// Passes straight through to the model's IsInteractive, with undo.
        /// </summary>
        public bool IsInteractive
        {
            get { return _printAction.IsInteractive; }
            set
            {
                this.UndoRedoOperation.SubmitAndExecute<bool>(this.IsInteractive, value, (settingValue) =>
                {
                    this._printAction.IsInteractive = settingValue;
                    NotifyOfPropertyChange(() => IsInteractive);
                }
                );
            }
        }

        /// <summary>
        /// Passes straight through to the model, with undo; no range check is applied here.
        /// </summary>
        public int MaximumRetriesOnEngineFailure
        {
            get
            {
                return this._printAction.MaximumRetriesOnEngineFailure;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute<int>(this.MaximumRetriesOnEngineFailure, value, (settingValue) =>
                {
                    this._printAction.MaximumRetriesOnEngineFailure = settingValue;
                    NotifyOfPropertyChange(() => MaximumRetriesOnEngineFailure);
                }
                );
            }
        }

        /// <summary>
        /// Passes straight through to the model's ResendFailedJobs, with undo.
        /// </summary>
        public bool ResendFailedJobs
        {
            get
            {
                return this._printAction.ResendFailedJobs;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute<bool>(this._printAction.ResendFailedJobs, value, (settingValue) =>
                {
                    this._printAction.ResendFailedJobs = settingValue;
                    NotifyOfPropertyChange(() => ResendFailedJobs);
                }
                );
            }
        }

        /// <summary>
        /// Built once in the constructor from the model's MediaHandling and refreshed when settings
        /// are imported.
        /// </summary>
        public MediaHandlingViewModel MediaHandlingViewModel { get; private set; }

        /// <summary>
        /// Replaced as a whole rather than edited, so a single notification updates the list of
        /// choices.
        /// </summary>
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
        /// A user selection goes through SetSelectedDatabaseSource as a normal undo step, whereas
        /// automatic selections pass isMinor as true.
        /// </summary>
        public DatabaseSource SelectedDatabaseSource
        {
            get
            {
                return _selectedDatabaseSource;
            }
            set
            {
                bool isMinor = false;
                SetSelectedDatabaseSource(value, isMinor);
            }
        }

        /// <summary>
        /// Computed the first time it is read. The setter ignores a list with the same sequence
        /// and, when the current selection is not in a non-empty new list, selects its first entry;
        /// for example, with selection C and new list [A, B], the selection becomes A.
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
                if (!_recordSetVariables.SequenceEqual(value))
                {
                    this._recordSetVariables = value;
                    NotifyOfPropertyChange(() => RecordSetVariables);
                    if (_recordSetVariables.Count > 0 && !_recordSetVariables.Any(variable => variable == SelectedRecordSetVariable))
                    {
                        SelectedRecordSetVariable = _recordSetVariables[0];
                    }
                }
            }
        }

        /// <summary>
        /// When nothing is selected and variables exist, the getter adopts the first variable,
        /// writing the field directly with no undo or notification.
        /// </summary>
        public string SelectedRecordSetVariable
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_selectedRecordSetVariable) && RecordSetVariables.Count > 0)
                {
                    _selectedRecordSetVariable = RecordSetVariables[0];
                }
                return _selectedRecordSetVariable;
            }
            set
            {
                this.UndoRedoOperation.SubmitAndExecute<string>(SelectedRecordSetVariable, value, (settingValue) =>
                {
                    _selectedRecordSetVariable = settingValue;
                    // The record set's variable name follows the selection only while the source
                    // is Variable and the record set reads data from the integration.
                    if (_selectedDatabaseSource == DatabaseSource.Variable && CurrentRecordSet != null && CurrentRecordSet.Type == RecordSetType.DataSourceFromIntegration)
                    {
                        CurrentRecordSet.DataSourceVariableName = settingValue;
                    }
                    NotifyOfPropertyChange(() => SelectedRecordSetVariable);
                }
                );
            }
        }

        /// <summary>
        /// Created with an empty FileTarget when no text file record set existed at construction,
        /// so bindings always have a view model.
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
        /// Created with an empty FileTarget when no SAP IDoc record set existed at construction.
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

        /// <summary>
        /// Ignored unless the first record set is a text file. Writes both the local copy and the
        /// record set, and announces EnableFieldDelimiter, which depends on it.
        /// </summary>
        public DelimitationType Delimitation
        {
            get
            {
                return _delimitation;
            }
            set
            {
                if (!IsCurrentRecordSetTextFile)
                {
                    return;
                }

                this.UndoRedoOperation.SubmitAndExecute<DelimitationType>(this.Delimitation, value, (settingValue) =>
                {
                    _delimitation = settingValue;
                    CurrentRecordSet.Delimitation = settingValue;

                    NotifyOfPropertyChange(() => Delimitation);
                    NotifyOfPropertyChange(() => EnableFieldDelimiter);
                }
                );
            }
        }

        /// <summary>
        /// Same guard as Delimitation: only a text file record set takes the delimiter.
        /// </summary>
        public string FieldDelimiter
        {
            get
            {
                return _fieldDelimiter;
            }
            set
            {
                if (!IsCurrentRecordSetTextFile)
                {
                    return;
                }

                this.UndoRedoOperation.SubmitAndExecute<string>(this.FieldDelimiter, value, (settingValue) =>
                {
                    _fieldDelimiter = settingValue;
                    CurrentRecordSet.FieldDelimiter = settingValue;

                    NotifyOfPropertyChange(() => FieldDelimiter);
                }
                );
            }
        }

        /// <summary>
        /// The custom delimiter box is enabled only for DelimitationType.Custom.
        /// </summary>
        public bool EnableFieldDelimiter
        {
            get
            {
                return Delimitation == DelimitationType.Custom;
            }
        }

        /// <summary>
        /// Same text-file guard; the value goes to both the local field and the record set.
        /// </summary>
        public int NumberOfFields
        {
            get
            {
                return _numberOfFields;
            }
            set
            {
                if (!IsCurrentRecordSetTextFile)
                {
                    return;
                }

                this.UndoRedoOperation.SubmitAndExecute<int>(this.NumberOfFields, value, (settingValue) =>
                {
                    _numberOfFields = settingValue;
                    CurrentRecordSet.NumberOfFields = settingValue;

                    NotifyOfPropertyChange(() => NumberOfFields);
                }
                );
            }
        }

        /// <summary>
        /// Analyses the chosen text file and, when AnalyzeFile succeeds, fills in delimitation,
        /// field count and delimiter through their setters. Each assignment is a separate undo
        /// step, and each is ignored unless the record set is a text file.
        /// </summary>
        public void FindNumberOfFields()
        {
            // Without a file path there is nothing to analyse.
            if (string.IsNullOrWhiteSpace(DatabaseTextFileViewModel.FileDataSystem.File.Path))
                return;

            try
            {
                TextFileAnalyzer textFileAnalyzer = new TextFileAnalyzer(DatabaseTextFileViewModel.FileDataSystem.File.Path, int.MaxValue);

                if (textFileAnalyzer.AnalyzeFile())
                {
                    // An analyser delimitation with no matching type gives null; Delimitation then
                    // stays as it is, while the count and delimiter are still set.
                    var delimitationType = this.ConvertToDelimitationType(textFileAnalyzer.Delimitation);
                    if (delimitationType != null)
                    {
                        this.Delimitation = delimitationType.Value;
                    }
                    this.NumberOfFields = textFileAnalyzer.FieldCount;
                    this.FieldDelimiter = textFileAnalyzer.Delimiter.ToString();
                }
            }
            catch { }
        }

        /// <summary>
        /// Same text-file guard; the value goes to both the local field and the record set.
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
                {
                    return;
                }

                this.UndoRedoOperation.SubmitAndExecute<bool>(this.UseFieldNamesFromFirstRecord, value, (settingValue) =>
                {
                    _useFieldNamesFromFirstRecord = settingValue;
                    CurrentRecordSet.UseFieldNamesFromFirstRecord = settingValue;

                    NotifyOfPropertyChange(() => UseFieldNamesFromFirstRecord);
                }
                );
            }
        }

        /// <summary>
        /// Only the first record set counts. The getter returns null for a missing or empty list;
        /// the setter clears every record set and then adds the new one, so null leaves the list
        /// empty.
        /// </summary>
        private RecordSetData CurrentRecordSet
        {
            get
            {
                if (_printAction.RecordSets != null && _printAction.RecordSets.Count > 0)
                {
                    return _printAction.RecordSets[0];
                }
                return null;
            }
            set
            {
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
        /// True when this action's GUID equals that of the first action in its root integration.
        /// </summary>
        private bool IsFirstChild
        {
            get
            {
                var integration = BackendHelper.FindRootIntegration(_printAction);
                return integration != null && BackendHelper.FindFirstIntegrationAction(integration).GUID == _printAction.GUID;
            }
        }

        /// <summary>
        /// Checks the root integration that contains this action, not the direct parent.
        /// </summary>
        private bool IsParentDatabaseIntegration
        {
            get
            {
                return BackendHelper.FindRootIntegration(_printAction) is global::BarTender.Services.Integrations.Integrations.DatabaseIntegration;
            }
        }

        /// <summary>
        /// Checks only the direct parent, whereas IsChildOfForEachDatabaseRecordActionGroup walks
        /// every ancestor.
        /// </summary>
        private bool IsParentForEachDbRecordAction
        {
            get
            {
                return _printAction.Parent is global::BarTender.Services.Integrations.Actions.ForEachDatabaseRecordAction;
            }
        }

        /// <summary>
        /// Walks up the parent chain until it reaches null, so a for-each database record action at
        /// any level of nesting counts.
        /// </summary>
        private bool IsChildOfForEachDatabaseRecordActionGroup
        {
            get
            {
                IntegrationAction integrationAction = _printAction.Parent;
                while (integrationAction != null)
                {
                    if (integrationAction is global::BarTender.Services.Integrations.Actions.ForEachDatabaseRecordAction)
                    {
                        return true;
                    }
                    integrationAction = integrationAction.Parent;
                }

                return false;
            }
        }

        private bool IsCurrentRecordSetTextFile
        {
            get
            {
                return CurrentRecordSet != null && CurrentRecordSet.Type == RecordSetType.TextFile;
            }
        }

        /// <summary>
        /// Runs when the surrounding collection changes. It refreshes the variable list, then the
        /// source choices, and re-picks the source when the current one is no longer offered or is
        /// Variable, whose validity depends on the refreshed variables.
        /// </summary>
        public override void OnCollectionChanged()
        {
            base.OnCollectionChanged();
            if (_printAction == null)
            {
                return;
            }

            //update record variables
            var recordSetVariables = GetRecordSetVariables();
            if (!RecordSetVariables.SequenceEqual(recordSetVariables))
            {
                RecordSetVariables = GetRecordSetVariables();
            }

            //update database sources
            var databaseSources = GetDatabaseSourceDictionary();
            // SequenceEqual compares the key and text pairs in enumeration order, so a source
            // added or removed means the list differs and is replaced.
            if (DatabaseSources != null && !DatabaseSources.SequenceEqual(databaseSources))
            {
                DatabaseSources = databaseSources;
                if (!DatabaseSources.Any(source => source.Key == SelectedDatabaseSource) || SelectedDatabaseSource == DatabaseSource.Variable)
                {
                    SelectDefaultDatabaseSource();
                }
            }
        }

        /// <summary>
        /// Maps a record set to the source choice that produced it, or null when that choice is not
        /// offered. For example, a name of "CurrentRecord" outside any for-each group falls through
        /// to Variable, which is returned only if at least one DbRecordSet variable exists.
        /// </summary>
        private DatabaseSource? MapRecordSetTypeToDatabaseSource(RecordSetData recordSetData)
        {
            DatabaseSource? candidateSource = null;
            switch (recordSetData.Type)
            {
                case RecordSetType.TextFile:
                    {
                        candidateSource = DatabaseSource.TextFile;
                        break;
                    }
                case RecordSetType.SAPIDoc:
                    {
                        candidateSource = DatabaseSource.SAPIDocFile;
                        break;
                    }
                case RecordSetType.DataSourceFromIntegration:
                    {
                        // The reserved names are recognised only when their choice is offered;
                        // otherwise the name is treated as a user variable.
                        if (DatabaseSources.Keys.Contains(DatabaseSource.IntegrationEventData) && string.Compare("EventData", recordSetData.DataSourceVariableName) == 0)
                        {
                            candidateSource = DatabaseSource.IntegrationEventData;
                        }
                        else if (DatabaseSources.Keys.Contains(DatabaseSource.CurrentRecord) && string.Compare("CurrentRecord", recordSetData.DataSourceVariableName) == 0)
                        {
                            candidateSource = DatabaseSource.CurrentRecord;
                        }
                        else
                        {
                            candidateSource = DatabaseSource.Variable;
                        }
                        break;
                    }
            }

            if (candidateSource != null && DatabaseSources.Any(source => source.Key == candidateSource))
            {
                return candidateSource;
            }
            return null;
        }

        /// <summary>
        /// Picks a source in priority order: the one implied by an existing record set, then the
        /// document's own setting for the first action of a database integration that uses a
        /// database, then integration event data or None. Each is applied as a minor undo step.
        /// </summary>
        private void SelectDefaultDatabaseSource()
        {
            if (CurrentRecordSet != null)
            {
                //the previous selected database source
                var defaultDatabaseSource = MapRecordSetTypeToDatabaseSource(CurrentRecordSet);
                if (defaultDatabaseSource != null)
                {
                    bool isMinor = true;
                    SetSelectedDatabaseSource((DatabaseSource)defaultDatabaseSource, isMinor);
                    return;
                }
            }

            //inherited from the first child action of database integration
            if (IsFirstChild && IsParentDatabaseIntegration && _printAction.UseDatabase)
            {
                bool isMinor = true;
                SetSelectedDatabaseSource(DatabaseSource.UseDocumentSetting, isMinor);
                return;
            }

            //inherited from integration event data or none
            bool incrementalChange = true;
            SetSelectedDatabaseSource(_printAction.UseDatabase ? DatabaseSource.IntegrationEventData : DatabaseSource.None, incrementalChange);
        }

        /// <summary>
        /// UseDatabase and the record set are written to the model directly, before and outside the
        /// undo submission; only _selectedDatabaseSource is held in the undo record. None and
        /// UseDocumentSetting both leave no record set, and UseDatabase is true for every choice
        /// except None.
        /// </summary>
        private void SetSelectedDatabaseSource(DatabaseSource databaseSource, bool isMinor)
        {
            _printAction.UseDatabase = (databaseSource != DatabaseSource.None);
            switch (databaseSource)
            {
                case DatabaseSource.None:
                case DatabaseSource.UseDocumentSetting:
                    CurrentRecordSet = null;
                    break;
                case DatabaseSource.IntegrationEventData:
                    CurrentRecordSet = new RecordSetData() { Type = RecordSetType.DataSourceFromIntegration, DataSourceVariableName = "EventData" };
                    break;
                case DatabaseSource.CurrentRecord:
                    CurrentRecordSet = new RecordSetData() { Type = RecordSetType.DataSourceFromIntegration, DataSourceVariableName = "CurrentRecord" };
                    break;
                case DatabaseSource.Variable:
                    // Keeps a variable name that is still listed. Otherwise it falls back to the
                    // first variable; the list is never empty here because Variable is offered
                    // only when variables exist.
                    if (CurrentRecordSet != null && CurrentRecordSet.Type == RecordSetType.DataSourceFromIntegration && RecordSetVariables.Contains(CurrentRecordSet.DataSourceVariableName))
                    {
                        _selectedRecordSetVariable = CurrentRecordSet.DataSourceVariableName;
                        NotifyOfPropertyChange(() => SelectedRecordSetVariable);
                    }
                    else if (string.IsNullOrWhiteSpace(SelectedRecordSetVariable))
                    {
                        SelectedRecordSetVariable = RecordSetVariables[0];
                    }
                    CurrentRecordSet = new RecordSetData() { Type = RecordSetType.DataSourceFromIntegration, DataSourceVariableName = SelectedRecordSetVariable };
                    break;
                case DatabaseSource.TextFile:
                    CurrentRecordSet = new RecordSetData() { Type = RecordSetType.TextFile };
                    CurrentRecordSet.Type = RecordSetType.TextFile;
                    // The new text file record set takes the current file and the local
                    // delimitation fields, so switching back to TextFile restores the last
                    // settings edited on the page.
                    CurrentRecordSet.FileTarget = DatabaseTextFileViewModel.FileDataSystem.File;
                    CurrentRecordSet.Delimitation = Delimitation;
                    CurrentRecordSet.FieldDelimiter = FieldDelimiter;
                    CurrentRecordSet.NumberOfFields = NumberOfFields;
                    CurrentRecordSet.UseFieldNamesFromFirstRecord = UseFieldNamesFromFirstRecord;
                    break;
                case DatabaseSource.SAPIDocFile:
                    // The SAP IDoc record set takes its file from the SAP IDoc view model.
                    CurrentRecordSet = new RecordSetData() { Type = RecordSetType.SAPIDoc };
                    CurrentRecordSet.FileTarget = DatabaseSAPIDocFileViewModel.FileDataSystem.File;
                    break;
            }

            UndoRedoOperation.SubmitAndExecute<DatabaseSource>(_selectedDatabaseSource, databaseSource, (settingValue) =>
            {
                _selectedDatabaseSource = settingValue;
                NotifyOfPropertyChange(() => SelectedDatabaseSource);
            }
            , true, isMinor);
        }

        /// <summary>
        /// Assigning FileDataSystem back to itself runs its setter a second time after the file has
        /// been replaced.
        /// </summary>
        private void UpdateFileStorageSiteSelectionViewModel(FileStorageSiteSelectionViewModel viewModel, FileTarget fileTarget)
        {
            viewModel.FileDataSystem.File = fileTarget;
            viewModel.FileDataSystem = viewModel.FileDataSystem;
        }

        /// <summary>
        /// Three choices are always present. CurrentRecord is added only inside a for-each database
        /// record group, Variable only when a DbRecordSet variable exists, and the two file choices
        /// always.
        /// </summary>
        private Dictionary<DatabaseSource, string> GetDatabaseSourceDictionary()
        {
            var dictionary = new Dictionary<DatabaseSource, string>();
            dictionary.Add(DatabaseSource.UseDocumentSetting, Resources.PrintAction_DatabaseOptions_DatabaseSource_UseDocumentSetting);
            dictionary.Add(DatabaseSource.None, Resources.PrintAction_DatabaseOptions_DatabaseSource_None);
            dictionary.Add(DatabaseSource.IntegrationEventData, Resources.PrintAction_DatabaseOptions_DatabaseSource_IntegrationInputData);
            if (IsChildOfForEachDatabaseRecordActionGroup)
                dictionary.Add(DatabaseSource.CurrentRecord, Resources.PrintAction_DatabaseOptions_DatabaseSource_CurrentRecord);
            if (RecordSetVariables.Count > 0)
                dictionary.Add(DatabaseSource.Variable, Resources.PrintAction_DatabaseOptions_DatabaseSource_Variable);
            dictionary.Add(DatabaseSource.TextFile, Resources.PrintAction_DatabaseOptions_DatabaseSource_TextFile);
            dictionary.Add(DatabaseSource.SAPIDocFile, Resources.PrintAction_DatabaseOptions_DatabaseSource_SAPIDocFile);
            return dictionary;
        }

        /// <summary>
        /// Union removes duplicates, so a name defined at both integration and action level appears
        /// once; for example [A, B] and [B, C] give [A, B, C].
        /// </summary>
        private List<string> GetRecordSetVariables()
        {
            var variables = GetRecordSetVariablesCollection(_variableListProvider.IntegrationVariableList)
                            .Union(GetRecordSetVariablesCollection(_variableListProvider.ActionVariableList));
            return variables.ToList();
        }

        /// <summary>
        /// Keeps only variables whose type equals DbRecordSet exactly, so derived types do not
        /// match. A null input list gives an empty list.
        /// </summary>
        private IEnumerable<string> GetRecordSetVariablesCollection(List<VariableInfoExt> variableInfoExtList)
        {
            IEnumerable<string> variableList;
            if (variableInfoExtList != null)
            {
                var dbRecordSetType = typeof(DbRecordSet);
                variableList = variableInfoExtList.Where(
                    info =>
                    {
                        return dbRecordSetType.Equals(info.VariableType);
                    }).Select(info => info.VariableName);
                if (variableList != null && variableList.Count() > 0)
                {
                    return variableList;
                }
            }
            return new List<string>();
        }

        /// <summary>
        /// Translates the text file analyser's delimitation into the action's type. SpaceBar
        /// becomes Space, and any other value gives null.
        /// </summary>
        private DelimitationType? ConvertToDelimitationType(Seagull.Data.TextFileClient.DelimitationType type)
        {
            switch (type)
            {
                case Seagull.Data.TextFileClient.DelimitationType.Comma:
                    return DelimitationType.Comma;
                case Seagull.Data.TextFileClient.DelimitationType.Custom:
                    return DelimitationType.Custom;
                case Seagull.Data.TextFileClient.DelimitationType.Tab:
                    return DelimitationType.Tab;
                case Seagull.Data.TextFileClient.DelimitationType.SpaceBar:
                    return DelimitationType.Space;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Only item changes, additions and deletions trigger a copy to the model; resets and moves
        /// are ignored.
        /// </summary>
        public void NamedSubStrings_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged || e.ListChangedType == ListChangedType.ItemAdded || e.ListChangedType == ListChangedType.ItemDeleted)
            {
                UpdateNamedSubStringsToAction();
            }
        }

        /// <summary>
        /// Rebuilds the model dictionary from the grid rows. Rows with an empty name are skipped,
        /// and when names repeat the first row wins; for example rows X=1, X=2 give only X=1. This
        /// copy does not create an undo entry.
        /// </summary>
        private void UpdateNamedSubStringsToAction()
        {
            if (NamedSubStrings == null)
                return;

            if (_printAction.NamedDataSources == null)
            {
                _printAction.NamedDataSources = new SerializableBinaryStringDictionary();
            }
            _printAction.NamedDataSources.Clear();

            foreach (var subString in NamedSubStrings)
            {
                if (!string.IsNullOrEmpty(subString.Name) && !_printAction.NamedDataSources.Keys.Contains(subString.Name))
                {
                    _printAction.NamedDataSources.Add(subString.Name, subString.RealValue);
                }
            }
        }

        public GridControlBindingList<NamedSubStringItem> NamedSubStrings
        {
            get
            {
                return _namedSubStrings;
            }
            set
            {
                // Moves the ListChanged subscription from the old list to the new one, so only the
                // list currently shown feeds the model.
                UndoRedoOperation.SubmitAndExecute<GridControlBindingList<NamedSubStringItem>>(NamedSubStrings, value, settingValue =>
                {
                    if (this._namedSubStrings != null)
                    {
                        this._namedSubStrings.ListChanged -= NamedSubStrings_ListChanged;
                    }
                    this._namedSubStrings = settingValue;
                    this._namedSubStrings.ListChanged += NamedSubStrings_ListChanged;
                    NotifyOfPropertyChange(() => NamedSubStrings);
                }
                );
            }
        }

        /// <summary>
        /// Hiding stores the model's dictionary and sets the model's copy to null; showing puts the
        /// stored dictionary back. Hidden data therefore stays in this view model and is absent
        /// from the model.
        /// </summary>
        public bool CanShowNamedDataSources
        {
            get
            {
                return _canShowNamedDataSources;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute<bool>(this.CanShowNamedDataSources, value, settingValue =>
                {
                    if (settingValue == false)
                    {
                        this._savedNamedDataSources = this._printAction.NamedDataSources;
                        this._printAction.NamedDataSources = null;
                    }
                    else
                    {
                        this._printAction.NamedDataSources = _savedNamedDataSources;
                    }

                    this._canShowNamedDataSources = settingValue;
                    NotifyOfPropertyChange(() => CanShowNamedDataSources);
                }
                );
            }
        }

        /// <summary>
        /// Rebuilds the grid from the model. When the model has no dictionary, the existing grid
        /// list is left as it is.
        /// </summary>
        private void SetNamedSubStringsFromAction()
        {
            if (_printAction.NamedDataSources == null)
            {
                return;
            }

            var newNamedSubStrings = new GridControlBindingList<NamedSubStringItem>();
            foreach (var subString in _printAction.NamedDataSources)
            {
                newNamedSubStrings.Add(new NamedSubStringItem(subString));
            }
            NamedSubStrings = newNamedSubStrings;
        }

        /// <summary>
        /// Hides and restores query prompts in the same way as the named data sources.
        /// </summary>
        public bool CanShowQueryPrompts
        {
            get
            {
                return _canShowQueryPrompts;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute<bool>(this.CanShowQueryPrompts, value, settingValue =>
                {
                    if (settingValue == false)
                    {
                        this._savedQueryPrompts = this._printAction.QueryPrompts;
                        this._printAction.QueryPrompts = null;
                    }
                    else
                    {
                        this._printAction.QueryPrompts = _savedQueryPrompts;
                    }

                    this._canShowQueryPrompts = settingValue;
                    NotifyOfPropertyChange(() => CanShowQueryPrompts);
                }
                );
            }
        }

        public GridControlBindingList<QueryPromptDataItem> QueryPrompts
        {
            get
            {
                return _queryPrompts;
            }
            set
            {
                // Moves the ListChanged subscription from the old list to the new one, so edits in
                // the current grid reach the model.
                UndoRedoOperation.SubmitAndExecute<GridControlBindingList<QueryPromptDataItem>>(QueryPrompts, value, settingValue =>
                {
                    if (this._queryPrompts != null)
                    {
                        this._queryPrompts.ListChanged -= QueryPrompts_ListChanged;
                    }
                    this._queryPrompts = settingValue;
                    this._queryPrompts.ListChanged += QueryPrompts_ListChanged;
                    NotifyOfPropertyChange(() => QueryPrompts);
                }
                );
            }
        }

        /// <summary>
        /// Rebuilds the grid from the model; a null model list leaves the existing grid untouched.
        /// </summary>
        private void SetQueryPromptsFromAction()
        {
            if (_printAction.QueryPrompts == null)
            {
                return;
            }

            var newQueryPrompts = new GridControlBindingList<QueryPromptDataItem>();
            foreach (var prompt in _printAction.QueryPrompts)
            {
                newQueryPrompts.Add(new QueryPromptDataItem(prompt));
            }
            QueryPrompts = newQueryPrompts;
        }

        public void QueryPrompts_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged || e.ListChangedType == ListChangedType.ItemAdded || e.ListChangedType == ListChangedType.ItemDeleted)
            {
                UpdateQueryPromptsToAction();
            }
        }

        /// <summary>
        /// Rebuilds the model list from the grid. Rows with a null name are skipped, while empty
        /// names are allowed. Duplicates are found by a linear scan and the first row with a name
        /// wins.
        /// </summary>
        private void UpdateQueryPromptsToAction()
        {
            if (QueryPrompts == null)
                return;

            if (_printAction.QueryPrompts == null)
            {
                _printAction.QueryPrompts = new List<QueryPromptData>();
            }
            _printAction.QueryPrompts.Clear();

            foreach (QueryPromptDataItem item in QueryPrompts)
            {
                if (item.Name != null)
                {
                    bool contains = false;
                    for (int i = 0; i < _printAction.QueryPrompts.Count; i++)
                    {
                        var qitem = _printAction.QueryPrompts[i];
                        if (qitem.Name == item.Name)
                        {
                            contains = true;
                            break;
                        }
                    }

                    if (!contains)
                    {
                        _printAction.QueryPrompts.Add(new QueryPromptData() { Name = item.Name, Value = item.Value, DefaultReply = item.DefaultReply, UserPrompt = item.UserPrompt });
                    }
                }
            }
        }

        /// <summary>
        /// Reads as empty while the action runs asynchronously; otherwise returns the stored name
        /// in the format from VariableNameHelper.ValidateVariableFormat. The setter stores the
        /// result of ValidateVariableName.
        /// </summary>
        public override string ResponseVariable
        {
            get
            {
                if (WaitForCompletion == false)
                {
                    return "";
                }
                return VariableNameHelper.ValidateVariableFormat(_printAction.PrintResponseVariable);
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute<string>(this._printAction.PrintResponseVariable, value, (settingValue) =>
                {
                    this._printAction.PrintResponseVariable = VariableNameHelper.ValidateVariableName(settingValue);
                    NotifyOfPropertyChange(() => this.ResponseVariable);
                }
                );
            }
        }

        /// <summary>
        /// Passes straight through to the model's PrintServer, with undo.
        /// </summary>
        public string PrintServer
        {
            get
            {
                return this._printAction.PrintServer;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute<string>(this.PrintServer, value, (settingValue) =>
                {
                    this._printAction.PrintServer = settingValue;
                    NotifyOfPropertyChange(() => this.PrintServer);
                }
                );
            }
        }

        /// <summary>
        /// The inverse of the model's Asynchronous flag. It also announces ResponseVariable, whose
        /// getter depends on this value.
        /// </summary>
        public bool WaitForCompletion
        {
            get
            {
                return this._printAction.Asynchronous == false;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute<bool>(this.WaitForCompletion, value, (settingValue) =>
                {
                    this._printAction.Asynchronous = !settingValue;
                    NotifyOfPropertyChange(() => this.WaitForCompletion);
                    NotifyOfPropertyChange(() => this.ResponseVariable);
                }
                );
            }
        }

        #endregion

        #region --- methods ---

        /// <summary>
        /// Opens the document picker and returns true only if its callback ran before Open
        /// returned. The starting folder comes from the location manager, or from the current
        /// document path when one is set.
        /// </summary>
        public bool BrowseDocument()
        {
            IntegrationFileDialog service = IoC.Get<IntegrationFileDialog>();
            service.Filter = Resources.IntegrationFileDialog_BarTenderDocumentDescription;

            try
            {
                service.InitialDirectory = _folderLocationManager.GetLocation("BarTender", "Label Formats");

                if (!string.IsNullOrEmpty(DocumentFile))
                {
                    // A UNC share root such as \\host\share, or any existing directory, is used as
                    // the folder itself; any other path starts in its parent directory. A path
                    // that Uri cannot parse, such as a relative one, throws and keeps the earlier
                    // folder.
                    Uri fileUri = new Uri(DocumentFile);
                    if (fileUri.IsUnc && (fileUri.AbsolutePath == "/" || System.IO.Directory.Exists(DocumentFile)))
                    {
                        service.InitialDirectory = DocumentFile;
                    }
                    else
                    {
                        service.InitialDirectory = Seagull.Repository.Path.GetDirectory(DocumentFile);
                    }
                }
            }
            catch { }

            bool fileSelected = false;
            service.Open((selectedFileName) =>
                        {
                            DocumentFile = selectedFileName;
                            fileSelected = true;
                        });
            return fileSelected;
        }

        /// <summary>
        /// Installed printers are asked which performance features they support; for a printer that
        /// is not installed, every feature is assumed to be supported. Accepting the dialog applies
        /// all seven flags as a single undo step; main window focus is restored either way.
        /// </summary>
        public void ShowAdvancedPrinterOptions()
        {
            BusyCursor.Wait();
            PerformancePrinterSupport printerSupport = null;
            if (Printer.IsInstalled(this.PrinterName))
            {
                printerSupport = PrinterUtility.PrinterSupportsPerformance(this.PrinterName);
            }
            else
            {
                printerSupport = new PerformancePrinterSupport()
                {
                    m_prnSupportsFormatCache = true,
                    m_prnSupportsGraphicCache = true,
                    m_prnSupportsLabelFormat = true,
                    m_prnSupportsSerialization = true,
                    m_prnSupportsStaticGraphic = true,
                    m_prnSupportsStaticLabel = true
                };
            }

            var advancedOptionsViewModel = new AdvancedPrinterOptionsDialogViewModel(this._printAction, printerSupport);
            var result = IoC.Get<IWindowManager>().ShowDialog(advancedOptionsViewModel);
            // ShowDialog returns a nullable bool, so Equals(true) is true only when the dialog was
            // accepted.
            if (result.Equals(true))
            {
                var oldsettings = new
                {
                    this._printAction.AllowFormatCaching,
                    this._printAction.AllowGraphicsCaching,
                    this._printAction.AllowSerialization,
                    this._printAction.AllowStaticGraphics,
                    this._printAction.AllowStaticObjects,
                    this._printAction.AllowVariableDataOptimization,
                    this._printAction.WarnWhenUsingTrueTypeFonts
                };

                var newsettings = new
                {
                    advancedOptionsViewModel.AllowFormatCaching,
                    advancedOptionsViewModel.AllowGraphicsCaching,
                    advancedOptionsViewModel.AllowSerialization,
                    advancedOptionsViewModel.AllowStaticGraphics,
                    advancedOptionsViewModel.AllowStaticObjects,
                    advancedOptionsViewModel.AllowVariableDataOptimization,
                    advancedOptionsViewModel.WarnWhenUsingTrueTypeFonts
                };

                UndoRedoOperation.SubmitAndExecute(oldsettings, newsettings, (settingValue) =>
                {
                    this._printAction.AllowFormatCaching = settingValue.AllowFormatCaching;
                    this._printAction.AllowGraphicsCaching = settingValue.AllowGraphicsCaching;
                    this._printAction.AllowSerialization = settingValue.AllowSerialization;
                    this._printAction.AllowStaticGraphics = settingValue.AllowStaticGraphics;
                    this._printAction.AllowStaticObjects = settingValue.AllowStaticObjects;
                    this._printAction.AllowVariableDataOptimization = settingValue.AllowVariableDataOptimization;
                    this._printAction.WarnWhenUsingTrueTypeFonts = settingValue.WarnWhenUsingTrueTypeFonts;
                }
                );
            }
            Application.Current.MainWindow.Focus();
        }

        /// <summary>
        /// Puts the remembered tray back into the model only while trays are in use and the tray is
        /// either a percent-wrapped value or one the printer lists. For example, "Tray 2" with no
        /// known tray list becomes empty, while "%T%" is kept.
        /// </summary>
        private void UpdatePaperTrayOnUsePaperTray()
        {
            if (UsePaperTray
                && (Regex.IsMatch(this._paperTray, trayRegex)
                    || (this.PaperTrayCollection != null && this.PaperTrayCollection.Contains(this._paperTray))))
            {
                this._printAction.PaperTray = _paperTray;
            }
            else
            {
                this._printAction.PaperTray = string.Empty;
            }
            NotifyOfPropertyChange(() => this.PaperTray);
            NotifyOfPropertyChange(() => this.PaperTrayAllowDefaultButton);
        }

        /// <summary>
        /// Applies a printer that is not installed immediately, with the same name and tray-list
        /// undo pair as the PrinterName setter. Blank names and the current name are ignored, and
        /// the guard stops nested calls made while the submission runs.
        /// </summary>
        public void UpdateNonInstalledPrinter(string newPrinter)
        {
            if (this._isUpdatingNonInstalledPrinterAndPaperTray)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(newPrinter) || string.Equals(newPrinter, this.PrinterName))
            {
                return;
            }
            this._isUpdatingNonInstalledPrinterAndPaperTray = true;

            var oldPrinterName = _printerName;
            var oldPaperTrayCollection = _paperTrayCollection;
            var newPrinterName = newPrinter;
            UndoRedoOperation.SubmitAndExecute<object[]>(
                    new object[] { oldPrinterName, oldPaperTrayCollection },
                    new object[] { newPrinterName, null },
                    (settingValues) =>
                    {
                        this._printerName = (string)settingValues[0];
                        this._printAction.Printer = this._printerName;
                        NotifyOfPropertyChange(() => PrinterName);
                        NotifyOfPropertyChange(() => CanShowAdvancedPrintDialog);

                        this.PaperTrayCollection = (List<string>)settingValues[1];
                        NotifyOfPropertyChange(() => PaperTrayAllowDefaultButton);
                    }
                    );
            this._isUpdatingNonInstalledPrinterAndPaperTray = false;
        }

        /// <summary>
        /// Starts a background lookup of the new printer's trays and applies the result on the UI
        /// thread, as an undo step unless allowUndo is false. Requests are ignored while an apply
        /// is running, for blank names, for the name already being looked up and for the current
        /// printer.
        /// </summary>
        public void UpdatePrinterAndPaperTray(string newPrinterName, bool allowUndo = true)
        {
            if (this._isUpdatingPrinterAndPaperTray)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(newPrinterName))
            {
                return;
            }

            if (string.Equals(this._threadPrinterName, newPrinterName))
            {
                return;
            }

            if (string.Equals(newPrinterName, this._printerName))
            {
                return;
            }
            this._threadPrinterName = newPrinterName;

            // For example, choosing printer A and then B before A's lookup finishes cancels A's
            // token. A's task then stops at ThrowIfCancellationRequested, or never starts, so only
            // B is applied.
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel();
            }
            _cancellationTokenSource = new CancellationTokenSource();
            var cancelToken = _cancellationTokenSource.Token;

            // Old values are read on the calling thread before the task starts, so undo returns to
            // the state the user saw at the moment of the request.
            var oldPrinterName = this.PrinterName;
            var oldPaperTrayCollection = this._paperTrayCollection;
            _printerAndPaperTrayTask = Task.Factory.StartNew(() =>
                {
                    List<string> newPaperTrayCollection = null;
                    if (Printer.IsInstalled(newPrinterName))
                    {
                        // Trays are queried only for installed printers; otherwise the collection
                        // stays null.
                        Printer.GetPaperTrays(newPrinterName, out newPaperTrayCollection, cancelToken);
                    }
                    cancelToken.ThrowIfCancellationRequested();

                    if (allowUndo)
                    {
                        var oldSettingValue = new object[] { oldPrinterName, oldPaperTrayCollection };
                        var newSettingValue = new object[] { newPrinterName, newPaperTrayCollection };
                        UndoRedoOperation.SubmitAndExecute<object[]>(
                                oldSettingValue,
                                newSettingValue,
                                (settingValues) =>
                                {
                                    // The undo lambda may run on the lookup thread, so it always
                                    // passes its values through
                                    // UpdatePrinterAndPaperTrayOnUIThread.
                                    UpdatePrinterAndPaperTrayOnUIThread((string)settingValues[0], (List<string>)settingValues[1]);
                                }
                            );
                    }
                    else
                    {
                        UpdatePrinterAndPaperTrayOnUIThread(newPrinterName, newPaperTrayCollection);
                    }

                    this._threadPrinterName = "";
                }
                , cancelToken
                );
        }

        /// <summary>
        /// Applies the printer name and tray list on the UI thread. The busy flag makes
        /// UpdatePrinterAndPaperTray ignore calls that the notifications below might cause.
        /// </summary>
        private void UpdatePrinterAndPaperTrayOnUIThread(string printerName, List<string> paperTrayCollection)
        {
            Execute.OnUIThread(() =>
            {
                _isUpdatingPrinterAndPaperTray = true;

                this._printerName = printerName;
                this._printAction.Printer = this._printerName;

                this.PaperTrayCollection = paperTrayCollection;
                // Clears a tray that is not percent-wrapped and not in a known tray list. When the
                // list is null, as for a printer that is not installed, the tray is kept.
                if (!string.IsNullOrWhiteSpace(PaperTray)
                        && (!Regex.IsMatch(PaperTray, trayRegex))
                        && (this.PaperTrayCollection != null && !this.PaperTrayCollection.Contains(PaperTray)))
                {
                    this.PaperTray = "";
                }

                NotifyOfPropertyChange(() => this.PrinterName);
                NotifyOfPropertyChange(() => CanShowAdvancedPrintDialog);
                NotifyOfPropertyChange(() => PaperTrayAllowDefaultButton);

                _isUpdatingPrinterAndPaperTray = false;
            }
            );
        }

        /// <summary>
        /// Updates the remembered field, the model and the binding together, without undo; callers
        /// either run it inside an undo lambda or use it to fill in a default.
        /// </summary>
        private void UpdateCopies(string copies)
        {
            this._copiesPerSerialNumber = copies;
            this._printAction.CopiesPerSerialNumber = this._copiesPerSerialNumber;
            NotifyOfPropertyChange(() => this.Copies);
        }

        /// <summary>
        /// Same pattern as UpdateCopies, for serial numbers.
        /// </summary>
        private void UpdateSerialNumbers(string serialNumbers)
        {
            this._serialNumbers = serialNumbers;
            this._printAction.SerialNumbers = this._serialNumbers;
            NotifyOfPropertyChange(() => this.SerialNumbers);
        }

        /// <summary>
        /// Sets every Use flag from whether its model string is non-blank and announces the flags
        /// and the properties computed from them.
        /// </summary>
        private void SetUsePrintOptionOverrides()
        {
            this._usePrinter = !string.IsNullOrWhiteSpace(this._printAction.Printer);
            this._usePaperTray = !string.IsNullOrWhiteSpace(this._printAction.PaperTray);
            this._useCopies = !string.IsNullOrWhiteSpace(this._printAction.CopiesPerSerialNumber);
            this._useSerialNumbers = !string.IsNullOrWhiteSpace(this._printAction.SerialNumbers);
            this._useRecordRange = !string.IsNullOrWhiteSpace(this._printAction.RecordRange);
            this._useJobName = !string.IsNullOrWhiteSpace(this._printAction.JobName);

            NotifyOfPropertyChange(() => UsePrinter);
            NotifyOfPropertyChange(() => PrinterAllowDefaultButton);
            NotifyOfPropertyChange(() => CanShowAdvancedPrintDialog);

            NotifyOfPropertyChange(() => UsePaperTray);
            NotifyOfPropertyChange(() => PaperTrayAllowDefaultButton);
            NotifyOfPropertyChange(() => UseCopies);
            NotifyOfPropertyChange(() => UseSerialNumbers);
            NotifyOfPropertyChange(() => UseRecordRange);
            NotifyOfPropertyChange(() => UseJobName);
        }

        /// <summary>
        /// Opens the document in a separate print engine on a worker thread and returns its setup
        /// objects in a dictionary. The string keys are the same ones ApplyDocumentSetting looks
        /// up. The document is closed without saving.
        /// </summary>
        private Task StartTaskToReadSettingsFromDocument(CancellationToken cancelToken)
        {
            return Task.Factory.StartNew(() =>
            {
                cancelToken.ThrowIfCancellationRequested();
                using (Engine loadEngine = new Engine())
                {
                    var resultParams = new Dictionary<string, object>();
                    loadEngine.Start();
                    var labelFormat = loadEngine.Documents.Open(this.DocumentFile);

                    // PrintAction

                    resultParams.Add("PrintSetup", labelFormat.PrintSetup);
                    resultParams.Add("PrintSetup.Performance", labelFormat.PrintSetup.Performance);

                    resultParams.Add("PageSetup.MediaHandling", labelFormat.PageSetup.MediaHandling);
                    resultParams.Add("PageSetup.Tray", labelFormat.PageSetup.Tray);

                    resultParams.Add("SubStrings", labelFormat.SubStrings);
                    resultParams.Add("DatabaseConnections", labelFormat.DatabaseConnections);

                    labelFormat.Close(SaveOptions.DoNotSaveChanges);
                    loadEngine.Stop();                    
                    return resultParams;
                }
            }, 
            cancelToken
            ).ContinueWith(taskResult =>
            {
                if (taskResult.IsCanceled || cancelToken.IsCancellationRequested)
                {
                    return;
                }

                if (taskResult.Exception != null)
                {
                    // Shows the inner exception's message when there is one, with the outer
                    // message as the caption, on the UI thread.
                    string errorMessage = taskResult.Exception.InnerException != null ? taskResult.Exception.InnerException.Message : taskResult.Exception.Message;
                    var notificationService = IoC.Get<INotification>();
                    Execute.OnUIThread(() =>
                    {
                        notificationService.Notify(errorMessage, taskResult.Exception.Message, NotificationResultOption.OK, NotificationImage.Error);
                    });
                }
                else
                {
                    Execute.OnUIThread(() =>
                    {
                        ApplyDocumentSetting(taskResult.Result);
                    }
                    );
                }
            }
            );
        }

        /// <summary>
        /// Copies the imported settings into one clone of the action while a second clone keeps the
        /// current state, then submits both as one undo step. Its lambda copies the relevant parts
        /// of whichever snapshot it receives into the live action and refreshes the page.
        /// </summary>
        private void ApplyDocumentSetting(Dictionary<string, object> resultParams)
        {
            if (resultParams == null || resultParams.Count == 0)
                return;

            var oldAction = Serializer.Clone(_printAction);
            var newAction = Serializer.Clone(_printAction);

            SubStrings subStrings = resultParams.ContainsKey("SubStrings") ? resultParams["SubStrings"] as SubStrings : null;
            if (subStrings != null)
            {
                if (newAction.NamedDataSources == null)
                {
                    newAction.NamedDataSources = new SerializableBinaryStringDictionary();
                }
                newAction.NamedDataSources.Clear();
                foreach (SubString subString in subStrings)
                {
                    // Only regular substrings become named data sources; substrings of every other
                    // type are skipped.
                    if (subString.Type == SubstringType.RegularSubstring)
                    {
                        newAction.NamedDataSources.Add(subString.Name, subString.Value);
                    }
                }
            }

            var dbConnections = resultParams.ContainsKey("DatabaseConnections") ? resultParams["DatabaseConnections"] as DatabaseConnections : null;
            Seagull.BarTender.Print.Database.QueryPrompts dbQueryPrompts = null;
            if (dbConnections != null)
            {
                dbQueryPrompts = dbConnections.QueryPrompts;

                //update query prompts
                if (dbQueryPrompts != null)
                {
                    if (newAction.QueryPrompts == null)
                    {
                        newAction.QueryPrompts = new List<QueryPromptData>();
                    }
                    newAction.QueryPrompts.Clear();
                    foreach (Seagull.BarTender.Print.Database.QueryPrompt prompt in dbQueryPrompts)
                    {
                        // The prompt's default reply becomes the stored Value.
                        newAction.QueryPrompts.Add(new QueryPromptData() { Name = prompt.Name, Value = prompt.DefaultReply });
                    }
                }

                //update database source
                newAction.RecordSets.Clear();
                foreach (DatabaseConnection connection in dbConnections)
                {
                    if (connection is Seagull.BarTender.Print.Database.ODBC)
                    {
                        var odbcConnection = connection as Seagull.BarTender.Print.Database.ODBC;
                        newAction.RecordSets.Add(new RecordSetData() { Type = RecordSetType.ODBC, Name = odbcConnection.Name, UserId = odbcConnection.UserID, SQLStatement = odbcConnection.SQLStatement });
                    }
                    else if (connection is Seagull.BarTender.Print.Database.OLEDB)
                    {
                        var oledbConnection = connection as Seagull.BarTender.Print.Database.OLEDB;
                        newAction.RecordSets.Add(new RecordSetData() { Type = RecordSetType.OLEDB, Name = oledbConnection.Name, UserId = oledbConnection.UserID, SQLStatement = oledbConnection.SQLStatement });
                    }
                    else if (connection is Seagull.BarTender.Print.Database.SAPIDoc)
                    {
                        var sapiDocConnection = connection as Seagull.BarTender.Print.Database.SAPIDoc;
                        newAction.RecordSets.Add(new RecordSetData() { Type = RecordSetType.SAPIDoc, Name = sapiDocConnection.Name, FileName = sapiDocConnection.IDocFileName });
                    }
                    else if (connection is Seagull.BarTender.Print.Database.TextFile)
                    {
                        var recordSetData = new RecordSetData();
                        recordSetData.Type = RecordSetType.DataSourceFromIntegration;
                        recordSetData.DataSourceVariableName = IsParentDatabaseIntegration || IsParentForEachDbRecordAction ? "CurrentRecord" : "EventData";
                        newAction.RecordSets.Add(recordSetData);
                    }
                }
            }

            Seagull.BarTender.Print.MediaHandling mediaHandling = resultParams.ContainsKey("PageSetup.MediaHandling") ? resultParams["PageSetup.MediaHandling"] as Seagull.BarTender.Print.MediaHandling : null;
            if (mediaHandling != null)
            {
                // Engine enums are converted by member name first and by numeric value second; see
                // FindNearestEnum.
                newAction.MediaHandling.Action = this.FindNearestEnum<MediaHandlingAction>(mediaHandling.Action);
                newAction.MediaHandling.Occurrence = this.FindNearestEnum<MediaHandlingOccurrence>(mediaHandling.Occurrence);
                newAction.MediaHandling.DataItemType = this.FindNearestEnum<MediaHandlingItemType>(mediaHandling.DataItemType);
                newAction.MediaHandling.DataItemName = mediaHandling.DataItemName;
                newAction.MediaHandling.IgnoreCase = mediaHandling.IgnoreCase;
                newAction.MediaHandling.NumberLables = mediaHandling.NumberLabels;
            }

            PrintSetup printSetup = resultParams.ContainsKey("PrintSetup") ? resultParams["PrintSetup"] as PrintSetup : null;
            if (printSetup != null)
            {
                newAction.IsInteractive = printSetup.EnablePrompting;
                // Numbers are stored as text, so 3 identical copies become "3".
                newAction.CopiesPerSerialNumber = printSetup.IdenticalCopiesOfLabel.ToString();
                newAction.SerialNumbers = printSetup.NumberOfSerializedLabels.ToString();

                newAction.JobName = printSetup.JobName;
                newAction.UseDatabase = printSetup.UseDatabase;

                newAction.RecordRange = printSetup.RecordRange;

                newAction.Printer = printSetup.PrinterName;
            }

            Performance performance = resultParams.ContainsKey("PrintSetup.Performance") ? resultParams["PrintSetup.Performance"] as Performance : null;
            if (performance != null)
            {
                newAction.AllowFormatCaching = performance.AllowFormatCaching;
                newAction.AllowGraphicsCaching = performance.AllowGraphicsCaching;
                newAction.AllowSerialization = performance.AllowSerialization;
                newAction.AllowStaticGraphics = performance.AllowStaticGraphics;
                newAction.AllowStaticObjects = performance.AllowStaticObjects;
                newAction.AllowVariableDataOptimization = performance.AllowVariableDataOptimization;
                newAction.WarnWhenUsingTrueTypeFonts = performance.WarnWhenUsingTrueTypeFonts;
            }

            if (resultParams.ContainsKey("PageSetup.Tray"))
            {
                newAction.PaperTray = resultParams["PageSetup.Tray"] as string;
            }

            // Which sections are applied depends on what the document provided, and this is the
            // same for undo and redo, because the captured objects and resultParams do not change.
            UndoRedoOperation.SubmitAndExecute(oldAction, newAction, (settingValue) =>
            {
                if (mediaHandling != null)
                {
                    this.MediaHandlingViewModel.Refresh(settingValue.MediaHandling);
                }

                if (subStrings != null)
                {
                    _printAction.NamedDataSources = settingValue.NamedDataSources;
                    this._savedNamedDataSources = this._printAction.NamedDataSources;
                    this.CanShowNamedDataSources = this._savedNamedDataSources != null && this._savedNamedDataSources.Count > 0;
                    SetNamedSubStringsFromAction();
                }

                if (dbQueryPrompts != null)
                {
                    _printAction.QueryPrompts = settingValue.QueryPrompts;
                    this._savedQueryPrompts = this._printAction.QueryPrompts;
                    this.CanShowQueryPrompts = this._savedQueryPrompts != null && this._savedQueryPrompts.Count > 0;
                    SetQueryPromptsFromAction();
                }

                if (dbConnections != null)
                {
                    _printAction.RecordSets = settingValue.RecordSets;
                }

                _printAction.UseDatabase = settingValue.UseDatabase;
                // Sets the selected source and text file fields directly from the record sets,
                // without creating an undo entry.
                UpdateDatabaseOptions(_printAction.UseDatabase, _printAction.RecordSets);

                if (resultParams.ContainsKey("PageSetup.Tray"))
                {
                    // The use flag follows the imported tray, so a document without a tray turns
                    // tray overriding off.
                    this._paperTray = settingValue.PaperTray ?? string.Empty;
                    this._printAction.PaperTray = this._paperTray;
                    this._usePaperTray = !string.IsNullOrWhiteSpace(this._paperTray);
                    NotifyOfPropertyChange(() => PaperTray);
                    NotifyOfPropertyChange(() => UsePaperTray);
                }

                if (printSetup != null)
                {
                    // These go through the public setters, so the remembered fields and bindings
                    // are updated along with the model.
                    this.IsInteractive = settingValue.IsInteractive;

                    this.Copies = settingValue.CopiesPerSerialNumber;

                    this.SerialNumbers = settingValue.SerialNumbers;

                    this.JobName = settingValue.JobName;

                    this.RecordRange = settingValue.RecordRange;

                    // Trays are looked up synchronously here, with no cancellation, because the
                    // apply step needs the list at once.
                    if (string.Equals(this.PrinterName, settingValue.Printer) == false)
                    {
                        List<string> paperTrayCollection = null;
                        if (Printer.IsInstalled(settingValue.Printer))
                        {
                            Printer.GetPaperTrays(settingValue.Printer, out paperTrayCollection, CancellationToken.None);
                        }
                        UpdatePrinterAndPaperTrayOnUIThread(settingValue.Printer, paperTrayCollection);
                    }

                    // Recomputes the Use flags after the values are applied, so for example an
                    // empty job name from the document turns UseJobName off.
                    this.SetUsePrintOptionOverrides();
                }

                if (performance != null)
                {
                    this._printAction.AllowFormatCaching = settingValue.AllowFormatCaching;
                    this._printAction.AllowGraphicsCaching = settingValue.AllowGraphicsCaching;
                    this._printAction.AllowSerialization = settingValue.AllowSerialization;
                    this._printAction.AllowStaticGraphics = settingValue.AllowStaticGraphics;
                    this._printAction.AllowStaticObjects = settingValue.AllowStaticObjects;
                    this._printAction.AllowVariableDataOptimization = settingValue.AllowVariableDataOptimization;
                    this._printAction.WarnWhenUsingTrueTypeFonts = settingValue.WarnWhenUsingTrueTypeFonts;
                }
            });
        }

        /// <summary>
        /// Maps the model's database state to a source choice. No database means None; no record
        /// sets means the document's own setting; exactly one record set selects by its type. More
        /// than one record set, or a single ODBC or OLEDB one, leaves the previous choice but still
        /// announces it.
        /// </summary>
        private void UpdateDatabaseOptions(bool useDatabase, List<RecordSetData> recordSets)
        {
            if (useDatabase)
            {
                if (recordSets.Count == 0)
                {
                    _selectedDatabaseSource = DatabaseSource.UseDocumentSetting;
                }
                else if (recordSets.Count == 1)
                {
                    var recordset = recordSets[0];
                    if (recordset.Type == RecordSetType.TextFile)
                    {
                        _selectedDatabaseSource = DatabaseSource.TextFile;

                        _delimitation = recordset.Delimitation;
                        _fieldDelimiter = recordset.FieldDelimiter;
                        _numberOfFields = recordset.NumberOfFields;
                        _useFieldNamesFromFirstRecord = recordset.UseFieldNamesFromFirstRecord;

                        NotifyOfPropertyChange(() => Delimitation);
                        NotifyOfPropertyChange(() => FieldDelimiter);
                        NotifyOfPropertyChange(() => EnableFieldDelimiter);
                        NotifyOfPropertyChange(() => NumberOfFields);
                        NotifyOfPropertyChange(() => UseFieldNamesFromFirstRecord);

                        // Uses the view model fields directly rather than the lazily creating
                        // properties.
                        UpdateFileStorageSiteSelectionViewModel(_databaseTextFileViewModel, recordSets[0].FileTarget);
                    }
                    else if (recordset.Type == RecordSetType.SAPIDoc)
                    {
                        _selectedDatabaseSource = DatabaseSource.SAPIDocFile;
                        UpdateFileStorageSiteSelectionViewModel(_databaseSAPIDocFileViewModel, recordSets[0].FileTarget);
                    }
                    else if (recordset.Type == RecordSetType.DataSourceFromIntegration)
                    {
                        // "EventData" and "CurrentRecord" are the reserved names
                        // SetSelectedDatabaseSource writes; any other name means a user variable.
                        if (recordset.DataSourceVariableName == "EventData")
                        {
                            _selectedDatabaseSource = DatabaseSource.IntegrationEventData;
                        }
                        else if (recordset.DataSourceVariableName == "CurrentRecord")
                        {
                            _selectedDatabaseSource = DatabaseSource.CurrentRecord;
                        }
                        else
                        {
                            _selectedDatabaseSource = DatabaseSource.Variable;
                        }
                    }
                }
            }
            else
            {
                _selectedDatabaseSource = DatabaseSource.None;
            }

            NotifyOfPropertyChange(() => SelectedDatabaseSource);
        }

        /// <summary>
        /// Converts an enum of another type by matching member name, and if parsing fails, by
        /// matching integer value. For example, a source member with a different name but the value
        /// 2 maps to the destination member whose value is 2.
        /// </summary>
        private T_Dest FindNearestEnum<T_Dest>(object srcEnumItem)
        {
            try
            {
                return (T_Dest)Enum.Parse(typeof(T_Dest), srcEnumItem.ToString());
            }
            catch
            {
                foreach (T_Dest item in Enum.GetValues(typeof(T_Dest)))
                {
                    if (item.ChangeType<int>() == srcEnumItem.ChangeType<int>())
                    {
                        return item;
                    }
                }
            }

            return default(T_Dest); //return null if it is nullable type
        }

        private T ConvertDictionaryToObject<T>(Dictionary<string, object> properties, object result = null)
        {
            if (result == null)
            {
                result = Activator.CreateInstance(typeof(T), true);
            }

            foreach (PropertyInfo rootpropertyInfo in result.GetType().GetProperties())
            {
                if (properties[rootpropertyInfo.Name] is Dictionary<string, object>)
                {
                    object element = rootpropertyInfo.GetGetMethod() != null ? rootpropertyInfo.GetValue(result, null) : Activator.CreateInstance(rootpropertyInfo.PropertyType, true);
                    this.ConvertDictionaryToObject<object>((Dictionary<string, object>)properties[rootpropertyInfo.Name], element);
                }
                else if (rootpropertyInfo.GetSetMethod() != null)
                {
                    rootpropertyInfo.SetValue(result, properties[rootpropertyInfo.Name], null);
                }
            }

            return (T)result;
        }
        #endregion


        #region BackendHelp
        /// <summary>
        /// Names the help page opened for this action.
        /// </summary>
        public override string HelpIndex => "Action_PrintDocument.htm";
        #endregion
    }
}
