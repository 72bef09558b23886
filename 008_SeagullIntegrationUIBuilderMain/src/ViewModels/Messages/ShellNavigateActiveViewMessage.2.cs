namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Messages
{
    using Caliburn.Micro;

    /// <summary>
    /// Sepecifies to messenger the view ID to switch to
    /// </summary>
    public class ShellNavigateActiveViewMessage
    {
        #region Fields

        /// <summary>
        /// Identifies the view the shell should switch to.
        /// </summary>
        private ViewID _viewID;
        /// <summary>
        /// Stays null when the message targets the start view, which has no integration screen.
        /// </summary>
        private Screen _integrationScreen;

        #endregion Fields

        #region Constructor(s)

        /// <summary>
        /// Use this overload for targets with no integration screen, such as Start.
        /// </summary>
        public ShellNavigateActiveViewMessage(ViewID viewID)
        {
            _viewID = viewID;
            _integrationScreen = null;
        }

        public ShellNavigateActiveViewMessage(ViewID viewID, Screen integrationScreen)
        {
            _viewID = viewID;
            _integrationScreen = integrationScreen;
        }

        #endregion Constructor(s)

        #region Properties

        /// <summary>
        /// Gets the ID.
        /// </summary>
        public ViewID ID
        {
            get
            {
                return _viewID;
            }
        }

        /// <summary>
        /// Gets the integration screen. This might be null if the main task checklist is selected.
        /// </summary>
        public Screen IntegrationScreen
        {
            get
            {
                return _integrationScreen;
            }
        }

        #endregion Properties

        #region ViewID enum

        /// <summary>
        /// Start has no associated screen. Integration normally comes with the screen to activate.
        /// </summary>
        public enum ViewID
        {
            Start,
            Integration,
        }

        #endregion ViewID enum
    }
}
