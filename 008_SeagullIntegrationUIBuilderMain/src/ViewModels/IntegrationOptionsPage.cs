using System;
using System.Collections.ObjectModel;

using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
	/// <summary>
	/// Options tree node that wraps a view model. It always has no parent, and it offers no new,
	/// copy, cut, paste, delete, move or duplicate actions: every Execute method is empty and every
	/// CanExecute returns false.
	/// </summary>
	public class IntegrationOptionsPage : IOptionsPage, IHelpIndexProvider
	{
		/// <summary>
		/// optionsPageName must be non-empty. viewModel and viewContext are stored as given, even
		/// when null.
		/// </summary>
		public IntegrationOptionsPage(string optionsPageName, IOptionsPageViewModel viewModel, string viewContext = null)
		{
			if (string.IsNullOrEmpty(optionsPageName))
				throw new ArgumentNullException("OptionsPageName");

			OptionsPageName = optionsPageName;
			ViewModel = viewModel;
			ViewContext = viewContext;
			ChildPages = new ObservableCollection<IOptionsPage>();

			// Pages start expanded so their ChildPages show.
			IsExpanded = true;
		}

		/// <summary>
		/// Gets or sets the name for this options page.
		/// </summary>
		/// <value>The options page name.</value>
		public string OptionsPageName { get; private set; }

		/// <summary>
		/// Gets the option page view model.
		/// </summary>
		/// <value>The model.</value>
		public IOptionsPageViewModel ViewModel { get; private set; }

		/// <summary>
		/// Gets the view context.
		/// </summary>
		/// <value>The view context.</value>
		public string ViewContext { get; private set; }

		/// <summary>
		/// Gets the child pages.
		/// </summary>
		/// <value>The child pages.</value>
		public ObservableCollection<IOptionsPage> ChildPages { get; private set; }

		/// <summary>
		/// Gets the parent for this options page.
		/// </summary>
		/// <value>The parent.</value>
		public IOptionsPage OptionsParent
		{
			get { return null; }
		}

		/// <summary>
		/// Gets a value indicating whether this instance is an action group.
		/// </summary>
		/// <value><c>true</c> if this instance is action group; otherwise, <c>false</c>.</value>
		public bool IsActionGroup
		{
			get { return false; }
		}

		/// <summary>
		/// Gets a value indicating whether this instance can be moved.
		/// </summary>
		/// <value><c>true</c> if this instance is action movable; otherwise, <c>false</c>.</value>
		public bool IsActionMovable
		{
			get { return false; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is expanded.
		/// </summary>
		/// <value><c>true</c> if this instance is expanded; otherwise, <c>false</c>.</value>
		public bool IsExpanded { get; set; }

		/// <summary>
		/// Executes the new action.
		/// </summary>
		public void ExecuteNew()
		{
		}

		public bool CanExecuteNew
		{
			get { return false; }
		}

		public void ExecuteCopy()
		{
		}

		public bool CanExecuteCopy
		{
			get { return false; }
		}

		public void ExecuteCut()
		{
		}

		public bool CanExecuteCut
		{
			get { return false; }
		}

		public void ExecutePaste()
		{
		}

		public bool CanExecutePaste
		{
			get { return false; }
		}

		public void ExecuteDelete()
		{
		}

		public bool CanExecuteDelete
		{
			get { return false; }
		}

		public void ExecuteMoveUp()
		{
		}

		public bool CanExecuteMoveUp
		{
			get { return false; }
		}

		public void ExecuteMoveDown()
		{
		}

		public bool CanExecuteMoveDown
		{
			get { return false; }
		}

		public void ExecuteDuplicate()
		{
		}

		public bool CanExecuteDuplicate
		{
			get { return false; }
		}

		/// <summary>
		/// Picks the help topic from the view model's type. Integration pages take their topic from
		/// the page name with spaces removed, so a page named "Trigger Settings" maps to
		/// "PropertyPage_TriggerSettings.htm".
		/// </summary>
		public virtual string HelpIndex
		{
			get
			{
				if (string.IsNullOrEmpty(OptionsPageName))
					return HelpHelper.DefaultHelpIndex;

				if (ViewModel is IntegrationViewModelBase)
				{
					// The record detection page does not follow the name pattern, so it maps to a
					// fixed topic.
					if (OptionsPageName == Resources.DatabaseIntegration_NewRecordDetection)
						return "PropertyPage_RecordDetection.htm";

					return "PropertyPage" + "_" + OptionsPageName.Replace(" ", string.Empty) + ".htm";
				}

				if (ViewModel is IntegrationVariableOptionsViewModel)
					return "PropertyPage_Variables.htm";

				if (ViewModel is IntegrationGeneralOptionsViewModel)
					return "PropertyPage_Integration.htm";

				// Any other view model type falls back to the default topic.
				return HelpHelper.DefaultHelpIndex;
			}
		}

		/// <summary>
		/// Shows the help.
		/// </summary>
		public virtual void DoHelp()
		{
			HelpHelper.ShowBuilderHelp(HelpIndex);
		}
	}
}
