/*
 * Handles a request to run a library item. Printable items are handed to a new print-wizard
 * command. Other repository files whose metadata records a file type produce a message box saying
 * that the batch or XML-script file cannot be run. The constructor's arguments are kept only to be
 * forwarded to that wizard command, and _appData also decides the wizard mode.
 */
using Seagull.UI.FilteredTreeView.Interfaces;
using Seagull.UI.FilteredTreeView;
using PrintStation.PSEngine.Interfaces;
using PrintStation.UI.Controls.Viewers;
using BTObjects;
using Seagull.Repository;
using PrintStation.DocumentLibrary.FileTypes.BTFileTypes;
using System.Windows;
using Seagull.Librarian.Core;
using PrintStation.Support;
using System.IO;
using Microsoft.Win32;
using PrintStation.DocumentLibrary.FileTypes;
using PrintStation.Controls.LabelBrowser;
using PrintStation.DocumentLibrary.UI;
using PrintStation.Controls.FolderNavigator;
using PrintStation.Library;
using PrintStation.Controls.BreadCrumbControl;

namespace PrintStation.Commands
{
    public class CommandRunCommandFile: ICommand
    {
        #region Private properties

        PrintStation.Support.AppData _appData;
        Window _owner;
        LabelBrowser _labelBrowser;
        private FolderNavigator _folderNavigator;
        PrintStation.Controls.BreadCrumbControl.BreadCrumbControl _breadCrumb;
        #endregion Private Properties

        #region Constructors
        public CommandRunCommandFile(AppData appData, Window owner, LabelBrowser labelBrowser, FolderNavigator folderNavigator, PrintStation.Controls.BreadCrumbControl.BreadCrumbControl breadCrumb)
        {
            this._appData = appData;
            this._owner = owner;
            this._labelBrowser = labelBrowser;
            this._folderNavigator = folderNavigator;
            this._breadCrumb = breadCrumb;
        }
        #endregion Constructors 

        #region ICommand Members
        /// <summary>
        /// Runs the selected label
        /// </summary>
        /// <param name="item">The item to run</param>
        /// <returns>Returns if file can be ran</returns>
        public bool Execute(ICommandItem item)
        {
            // Null items and items of any other type skip every branch and still return true.
            if (item != null && item is PrintStationCommandItem)
            {
                //If the runnable file is a label, run it, else error message
                PrintStationCommandItem commandItem = item as PrintStationCommandItem;

                if (commandItem.IsPrintable())
                {
                    // The site setting SiteShowPrintWizard selects Full mode when it is set and
                    // InstantPrint otherwise.
                    CommandRunCommandFile_PrintWizard.WizardMode mode;
                    if (_appData.SiteShowPrintWizard)
                    {
                        mode = CommandRunCommandFile_PrintWizard.WizardMode.Full;
                    }
                    else
                    {
                        mode = CommandRunCommandFile_PrintWizard.WizardMode.InstantPrint;
                    }

                    // A new wizard command is built on each call, and the uncast item is passed on
                    // to it.
                    CommandRunCommandFile_PrintWizard command = new CommandRunCommandFile_PrintWizard(mode, _appData, _owner, _labelBrowser, _folderNavigator, _breadCrumb);
                    command.Execute(item);
                }
                else
                {
                    if (item.Data != null && item.Data is RepositoryFile)
                    {
                        var file = item.Data as RepositoryFile;

                        // Files without FileInfo or without a FileType entry are ignored with no
                        // message.
                        if (file.FileInfo != null && file.FileInfo.Custom.ContainsKey("FileType"))
                        {
                            string formatMessage = PrintStation.Properties.Resources.Message_CommandFileNotRunable;
                            string btBatch = PrintStation.Properties.Resources.Message_BtBatch;
                            string btXmlScript = PrintStation.Properties.Resources.Message_BtXmlScript;

                            // The single format argument is the batch name only when the stored
                            // type's extension equals "btbat" exactly, since the comparison is
                            // ordinal and case-sensitive. Any other extension, such as "BTBAT",
                            // gets the XML-script name.
                            string message = string.Format(formatMessage, file.FileInfo.Custom.GetPropertyValue<FileTypeBase>("FileType").Extension == "btbat" ? btBatch : btXmlScript);
                            string title = PrintStation.Properties.Resources.Control_MainWindowTitle;

                            MessageBox.Show(message, title);
                        }
                    }
                }
            }
            // The result does not show whether printing happened or a message was shown.
            return true;
        }
        #endregion
    }
}
