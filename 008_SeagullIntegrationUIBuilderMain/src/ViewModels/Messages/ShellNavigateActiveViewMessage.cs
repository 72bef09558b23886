using Caliburn.Micro;
using Seagull.IntegrationUI.Builder.Main.ViewModels;


namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Messages
{
    /// <summary>
    /// A message to notify shell view to navigate active view.
    /// </summary>
    public class ShellNavigateActiveViewMessage
    {
        #region Types

        /// <summary>
        /// Determines which view should be activated.
        /// </summary>
        public enum ViewID
        {
            /// <summary>
            /// Blank view.
            /// </summary>
            Start,

            /// <summary>
            /// IntegrationViewModel
            /// > IntegrationActionsViewModel
            ///   > StartActionsLibraryViewModel
            ///   > IntegrationActionOptionsViewModel
            ///     > IntegrationActionDataViewModel
            ///     > IntegrationActionOtherActionsViewModel
            ///         > IntegrationActionMessagingViewModel
            ///         > IntegrationActionSerializationViewModel
            ///         > IntegrationActionLogViewModel
            ///             > CurrentLogViewModel
            ///             > OutputLogViewModel
            /// </summary>
            Integration,
        }

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ShellNavigateActiveViewMessage"/> class.
        /// </summary>
        /// <param name="viewID">The view ID.</param>
        public ShellNavigateActiveViewMessage(ViewID viewID)
        {
            // Used for Start, which carries no screen; IntegrationScreen stays null, so handlers
            // must allow null.
            this._viewID = viewID;
            this._integrationScreen = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShellNavigateActiveViewMessage"/> class.
        /// </summary>
        /// <param name="viewID">The view ID.</param>
        /// <param name="integrationScreen">The integration screen.</param>
        public ShellNavigateActiveViewMessage(ViewID viewID, Screen integrationScreen)
        {
            // Carries the IntegrationViewModel screen to show with the view ID. Nothing here
            // checks that the screen matches the ID.
            this._viewID = viewID;
            this._integrationScreen = integrationScreen;
        }

        #endregion
        #region Properties

        /// <summary>
        /// Gets ths ID of the view to show.
        /// </summary>
        public ViewID ID { get { return _viewID; } }

        /// <summary>
        /// Gets the screen of IntegrationViewModel.
        /// </summary>
        public Screen IntegrationScreen
        {
            // Null when the message was built with the single-argument constructor.
            get { return _integrationScreen; }
        }

        #endregion
        #region Private Members

        /// <summary>
        /// Set only by the constructors; there are no setters.
        /// </summary>
        private ViewID _viewID;
        private Screen _integrationScreen;

        #endregion
    }
}
