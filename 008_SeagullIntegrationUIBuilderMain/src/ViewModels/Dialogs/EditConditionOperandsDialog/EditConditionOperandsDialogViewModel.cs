using System;
using Caliburn.Micro;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Actions;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Dialogs.EditConditionOperandsDialog
{
    /// <summary>
    /// The viewmodel for the <see cref="EditConditionOperandsDialogView"/>
    /// </summary>
    public class EditConditionOperandsDialogViewModel : PropertyChangedBase, IHelpIndexProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EditConditionOperandsDialogViewModel"/> class.
        /// </summary>
        /// <param name="conditionViewModel">Reference to the <see cref="CaseActionConditionViewModel"/> to be edited</param>
        public EditConditionOperandsDialogViewModel(CaseActionConditionViewModel conditionViewModel)
        {
            // The condition is kept by reference, and the dialog edits that instance.
            CaseActionConditionViewModel = conditionViewModel;
        }

        #region -- Properties --
        /// <summary>
        /// Gets the Case Action condition to edit
        /// </summary>
        public CaseActionConditionViewModel CaseActionConditionViewModel { get; private set; }
        #endregion

        #region -- IHelpIndexProvider Implementation --

        /// <summary>
        /// Gets the help file topic for this dialog
        /// </summary>
        public virtual string HelpIndex
        {
            // Must match a topic file in the builder help. It is virtual so a derived dialog can
            // point to another page.
            get { return @"CaseAction_ConditionOperandsEdit.htm"; }
        }

        /// <summary>
        /// This method shows help for the view
        /// </summary>
        public virtual void DoHelp()
        {
            // Reads HelpIndex through the property, so an override also changes the page shown.
            Utilities.HelpHelper.ShowBuilderHelp(this.HelpIndex);
        }

        #endregion
    }

}
