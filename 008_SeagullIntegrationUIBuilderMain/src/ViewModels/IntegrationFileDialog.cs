using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Caliburn.Micro;
using Seagull.Framework.Extensions;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.Librarian;
using FileDialog = Seagull.Librarian.FileDialog;
using Seagull.Wpf;
using Seagull.Wpf.Mvvm.Services;
using Resources = Seagull.IntegrationUI.Builder.Main.Properties.Resources;
using Seagull.Librarian.Core;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    /// <summary>
    /// A wrapper around <see cref="Seagull.Librarian.FileDialog"/> specifically modified for <see cref="Seagull.IntegrationUI.Builder.Main.Infrastructure.BuilderMain"/>.
    /// </summary>
    public class IntegrationFileDialog
    {
        private readonly INotification _notification;
        private FileDialog _fileDialog;
        /// <summary>
        /// Key for the remembered view and path settings. All three dialogs share it, so they
        /// remember the same folder and layout.
        /// </summary>
        string _dialogSettingsName = "Integration Builder";
        private string _initialDirectory = string.Empty;

        /// <summary>
        /// Initializes a new instance of <see cref="Seagull.IntegrationUI.Builder.Main.ViewModels.IntegrationFileDialog"/>.
        /// </summary>
        /// <param name="notification">An <see cref="Seagull.Wpf.Mvvm.Services.INotification"/> instance used to show messages to the user.</param>
        [Ninject.Inject]
        public IntegrationFileDialog(INotification notification)
        {
            _notification = notification;
            InitialDirectory = Utility.IntegrationBuilderDefaultFolder("");
        }

        /// <summary>
        /// Gets or sets the initial directory for the dialog.
        /// </summary>
        public string InitialDirectory
        {
            get
            {
                return _initialDirectory;
            }
            set
            {
                _initialDirectory = value;
            }
        }

        /// <summary>
        /// <para>Gets or sets the file type filter that the dialog box will use to limit the files that are selectable by the user.</para>
        /// <remarks>Example: <c>"Microsoft Word Document (*.docx)|*.docx"</c></remarks>
        /// </summary>
        public string Filter
        {
            get
            {
                return FileDialog.Filter;
            }
            set
            {
                FileDialog.Filter = value;
            }
        }

        /// <summary>
        /// <para>Gets or sets the file name extension that should be appended to a file name if no file name extension is supplied.</para>
        /// </summary>
        public string DefaultExt
        {
            get
            {
                return FileDialog.DefaultExt;
            }
            set
            {
                FileDialog.DefaultExt = value;
            }
        }

        /// <summary>
        /// <para>Gets or sets a value that determines if a dialog should show the vault as a drive.</para>
        /// </summary>
        public bool ShowVault
        {
            get
            {
                return FileDialog.ShowVault;
            }
            set
            {
                FileDialog.ShowVault = value;
            }
        }

        /// <summary>
        /// Displays the optional open file window.
        /// </summary>
        /// <param name="selectedFileAction">An <see cref="System.Action{T}"/> that gets executed when the user selects a file.</param>
        public void Open(Action<string> selectedFileAction)
        {
            BusyCursor.Wait();
            using (new ScopedSecurityContext())
            {
                var fileName = string.Empty;

                try
                {
                    // Saved settings load first so that SetInitialDirectory, running after them,
                    // applies an existing InitialDirectory last.
                    FileDialog.LoadViewSettings(_dialogSettingsName);
                    FileDialog.LoadPathSettings(_dialogSettingsName);
                    this.SetInitialDirectory();

                    // Reset explicitly because the dialog instance is reused, and OpenMultiSelect
                    // may have left multiselect on.
                    FileDialog.Multiselect = false;
                    var dialogResult = FileDialog.Open();
                    // Read before checking the result so the error message can name the file if
                    // the callback throws.
                    fileName = FileDialog.FileName;

                    // Settings are saved only on OK, so cancelling keeps the previously remembered
                    // folder and view.
                    if (dialogResult == DialogResult.OK)
                    {
                        FileDialog.SaveViewSettings(_dialogSettingsName);
                        FileDialog.SavePathSettings(_dialogSettingsName);

                        // The callback runs inside the try, so its exceptions are reported as
                        // "unable to open" instead of propagating.
                        if (selectedFileAction != null)
                        {
                            selectedFileAction(fileName);
                        }
                    }
                }
                catch (Exception e)
                {
                    var message = string.Format(Resources.IntegrationFileDialog_UnableToOpen, fileName, e.FlattenMessage());
                    _notification.Notify(message, Resources.MessageHeader);
                }
            }
        }

        /// <summary>
        /// Displays the optional open file window to allow users to open multiple files.
        /// </summary>
        /// <param name="selectedFileAction">An <see cref="System.Action{T}"/> that gets executed when the user selects the files.</param>
        public void OpenMultiSelect(Action<List<string>> selectedFileAction)
        {
            BusyCursor.Wait();
            using (new ScopedSecurityContext())
            {
                var fileNames = new List<string>();

                try
                {
                    FileDialog.Multiselect = true;
                    FileDialog.LoadViewSettings(_dialogSettingsName);
                    FileDialog.LoadPathSettings(_dialogSettingsName);
                    this.SetInitialDirectory();

                    var dialogResult = FileDialog.Open();
                    if (dialogResult == DialogResult.OK)
                    {
                        FileDialog.SaveViewSettings(_dialogSettingsName);
                        FileDialog.SavePathSettings(_dialogSettingsName);

                        // Names are filled in only after OK. The callback's failure message names
                        // a file only when exactly one was chosen; otherwise the general message
                        // is used.
                        fileNames = FileDialog.FileNames.ToList();
                        if (selectedFileAction != null)
                        {
                            selectedFileAction(fileNames);
                        }
                    }
                }
                catch (Exception e)
                {
                    var message = fileNames.Count == 1
                        ? string.Format(Resources.IntegrationFileDialog_UnableToOpen, fileNames[0], e.Message) : string.Format(Resources.IntegrationFileDialog_MultipleFilesUnableToOpen, e.Message);
                    _notification.Notify(message, Resources.MessageHeader);
                }
            }
        }

        /// <summary>
        /// Opens the optional save file window.
        /// </summary>
        /// <param name="fileName">The file name to use as a initial save name, or <see cref="System.String.Empty"/>.</param>
        /// <param name="selectedFileAction">An <see cref="System.Action{T1,T2}"/> that gets executed when the user selects a file.</param>
        public void Save(string fileName, Action<string, bool> selectedFileAction)
        {
            BusyCursor.Wait();
            using (new ScopedSecurityContext())
            {
                var fileToSave = string.Empty;

                try
                {
                    // An empty name leaves whatever FileName the reused dialog last held.
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        FileDialog.FileName = fileName;
                    }

                    FileDialog.LoadViewSettings(_dialogSettingsName);
                    FileDialog.LoadPathSettings(_dialogSettingsName);
                    this.SetInitialDirectory();

                    var dialogResult = FileDialog.Save();


                    fileToSave = FileDialog.FileName;

                    if (dialogResult == DialogResult.OK)
                    {
                        FileDialog.SaveViewSettings(_dialogSettingsName);
                        FileDialog.SavePathSettings(_dialogSettingsName);

                        if (selectedFileAction != null)
                        {
                            // The flag tells the callback whether the user confirmed overwriting
                            // an existing vault file.
                            selectedFileAction(fileToSave, FileDialog.VaultOverwriteResult == VaultOverwritePrompt.VaultDialogResults.OverwriteFile);
                        }
                    }
                }
                catch (Exception e)
                {
                    var message = string.Format(Resources.IntegrationFileDialog_UnableToSave, fileToSave, e.Message);
                    _notification.Notify(message, Resources.MessageHeader);
                }
            }
        }

        private FileDialog FileDialog
        {
            get
            {
                BusyCursor.Wait();
                {
                    // Created once and reused, so properties set by one call carry over to the
                    // next.
                    if (_fileDialog == null)
                    {
                        _fileDialog = new FileDialog { ShowVault = true, CheckFileExists = true, CheckPathExists = false, OverwritePrompt = true, InitialDirectory = InitialDirectory };
                    }
                    return _fileDialog;
                }
            }
        }

        private void SetInitialDirectory()
        {
            // Skipped when the directory is empty or does not exist, leaving the dialog's current
            // directory in place.
            if ((!string.IsNullOrEmpty(InitialDirectory)) && SeagullDirectory.Exists(InitialDirectory))
            {
                FileDialog.InitialDirectory = InitialDirectory;
            }
        }
    }
}
