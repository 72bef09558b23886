/*
 * Holds the summary page shown just before the setup runs. When the page is entered, Summary
 * builds its text from the choices stored in the shared configuration, and the step always leads
 * on to the setup progress step.
 */
namespace Seagull.BtSystem.Wizard.LogDb
{
    /// <summary>
    /// The last page before the setup runs: it sums up what the setup will do, as chosen on the
    /// pages before it.
    /// </summary>
    internal class ReadyToSetupStep : FixedWizardStep
    {
        /// <summary>
        /// The third argument fixes the next step, so Next on this page always goes to
        /// SetupProgress.
        /// </summary>
        public ReadyToSetupStep(IWizardPage page)
            : base(EWizardSteps.ReadyToSetup, page, EWizardSteps.SetupProgress)
        {
        }

        public override bool OnEnter(ENavigation direction, bool bRefresh)
        {
            MessagePage page = m_page as MessagePage;
            // The text is rebuilt on a normal entry only, so a refresh keeps the summary that is
            // already shown.
            if (page != null && !bRefresh)
                page.Message = Summary(m_config);

            return base.OnEnter(direction, bRefresh);
        }

        internal static string Summary(WizardConfiguration config)
        {
            string action;
            // The checks run in order of priority: creating a database wins over creating only the
            // schema, and that wins over an upgrade. Connecting to an existing database is the
            // action when none of these is set.
            if (config.CreateNewDatabase)
                action = Resources.IDS_ACTION_CREATE;
            else if (config.CreateSchemaOnly)
                action = Resources.IDS_ACTION_SCHEMA;
            else if (config.UpgradeRequired)
                action = Resources.IDS_ACTION_UPGRADE;
            else
                action = Resources.IDS_ACTION_CONNECT;

            // With Windows authentication the Windows user is shown, because no SQL login name
            // applies.
            string login = (config.SqlAuthenticationType == ESqlAuthenticationType.Windows) ?
                WizardConfiguration.WindowsUser : config.UserName;
            // The format arguments are {0} the server, {1} the database, {2} the login and {3} the
            // action, so the IDS_READY_SUMMARY text must use those indexes.
            return string.Format(Resources.IDS_READY_SUMMARY, config.FinalDataSourceName, config.FinalDatabaseName, login, action);
        }
    }
}
