namespace Seagull.IntegrationUI.Management.ViewModels.Interfaces
{
    /// <summary>
    /// A dialog with a help topic in a help file.
    /// </summary>
    public interface IHelpIndexProvider
    {
        /// <summary>
        /// The help topic of the dialog.
        /// </summary>
        string HelpIndex { get; }

        /// <summary>
        /// The help file.
        /// </summary>
        string HelpPath { get; set; }

        /// <summary>
        /// Shows the help topic.
        /// </summary>
        void DoHelp();
    }
}
