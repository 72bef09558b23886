/*
 * Chooses the wizard's second step from where the server and database are hosted.
 */
namespace Seagull.BtSystem.Wizard.LogDb
{
	internal class WelcomeStep : BaseWizardStep
	{
		public WelcomeStep(IWizardPage page) : base(EWizardSteps.Welcome, page)
		{
		}

		#region Public methods
		public override IWizardStep CalculateNext()
		{
			WizardFactory factory = WizardFactory.Instance;
			// A remote host goes to server selection first, regardless of licence.
			if (m_config.BssHostIsRemote)
			{
				return factory.CreateStep(EWizardSteps.SQLSelectServer);
			}
			else if (m_config.IsNonExpiredProfessional() && m_config.BssDBIsLocal)
			{
				// A non-expired professional setup with a local database goes to instance
				// installation; every other case goes to the connect-or-install step.
				return factory.CreateStep(EWizardSteps.SQLInstallInstance);
			}
			else
			{
				return factory.CreateStep(EWizardSteps.SQLConnectOrInstall);
			}
		}
		#endregion
	}
}
