/*
 * Wraps one lazily created FileDialog for opening and saving integration files. Open,
 * OpenMultiSelect and Save each show the busy cursor and enter a ScopedSecurityContext. Each then
 * loads view and path settings under a fixed name and shows the dialog. On OK, it saves those
 * settings and passes the chosen path or paths to the callback. Any exception, including one
 * thrown by the callback, is caught and reported through the injected INotification. Filter,
 * InitialDirectory and ShowVault forward to the dialog, so touching them creates it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Ninject;

using Seagull.Framework.Extensions;
using BarTender.Services.Integrations.Fluent;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Mvvm.Services;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;

using Seagull.Librarian;
using Seagull.Librarian.Core;
using Seagull.Wpf;
using Seagull.Wpf.Mvvm.Services;

using FileDialog = Seagull.Librarian.FileDialog;


namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    public class IntegrationFileDialog
    {
        #region Fields

        private readonly INotification _notification;
        /// <summary>
        /// Created on first access and then reused, so values such as Multiselect and FileName
        /// carry over between calls.
        /// </summary>
        private FileDialog _fileDialog;
        /// <summary>
        /// Key under which view and path settings are loaded before showing the dialog and saved
        /// after an OK result.
        /// </summary>
        private string _dialogSettingsName = "Integration Builder";

        #endregion

        #region Constructor

        /// <summary>
        /// Constructed by Ninject, which supplies the notification service.
        /// </summary>
        [Inject]
        public IntegrationFileDialog(INotification notification)
        {
            _notification = notification;
            // Setting Filter already creates the dialog through the FileDialog property. These two
            // assignments then replace the values it was created with.
            Filter = Resources.IntegrationFileDialog_BuilderExtensionOpenDescription;
            InitialDirectory = Utility.IntegrationBuilderDefaultFolder("");
        }

        #endregion

        #region Public properties

        public string InitialDirectory
        {
            get { return FileDialog.InitialDirectory; }
            set { FileDialog.InitialDirectory = value; }
        }

        public string Filter
        {
            get { return FileDialog.Filter; }
            set { FileDialog.Filter = value; }
        }

        public bool ShowVault
        {
            get { return FileDialog.ShowVault; }
            set { FileDialog.ShowVault = value; }
        }

        #endregion

        #region Public methods

        public void Open(Action<string> selectedFileAction)
        {
            BusyCursor.Wait();

            using (new ScopedSecurityContext())
            {
                // Declared outside the try so the error message can name the file. It stays empty
                // if the failure happens before the dialog returns.
                string fileName = string.Empty;

                try
                {

                    FileDialog.LoadViewSettings(_dialogSettingsName);
                    FileDialog.LoadPathSettings(_dialogSettingsName);
                    // Reset to false because OpenMultiSelect leaves the shared dialog with
                    // Multiselect on.
                    FileDialog.Multiselect = false;
                    DialogResult result = FileDialog.Open();
                    // Read whatever the result, but the callback runs only on OK.
                    fileName = FileDialog.FileName;

                    if (result == DialogResult.OK)
                    {
                        FileDialog.SaveViewSettings(_dialogSettingsName);
                        FileDialog.SavePathSettings(_dialogSettingsName);

                        if (selectedFileAction != null)
                        {
                            selectedFileAction(fileName);
                        }
                    }
                }
                catch (Exception e)
                {
                    string message = string.Format(Resources.IntegrationFileDialog_UnableToOpen, fileName, e.FlattenMessage());
                    _notification.Notify(
                            message, Resources.MessageHeader, NotificationResultOption.OK, NotificationImage.Error, NotificationResult.OK);
                }
            }
        }

        public void OpenMultiSelect(Action<List<string>> selectedFileAction)
        {
            BusyCursor.Wait();

            using (new ScopedSecurityContext())
            {
                // Stays empty unless OK is reached. The catch uses the single-file message only
                // when exactly one name is present, and the generic message for zero or several.
                var fileNames = new List<string>();

                try
                {
                    // Remains true after this call until Open resets it; Save does not change it.
                    FileDialog.Multiselect = true;
                    FileDialog.LoadViewSettings(_dialogSettingsName);
                    FileDialog.LoadPathSettings(_dialogSettingsName);
                    DialogResult result = FileDialog.Open();

                    if (result == DialogResult.OK)
                    {
                        FileDialog.SaveViewSettings(_dialogSettingsName);
                        FileDialog.SavePathSettings(_dialogSettingsName);

                        // Create a list of the filenames
                        fileNames = FileDialog.FileNames.ToList();

                        if (selectedFileAction != null)
                        {
                            selectedFileAction(fileNames);
                        }
                    }
                }
                catch (Exception e)
                {
                    string message = fileNames.Count == 1 ?
                        string.Format(Resources.IntegrationFileDialog_UnableToOpen, fileNames[0], e.Message) :
                        string.Format(Resources.IntegrationFileDialog_MultipleFilesUnableToOpen, e.Message);
                    _notification.Notify(
                            message, Resources.MessageHeader, NotificationResultOption.OK, NotificationImage.Error, NotificationResult.OK);
                }
            }
        }

        public void Save(string fileName, Action<string> selectedFileAction)
        {
            BusyCursor.Wait();

            using (new ScopedSecurityContext())
            {
                string file = string.Empty;

                try
                {
                    // Only a non-empty name is pre-filled. Otherwise the dialog keeps whatever
                    // FileName it held from an earlier call.
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        FileDialog.FileName = fileName;
                    }

                    FileDialog.LoadViewSettings(_dialogSettingsName);
                    FileDialog.LoadPathSettings(_dialogSettingsName);
                    // Shows the save variant of the same shared dialog, so the checks configured
                    // at creation also apply here.
                    DialogResult result = FileDialog.Save();
                    file = FileDialog.FileName;

                    if (result == DialogResult.OK)
                    {
                        FileDialog.SaveViewSettings(_dialogSettingsName);
                        FileDialog.SavePathSettings(_dialogSettingsName);

                        if (selectedFileAction != null)
                        {
                            selectedFileAction(file);
                        }
                    }
                }
                catch (Exception e)
                {
                    string message = string.Format(Resources.IntegrationFileDialog_UnableToSave, file, e.Message);
                    _notification.Notify(
                            message,
                            Resources.MessageHeader,
                            NotificationResultOption.OK,
                            NotificationImage.Error,
                            NotificationResult.OK);
                }
            }
        }

        #endregion

        #region Private methods

        private FileDialog FileDialog
        {
            get
            {
                // Shows the busy cursor on every access, including each property read or write.
                BusyCursor.Wait();

                if (_fileDialog == null)
                {
                    // The field is assigned before Filter and InitialDirectory are read below.
                    // Those getters route back through this property, so they find the new dialog
                    // and the recursion ends; they just read its own defaults.
                    _fileDialog = new FileDialog();
                    _fileDialog.DefaultExt = DocumentModel.FileExtension;
                    _fileDialog.Filter = Filter;
                    _fileDialog.ShowVault = true;
                    _fileDialog.CheckFileExists = true;
                    _fileDialog.CheckPathExists = false;
                    _fileDialog.OverwritePrompt = true;
                    _fileDialog.InitialDirectory = InitialDirectory;
                }

                return _fileDialog;
            }
        }

        #endregion
    }
}
