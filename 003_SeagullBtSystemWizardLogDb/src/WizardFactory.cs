/*
 * Builds the wizard's steps from their ids, each with its page. Every step and its page are built
 * once, on first request, and kept in a cache until ClearCache, so moving back and forth reuses
 * the same pages. Pages receive Container and the shared WizardConfiguration when they are built,
 * so Container must be set before the first CreateStep. Page titles come from shared or local
 * string resources, with the step's name as the last fallback. Message pages take their text from
 * a resource named after the step.
 */
using System.Collections.Generic;
using Seagull.BtSystem.BtStringResources;

namespace Seagull.BtSystem.Wizard.LogDb
{
    /// <summary>
    /// Builds each step of the wizard with its page, once per run: a step asked for again is
    /// taken from the cache, so its page keeps what the user entered.
    /// </summary>
    internal sealed class WizardFactory
    {
        /// <summary>
        /// The single instance is created when the class is first used and lives for the whole
        /// process.
        /// </summary>
        private static readonly WizardFactory m_instance = new WizardFactory();
        /// <summary>
        /// Holds one step per id, and through it the step's page, for as long as the cache is not
        /// cleared.
        /// </summary>
        private readonly Dictionary<EWizardSteps, IWizardStep> m_cache = new Dictionary<EWizardSteps, IWizardStep>();

        private WizardFactory()
        {
        }

        public static WizardFactory Instance
        {
            get { return m_instance; }
        }

        /// <summary>
        /// The wizard form the pages are shown in.
        /// </summary>
        public IWizardController Container { get; set; }

        /// <summary>
        /// After clearing, the next CreateStep builds new pages with none of the user's entries;
        /// the old steps are no longer referenced by the factory.
        /// </summary>
        public void ClearCache()
        {
            m_cache.Clear();
        }

        public IWizardStep CreateStep(EWizardSteps id)
        {
            IWizardStep step;
            // A cached step is returned as it is, even if Container has changed since it was
            // built.
            if (m_cache.TryGetValue(id, out step))
                return step;

            // The page is built before the step because every step wraps its page.
            IWizardPage page = CreatePage(id);
            switch (id)
            {
                case EWizardSteps.Welcome:
                    step = new WelcomeStep(page);
                    break;
                case EWizardSteps.SQLConnectOrInstall:
                    step = new SQLConnectOrInstallStep(page);
                    break;
                case EWizardSteps.SQLInstallInstance:
                    step = new SQLInstallInstanceStep(page);
                    break;
                case EWizardSteps.SQLDownload:
                    step = new SQLDownloadStep(page);
                    break;
                case EWizardSteps.SQLSelectServer:
                    step = new SQLSelectServerStep(page);
                    break;
                case EWizardSteps.SelectDB:
                    step = new SelectDBStep(page);
                    break;
                case EWizardSteps.NewDBName:
                    step = new DBNameStep(page);
                    break;
                case EWizardSteps.Upgrade:
                    step = new UpgradeStep(page);
                    break;
                case EWizardSteps.Maintenance:
                case EWizardSteps.RemoteMaintenance:
                    // Both maintenance steps are plain steps that go straight on to ReadyToSetup.
                    step = new FixedWizardStep(id, page, EWizardSteps.ReadyToSetup);
                    break;
                case EWizardSteps.ReadyToSetup:
                    step = new ReadyToSetupStep(page);
                    break;
                case EWizardSteps.SetupProgress:
                    step = new SetupProgressStep(page);
                    break;
                default:
                    // The failure pages end the wizard.
                    step = new FixedWizardStep(id, page, null);
                    break;
            }

            // The step is cached only after it has been built, so a constructor that throws leaves
            // nothing in the cache.
            m_cache[id] = step;
            return step;
        }

        public static string GetPageTitle(EWizardSteps id)
        {
            switch (id)
            {
                case EWizardSteps.Welcome:
                    return BtStrings.IDS_SYSTEM_DATABASE_WIZARD_FULLNAME;
                case EWizardSteps.SQLConnectOrInstall:
                    return BtStrings.IDS_WIZARD_CONNECTION_TYPE;
                case EWizardSteps.SQLSelectServer:
                    return BtStrings.IDS_WIZARD_DB_INFORMATION;
                case EWizardSteps.NewDBName:
                    return BtStrings.IDS_WIZARD_NEW_DB;
                default:
                    // For example, EWizardSteps.Upgrade looks up "IDS_PAGE_Upgrade"; if that
                    // string is missing, the title is the enum name "Upgrade".
                    return Resources.ResourceManager.GetString("IDS_PAGE_" + id, Resources.Culture) ?? id.ToString();
            }
        }

        private IWizardPage CreatePage(EWizardSteps id)
        {
            // Every page works on the same configuration singleton that Program filled from the
            // command line.
            WizardConfiguration config = WizardConfiguration.Instance;
            string title = GetPageTitle(id);
            switch (id)
            {
                case EWizardSteps.Welcome:
                    WelcomePage welcome = new WelcomePage(title, true, false, Container, config);
                    welcome.Message = Resources.IDS_MSG_Welcome;
                    return welcome;
                case EWizardSteps.SQLConnectOrInstall:
                    return new SQLConnectOrInstallPage(title, Container, config);
                case EWizardSteps.SQLSelectServer:
                    return new SQLSelectServerPage(title, Container, config);
                case EWizardSteps.SelectDB:
                    return new SelectDBPage(title, Container, config);
                case EWizardSteps.NewDBName:
                    return new DBNamePage(title, Container, config);
                case EWizardSteps.Upgrade:
                    return new UpgradePage(title, Container, config);
                case EWizardSteps.Maintenance:
                case EWizardSteps.RemoteMaintenance:
                    // One page class serves both maintenance steps, and the flag is true only for
                    // RemoteMaintenance.
                    return new MaintenancePage(title, id == EWizardSteps.RemoteMaintenance, Container, config);
                case EWizardSteps.SetupProgress:
                    return new SetupProgressPage(title, Container, config);
                case EWizardSteps.SQLInstallFail:
                case EWizardSteps.UnprivilegedUser:
                case EWizardSteps.UnprivilegedUpgrader:
                    // These three steps get failure message pages; every other unlisted step gets
                    // an informational one.
                    return CreateMessagePage(id, title, true, config);
                default:
                    return CreateMessagePage(id, title, false, config);
            }
        }

        /// <summary>
        /// The message of each page is named after its step (IDS_MSG_SQLDownload, ...) and may
        /// name the installer ({0}), the server ({1}) and the database ({2}).
        /// </summary>
        private MessagePage CreateMessagePage(EWizardSteps id, string title, bool bFailure, WizardConfiguration config)
        {
            MessagePage page = new MessagePage(title, false, bFailure, Container, config);
            // The failure flag also decides whether the title image is shown.
            page.IsFailure = bFailure;
            page.ShowTitleImage = bFailure;
            // A missing message gives an empty string, so the page shows no text instead of
            // failing in string.Format.
            string message = Resources.ResourceManager.GetString("IDS_MSG_" + id, Resources.Culture) ?? string.Empty;
            // For example, a message "Connect to {1}" with server SRV1 shows "Connect to SRV1".
            // Unused arguments are ignored, but a literal brace in a message must be doubled, or
            // Format throws.
            page.Message = string.Format(message, config.SqlInstallerPath, config.FinalDataSourceName, config.FinalDatabaseName);
            return page;
        }
    }
}
