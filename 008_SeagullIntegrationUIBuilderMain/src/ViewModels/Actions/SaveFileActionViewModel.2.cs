/*
 * Edits a save-file action: the properties read from the wrapped SaveFileAction and write through
 * UndoRedoOperation.SubmitAndExecute. The constructor builds a data-source view model over the
 * action's Source. A file-location picker is created on first access from a copy of the action's
 * file and encoding, and only its encoding changes are copied back to the action.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Seagull.Framework;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.IntegrationUI.Builder.Main.Views;
using PropertyChangedBase = Caliburn.Micro.PropertyChangedBase;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
	public class SaveFileActionViewModel:ActionViewModelBase
	{
		#region Private Fields
		private FileStorageSiteSelectionViewModel _savingFileFileStorageSiteSelectionViewModel;
		#endregion

		#region Private Properties
		private SaveFileAction SaveFileActionEntity { get; set; }
		#endregion

		#region Public Properties

		public FileStorageSiteSelectionViewModel SavingFileFileStorageSiteSelectionViewModel
		{
			get
			{
				// Built lazily and only once; the FileDataSystem is a fresh object filled from the
				// action, so edits made in the picker reach the action only through the handler
				// below.
				if (_savingFileFileStorageSiteSelectionViewModel == null)
				{
					FileDataSystem fileDataSystem = new FileDataSystem();
					fileDataSystem.Encoding = SaveFileActionEntity.TextEncoding;
					fileDataSystem.File = SaveFileActionEntity.File;

					_savingFileFileStorageSiteSelectionViewModel = new FileStorageSiteSelectionViewModel(fileDataSystem, true) {DoBrowseForSaving = true};

					_savingFileFileStorageSiteSelectionViewModel.PropertyChanged += (sender, eventArgs) =>
					{
						var fileStorageSiteSelection = sender as FileStorageSiteSelectionViewModel;
						// Events from a sender of another type, or from one without a
						// FileDataSystem, are ignored.
						if(fileStorageSiteSelection == null || fileStorageSiteSelection.FileDataSystem == null)
							return;

						// Only a change named like SelectedFileEncoding is acted on, and the
						// encoding is then read from the picker's FileDataSystem rather than from
						// the selected pair.
						if (eventArgs.PropertyName == Utility.GetPropertyName<KeyValuePair<ActionTextEncoding, string>>(() => fileStorageSiteSelection.SelectedFileEncoding))
							SaveFileActionEntity.TextEncoding = fileStorageSiteSelection.FileDataSystem.Encoding;
					};
				}
				return _savingFileFileStorageSiteSelectionViewModel;
			}
		}

		public PropertyChangedBase DataTargetSourceViewModel{get; private set;}

		/// <summary>
		/// The action stores milliseconds while this property exposes whole seconds. Integer
		/// division truncates, so 2500 ms reads as 2, and setting 5 stores 5000.
		/// </summary>
		public int LockedFileTimeout
		{
			get { return SaveFileActionEntity.LockedFileTimeout/1000; }
			set
			{
				UndoRedoOperation.SubmitAndExecute(LockedFileTimeout * 1000, value * 1000,
				settingValue =>
				{
					SaveFileActionEntity.LockedFileTimeout = settingValue;
					NotifyOfPropertyChange(() => LockedFileTimeout);
				});
			}
		}

		public FileActionSaveMethod SaveMode
		{
			get { return SaveFileActionEntity.SaveMode; }
			set
			{
				UndoRedoOperation.SubmitAndExecute(SaveMode, value, settingValue =>
				{
					SaveFileActionEntity.SaveMode = settingValue;
					NotifyOfPropertyChange(() => SaveMode);
				});
			}
		}

		public string PathVariableName
		{
			get { return SaveFileActionEntity.PathVariableName; }
			set
			{
				UndoRedoOperation.SubmitAndExecute(PathVariableName,value, settingValue =>
				{
					SaveFileActionEntity.PathVariableName = settingValue;
					NotifyOfPropertyChange(() => PathVariableName);
				});
			}
		}
		#endregion
		#region Constructor
		public SaveFileActionViewModel(SaveFileAction integrationAction, ActionGroupViewModel parentActionGroupViewModel,
			IntegrationViewModelBase integrationViewModel, OptionsPageContainerBase optionsPageContainer)
			: base(integrationAction, parentActionGroupViewModel, integrationViewModel, optionsPageContainer)
		{
			SaveFileActionEntity = integrationAction;

			// Unlike the batch action page, this source list is built with internal variables
			// included.
			const bool includeInternalVariables = true;
			DataTargetSourceViewModel = new DataTargetSourceViewModel(SaveFileActionEntity.Source, _variableListProvider, false, includeInternalVariables);
		}
		#endregion

		public override string HelpIndex
		{
			get { return "Action_WriteFile.htm"; }
		}

    }
}
