/*
 * Dialog view model for a new-integration wizard that keeps its pages as a stack. The last page is
 * current. Next pushes whatever page the current one returns, Back pops the top page, and Finish
 * closes the dialog with a true result. The integration-selection page starts the stack and can
 * trigger Finish itself. The resulting integration comes from whichever page is current when
 * asked.
 */
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using BarTender.Services.Integrations;
using Seagull.Wpf.Mvvm;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Wizards.NewIntegrationWizard
{
    public class NewIntegrationWizardViewModel : Screen, IHelpIndexProvider
    {
        #region Constructors

        public NewIntegrationWizardViewModel()
            : this(null)
        {
        }

        List<WizardPageBase> _wizardPages = new List<WizardPageBase>();

        public NewIntegrationWizardViewModel(IntegrationInfo selectedIntegrationInfo)
        {
            // FinishEventTrigger calls Finish, so the selection page can close the wizard without
            // a Next step.
            var selectIntegrationViewModel = new SelectIntegrationViewModel()
            {
                FinishEventTrigger = () => Finish()
            };
            // The page lists its own entries; the one of the same integration type is selected.
            selectIntegrationViewModel.SelectedIntegrationInfo = selectIntegrationViewModel.IntegrationInfoList.Find(
                info => selectedIntegrationInfo != null && info.Type == selectedIntegrationInfo.Type);

            _wizardPages.Add(selectIntegrationViewModel);
        }

        #endregion

        #region Presentation Model

        public WizardPageBase CurrentWizardPage
        {
            // CanBack is true only with more than one page, so following it keeps the first page
            // on the stack.
            get { return _wizardPages.Last(); }
        }

        public string Title
        {
            get
            {
                var title = Resources.NewIntegrationWizard_DefaultTitlePrefix;
                // Produces "prefix - page title", or the prefix alone when the current page has no
                // title.
                if (string.IsNullOrEmpty(CurrentWizardPage.Title))
                {
                    return title;
                }
                else
                {
                    return string.Format("{0} - {1}", title, CurrentWizardPage.Title);
                }
            }
        }

        #endregion

        #region Methods

        public bool CanBack
        {
            get { return _wizardPages.Count > 1; }
        }

        public void Back()
        {
            _wizardPages.RemoveAt(_wizardPages.Count - 1);

            // Current page, title and CanBack all depend on the stack, so each is re-notified.
            NotifyOfPropertyChange(() => CurrentWizardPage);
            NotifyOfPropertyChange(() => Title);
            NotifyOfPropertyChange(() => CanBack);
        }

        public void Next()
        {
            // The current page decides which page follows it.
            _wizardPages.Add(CurrentWizardPage.GetNextWizardPage());

            NotifyOfPropertyChange(() => CurrentWizardPage);
            NotifyOfPropertyChange(() => Title);
            NotifyOfPropertyChange(() => CanBack);
        }

        public void Finish()
        {
            // TryClose(true) closes the screen with a true dialog result.
            TryClose(true);
        }

        public Integration GetResultingIntegration()
        {
            // Asks the current page, so finishing from the first page returns that page's
            // integration.
            return CurrentWizardPage.GetResultingIntegration();
        }

        #endregion

        #region Help

        public virtual string HelpIndex
        {
            get
            {
                return "NewIntegrationDialog.htm";
            }
        }

        public virtual void DoHelp()
        {
            HelpHelper.ShowBuilderHelp(HelpIndex);
        }

        public bool CanExecuteHelp
        {
            get { return true; }
        }

        public void ExecuteHelp()
        {
            DoHelp();
        }

        #endregion
    }
}
