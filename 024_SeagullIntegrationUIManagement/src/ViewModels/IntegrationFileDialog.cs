/*
 * Wraps a lazily created FileDialog for choosing integration files. Its public properties all read
 * and write through the private FileDialog property, so the first access creates the dialog. Open
 * and Save run inside a ScopedSecurityContext and load stored view and path settings under one
 * settings name. They then show the dialog, and only on OK do they save those settings and pass
 * the chosen file name to the callback. Any exception becomes an error notification instead of
 * being rethrown.
 */
using Caliburn.Micro;
using Ninject;
using Seagull.IntegrationUI.Management.Properties;
using Seagull.Librarian;
using Seagull.Librarian.Core;
using Seagull.Librarian.LocationSetup;
using Seagull.Wpf.Mvvm.Services;
using System;
using System.Windows.Forms;

using DataGridExtensions = Seagull.Wpf.Controls.DataGridExtensions;
using FileDialog = Seagull.Librarian.FileDialog;

namespace Seagull.IntegrationUI.Management.ViewModels
{
    public class IntegrationFileDialog
    {
        #region Fields

        private readonly INotification _notification;
        private FileDialog _fileDialog;

        private DotNetLocationManager _folderLocationManager = new DotNetLocationManager();
        /// <summary>
        /// The key under which view and path settings are loaded and stored, shared by Open and
        /// Save.
        /// </summary>
        private string _dialogSettingsName = "Integration Management";
        #endregion
        
        #region Constructors

        [Inject]
        public IntegrationFileDialog()
        {
            // Resolved through the IoC container at construction, so a notification service must
            // be registered before this type is created.
            _notification = IoC.Get<INotification>();
            Filter = Resources.IntegrationFileDialog_FilterDescription;            
            // Assigning here goes through FileDialog, so by this line the dialog already exists.
            InitialDirectory = _folderLocationManager.GetLocation("BarTender", "Integrations");
        }

        #endregion
        
        #region Public Properties
        
        public string InitialDirectory
        {
            get{return FileDialog.InitialDirectory;}
            set { FileDialog.InitialDirectory = value; }
        }

        public string Filter 
        {
            get{return FileDialog.Filter;} 
            set { FileDialog.Filter = value; }
        }

        public bool ShowVault
        {
            get { return FileDialog.ShowVault; }
            set { FileDialog.ShowVault = value; }
        }

        public string DefaultExt
        {
            get { return FileDialog.DefaultExt; }
            set { FileDialog.DefaultExt = value; }
        }

        #endregion

        #region Public Methods

        public void Open(Action<string> selectedFileAction)
        {
            using (new ScopedSecurityContext())
            {
                string fileName = string.Empty;

                try
                {
                    FileDialog.LoadViewSettings(_dialogSettingsName);
                    FileDialog.LoadPathSettings(_dialogSettingsName);

                    // The one dialog instance serves both methods. Open sets this to true each
                    // time, because an earlier Save leaves it false.
                    FileDialog.CheckFileExists = true;
                    DialogResult result = FileDialog.Open();
                    // Read before the result is checked. An exception before this point leaves
                    // fileName empty in the error message.
                    fileName = FileDialog.FileName;

                    if (result == DialogResult.OK)
                    {
                        // Settings are saved only on OK, so a cancelled dialog leaves the stored
                        // view and folder as they were.
                        FileDialog.SaveViewSettings(_dialogSettingsName);
                        FileDialog.SavePathSettings(_dialogSettingsName);
                        if (selectedFileAction != null)
                        {
                            selectedFileAction(fileName);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Formats the resource text with the file name and the exception message, then
                    // shows it as an error with a single OK button.
                    string message = string.Format(Resources.IntegrationFileDialog_UnableToOpen, fileName, ex.Message);
                    _notification.Notify(message,
                        Resources.MessageHeader,
                        NotificationResultOption.Ok,
                        NotificationImage.Error,
                        NotificationResult.Ok);
                }
            }
        }

        public void Save(Action<string> selectedFileAction)
        {
            using (new ScopedSecurityContext())
            {
                string fileName = string.Empty;

                try
                {
                    FileDialog.LoadViewSettings(_dialogSettingsName);
                    FileDialog.LoadPathSettings(_dialogSettingsName);
                    // False lets Save accept a name for a file that does not exist yet.
                    FileDialog.CheckFileExists = false;
                    DialogResult result = FileDialog.Save();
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
                catch (Exception ex)
                {
                    string message = string.Format(Resources.IntegrationFileDialog_UnableToSave, fileName, ex.Message);
                    _notification.Notify(message,
                        Resources.MessageHeader,
                        NotificationResultOption.Ok,
                        NotificationImage.Error,
                        NotificationResult.Ok);
                }
            }
        }

        /// <summary>
        /// Because _fileDialog is assigned before Filter and InitialDirectory are read, those reads
        /// return the new dialog's own values instead of recursing back into this getter.
        /// </summary>
        private FileDialog FileDialog
        {
            get
            {
                if (_fileDialog == null)
                {
                    _fileDialog = new FileDialog();
                    _fileDialog.DefaultExt = ".btin";
                    _fileDialog.Filter = Filter;
                    _fileDialog.ShowVault = true;
                    _fileDialog.CheckFileExists = true;
                    _fileDialog.CheckPathExists = true;
                    _fileDialog.InitialDirectory = InitialDirectory;
                }
                return _fileDialog;
            }
        }
        #endregion                                        
    }
}
