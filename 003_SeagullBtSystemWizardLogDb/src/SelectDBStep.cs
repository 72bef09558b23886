/*
 * Wizard step that follows the choice between creating a new log database and using an existing
 * one. On a forward leave it records in the shared configuration whether an upgrade is needed,
 * asking the engine only for an existing database. CalculateNext reads those flags: a new database
 * goes to NewDBName, an existing one needing an upgrade goes to Upgrade or UnprivilegedUpgrader,
 * and any other case goes to ReadyToSetup.
 */
namespace Seagull.BtSystem.Wizard.LogDb
{
    using Seagull.BtSystem.Support;

    #region SelectDBStep Class

    internal class SelectDBStep : BaseWizardStep
    {
        public SelectDBStep(IWizardPage page)
            : base(EWizardSteps.SelectDB, page)
        {
        }

        public override bool OnLeave(ENavigation direction)
        {
            // Base class verification
            if (!base.OnLeave(direction))
            {
                return false;
            }

            if (ENavigation.Forward == direction)
            {
                if (m_config.CreateNewDatabase)
                {
                    m_config.UpgradeRequired = false;        // Starting a clean install is not an upgrade
                }
                else
                {
                    // Ask the engine if an upgrade is required
                    WizardEngine engine = WizardEngine.Instance;
                    // The backward-compatibility flag is read from the engine right after
                    // DatabaseUpgradeRequired and copied with it.
                    m_config.UpgradeRequired = engine.DatabaseUpgradeRequired();
                    m_config.UpgradeIsBackwardsCompatible = engine.UpgradeIsBackwardsCompatible;
                }
            }

            return true;
        }

        public override IWizardStep CalculateNext()
        {
            WizardFactory factory = WizardFactory.Instance;
            // UpgradeRequired is set by a forward OnLeave, so the route is only current after
            // OnLeave has run.
            if (m_config.CreateNewDatabase)
            {
                return factory.CreateStep(EWizardSteps.NewDBName);
            }
            else
            {
                if (m_config.UpgradeRequired)
                {
                    // CanUpgrade is checked against FinalDatabaseName. When it returns false, the
                    // upgrade goes to the UnprivilegedUpgrader step.
                    if (!m_config.ServerCharacteristics.CanUpgrade(m_config.FinalDatabaseName, true))
                    {
                        return factory.CreateStep(EWizardSteps.UnprivilegedUpgrader);
                    }
                    return factory.CreateStep(EWizardSteps.Upgrade);
                }
            }

            return factory.CreateStep(EWizardSteps.ReadyToSetup);
        }
    }

    #endregion

}
