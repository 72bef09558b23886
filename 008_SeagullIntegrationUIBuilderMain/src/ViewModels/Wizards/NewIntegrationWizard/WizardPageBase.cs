/*
 * Base class for wizard pages, built on Caliburn.Micro's PropertyChangedBase for change
 * notification. CanNext and CanFinish default to whether GetNextWizardPage or
 * GetResultingIntegration return non-null; both return null here, so a page that overrides neither
 * can't advance or finish.
 */
using Caliburn.Micro;
using BarTender.Services.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Wizards.NewIntegrationWizard
{
    public abstract class WizardPageBase : PropertyChangedBase
    {
        public virtual string Title { get { return string.Empty; } }

        public virtual bool CanNext
        {
            get { return (null != GetNextWizardPage()); }
        }

        public virtual bool CanFinish
        {
            get { return (null != GetResultingIntegration()); }
        }

        public virtual WizardPageBase GetNextWizardPage()
        {
            return null;
        }

        public virtual Integration GetResultingIntegration()
        {
            return null;
        }
    }
}
