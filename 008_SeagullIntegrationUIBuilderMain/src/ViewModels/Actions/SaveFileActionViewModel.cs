/*
 * Edits a SaveFileAction: its data source, target file, save mode, locked-file timeout and path
 * variable. The target file is chosen through a FileStorageSiteSelectionViewModel that is built on
 * first use. A handler on that view model copies encoding changes into the action and reacts to
 * file system changes. Appending is only offered when CanAppendToFile is true, meaning the target
 * is a file on the local file system. The constructor and the handler both move an AppendToFile
 * mode to another mode when appending is not possible. Setters go through the undo operation.
 */
using System.ComponentModel;
using System.Linq;
using Caliburn.Micro;
using Seagull.Framework;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.IntegrationUI.Builder.Main.Utilities;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    /// <summary>
    /// Edits a SaveFileAction, keeping its save mode consistent with whether the selected target
    /// can be appended to.
    /// </summary>
    public class SaveFileActionViewModel : ActionViewModelBase
    {
        private SaveFileAction SaveFileActionEntity { get; set; }
        private FileStorageSiteSelectionViewModel _savingFileFileStorageSiteSelectionViewModel;

        public SaveFileActionViewModel(SaveFileAction integrationAction, IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {
            SaveFileActionEntity = integrationAction;
            // The source editor for a saved file includes the binary encoding option.
            var includeBinaryEncoding = true;
            DataTargetSourceViewModel = new DataTargetSourceViewModel(SaveFileActionEntity.Source, _variableListProvider, true, includeBinaryEncoding);
            // Reading CanAppendToFile creates the site selection view model. The downgrade goes
            // through the SaveMode setter, so it is submitted to the undo operation.
            if (!CanAppendToFile && SaveMode == FileActionSaveMethod.AppendToFile)
            {
                SaveMode = FileActionSaveMethod.CreateNewFileAlways;
            }
        }

        public FileStorageSiteSelectionViewModel SavingFileFileStorageSiteSelectionViewModel
        {
            get
            {
                // Built once, over a new FileDataSystem seeded with the action's encoding and
                // file. DoBrowseForSaving is set so browsing picks a file to save to.
                if (_savingFileFileStorageSiteSelectionViewModel == null)
                {
                    var fileDataSystem = new FileDataSystem { Encoding = SaveFileActionEntity.TextEncoding, File = SaveFileActionEntity.File };
                    _savingFileFileStorageSiteSelectionViewModel = new FileStorageSiteSelectionViewModel(fileDataSystem, true)
                                                          {
                                                              DoBrowseForSaving = true
                                                          };
                    _savingFileFileStorageSiteSelectionViewModel.PropertyChanged += delegate(object sender, PropertyChangedEventArgs eventArgs)
                                                                                     {
                                                                                         var fileStorageSiteSelection = sender as FileStorageSiteSelectionViewModel;
                                                                                         // Events from any other sender, or from a selection
                                                                                         // with no data system, are ignored.
                                                                                         if(fileStorageSiteSelection == null || fileStorageSiteSelection.FileDataSystem == null)
                                                                                         {
                                                                                             return;
                                                                                         }
                                                                                         if (eventArgs.PropertyName == Utility.GetPropertyName(() => fileStorageSiteSelection.SelectedFileEncoding))
                                                                                         {
                                                                                             // Only the encoding is copied into the action by
                                                                                             // this handler.
                                                                                             SaveFileActionEntity.TextEncoding = fileStorageSiteSelection.FileDataSystem.Encoding;
                                                                                         }
                                                                                         // After a file system change, a mode of AppendToFile
                                                                                         // that no longer fits becomes
                                                                                         // CreateNewFileIfNecessary. Bindings are then told
                                                                                         // to reread CanAppendToFile.
                                                                                         if (eventArgs.PropertyName == Utility.GetPropertyName(() => fileStorageSiteSelection.FileSystem))
                                                                                         {
                                                                                             if(!CanAppendToFile && SaveMode == FileActionSaveMethod.AppendToFile)
                                                                                             {
                                                                                                 SaveMode = FileActionSaveMethod.CreateNewFileIfNecessary;
                                                                                             }
                                                                                             NotifyOfPropertyChange(() => CanAppendToFile);
                                                                                         }
                                                                                     };

                }
                return _savingFileFileStorageSiteSelectionViewModel;
            }
        }

        public PropertyChangedBase DataTargetSourceViewModel { get; private set; }

        /// <summary>
        /// Stored in milliseconds and shown in seconds. Integer division truncates, so 2500 ms
        /// reads as 2. Setting 5 stores 5000.
        /// </summary>
        public int LockedFileTimeout
        {
            get { return SaveFileActionEntity.LockedFileTimeout / 1000; }// convert a file action timeout from milliseconds to seconds.
            set { UndoRedoOperation.SubmitAndExecute(LockedFileTimeout * 1000, value * 1000, 
                                delegate(int settingValue)
                                    { SaveFileActionEntity.LockedFileTimeout = settingValue; 
                                        NotifyOfPropertyChange(() => LockedFileTimeout); 
                                    });
            }
        }



        /// <summary>
        /// False for any target that is not a file. For a file target, the result depends on
        /// whether its path is on the local file system.
        /// </summary>
        public bool CanAppendToFile
        {
            get
            {
                if(!SavingFileFileStorageSiteSelectionViewModel.IsFileTarget)
                {
                    return false;
                }
                return SaveFileUtility.IsLocalFileSystem(SavingFileFileStorageSiteSelectionViewModel.FileDataSystem.File);
            }
        }

        /// <summary>
        /// Writes go through the undo operation, including the automatic downgrades from
        /// AppendToFile.
        /// </summary>
        public FileActionSaveMethod SaveMode
        {
            get { return SaveFileActionEntity.SaveMode; }
            set { UndoRedoOperation.SubmitAndExecute(SaveMode, value, 
                            delegate (FileActionSaveMethod settingValue)
                                { SaveFileActionEntity.SaveMode = settingValue;
                                    NotifyOfPropertyChange(() => SaveMode);
                                });
                }
        }

        /// <summary>
        /// Plain pass-through to the action, with the raw name stored as given and no variable-name
        /// normalisation.
        /// </summary>
        public string PathVariableName
        {
            get { return SaveFileActionEntity.PathVariableName; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(PathVariableName, value,
                              delegate(string settingValue)
                                    {
                                        SaveFileActionEntity.PathVariableName = settingValue;
                                     NotifyOfPropertyChange(() => PathVariableName);
                                    });
            }
        }

        public override string HelpIndex
        {
            get { return @"Action_WriteFile.htm"; }
        }
    }
}
