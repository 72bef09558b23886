using System;
using Caliburn.Micro;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Common.ViewModels;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
	/// <summary>
	/// Action view model for the DeleteFile action.
	/// </summary>
   public class DeleteFileActionViewModel : FileActionViewModelBase
   {
		/// <summary>
		/// Kept as the concrete DeleteFileAction so its File can be read without a cast; the base
		/// class receives the same instance.
		/// </summary>
		DeleteFileAction _deleteFileAction;

      #region Constructors

      /// <summary>
      /// Initializes a new instance of the <see cref="DeleteFileActionViewModel"/> class.
      /// </summary>
      /// <param name="integrationAction">The integration action.</param>
      /// <param name="parentActionGroupViewModel">The parent action group view model.</param>
      /// <param name="integrationViewModel">The integration view model.</param>
      /// <param name="optionsPageContainer">The pages for option window</param>
      public DeleteFileActionViewModel(DeleteFileAction integrationAction,
         ActionGroupViewModel parentActionGroupViewModel, IntegrationViewModelBase integrationViewModel,
         OptionsPageContainerBase optionsPageContainer)
         : base(integrationAction, parentActionGroupViewModel, integrationViewModel, optionsPageContainer)
      {
			// Must be assigned before SourceFile is built, because the selection view model reads
			// _deleteFileAction.File.
			_deleteFileAction = integrationAction;
			// The selection view model wraps the action's own File object, so edits made through
			// it land on the action.
			SourceFile = new FileStorageSiteSelectionViewModel(_deleteFileAction.File);
		}

      #endregion

      #region Public Properties

      /// <summary>
      /// Gets the help index to the current view model.
      /// </summary>
      /// <value>The help index.</value>
      public override string HelpIndex
      {
         get
         {
            // Help topic file opened for this action; it must match a page name in the help set.
            return "Action_DeleteFile.htm";
         }
      }

      #endregion
   }
}
