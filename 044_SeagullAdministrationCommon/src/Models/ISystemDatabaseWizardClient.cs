namespace Seagull.Administration.Common.Models
{
    /// <summary>
    /// Triggers running of the System Database Wizard window, as a 
    /// separate process. Provides properties used for making assessments
    /// whether the wizard should be opened in some UI state or opened
    /// in minimized (tray icon only) mode. Defines notification properties
    /// which are automatically raised (PropertyChanged) event.
    /// </summary>
    public interface ISystemDatabaseWizardClient
    {
        /// <summary>
        /// Launches the wizard process and shows the window UI.
        /// </summary>
        void LaunchDatabaseWizard();
    }
}
