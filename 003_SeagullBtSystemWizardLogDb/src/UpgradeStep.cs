/*
 * Wizard step for the upgrade decision: it records whether its page was the last one when the user
 * moves forward, and chooses the next step from the upgrade and silent-mode settings.
 */
namespace Seagull.BtSystem.Wizard.LogDb
{
	internal class UpgradeStep : BaseWizardStep
	{
	    public UpgradeStep(IWizardPage page)
			: base(EWizardSteps.Upgrade, page)
		{
		}

		#region Overridden methods
		public override bool OnLeave(ENavigation direction)
		{
			if (!base.OnLeave(direction))
			{
				return false;
			}

			if (direction == ENavigation.Forward && m_page != null)
			{
				// The last-page flag is updated only on forward navigation when a page exists.
				m_bLast = Page.IsLast;
			}

			return true;
		}

		public override IWizardStep CalculateNext()
		{
			WizardFactory factory = WizardFactory.Instance;
			if (m_config.DoUpgrade)
			{
				return factory.CreateStep(EWizardSteps.ReadyToSetup);
			}
			else
			{
                // Support silent mode install
				if (m_config.SilentMode)
				{
					return factory.CreateStep(EWizardSteps.SetupProgress);
				}
			}

			// Without an upgrade and outside silent mode, there is no next step.
			return null;
		}
		#endregion
	}
}
