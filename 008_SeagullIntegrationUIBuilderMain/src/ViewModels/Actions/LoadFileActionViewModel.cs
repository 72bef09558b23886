/*
 * Edits a LoadFileAction: text encoding, content type, the SOAP flag, the locked-file timeout in
 * seconds, the output variable names and an optional wait-for-file step. A WaitForFileAction is
 * kept at all times but is attached to the model only while WaitForFileToArrive is on, so
 * switching it off and on keeps its settings. The source selector switches between a file selector
 * and a scan-folder selector; each is built once and reused. An encoding picked in either selector
 * is copied into the action. Setters go through the shared undo operation.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    using System.ComponentModel;
    using System.Linq.Expressions;

    using Caliburn.Micro;
    using Seagull.Framework.Serialization;
    using global::BarTender.Services.Integrations;
    using global::BarTender.Services.Integrations.Actions;
    using Seagull.IntegrationUI.Builder.Main.Properties;
    using Seagull.IntegrationUI.Builder.Main.Utilities;
    using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
    using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;

    public class LoadFileActionViewModel : ActionViewModelBase
    {
        LoadFileAction _loadFileAction;
        /// <summary>
        /// Held even while detached from the model, so its settings survive toggling.
        /// </summary>
        WaitForFileAction _waitForFileAction;
        bool _canUseIncludeSubFolders;
        bool _waitForFileToArrive;

        FileStorageSiteSelectionViewModel _sourceOptionsFileStorageSiteViewModel;
        FileStorageSiteSelectionViewModel _fileStorageSiteViewModel;
        FileStorageSiteSelectionViewModel _folderStorageSiteViewModel;

        public LoadFileActionViewModel(LoadFileAction integrationAction, IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {
            this._loadFileAction = integrationAction;

            this._waitForFileToArrive = this._loadFileAction.WaitForFileAction != null;
            // With no existing wait step, a fresh one is prepared but not attached, so the model
            // stays without one until waiting is switched on.
            this._waitForFileAction = this._waitForFileToArrive ? this._loadFileAction.WaitForFileAction : new WaitForFileAction();

            var canShowFileSystem = false;
            // This must exist before SetSourceOptionsFileStorageSiteViewModel runs, because that
            // method hands it the selector's file system view model.
            this.WaitForFileFolderOptionsViewModel = new FileFolderOptionsBaseViewModel(this._waitForFileAction, canShowFileSystem);
            this.SetSourceOptionsFileStorageSiteViewModel();

            this.DetectedFileSortOrderViewModel = new DetectedFileSortOrderViewModel(
                this._waitForFileAction.DetectedFileSortOrderList);

        }
        
        public override void InitializeAfterWizard(Integration parentIntegtration)
        {
            base.InitializeAfterWizard(parentIntegtration);
            // After wizard setup, the wait step takes the load action's name.
            this._waitForFileAction.Name = this._loadFileAction.Name;
        }

        public bool CanUseIncludeSubFolders
        {
            get
            {
                return this._canUseIncludeSubFolders;
            }

            set
            {
                this._canUseIncludeSubFolders = value;
                this.NotifyOfPropertyChange(() => this.CanUseIncludeSubFolders);
            }
        }

        public bool IncludeSubFolders
        {
            get
            {
                // Reads through the model's wait step, which is null when not waiting.
                // CanUseIncludeSubFolders tracks waiting, so the short-circuit returns false
                // instead, and the setter ignores changes in that state.
                return this.CanUseIncludeSubFolders && this._loadFileAction.WaitForFileAction.IncludeSubFolders;
            }

            set
            {
                if (!this.CanUseIncludeSubFolders)
                {
                    return;
                }

                this.UndoRedoOperation.SubmitAndExecute(
                    this._loadFileAction.WaitForFileAction.IncludeSubFolders, 
                    value,
                    (settingValue) =>
                    {
                        this._loadFileAction.WaitForFileAction.IncludeSubFolders = settingValue;
                        this.NotifyOfPropertyChange(() => this.IncludeSubFolders);
                    });
            }
        }

        public ActionTextEncoding Encoding
        {
            get
            {
                return this._loadFileAction.Encoding;
            }

            set
            {
                this.UndoRedoOperation.SubmitAndExecute(
                    this._loadFileAction.Encoding, 
                    value,
                    (settingValue) =>
                    {
                        this._loadFileAction.Encoding = settingValue;
                        this.NotifyOfPropertyChange(() => this.Encoding);
                    });
            }
        }

        public ContentDataType ContentDataType
        {
            get
            {
                return this._loadFileAction.ContentData.ContentDataType;
            }

            set
            {
                this.UndoRedoOperation.SubmitAndExecute(
                    this._loadFileAction.ContentData.ContentDataType, 
                    value, 
                    (settingValue) =>
                    {
                        this._loadFileAction.ContentData.ContentDataType = settingValue;
                        this.NotifyOfPropertyChange(() => this.ContentDataType);
                    });
            }
        }

        public bool DataInSoapMessage
        {
            get
            {
                return this._loadFileAction.ContentData.DataInSoapMessage;
            }

            set
            {
                this.UndoRedoOperation.SubmitAndExecute(
                    this.DataInSoapMessage, 
                    value,
                    (settingValue) =>
                    {
                        this._loadFileAction.ContentData.DataInSoapMessage = settingValue;
                        this.NotifyOfPropertyChange(() => this.DataInSoapMessage);
                    });
            }
        }

        public int LockedFileTimeoutSeconds
        {
            get
            {
                // The model stores milliseconds. 5000 shows as 5, and 2500 shows as 2 because
                // integer division truncates; setting 3 stores 3000.
                return this._loadFileAction.LockedFileTimeout / 1000;
            }

            set
            {
                this.UndoRedoOperation.SubmitAndExecute(
                    this._loadFileAction.LockedFileTimeout, 
                    value * 1000,
                    (settingValue) =>
                    {
                        this._loadFileAction.LockedFileTimeout = settingValue;
                        this.NotifyOfPropertyChange(() => this.LockedFileTimeoutSeconds);
                    });
            }
        }

        public bool WaitForFileToArrive
        {
            get
            {
                return this._waitForFileToArrive;
            }

            set
            {
                // Applying or undoing attaches or detaches the kept wait step, swaps the source
                // selector and updates CanUseIncludeSubFolders in one step.
                this.UndoRedoOperation.SubmitAndExecute(
                    this._waitForFileToArrive, 
                    value,
                    (settingValue) =>
                    {
                        this._waitForFileToArrive = settingValue;
                        this._loadFileAction.WaitForFileAction = this._waitForFileToArrive ? this._waitForFileAction : null;
                        this.SetSourceOptionsFileStorageSiteViewModel();
                        this.NotifyOfPropertyChange(() => this.WaitForFileToArrive);
                    });
            }
        }

        public FileStorageSiteSelectionViewModel SourceOptionsFileStorageSiteViewModel
        {
            get
            {
                return this._sourceOptionsFileStorageSiteViewModel;
            }

            private set
            {
                this._sourceOptionsFileStorageSiteViewModel = value;
                this.NotifyOfPropertyChange(() => this.SourceOptionsFileStorageSiteViewModel);
            }
        }

        public FileFolderOptionsBaseViewModel WaitForFileFolderOptionsViewModel { get; private set; }

        public PropertyChangedBase DetectedFileSortOrderViewModel { get; private set; }

        public string FileContentsVariableName
        {
            get
            {
                // The getter returns the stored name through ValidateVariableFormat, and the
                // setter stores ValidateVariableName of the input. The old value given to the undo
                // operation is therefore the formatted form.
                return VariableNameHelper.ValidateVariableFormat(this._loadFileAction.FileContentsVariableName.ToString());
            }

            set
            {
                this.UndoRedoOperation.SubmitAndExecute(
                    this.FileContentsVariableName,
                    value,
                    (settingValue) =>
                    {
                        this._loadFileAction.FileContentsVariableName = (SerializableString)VariableNameHelper.ValidateVariableName(settingValue);
                        this.NotifyOfPropertyChange(() => this.FileContentsVariableName);
                    });
            }
        }

        public string FileContentsBytesVariableName
        {
            get
            {
                // Same pattern as FileContentsVariableName, applied to the bytes variable.
                return VariableNameHelper.ValidateVariableFormat(this._loadFileAction.FileContentsBytesVariableName.ToString());
            }

            set
            {
                this.UndoRedoOperation.SubmitAndExecute(
                    this.FileContentsBytesVariableName,
                    value,
                    (settingValue) =>
                    {
                        this._loadFileAction.FileContentsBytesVariableName = (SerializableString)VariableNameHelper.ValidateVariableName(settingValue);
                        this.NotifyOfPropertyChange(() => this.FileContentsBytesVariableName);
                    });
            }
        }

        /// <summary>
        /// The scan-folder selector reads the model's wait step. That step is set whenever
        /// _waitForFileToArrive is true: the constructor derives the flag from it, and the setter
        /// attaches it before calling here. Each selector subscribes to PropertyChanged once, when
        /// it is created.
        /// </summary>
        void SetSourceOptionsFileStorageSiteViewModel()
        {
            if (!this._waitForFileToArrive)
            {
                if (this._fileStorageSiteViewModel == null)
                {
                    this._fileStorageSiteViewModel = new FileStorageSiteSelectionViewModel(this._loadFileAction.File);
                    this._fileStorageSiteViewModel.PropertyChanged += SourceOptionsFileStorageViewModel_PropertyChanged;
                }

                this.SourceOptionsFileStorageSiteViewModel = this._fileStorageSiteViewModel;
            }
            else
            {
                if (this._folderStorageSiteViewModel == null)
                {
                    this._folderStorageSiteViewModel = new FileStorageSiteSelectionViewModel(this._loadFileAction.WaitForFileAction.ScanFolder)
                    {
                        FolderLabel = Resources.FileFolderOptions_FolderToScan
                    };
 
                    this._folderStorageSiteViewModel.PropertyChanged += SourceOptionsFileStorageViewModel_PropertyChanged;
                }

                this.SourceOptionsFileStorageSiteViewModel = this._folderStorageSiteViewModel;
            }

            if (this.WaitForFileFolderOptionsViewModel != null)
            {
                // Gives the wait-for-file options the active selector's file system view model, so
                // both edit the same one; the as cast yields null for any other type.
                this.WaitForFileFolderOptionsViewModel.FileSystemViewModel = this.SourceOptionsFileStorageSiteViewModel.FileSystemViewModel as FileSystemViewModel;
            }

            this.CanUseIncludeSubFolders = this._waitForFileToArrive;
        }

        void SourceOptionsFileStorageViewModel_PropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            // Both selectors stay subscribed, so events from the inactive one are ignored.
            if (sender != this._sourceOptionsFileStorageSiteViewModel)
            {
                return;
            }
            
            if (eventArgs.PropertyName == Utility.GetPropertyName(() => this._sourceOptionsFileStorageSiteViewModel.SelectedFileEncoding))
            {
                // Written straight to the model, bypassing the undo operation and without raising
                // a notification for Encoding.
                this._loadFileAction.Encoding = this._sourceOptionsFileStorageSiteViewModel.FileDataSystem.Encoding;
            }
        }

        public override string HelpIndex
        {
            get
            {
                // Help page for this action type.
                return "Action_ReadFile.htm";
            }
        }
    }
}
