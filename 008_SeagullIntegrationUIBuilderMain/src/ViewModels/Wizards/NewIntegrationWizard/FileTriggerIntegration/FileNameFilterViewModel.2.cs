/*
 * Wizard page that edits a file trigger integration's filter in place. Filter and its regex flag
 * write straight to the integration, and finishing is allowed once the filter is non-empty. The
 * same integration object is returned as the wizard's result.
 */
using System.Linq.Expressions;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Integrations;
using Seagull.IntegrationUI.Builder.Main.Properties;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Wizards.NewIntegrationWizard.FileTriggerIntegration
{
    public class FileNameFilterViewModel: WizardPageBase
    {
        private global::BarTender.Services.Integrations.Integrations.FileTriggerIntegration _fileIntegration;

        public FileNameFilterViewModel(global::BarTender.Services.Integrations.Integrations.FileTriggerIntegration fileIntegration)
        {
            _fileIntegration = fileIntegration;
            // An empty filter gets *.txt through the setter, so its notifications fire too.
            if (string.IsNullOrEmpty(Filter))
            {
                Filter = "*.txt";
            }
        }

        public string ScanFolder
        {
            get { return _fileIntegration.ScanFolder.Path; }
        }

        public string Filter
        {
            get { return _fileIntegration.Filter; }
            set 
            { 
                _fileIntegration.Filter = value;
                NotifyOfPropertyChange(() => Filter);
                // CanFinish depends on Filter, so the view must re-query it; for example, clearing
                // the filter disables finishing.
                NotifyOfPropertyChange(() => CanFinish);
            }
        }

        public bool FilterUseRegularExpression
        {
            // Any filter type other than Regex reads as false.
            get { return _fileIntegration.FilterType == FilterType.Regex; }
            set 
            { 
                if (value)
                {
                    _fileIntegration.FilterType = FilterType.Regex;
                }
                else
                {
                    // Clearing the flag sets Simple, whatever type was set before.
                    _fileIntegration.FilterType = FilterType.Simple;
                }
                NotifyOfPropertyChange(() => FilterUseRegularExpression);
            }
        }

        public override string Title
        {
            get { return string.Format(Resources.IntegrationTitleName, _fileIntegration.Name); }
        }

        public override bool CanFinish
        {
            get { return !string.IsNullOrEmpty(Filter); }
        }

        public override Integration GetResultingIntegration()
        {
            return _fileIntegration;
        }
    }
}
