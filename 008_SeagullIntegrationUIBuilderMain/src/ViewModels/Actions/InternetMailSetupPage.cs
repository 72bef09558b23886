namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    /// <summary>
    /// The numbers are page positions in mail setup: POP3 first, then SMTP, then Advanced.
    /// </summary>
    public enum InternetMailSetupPage
    {
        /// <summary>
        /// Pop3 Setup Page
        /// </summary>
        Pop3 = 0,
        /// <summary>
        /// Smtp Page
        /// </summary>
        Smtp = 1,
        /// <summary>
        /// Advanced Page
        /// </summary>
        Advanced = 2
    }
}
