/*
 * Lets a user edit a BarTender command-line string through separate settings and then rebuilds the
 * string from those settings. The constructor parses the action's existing CommandLine into
 * backing fields and flags, and keeps any switches it does not handle in AdditionalParameters.
 * Every setter then raises a change notice for CommandParameterDisplay, which calls
 * GenerateCommandLineString with the password masked. Many getters return an empty value or zero
 * while their enabling flag is off, so disabled options drop out of the output while their stored
 * values are kept. Printer paper trays are read on a background task and applied on the UI thread,
 * and the display and error text stay empty until OnContentRendered has been called.
 */
using Caliburn.Micro;
using Seagull.Framework;
using Seagull.Framework.Extensions;
using Seagull.Framework.Utility;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Models.Interfaces;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.Librarian.LocationSetup;
using Seagull.Repository;
using Seagull.Repository.FileTargets;
using Seagull.Wpf;
using Seagull.Wpf.Controls.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    /// <summary>
    /// Dialog screen for one command-line action; it also supplies its help page through
    /// IHelpIndexProvider.
    /// </summary>
    public class BarTenderCommandLineBuilderViewModel : Screen, IHelpIndexProvider
    {

        // cached BarTender Command Line Action
        BarTenderCommandLineAction _btCommandlineAction;
        /// <summary>
        /// File names parsed from the command line or typed into DocumentFiles, with enclosing
        /// quotes removed. GenerateCommandLineString reads this list, not the display string, so
        /// the two must be kept in step.
        /// </summary>
        List<string> _fileList = new List<string>();
        /// <summary>
        /// Used only to find the BarTender label formats folder when the browse dialog's starting
        /// folder cannot be worked out from the first listed file.
        /// </summary>
        DotNetLocationManager _folderLocationManager = new DotNetLocationManager();

        /// <summary>
        /// Stays false until OnContentRendered runs; while it is false, CommandParameterDisplay and
        /// ErrorMessage both return empty strings, so nothing is built during construction and
        /// parsing.
        /// </summary>
        bool _layoutUpdated = false;
        /// <summary>
        /// Media handling settings filled by ParseMediaHandling and read back by
        /// GenerateCommandLineString; it is also handed to MediaHandlingViewModel when that is
        /// created.
        /// </summary>
        MediaHandling _mediaHandling = new MediaHandling();

        /// <summary>
        /// Most recent tray lookup task started by UpdatePrinterAndPaperTray.
        /// </summary>
        private Task _printerAndTrayTask = null;
        /// <summary>
        /// Supplies the token for the running tray lookup; it is cancelled and replaced each time a
        /// lookup for a different printer starts.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource = null;
        /// <summary>
        /// Printer name whose tray lookup is in flight; a repeated request for the same name is
        /// ignored, and the task body resets it to empty when it finishes.
        /// </summary>
        private string _threadPrinterName = string.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        public BarTenderCommandLineBuilderViewModel(BarTenderCommandLineAction btCommandlineAction)
        {
            DisplayName = Resources.BTCmdLineBuilder_Title;
            _btCommandlineAction = btCommandlineAction;

            // An AccountCredentialEx is created here so that GenerateCommandLineString can later
            // cast AccountCredential back to it to read the plain password.
            AccountCredential = new AccountCredentialEx();
            AccountCredential.PropertyChanged += (s, e) =>
                {
                    NotifyOfPropertyChange(() => CommandParameterDisplay);
                };

            // When an ancestor action is a file trigger integration, the text and IDoc paths
            // default to the FilePath variable. This runs before parsing, so an explicit /D or
            // /IDoc in the command line replaces the default.
            if (IsParentFileTriggerIntegration(_btCommandlineAction))
            {
                _textFilePath = VariableNames.GetVariableWithTags("FilePath");
                _idocFilePath = VariableNames.GetVariableWithTags("FilePath");
            }

            // Parsing runs before MediaHandlingViewModel exists, and GenerateCommandLineString
            // reads that view model; the display stays empty meanwhile because _layoutUpdated is
            // still false.
            ParseBarTenderCommandLine(_btCommandlineAction.CommandLine.Value);

            // Built after parsing so that it starts from the parsed media handling settings and
            // the printer name taken from /PRN.
            MediaHandlingViewModel = new Seagull.IntegrationUI.Builder.Main.ViewModels.Controls.MediaHandlingViewModel(_mediaHandling, _printerName, null)
                {
                    VariableListProvider = VariableListProvider,
                };
            MediaHandlingViewModel.PropertyChanged += (s, e) =>
                {
                    NotifyOfPropertyChange(() => CommandParameterDisplay);
                };
            // Attached last, once MediaHandlingViewModel exists. Each SelectedPrinter notice,
            // including the one raised when a background tray lookup finishes, refreshes the media
            // handling choices for that printer and whether its driver is a Seagull driver.
            this.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == Utility.GetPropertyName(() => SelectedPrinter))
                    {
                        MediaHandlingViewModel.SetMediaHandlingActionCollection(SelectedPrinter, IsSeagullDriver);
                    }
                };
        }


        /// <summary>
        /// Indicates that the dialog has been rendered
        /// </summary>
        public void OnContentRendered()
        {
            // Unlocking the display here and raising both notices makes the view read the command
            // line and any validation error collected while parsing.
            _layoutUpdated = true;

            NotifyOfPropertyChange(() => CommandParameterDisplay);
            NotifyOfPropertyChange(() => ErrorMessage);
        }


        /// <summary>
        /// Get/Set the variable provider
        /// </summary>
        public VariableListProvider VariableListProvider { get; set; }


        #region Documents
        /// <summary>
        /// document file string
        /// </summary>
        string _documentFileString = null;
        /// <summary>
        /// Get/Set the document file string
        /// </summary>
        public string DocumentFiles
        {
            get
            {
                // The typed string is kept while documents are disabled, so switching them back on
                // shows it again.
                if (!CanUseDocuments)
                {
                    return "";
                }
                return _documentFileString;
            }
            set
            {
                _documentFileString = value;
                if (string.IsNullOrWhiteSpace(_documentFileString))
                {
                    _fileList.Clear();
                }
                else
                {
                    // Blank pieces are dropped and enclosing double quotes trimmed, so the list
                    // holds bare names; for example a.btw "b.btw" gives a.btw and b.btw. The text
                    // itself is stored as typed.
                    _fileList = _documentFileString.SplitByWhitespace()
                                                   .Where(item => !string.IsNullOrWhiteSpace(item))
                                                   .Select(item => item.Trim('\"'))
                                                   .ToList();
                }
                NotifyOfPropertyChange(() => DocumentFiles);
                NotifyOfPropertyChange(() => CommandParameterDisplay);

            }
        }


        /// <summary>
        /// Indicate if documents can be used
        /// </summary>
        bool _canUseDocuments;
        /// <summary>
        /// get/set if document can be used
        /// </summary>
        public bool CanUseDocuments
        {
            get
            {
                return _canUseDocuments;
            }
            set
            {
                _canUseDocuments = value;
                NotifyOfPropertyChange(() => CanUseDocuments);
                // DocumentFiles is announced too because its getter depends on this flag.
                NotifyOfPropertyChange(() => DocumentFiles);
                NotifyOfPropertyChange(() => CommandParameterDisplay);
            }
        }


        /// <summary>
        /// Browse for files to add
        /// </summary>
        public void BrowseDocumentFiles()
        {
            var dlg = IoC.Get<IntegrationFileDialog>();
            dlg.Filter = Resources.IntegrationFileDialog_BarTenderDocumentDescription;
            try
            {
                string initialDirectory = "";
                // An empty list makes the index throw and a relative path makes the Uri
                // constructor throw; either way the catch falls back to the BarTender label
                // formats location.
                var uri = new Uri(_fileList[0]);
                if (uri.IsUnc)
                {
                    // A UNC share root or an existing UNC folder is used as the starting folder
                    // itself; any other name starts the dialog in the folder part of the first
                    // file.
                    if (uri.AbsolutePath == "/" || System.IO.Directory.Exists(_fileList[0]))
                    {
                        initialDirectory = _fileList[0];
                    }
                }
                if (string.IsNullOrWhiteSpace(initialDirectory))
                {
                    initialDirectory = Path.GetDirectory(_fileList[0]);
                }
                dlg.InitialDirectory = initialDirectory;
            }
            catch
            {
                dlg.InitialDirectory = _folderLocationManager.GetLocation("BarTender", "Label Formats");
            }

            dlg.OpenMultiSelect((selectedFileNames) =>
                {
                    // The chosen files replace the whole list. Going through the DocumentFiles
                    // setter rebuilds _fileList from the quoted string and refreshes the display.
                    DocumentFiles = GetDocumentFilesFromList(selectedFileNames);
                });
            return;
        }
        #endregion


        #region File Options
        /// <summary>
        /// Indicates if a file should be closed
        /// </summary>
        bool _canCloseDocuments;
        /// <summary>
        /// get/set if the file should be closed
        /// </summary>
        public bool CanCloseDocuments
        {
            get
            {
                return _canCloseDocuments;
            }
            set
            {
                _canCloseDocuments = value;
                NotifyOfPropertyChange(() => CanCloseDocuments);
                NotifyOfPropertyChange(() => CommandParameterDisplay);
            }
        }


        /// <summary>
        /// Idicates if the file should be saved
        /// </summary>
        bool _canSaveDocuments;
        /// <summary>
        /// get/set if the file should be saved
        /// </summary>
        public bool CanSaveDocuments
        {
            get
            {
                return _canSaveDocuments;
            }
            set
            {
                // Written as a bare /S; parsing tells it apart from serial numbers, which are /S
                // with a value.
                _canSaveDocuments = value;
                NotifyOfPropertyChange(() => CanSaveDocuments);
                NotifyOfPropertyChange(() => CommandParameterDisplay);
            }
        }
        #endregion


        #region Destination
        /// <summary>
        /// Indicates if the document should be printed
        /// </summary>
        bool _print = false;
        /// <summary>
        /// get/set if document should be sent to a page or printer
        /// </summary>
        public bool CanPrint
        {
            get
            {
                return _print;
            }
            set
            {
                _print = value;
                // Each option in the Destination group reads CanPrint in its getter, so all of
                // them are announced again when it changes.
                NotifyOfPropertyChange(() => CanPrint);
                NotifyOfPropertyChange(() => CanPrintCopies);
                NotifyOfPropertyChange(() => PrintCopies);
                NotifyOfPropertyChange(() => CanSerialNumbers);
                NotifyOfPropertyChange(() => PrintSerialNumbers);
                NotifyOfPropertyChange(() => CanStartRecordNumber);
                NotifyOfPropertyChange(() => StartRecordNumber);
                NotifyOfPropertyChange(() => ShowPrintDialog);
                NotifyOfPropertyChange(() => CommandParameterDisplay);
            }
        }


        /// <summary>
        /// Indicate if print copies should be used
        /// </summary>
        bool _canPrintCopies = false;
        /// <summary>
        /// get/set of the print copies should be used
        /// </summary>
        public bool CanPrintCopies
        {
            get
            {
                // The stored flag is remembered while printing is off, so turning CanPrint back on
                // restores the earlier choice.
                return _canPrintCopies && CanPrint;
            }
            set
            {
                _canPrintCopies = value;
                NotifyOfPropertyChange(() => CanPrintCopies);
                NotifyOfPropertyChange(() => PrintCopies);
                NotifyOfPropertyChange(() => CommandParameterDisplay);
            }
        }


        /// <summary>
        /// print copies
        /// </summary>
        int _printCopies = 1;
        /// <summary>
        /// get/set the print copies
        /// </summary>
        public int PrintCopies
        {
            get
            {
                // Example: with _printCopies at 5 and copies disabled, 0 is reported; enabling
                // copies again reports 5 without re-entering it.
                if (!CanPrintCopies)
                {
                    return 0;
                }
                return _printCopies;
            }
            set
            {
                _printCopies = value;
                NotifyOfPropertyChange(() => PrintCopies);
                NotifyOfPropertyChange(() => CommandParameterDisplay);
            }
        }


        /// <summary>
        /// Indicate if print with serial numbers should be used
        /// </summary>
        bool _canSerialNumbers = false;
        /// <summary>
        /// get/set of the print serial number should be used
        /// </summary>
        public bool CanSerialNumbers
        {
            get
            {
                return _canSerialNumbers && CanPrint;
            }
            set
            {
                _canSerialNumbers = value;
                NotifyOfPropertyChange(() => CanSerialNumbers);
                NotifyOfPropertyChange(() => PrintSerialNumbers);
                NotifyOfPropertyChange(() => CommandParameterDisplay);
            }
        }


        /// <summary>
        /// print serial numbers
        /// </summary>
        int _printSerialNumbers = 1;
        /// <summary>
        /// get/set the print serial numbers
        /// </summary>
        public int PrintSerialNumbers
        {
            get
            {
                // Same gating as PrintCopies; the stored value starts at 1 and survives while the
                // option is off.
                if (!CanSerialNumbers)
                {
                    return 0;
                }
                return _printSerialNumbers;
            }
            set
            {
                _printSerialNumbers = value;
                NotifyOfPropertyChange(() => PrintSerialNumbers);
                NotifyOfPropertyChange(() => CommandParameterDisplay);
            }
        }


        /// <summary>
        /// Indicate if starting record number should be used
        /// </summary>
        bool _canStartRecordNumber = false;
        /// <summary>
        /// get/set if the starting record number should be used
        /// </summary>
        public bool CanStartRecordNumber
        {
            get
            {
                return _canStartRecordNumber && CanPrint;
            }
            set
            {
                _canStartRecordNumber = value;
                NotifyOfPropertyChange(() => CanStartRecordNumber);
                NotifyOfPropertyChange(() => StartRecordNumber);
                NotifyOfPropertyChange(() => CommandParameterDisplay);
            }
        }


        /// <summary>
        /// starting record number
        /// </summary>
        int _startRecordNumber = 1;
        /// <summary>
        /// get/set the starting record number
        /// </summary>
        public int StartRecordNumber
        {
            get
            {
                // Same gating as PrintCopies; 0 is reported while the option or printing is off.
                if (!CanStartRecordNumber)
                {
                    return 0;
                }
                return _startRecordNumber;
            }
            set
            {
                _startRecordNumber = value;
                NotifyOfPropertyChange(() => StartRecordNumber);
                NotifyOfPropertyChange(() => CommandParameterDisplay);
            }
        }


        /// <summary>
        /// Indicates if the print dialog should be displayed
        /// </summary>
        bool _showPrintDlg = false;
        /// <summary>
        /// get/set if the print dialog should be displayed
        /// </summary>
        public bool ShowPrintDialog
        {
            get
            {
                // Decides whether printing is written as /PD instead of /P.
                return _showPrintDlg && CanPrint;
            }
            set
            {
                _showPrintDlg = value;
                NotifyOfPropertyChange(() => ShowPrintDialog);
                NotifyOfPropertyChange(() => CommandParameterDisplay);
            }
        }
        #endregion


        #region Printer and Tray options
        /// <summary>
        /// Indicates if printer and tray options should be used
        /// </summary>
        bool _canUsePrinter = false;
        /// <summary>
        /// get/set if the printer and trays option should be used
        /// </summary>
        public bool CanUsePrinter
        {
            get
            {
                return _canUsePrinter;
            }
            set
            {
                _canUsePrinter = value;
                NotifyOfPropertyChange(() => CanUsePrinter);
                NotifyOfPropertyChange(() => CommandParameterDisplay);

                // When the printer option is turned on with no printer chosen, the name from
                // PrinterUtility.GetDefaultPrinterName is passed to UpdatePrinterAndPaperTray.
                // While parsing /PRN the name is already set, so this lookup is skipped.
                if (_canUsePrinter && string.IsNullOrWhiteSpace(_printerName))
                {
                    UpdatePrinterAndPaperTray(PrinterUtility.GetDefaultPrinterName());
                }
            }
        }


        /// <summary>
        /// printer name
        /// </summary>
        string _printerName = string.Empty;
        /// <summary>
        /// get/set the printer name
        /// </summary>
        public string SelectedPrinter
        {
            get
            {
                if (!CanUsePrinter)
                {
                    return "";
                }
                return _printerName;
            }
            set
            {
                // A name that is not an installed printer, such as a variable, is stored at once
                // and its tray list cleared. An installed printer is stored only when the
                // background tray lookup finishes, so until then the getter still returns the
                // previous name.
                if (!Printer.IsInstalled(value))
                {
                    _printerName = value;
                    NotifyOfPropertyChange(() => SelectedPrinter);
                    NotifyOfPropertyChange(() => CommandParameterDisplay);

                    TrayCollection = null;
                    NotifyOfPropertyChange(() => AllowTrayDefaultButton);
                }
                else
                {
                    UpdatePrinterAndPaperTray(value);
                }
            }
        }


        /// <summary>
        /// Indicate if the selected printer is driven by Seagull
        /// </summary>
        public bool IsSeagullDriver
        {
            get
            {
                // Blank or uninstalled names return false without querying the driver.
                if (string.IsNullOrWhiteSpace(SelectedPrinter) || !Printer.IsInstalled(SelectedPrinter))
                {
                    return false;
                }

                BusyCursor.Wait();
                return PrinterUtility.IsSeagullDriver(SelectedPrinter);
            }
        }


        /// <summary>
        /// Print Job Name
        /// </summary>
        string _printJobName = null;
        /// <summary>
        /// Get/Set of the print job name
        /// </summary>
        public string PrintJobName
        {
            get
            {
                if (!CanPrint)
                {
                    return "";
                }
                // Reported empty while printing is off; GenerateCommandLineString writes
                // /PrintJobName only when this is not empty.
                return _printJobName;
            }
            set
            {
                _printJobName = value;
                NotifyOfPropertyChange(() => PrintJobName);
                NotifyOfPropertyChange(() => CommandParameterDisplay);
            }
        }


        /// <summary>
        /// List of the paper trays
        /// </summary>
        List<string> _trayCollection;
        /// <summary>
        /// get/set the tray collection
        /// </summary>
        public List<string> TrayCollection
        {
            get
            {
                // Null when the printer is not installed or its trays are not yet known.
                return _trayCollection;
            }
            set
            {
                _trayCollection = value;
                NotifyOfPropertyChange(() => TrayCollection);
                NotifyOfPropertyChange(() => CommandParameterDisplay);
            }
        }


        /// <summary>
        /// tray number
        /// </summary>
        string _tray = string.Empty;
        /// <summary>
        /// get/set the paper tray
        /// </summary>
        public string Tray
        {
            get
            {
                // The stored tray is kept while the printer option is off and reappears when it is
                // turned on.
                if (!CanUsePrinter)
                {
                    return "";
                }
                return _tray;
            }
            set
            {
                _tray = value;
                NotifyOfPropertyChange(() => Tray);
                NotifyOfPropertyChange(() => CommandParameterDisplay);
            }
        }


        /// <summary>
        /// Indicates if we can use the Tray Default Copy button
        /// </summary>
        public bool AllowTrayDefaultButton
        {
            get
            {
                // False for both a null and an empty tray list.
                return _trayCollection != null && _trayCollection.Count > 0;
            }
        }


        /// <summary>
        /// Updates the printer and paper tray information
        /// </summary>
        public void UpdatePrinterAndPaperTray(string newPrinterName)
        {
            // A blank name does nothing, so the current printer and trays stay as they are.
            if (string.IsNullOrWhiteSpace(newPrinterName))
            {
                return;
            }

            // Skip if we are already updating the tray collection for the new printer
            if (_threadPrinterName == newPrinterName)
            {
                return;
            }
            // Recording the name before starting makes a second call for the same printer return
            // early while this lookup is still running.
            _threadPrinterName = newPrinterName;

            // Cancel if a task is already running
            if (_cancellationTokenSource != null)
            {
                // Cancelling the previous source stops an older lookup, so a slower earlier lookup
                // cannot overwrite the newer printer. The token is also passed to StartNew and to
                // Printer.GetPaperTrays.
                _cancellationTokenSource.Cancel();
            }
            _cancellationTokenSource = new CancellationTokenSource();

            // Capture the cancel token
            var cancelToken = _cancellationTokenSource.Token;

            // Creat a new task
            _printerAndTrayTask = Task.Factory.StartNew(() => 
            {
                List<string> trayCollection = null;

                // For a name that is not installed, trayCollection stays null, which later
                // disables the tray default button.
                if (Printer.IsInstalled(newPrinterName))
                {
                    Printer.GetPaperTrays(newPrinterName, out trayCollection, cancelToken);
                }

                // If a newer call cancelled this one, it throws here and the UI-thread update
                // below never runs, leaving the newer lookup's result in place.
                cancelToken.ThrowIfCancellationRequested();

                // The fields and properties are changed on the UI thread because they raise change
                // notices that the view is bound to.
                Execute.OnUIThread(() =>
                {
                    // Written to the field rather than the SelectedPrinter setter, which would
                    // start another lookup; the notice is raised by hand below.
                    _printerName = newPrinterName;
                    TrayCollection = trayCollection;

                    // Make sure the current tray selection is valid (skip this check if the value is a vairable in the form of "%...%")
                    if (!Regex.IsMatch(Tray, @"^%.*?%$") && TrayCollection != null && !TrayCollection.Contains(Tray))
                    {
                        // Example: a tray of Tray 2 that the new printer does not list is cleared,
                        // while %TrayVar% is kept as it is.
                        Tray = "";
                    }

                    NotifyOfPropertyChange(() => this.SelectedPrinter); // Required to update the tray drop downlist
                    NotifyOfPropertyChange(() => this.AllowTrayDefaultButton); // Required to update the tray drop downlist
                });
                // Reset at the end of the task so that a later request for this same printer
                // starts a fresh lookup.
                _threadPrinterName = "";
            }
            , cancelToken);
        }
        #endregion


        #region Media Handling
        /// <summary>
        /// Updated the media handling 
        /// </summary>
        public MediaHandlingViewModel MediaHandlingViewModel { get; private set; }
        #endregion



        #region File
        /// <summary>
        /// get if the file can be browsed
        /// </summary>
        public bool CanBrowseFile
        {
            get
            {
                // Browsing is offered only for local files and Librarian files.
                return _btCommandlineAction.DatabaseFile.FileSystem is LocalFileSystem ||
                       _btCommandlineAction.DatabaseFile.FileSystem is LibrarianFileSystem;
            }
        }


        /// <summary>
        /// Indicates if we should export the output to a text file
        /// </summary>
        bool _canTextFile = false;
        /// <summary>
        /// get/set if we should export output to a text file
        /// </summary>
        public bool CanTextFile
        {
            get
            {
                return _canTextFile;
            }
            set
            {
                _canTextFile = value;
                // TextFilePath and CanDeleteTextFile are announced too because both getters depend
                // on this flag.
                NotifyOfPropertyChange(() => CanTextFile);
                NotifyOfPropertyChange(() => TextFilePath);
                NotifyOfPropertyChange(() => CanDeleteTextFile);
                NotifyOfPropertyChange(() => CommandParameterDisplay);
            }
        }


        /// <summary>
        /// Text file path
        /// </summary>
        string _textFilePath = null;
        /// <summary>
        /// get/set of the text file path
        /// </summary>
        public string TextFilePath
        {
            get
            {
                if (!CanTextFile)
                {
                    return "";
                }
                return _textFilePath;
            }
            set
            {
                _textFilePath = value;
                NotifyOfPropertyChange(() => TextFilePath);
                NotifyOfPropertyChange(() => CommandParameterDisplay);
            }
        }


        /// <summary>
        /// Indicates if the text file should be deleted after exporting the output is complete
        /// </summary>
        bool _deleteTextFile = false;
        /// <summary>
        /// get/set if the text file should be deleted
        /// </summary>
        public bool CanDeleteTextFile
        {
            get
            {
                // /DD is only written together with /D, so the delete option counts only while
                // text export is on.
                return _deleteTextFile && CanTextFile;
            }
            set
            {
                _deleteTextFile = value;
                NotifyOfPropertyChange(() => CanDeleteTextFile);
                NotifyOfPropertyChange(() => CommandParameterDisplay);
            }
        }


        /// <summary>
        /// Browse for a text file
        /// </summary>
        public void BrowseFile(bool isForIDoc)
        {
            var dlg = IoC.Get<IntegrationFileDialog>();
            dlg.Filter = Resources.IntegrationFileDialog_AllFilesDescription;
            // The vault view is offered only when the action's database file lives in the
            // Librarian file system.
            dlg.ShowVault = _btCommandlineAction.DatabaseFile.FileSystem is LibrarianFileSystem;
            try
            {
                // Reading through the properties means a disabled option yields an empty name; an
                // empty or relative name makes the Uri constructor throw, and the empty catch
                // leaves the dialog's own starting folder.
                string curFileName = isForIDoc ? IDocFilePath : TextFilePath;
                string initialDirectory = "";
                var uri = new Uri(curFileName);
                if (uri.IsUnc)
                {
                    if (uri.AbsolutePath == "/" || System.IO.Directory.Exists(curFileName))
                    {
                        initialDirectory = curFileName;
                    }
                }
                if (string.IsNullOrWhiteSpace(initialDirectory))
                {
                    initialDirectory = Path.GetDirectory(curFileName);
                }
                dlg.InitialDirectory = initialDirectory;
            }
            catch
            {
            }

            dlg.Open((selectedFileName) =>
                {
                    // The chosen file goes to the IDoc or the text path depending on isForIDoc,
                    // and that setter refreshes the command line.
                    if (isForIDoc)
                    {
                        IDocFilePath = selectedFileName;
                    }
                    else
                    {
                        TextFilePath = selectedFileName;
                    }
                });
        }


        /// <summary>
        /// Indicates if we should export the output to a IDOC file
        /// </summary>
        bool _canIDocFile = false;
        /// <summary>
        /// get/set if we should export output to a IDOC file
        /// </summary>
        public bool CanIDocFile
        {
            get
            {
                return _canIDocFile;
            }
            set
            {
                _canIDocFile = value;
                // IDocFilePath and CanDeleteIDocFile are announced too because both getters depend
                // on this flag.
                NotifyOfPropertyChange(() => CanIDocFile);
                NotifyOfPropertyChange(() => IDocFilePath);
                NotifyOfPropertyChange(() => CanDeleteIDocFile);
                NotifyOfPropertyChange(() => CommandParameterDisplay);
            }
        }


        /// <summary>
        /// IDoc file path
        /// </summary>
        string _idocFilePath = null;
        /// <summary>
        /// get/set of the IDoc file path
        /// </summary>
        public string IDocFilePath
        {
            get
            {
                if (!CanIDocFile)
                {
                    return "";
                }
                return _idocFilePath;
            }
            set
            {
                _idocFilePath = value;
                NotifyOfPropertyChange(() => IDocFilePath);
                NotifyOfPropertyChange(() => CommandParameterDisplay);
            }
        }


        /// <summary>
        /// Indicates if the IDoc file should be deleted after exporting the output is complete
        /// </summary>
        bool _deleteIDocFile = false;
        /// <summary>
        /// get/set if the IDoc file should be deleted
        /// </summary>
        public bool CanDeleteIDocFile
        {
            get
            {
                // /DIDoc is only written together with /IDoc, so the delete option counts only
                // while IDoc export is on.
                return _deleteIDocFile && CanIDocFile;
            }
            set
            {
                _deleteIDocFile = value;
                NotifyOfPropertyChange(() => CanDeleteIDocFile);
                NotifyOfPropertyChange(() => CommandParameterDisplay);
            }
        }


        /// <summary>
        /// Browse for an IDoc file
        /// </summary>
        public void BrowseIDocFile()
        {
            MessageBox.Show("Browse IDoc File");
        }
        #endregion


        #region Account Credential
        /// <summary>
        /// account credential
        /// </summary>
        public ICredential AccountCredential { get; private set; }
        #endregion


        #region Additional Parameters
        /// <summary>
        /// Additional parameters that we don't recognize
        /// </summary>
        string _additionalParameters;
        /// <summary>
        /// Get/Set the additional parameters string
        /// </summary>
        public string AdditionalParameters
        {
            get
            {
                return _additionalParameters;
            }
            set
            {
                _additionalParameters = value;
                NotifyOfPropertyChange(() => AdditionalParameters);
                NotifyOfPropertyChange(() => CommandParameterDisplay);

                try
                {
                    // The message is cleared first so that a value which now validates removes an
                    // earlier error; the text of any exception thrown by
                    // BTCommandLineParameters.Validate becomes the new message.
                    ErrorMessage = "";
                    BTCommandLineParameters.Validate(_additionalParameters);
                }
                catch (Exception exc)
                {
                    ErrorMessage = exc.Message;
                }
            }
        }
        #endregion


        #region Display Information

        /// <summary>
        /// cached error message
        /// </summary>
        string _errorMessage = null;
        /// <summary>
        /// get/set the error message
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                // Errors found during construction are held back until OnContentRendered lets them
                // show.
                if (!_layoutUpdated)
                {
                    return "";
                }
                return _errorMessage;
            }
            set
            {
                _errorMessage = value;
                NotifyOfPropertyChange(() => ErrorMessage);
            }
        }
        

        /// <summary>
        /// get the Command Parameter string
        /// </summary>
        public string CommandParameterDisplay
        {
            get
            {
                if (!_layoutUpdated)
                {
                    return "";
                }
                // The display masks the password with asterisks; only a call to
                // GenerateCommandLineString with hidePassword false puts the real password in the
                // string.
                bool hidePassword = true;
                return GenerateCommandLineString(hidePassword);
            }
        }
        #endregion


        /// <summary>
        /// get the file system
        /// </summary>
        public FileSystem FileSystem
        {
            get
            {
                // Taken from the action's database file, the same file system that CanBrowseFile
                // and BrowseFile check.
                return _btCommandlineAction.DatabaseFile.FileSystem;
            }
        }


        /// <summary>
        /// Runs when OK is clicked
        /// </summary>
        public void OKClicked()
        {
            // Closes the screen with a true result; the command line is not written back to the
            // action here.
            TryClose(true);
        }


        /// <summary>
        /// Generate the command string that should be apply to the BarTender Action
        /// </summary>
        public string GenerateCommandLineString(bool hidePassword = false)
        {
            // Switches are written in a fixed order: files, printer and tray, print options, media
            // handling, text and IDoc files, credentials, close, save, and finally
            // AdditionalParameters as typed. ParseBarTenderCommandLine reads them back in any
            // order.
            StringBuilder cmdline = new StringBuilder();

            if (CanUseDocuments && _fileList.Count > 0)
            {
                List<string> fileList = _fileList.Where(item => !string.IsNullOrWhiteSpace(item)).ToList();
                for (int i = 0; i < fileList.Count; i++)
                {
                    if (string.IsNullOrWhiteSpace(fileList[i]))
                    {
                        continue;
                    }

                    // The last file is written as /AF and each earlier one as /F; for a, b and c
                    // the result is /F="a" /F="b" /AF="c", and a single file gives only /AF="a".
                    if (i == fileList.Count - 1)
                    {
                        AddParameter(cmdline, "AF", fileList[i].Trim(), withQuotes: true);
                    }
                    else
                    {
                        AddParameter(cmdline, "F", fileList[i].Trim(), withQuotes: true);
                    }
                }
            }

            if (CanUsePrinter)
            {
                // A blank printer or tray is left out rather than written as an empty value.
                if (!string.IsNullOrWhiteSpace(SelectedPrinter))
                {
                    AddParameter(cmdline, "PRN", EscapeDoubleQuotes(SelectedPrinter), true);
                }
                if (!string.IsNullOrWhiteSpace(Tray))
                {
                    AddParameter(cmdline, "Tray", EscapeDoubleQuotes(Tray), true);
                }
            }

            if (CanPrint)
            {
                // /PD is written in place of /P, not in addition to it.
                if (ShowPrintDialog)
                {
                    AddParameter(cmdline, "PD");
                }
                else
                {
                    AddParameter(cmdline, "P");
                }
                if (!string.IsNullOrEmpty(PrintJobName))
                {
                    AddParameter(cmdline, "PrintJobName", EscapeDoubleQuotes(PrintJobName), true);
                }
                // Copies, serial numbers and start record are written as bare numbers, for example
                // /C=3.
                if (CanPrintCopies)
                {
                    AddParameter(cmdline, "C", PrintCopies);
                }
                if (CanSerialNumbers)
                {
                    AddParameter(cmdline, "S", PrintSerialNumbers);
                }
                if (CanStartRecordNumber)
                {
                    AddParameter(cmdline, "R", StartRecordNumber);
                }
            }

            // Media handling is written only while its view model's own flag is on.
            if (MediaHandlingViewModel.CanUseMediaHandling)
            {
                var mediaHandlingString = new StringBuilder();
                mediaHandlingString.AppendFormat("Action={0};Occurrence={1}", _mediaHandling.Action, _mediaHandling.Occurrence);
                // Data item fields are written only for AfterDataChange with a non-blank name.
                // NumberLabels is written only for AfterNumberOfLabels. For example,
                // Occurrence=AfterNumberOfLabels with 3 labels gives
                // "Action=...;Occurrence=AfterNumberOfLabels;NumberLabels=3".
                if (_mediaHandling.Occurrence == MediaHandlingOccurrence.AfterDataChange && !string.IsNullOrWhiteSpace(_mediaHandling.DataItemName))
                {
                    mediaHandlingString.AppendFormat(";DataItemType={0};DataItemName={1};IgnoreCase={2}", _mediaHandling.DataItemType, _mediaHandling.DataItemName, _mediaHandling.IgnoreCase.ToString().ToLower());
                }
                else if (_mediaHandling.Occurrence == MediaHandlingOccurrence.AfterNumberOfLabels)
                {
                    mediaHandlingString.AppendFormat(";NumberLabels={0}", _mediaHandling.NumberLables);
                }

                // The whole Action=...;Occurrence=... text is escaped and quoted as one
                // /MediaHandling value, which ParseMediaHandling splits back on ; and =.
                AddParameter(cmdline, "MediaHandling", EscapeDoubleQuotes(mediaHandlingString.ToString()), true);
            }

            if (CanTextFile && !string.IsNullOrEmpty(TextFilePath))
            {
                // Surrounding spaces and quotes are stripped before AddParameter adds its own pair
                // of quotes; /DD follows only when /D has been written.
                AddParameter(cmdline, "D", TextFilePath.Trim().Trim('"'), true);
                if (CanDeleteTextFile)
                {
                    AddParameter(cmdline, "DD");
                }
            }
            if (CanIDocFile && !string.IsNullOrEmpty(IDocFilePath))
            {
                // Same handling as the text file: /DIDoc follows only when /IDoc has been written.
                AddParameter(cmdline, "IDoc", IDocFilePath.Trim().Trim('"'), true);
                if (CanDeleteIDocFile)
                {
                    AddParameter(cmdline, "DIDoc");
                }
            }
            if (!string.IsNullOrEmpty(AccountCredential.UserName))
            {
                AddParameter(cmdline, "UID", EscapeDoubleQuotes(AccountCredential.UserName), true);
            }
            if (AccountCredential.PasswordLength > 0)
            {
                if (hidePassword)
                {
                    // Example: a six-character password shows as /PWD="******", so the display
                    // reveals only its length.
                    AddParameter(cmdline, "PWD", "".PadLeft(AccountCredential.PasswordLength, '*'), true);
                }
                else
                {
                    // The cast holds because the constructor assigns an AccountCredentialEx and
                    // the property's setter is private.
                    AddParameter(cmdline, "PWD", EscapeDoubleQuotes(((AccountCredentialEx)AccountCredential).GetPassword()), true);
                }
            }

            if (CanCloseDocuments)
            {
                AddParameter(cmdline, "Close");
            }

            // Save the document
            if (CanSaveDocuments)
            {
                // Save is a bare /S; serial numbers above use /S with a value.
                AddParameter(cmdline, "S");
            }

            if (!string.IsNullOrWhiteSpace(AdditionalParameters))
            {
                // AdditionalParameters is appended without quoting or escaping, after one space
                // when something comes before it.
                if (cmdline.Length > 0)
                {
                    cmdline.Append(" ");
                }
                cmdline.Append(AdditionalParameters);
            }


            return cmdline.ToString();
        }


        #region IHelpIndexProvider Members
        /// <summary>
        /// The name of the help index html file
        /// </summary>
        public virtual string HelpIndex
        {
            // Help page file name passed to HelpHelper by DoHelp.
            get { return "BTCommandLineBuilder.htm"; }
        }

        /// <summary>
        /// Launch the help
        /// </summary>
        public virtual void DoHelp()
        {
            // Opens the builder help page named by HelpIndex.
            HelpHelper.ShowBuilderHelp(HelpIndex);
        }
        #endregion


        #region ---------- Private methods ----------
        /// <summary>
        /// Add parameter and value in the format of:  /param=value
        /// </summary>
        /// <param name="parameter">parameter</param>
        /// <param name="value">value</param>
        private void AddParameter(StringBuilder cmdline, string parameter, object value = null, bool withQuotes = false)
        {
            // Every parameter after the first is preceded by one space. Examples: ("C", 3) gives
            // /C=3, ("PRN", "Printer1", true) gives /PRN="Printer1", and ("P") gives /P.
            if (cmdline.Length > 0)
            {
                cmdline.Append(" ");
            }

            if (value != null)
            {
                if (withQuotes)
                {
                    // The value is passed through RemoveDoubleQuotes before being wrapped in a new
                    // pair of quotes.
                    cmdline.AppendFormat("/{0}=\"{1}\"", parameter, value.ToString().RemoveDoubleQuotes());
                }
                else
                {
                    cmdline.AppendFormat("/{0}={1}", parameter, value);
                }
            }
            else
            {
                cmdline.AppendFormat("/{0}", parameter);
            }
        }


        /// <summary>
        /// Add a parameter string
        /// </summary>
        private void AddParameterString(StringBuilder cmdline, string parameterString)
        {
            if (cmdline.Length > 0)
            {
                cmdline.Append(" ");
            }
            // Appends text exactly as given, used for tokens kept as the user wrote them.
            cmdline.Append(parameterString);
        }



        /// <summary>
        /// Get the value for the specified value string
        /// </summary>
        /// <remarks>if the value cannot be converted returns the default value</remarks>
        /// <typeparam name="T">result value type</typeparam>
        /// <param name="valueString">value string</param>
        /// <param name="defaultValue">value to return if value cannot be converted</param>
        /// <returns>the converted value</returns>
        private T GetValue<T>(string valueString, T defaultValue)
        {
            try
            {
                // Example: GetValue("4", 0) returns 4 and GetValue("abc", 0) returns 0. For bool,
                // True or False in any case converts; other text such as 1 gives the default.
                return (T)Convert.ChangeType(valueString, typeof(T));
            }
            catch
            {
                return defaultValue;
            }
        }


        /// <summary>
        /// Parse the bartender command line
        /// </summary>
        /// <param name="commandLine">bartender command line</param>
        private void ParseBarTenderCommandLine(string commandLine)
        {
            // A blank command line leaves every option at its field default.
            if (string.IsNullOrWhiteSpace(commandLine))
            {
                return;
            }

            // remainder parameter
            var remainder = new StringBuilder();

            // Holds the most recent /AF value so it can be added to the file list after the other
            // files.
            string nextFileName = string.Empty;

            KeyValuePair<string, string> nameValuePair;
            foreach (var parameter in commandLine.SplitByWhitespace())
            {
                try
                {
                    // ParseOneParameter splits a token into key and value; if it throws, the catch
                    // keeps the raw token in the remainder.
                    nameValuePair = BTCommandLineParameters.ParseOneParameter(parameter);

                    // Keys are matched in upper case, so /prn and /PRN are the same switch.
                    switch (nameValuePair.Key.ToUpper())
                    {
                        case "F":
                            _fileList.Add(nameValuePair.Value);
                            // Set through the setter so the document option is switched on and
                            // announced.
                            CanUseDocuments = _fileList.Count > 0;
                            break;

                        case "AF":
                            // Each new /AF pushes the previous /AF file into the list, and the
                            // last one waits until the loop ends. Example: /AF=a /F=b /AF=c gives
                            // b, a, c.
                            if (!string.IsNullOrEmpty(nextFileName))
                            {
                                _fileList.Add(nextFileName);
                                CanUseDocuments = _fileList.Count > 0;
                            }
                            nextFileName = nameValuePair.Value;
                            break;

                        case "CLOSE":
                            CanCloseDocuments = true;
                            break;

                        case "PRN":
                            if (!string.IsNullOrWhiteSpace(nameValuePair.Value))
                            {
                                // _printerName is assigned before CanUsePrinter so the setter sees
                                // a name and skips the default-printer lookup. A name that is not
                                // installed, such as a variable, is kept without a tray lookup.
                                _printerName = UnescapeDoubleQuotes(nameValuePair.Value);
                                CanUsePrinter = true;
                                if (Printer.IsInstalled(_printerName))
                                {
                                    UpdatePrinterAndPaperTray(_printerName);
                                }
                            }
                            break;

                        case "P":
                            CanPrint = true;
                            break;

                        case "PRINTJOBNAME":
                            if (!string.IsNullOrEmpty(nameValuePair.Value))
                            {
                                PrintJobName = UnescapeDoubleQuotes(nameValuePair.Value);
                            }
                            break;

                        case "TRAY":
                            if (!string.IsNullOrEmpty(nameValuePair.Value))
                            {
                                Tray = UnescapeDoubleQuotes(nameValuePair.Value);
                            }
                            break;

                        case "PD":
                            CanPrint = true;
                            ShowPrintDialog = true;
                            break;

                        case "C":
                            // Written to the field, then the flag is set; zero or text that does
                            // not convert leaves copies off with a count of 0.
                            _printCopies = GetValue(nameValuePair.Value, 0);
                            CanPrintCopies = _printCopies > 0;
                            break;

                        case "S":
                            if (!string.IsNullOrEmpty(nameValuePair.Value))
                            {
                                // Example: /S=abc gives 1 with serial numbers on, and /S=0 leaves
                                // them off; a bare /S turns on saving instead.
                                _printSerialNumbers = GetValue(nameValuePair.Value, 1);
                                CanSerialNumbers = _printSerialNumbers > 0;
                            }
                            else
                            {
                                CanSaveDocuments = true;
                            }
                            break;

                        case "R":
                            // Zero or text that does not convert leaves the start record option
                            // off.
                            _startRecordNumber = GetValue(nameValuePair.Value, 0);
                            CanStartRecordNumber = _startRecordNumber > 0;
                            break;

                        case "MEDIAHANDLING":
                            // Blank or bad media handling text throws and the catch keeps the raw
                            // token; fields assigned from earlier pairs of that text keep their
                            // values.
                            ParseMediaHandling(nameValuePair.Value);
                            break;

                        case "D":
                            _textFilePath = UnescapeDoubleQuotes(nameValuePair.Value);
                            // An empty value leaves text export off.
                            CanTextFile = !string.IsNullOrWhiteSpace(_textFilePath);
                            break;

                        case "DD":
                            // Written to the field, and the getter still requires CanTextFile, so
                            // /DD without /D has no visible effect.
                            _deleteTextFile = true;
                            NotifyOfPropertyChange(() => CanDeleteTextFile);
                            break;

                        case "IDOC":
                            _idocFilePath = UnescapeDoubleQuotes(nameValuePair.Value);
                            CanIDocFile = !string.IsNullOrWhiteSpace(_idocFilePath);
                            break;

                        case "DIDOC":
                            // Same as /DD: only counts when /IDoc also turns IDoc export on.
                            _deleteIDocFile = true;
                            NotifyOfPropertyChange(() => CanDeleteIDocFile);
                            break;

                        case "UID":
                            if (!string.IsNullOrEmpty(nameValuePair.Value))
                            {
                                // A user name given without a value is ignored.
                                AccountCredential.UserName = UnescapeDoubleQuotes(nameValuePair.Value);
                            }
                            break;

                        case "PWD":
                            if (!string.IsNullOrEmpty(nameValuePair.Value))
                            {
                                // A password given without a value is ignored.
                                AccountCredential.Password = UnescapeDoubleQuotes(nameValuePair.Value);
                            }
                            break;

                        default:
                            if (string.IsNullOrEmpty(nameValuePair.Value))
                            {
                                // A switch with no value is rebuilt from its key, for example /X.
                                AddParameter(remainder, nameValuePair.Key);
                            }
                            else
                            {
                                if (parameter.StartsWith("@"))
                                {
                                    // Tokens starting with @ are kept exactly as written; other
                                    // switches are rebuilt from key and value, quoted only if the
                                    // value was double-quoted.
                                    AddParameterString(remainder, parameter);
                                }
                                else
                                {
                                    AddParameter(remainder, nameValuePair.Key, nameValuePair.Value, withQuotes: nameValuePair.Value.IsDoubleQuoted());
                                }
                            }
                            break;
                    }
                }
                catch
                {
                    // Any failure to parse or apply a token keeps the raw token.
                    AddParameterString(remainder, parameter);
                }
            }

            if (!string.IsNullOrEmpty(nextFileName))
            {
                // The last /AF file always ends up at the end of the list.
                _fileList.Insert(_fileList.Count, nextFileName);
                CanUseDocuments = _fileList.Count > 0;
            }

            // Written to the field rather than the DocumentFiles setter, so _fileList is not split
            // again; a.btw and b c.btw give "a.btw" "b c.btw".
            _documentFileString = GetDocumentFilesFromList(_fileList);
            if (remainder.Length > 0)
            {
                // Set through the setter so the leftover text is validated and any error is ready
                // once the view renders.
                AdditionalParameters = remainder.ToString();
            }
        }


        /// <summary>
        /// Given and collapsed input string, expand out the parameters and properties
        /// </summary>
        private void ParseMediaHandling(string mediaHandling)
        {
            if (string.IsNullOrWhiteSpace(mediaHandling))
            {
                // The caller's catch turns this into keeping the raw /MediaHandling token.
                throw new Exception("Invalid Parameter");
            }

            // Expected input looks like Action=...;Occurrence=AfterNumberOfLabels;NumberLabels=3.
            mediaHandling = UnescapeDoubleQuotes(mediaHandling);
            foreach (var keyValuePair in mediaHandling.Split(';'))
            {
                var parameter = keyValuePair.Split('=');
                // Pieces without exactly one = are skipped, including the empty piece after a
                // trailing ; and any value that itself contains =.
                if (parameter.Length != 2)
                {
                    continue;
                }
                for (int i = 0; i < parameter.Length; i++)
                {
                    parameter[i] = parameter[i].Trim();
                }

                // Key names are matched in upper case and enum names are parsed ignoring case; an
                // unknown enum name makes Enum.Parse throw.
                switch (parameter[0].ToUpper())
                {
                    case "ACTION":
                        _mediaHandling.Action = (MediaHandlingAction)Enum.Parse(typeof(MediaHandlingAction), parameter[1], true);
                        break;

                    case "OCCURRENCE":
                        _mediaHandling.Occurrence = (MediaHandlingOccurrence)Enum.Parse(typeof(MediaHandlingOccurrence), parameter[1], true);
                        break;

                    case "DATAITEMTYPE":
                        _mediaHandling.DataItemType = (MediaHandlingItemType)Enum.Parse(typeof(MediaHandlingItemType), parameter[1], true);
                        break;

                    case "DATAITEMNAME":
                        _mediaHandling.DataItemName = parameter[1];
                        break;

                    case "IGNORECASE":
                        // Text that does not convert gives false.
                        _mediaHandling.IgnoreCase = GetValue<bool>(parameter[1], false);
                        break;

                    case "NUMBERLABELS":
                        // Text that does not convert gives 1 label.
                        _mediaHandling.NumberLables = GetValue(parameter[1], 1);
                        break;

                    default:
                        // An unknown key throws so that the whole token is kept in the remainder.
                        throw new Exception("Invliad Parameter");
                }
            }
        }


        /// <summary>
        /// Indicate if a parent file trigger action is in the ancestor chain
        /// </summary>
        /// <param name="action">An Integration action item</param>
        private bool IsParentFileTriggerIntegration(IntegrationAction action)
        {
            // Walks up Parent links one level per call until one is a FileTriggerIntegration or a
            // null parent ends the walk; the action passed in is not itself checked.
            if (action == null)
            {
                return false;
            }

            if (action.Parent is global::BarTender.Services.Integrations.Integrations.FileTriggerIntegration)
            {
                return true;
            }

            return IsParentFileTriggerIntegration(action.Parent);
        }


        /// <summary>
        /// Given an input string, escape the double quote marks
        /// </summary>
        /// <param name="inputString">input string</param>
        /// <returns>input string with the double quote marks escaped</returns>
        private string EscapeDoubleQuotes(string inputString)
        {
            // Blank or already double-quoted input is returned unchanged; otherwise each quote is
            // doubled, so a"b becomes a""b before AddParameter wraps it in quotes.
            if (string.IsNullOrWhiteSpace(inputString)|| inputString.IsDoubleQuoted())
            {
                return inputString;
            }

            return inputString.Replace("\"", "\"\"");
        }


        /// <summary>
        /// Given an input string, unescape the double quote marks
        /// </summary>
        /// <param name="inputString">input string</param>
        /// <returns>input string with the double quote marks unescaped</returns>
        private string UnescapeDoubleQuotes(string inputString)
        {
            // Only double-quoted input is changed: after RemoveDoubleQuotes, each doubled quote
            // becomes one. Unquoted input such as a""b is returned as it is.
            if (string.IsNullOrWhiteSpace(inputString) || !inputString.IsDoubleQuoted())
            {
                return inputString;
            }

            return inputString.RemoveDoubleQuotes().Replace("\"\"", "\"");
        }


        /// <summary>
        /// Get a document file string 
        /// </summary>
        /// <remarks>
        /// Empty entries are skipped; each file is wrapped in double quotes.
        /// </remarks>
        /// <param name="fileList">list of files</param>
        /// <returns>file string separated by white spaces</returns>
        private static string GetDocumentFilesFromList(List<string> fileList)
        {
            // Used both for the DocumentFiles text after parsing and for files chosen in the
            // browse dialog.
            var documentFiles = new StringBuilder();
            foreach (var fileName in fileList)
            {
                if (string.IsNullOrWhiteSpace(fileName))
                {
                    continue;
                }
                if (documentFiles.Length > 0)
                {
                    documentFiles.Append(" ");
                }
                // Quotes already around a name are trimmed first, so "a.btw" comes out with a
                // single pair of quotes.
                documentFiles.AppendFormat("\"{0}\"", fileName.Trim('\"'));
            }
            return documentFiles.ToString();
        }
        #endregion
    }
}
