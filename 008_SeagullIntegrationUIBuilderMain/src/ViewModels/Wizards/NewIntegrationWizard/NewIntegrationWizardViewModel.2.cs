/*
 * Dialog that runs the new-integration wizard as a stack of pages, starting with the integration
 * selection page. Next pushes the page the current one returns, and Back pops the last. The result
 * comes from whichever page is on top when the dialog closes.
 */
using System.Collections.Generic;
using System.Linq;
using BarTender.Services.Integrations;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Views;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Caliburn.Micro;
using Ninject;
using Seagull.IntegrationUI.Builder.Main.Utilities;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Wizards.NewIntegrationWizard
{
    public class NewIntegrationWizardViewModel : Screen, IHelpIndexProvider
    {
        private List<WizardPageBase> _wizardPages = new List<WizardPageBase>();

        public NewIntegrationWizardViewModel()
        {
            var selectIntegrationViewModel = new SelectIntegrationViewModel()
            {
                FinishEventTrigger = () => Finish()
            };
            _wizardPages.Add(selectIntegrationViewModel);
        }

        public WizardPageBase CurrentWizardPage
        {
            get {return _wizardPages.Last();}
        }

        public string Title
        {
            get
            {
                var title = Resources.NewIntegrationWizard_DefaultTitlePrefix;
                // An empty page title leaves just the prefix; otherwise, for example, prefix "X"
                // and page "Y" give "X - Y".
                if (string.IsNullOrEmpty(CurrentWizardPage.Title))
                {
                    return title;
                }
                return string.Format("{0} - {1}", title, CurrentWizardPage.Title);
            }
        }

        public bool CanBack
        {
            // The first page is never removed, because Back is offered only while at least two
            // pages are stacked.
            get { return _wizardPages.Count > 1; }
        }

        public void Back()
        {
            _wizardPages.RemoveAt(_wizardPages.Count - 1);
            // Page, title and back state all derive from the stack, so each change raises all
            // three.
            NotifyOfPropertyChange(() => CurrentWizardPage);
            NotifyOfPropertyChange(() => Title);
            NotifyOfPropertyChange(() => CanBack);
        }

        public void Next()
        {
            _wizardPages.Add(CurrentWizardPage.GetNextWizardPage());
            NotifyOfPropertyChange(() => CurrentWizardPage);
            NotifyOfPropertyChange(() => Title);
            NotifyOfPropertyChange(() => CanBack);
        }
            
        public void Finish()
        {
            // Closes the screen with a true result.
            TryClose(true);
        }

        public Integration GetResultingIntegration()
        {
            return CurrentWizardPage.GetResultingIntegration();
        }

        public virtual string HelpIndex
        {
            get { return "NewIntegrationDialog.htm"; }
        }

        public virtual void DoHelp()
        {
            HelpHelper.ShowBuilderHelp(HelpIndex);
        }
    }
}
