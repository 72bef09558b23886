using System.Drawing;

namespace Seagull.BtSystem.Wizard.LogDb
{
    /// <summary>
    /// The wizard form as the pages see it: it blocks input during background work, drives
    /// navigation and changes the Back, Next and Cancel buttons.
    /// </summary>
    public interface IWizardController
    {
        /// <summary>
        /// Shows the busy state and disables the buttons and the page until ResumeControl.
        /// </summary>
        void SurrenderControl();

        /// <summary>
        /// Ends the busy state and navigates as if Next (Forward) or Back (Backward) was clicked.
        /// </summary>
        void ResumeControl(ENavigation direction);

        void ResetNavigationButtons();

        void UpdateNavigationButtons(NavigationButtonEventArgs args);

        /// <summary>
        /// Turns the message boxes of logged errors on or off.
        /// </summary>
        void EnableVisibleMessages(bool bOnOff);

        void ShowWaitMode(bool bOnOff);

        Rectangle ClientRectangle { get; }
    }

    /// <summary>
    /// A page of the wizard, shown while its step is current.
    /// </summary>
    public interface IWizardPage
    {
        string Title { get; }

        /// <summary>
        /// True when the wizard ends on this page.
        /// </summary>
        bool IsLast { get; }

        /// <summary>
        /// Called when the page is entered; bRefresh when it is entered again without moving.
        /// False keeps the wizard from showing it.
        /// </summary>
        bool Activate(ENavigation direction, bool bRefresh);

        /// <summary>
        /// Called when the page is left; false keeps the wizard on the page.
        /// </summary>
        bool Deactivate(ENavigation direction);

        void Enable(bool bOnOff);

        void OnFormEvent(EFormNotification notification);

        /// <summary>
        /// Called whenever the application is idle while the page is shown.
        /// </summary>
        void OnIdle();
    }

    /// <summary>
    /// A step of the wizard: its page, what happens when it is entered and left, and which step
    /// follows it.
    /// </summary>
    internal interface IWizardStep
    {
        EWizardSteps Id { get; }

        IWizardPage Page { get; }

        bool IsLast { get; }

        bool OnEnter(ENavigation direction, bool bRefresh);

        bool OnLeave(ENavigation direction);

        /// <summary>
        /// The step that follows; null when there is none.
        /// </summary>
        IWizardStep CalculateNext();
    }
}
