/*
 * Edits a LoadFileAction through the designer, routing most property changes through
 * UndoRedoOperation and raising change notifications. A WaitForFileAction is always held, even
 * when waiting is off, so turning waiting back on restores its earlier settings. Turning waiting
 * on or off swaps the source-site view model between one bound to the action's File and one bound
 * to the wait action's ScanFolder. The swap also refreshes the folder-options view model and
 * CanUseIncludeSubFolders.
 */
using System.ComponentModel;
using Caliburn.Micro;
using Seagull.Framework.Serialization;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class LoadFileActionViewModel : ActionViewModelBase
    {
        #region [ Fields ]

        private LoadFileAction _loadFileAction;
        /// <summary>
        /// Stays non-null for the object's whole lifetime, while _loadFileAction.WaitForFileAction
        /// is null whenever waiting is off.
        /// </summary>
        private WaitForFileAction _waitForFileAction;
        private bool _canUseIncludeSubFolders;
        private bool _waitForFileToArrive;
        FileStorageSiteSelectionViewModel _sourceOptionsFileStorageSiteViewModel;
        FileStorageSiteSelectionViewModel _fileStorageSiteViewModel;
        FileStorageSiteSelectionViewModel _folderStorageSiteViewModel;

        #endregion

        #region [ Constructors ]

        public LoadFileActionViewModel(LoadFileAction integrationAction, ActionGroupViewModel parentActionGroupViewModel,
            IntegrationViewModelBase integrationViewModel, OptionsPageContainerBase optionsPageContainer)
            : base(integrationAction, parentActionGroupViewModel, integrationViewModel, optionsPageContainer)
        {
            _loadFileAction = integrationAction;
            _waitForFileToArrive = _loadFileAction.WaitForFileAction != null;
            // Creates a fresh WaitForFileAction when the loaded action had none, so the
            // folder-options and sort-order view models always get a real action.
            _waitForFileAction = _waitForFileToArrive ? _loadFileAction.WaitForFileAction : new WaitForFileAction();


            var showSourceStorageSiteModified = false;

            WaitForFileFolderOptionsViewModel = new FileFolderOptionsBaseViewModel(_waitForFileAction, showSourceStorageSiteModified);

            // Must run after WaitForFileFolderOptionsViewModel is assigned, otherwise the null
            // check inside would skip linking its FileSystemViewModel.
            SetSourceOptionsFileStorageSiteViewModel();

            DetectedFileSortOrderViewModel = new DetectedFileSortOrderViewModel(_waitForFileAction.DetectedFileSortOrderList);
        }

        #endregion

        #region [ Methods ]

        /// <summary>
        /// After a wizard has stepped through its actions this will be called.
        /// Subclasses can override to do any configuration to their view that cannot be done at construction.
        /// </summary>
        /// <param name="parentIntegtration">The integration that contains this action.</param>
        public override void InitializeAfterWizard(Integration parentIntegtration)
        {
            base.InitializeAfterWizard(parentIntegtration);
            // The name is copied even when waiting is off, so enabling waiting later carries it.
            _waitForFileAction.Name = _loadFileAction.Name;
        }

        #endregion 

        #region [ Properties ]

        public bool CanUseIncludeSubFolders
        {
            get { return _canUseIncludeSubFolders; }
            set
            {
                _canUseIncludeSubFolders = value;
                NotifyOfPropertyChange(() => CanUseIncludeSubFolders);
            }
        }

        public bool IncludeSubFolders
        {
            // CanUseIncludeSubFolders equals _waitForFileToArrive, so the short-circuit stops the
            // read of WaitForFileAction whenever it is null.
            get { return CanUseIncludeSubFolders && _loadFileAction.WaitForFileAction.IncludeSubFolders; }
            set
            {
                // Values set while waiting is off are dropped rather than recorded.
                if (CanUseIncludeSubFolders == false) return;
                // Each lambda like this writes whichever value it receives and raises the
                // notification, so it serves any value UndoRedoOperation passes back.
                UndoRedoOperation.SubmitAndExecute<bool>(_loadFileAction.WaitForFileAction.IncludeSubFolders, value, settingValue =>
                {
                    _loadFileAction.WaitForFileAction.IncludeSubFolders = settingValue;
                    NotifyOfPropertyChange(() => IncludeSubFolders);
                });
            }
        }

        public ActionTextEncoding Encoding
        {
            get { return _loadFileAction.Encoding; }
            set
            {
                UndoRedoOperation.SubmitAndExecute<ActionTextEncoding>(_loadFileAction.Encoding, value, settingValue =>
                {
                    _loadFileAction.Encoding = settingValue;
                    NotifyOfPropertyChange(() => Encoding);
                });
            }
        }

        public ContentDataType ContentDataType
        {
            get { return _loadFileAction.ContentData.ContentDataType; }
            set
            {
                UndoRedoOperation.SubmitAndExecute<ContentDataType>(_loadFileAction.ContentData.ContentDataType, value, settingValue =>
                {
                    _loadFileAction.ContentData.ContentDataType = settingValue;
                    NotifyOfPropertyChange(() => ContentDataType);
                });
            }
        }

        public bool DataInSoapMessage
        {
            get { return _loadFileAction.ContentData.DataInSoapMessage; }
            set
            {
                UndoRedoOperation.SubmitAndExecute<bool>(DataInSoapMessage, value, settingValue =>
                {
                    _loadFileAction.ContentData.DataInSoapMessage = settingValue;
                    NotifyOfPropertyChange(() => DataInSoapMessage);
                });
            }
        }

        public int LockedFileTimeoutSeconds
        {
            // LockedFileTimeout is held in milliseconds, and integer division truncates: 2500
            // reads as 2 seconds.
            get { return _loadFileAction.LockedFileTimeout / 1000; }
            set
            {
                // Converts seconds back to milliseconds: 3 becomes 3000. The old value handed over
                // is the raw millisecond figure.
                UndoRedoOperation.SubmitAndExecute<int>(_loadFileAction.LockedFileTimeout, value * 1000, settingValue =>
                {
                    _loadFileAction.LockedFileTimeout = settingValue;
                    NotifyOfPropertyChange(() => LockedFileTimeoutSeconds);
                });
            }
        }


        public bool WaitForFileToArrive
        {
            get { return _waitForFileToArrive; }
            set
            {
                UndoRedoOperation.SubmitAndExecute<bool>(_waitForFileToArrive, value, settingValue =>
                {
                    _waitForFileToArrive = settingValue;
                    // Must come before the site refresh, because the waiting branch there reads
                    // _loadFileAction.WaitForFileAction.ScanFolder.
                    _loadFileAction.WaitForFileAction = _waitForFileToArrive ? _waitForFileAction : null;
                    SetSourceOptionsFileStorageSiteViewModel();
                    NotifyOfPropertyChange(() => WaitForFileToArrive);
                });
            }
        }

        public FileStorageSiteSelectionViewModel SourceOptionsFileStorageSiteViewModel
        {
            get { return _sourceOptionsFileStorageSiteViewModel; }
            private set
            {
                _sourceOptionsFileStorageSiteViewModel = value;
                NotifyOfPropertyChange(() => SourceOptionsFileStorageSiteViewModel);
            }
        }

        public FileFolderOptionsBaseViewModel WaitForFileFolderOptionsViewModel { get; private set; }

        /// <summary>
        /// Typed as PropertyChangedBase, so the view binds to it without this class exposing its
        /// members.
        /// </summary>
        public PropertyChangedBase DetectedFileSortOrderViewModel { get; private set; }

        public string FileContentsVariableName
        {
            // The stored name is passed through ValidateVariableFormat for display, and the setter
            // passes that displayed form as the previous value.
            get { return VariableNameHelper.ValidateVariableFormat(_loadFileAction.FileContentsVariableName.ToString()); }
            set
            {
                UndoRedoOperation.SubmitAndExecute<string>(FileContentsVariableName, value, settingValue =>
                {
                    // The incoming text is normalised by ValidateVariableName before being stored
                    // as a SerializableString.
                    _loadFileAction.FileContentsVariableName = (SerializableString)VariableNameHelper.ValidateVariableName(settingValue);
                    NotifyOfPropertyChange(() => FileContentsVariableName);
                });
            }
        }

        public string FileContentsBytesVariableName
        {
            get { return VariableNameHelper.ValidateVariableFormat(_loadFileAction.FileContentsBytesVariableName.ToString()); }
            set
            {
                UndoRedoOperation.SubmitAndExecute<string>(FileContentsBytesVariableName, value, settingValue =>
                {
                    _loadFileAction.FileContentsBytesVariableName = (SerializableString)VariableNameHelper.ValidateVariableName(settingValue);
                    NotifyOfPropertyChange(() => FileContentsBytesVariableName);
                });
            }
        }

        /// <summary>
        /// Both site view models are created lazily and cached. Switching between file and folder
        /// therefore reuses the same instance and its state instead of rebuilding it.
        /// </summary>
        private void SetSourceOptionsFileStorageSiteViewModel()
        {
            if (_waitForFileToArrive == false)
            {
                if (_fileStorageSiteViewModel == null)
                {
                    _fileStorageSiteViewModel = new FileStorageSiteSelectionViewModel(_loadFileAction.File);
                    _fileStorageSiteViewModel.PropertyChanged += SourceOptionsFileStorageViewModel_PropertyChanged;
                }

                SourceOptionsFileStorageSiteViewModel = _fileStorageSiteViewModel;
            }
            else
            {
                if (_folderStorageSiteViewModel == null)
                {
                    _folderStorageSiteViewModel = new FileStorageSiteSelectionViewModel(_loadFileAction.WaitForFileAction.ScanFolder);
                    _folderStorageSiteViewModel.PropertyChanged += SourceOptionsFileStorageViewModel_PropertyChanged;
                }

                SourceOptionsFileStorageSiteViewModel = _folderStorageSiteViewModel;
            }

            if (WaitForFileFolderOptionsViewModel != null)
            {
                // The as cast yields null when the site's FileSystemViewModel is not a
                // FileSystemViewModel, and that null is assigned.
                WaitForFileFolderOptionsViewModel.FileSystemViewModel = SourceOptionsFileStorageSiteViewModel.FileSystemViewModel as FileSystemViewModel;
            }

            // Include-subfolders is only meaningful when scanning a folder for arriving files.
            CanUseIncludeSubFolders = _waitForFileToArrive;
        }


        private void SourceOptionsFileStorageViewModel_PropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            // Both cached site view models stay subscribed, so events from the one not currently
            // shown are ignored here.
            if (sender != _sourceOptionsFileStorageSiteViewModel) return;

            var propertyName = eventArgs.PropertyName;
            if (propertyName == Utility.GetPropertyName(() => _sourceOptionsFileStorageSiteViewModel.SelectedFileEncoding))
            {
                // The encoding is written straight to the action, not submitted to
                // UndoRedoOperation as the Encoding setter does.
                _loadFileAction.Encoding = _sourceOptionsFileStorageSiteViewModel.FileDataSystem.Encoding;
            }
        }

        /// <summary>
        /// Names the help page opened for this action.
        /// </summary>
        public override string HelpIndex => "Action_ReadFile.htm";

        #endregion
    }
}
