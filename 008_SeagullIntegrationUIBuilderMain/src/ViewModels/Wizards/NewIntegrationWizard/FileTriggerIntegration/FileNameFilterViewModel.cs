/*
 * Wizard page where the user sets a file trigger integration's file name filter. Filter text and
 * filter type are read and written directly on the integration object. The page can finish only
 * while the filter is non-empty.
 */
using Seagull.IntegrationUI.Builder.Main.Properties;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Wizards.NewIntegrationWizard.FileTriggerIntegration
{
    public class FileNameFilterViewModel : WizardPageBase
    {
        private global::BarTender.Services.Integrations.Integrations.FileTriggerIntegration _fileIntegration;

        public FileNameFilterViewModel(global::BarTender.Services.Integrations.Integrations.FileTriggerIntegration fileIntegration)
        {
            _fileIntegration = fileIntegration;

            // An empty filter defaults to "*.txt"; it is set through the property so CanFinish is
            // notified as well.
            if (string.IsNullOrEmpty(Filter))
            {
                Filter = "*.txt";
            }
        }

        public string ScanFolder
        {
            get
            {
                return _fileIntegration.ScanFolder.Path;
            }
        }

        public string Filter
        {
            get { return _fileIntegration.Filter; }
            set
            {
                _fileIntegration.Filter = value;

                // We need to change the validation when the string changes.
                NotifyOfPropertyChange(() => Filter);
                // CanFinish depends on Filter, so it must be re-notified with every filter change.
                NotifyOfPropertyChange(() => CanFinish);
            }
        }

        public bool FilterUseRegularExpression
        {
            get { return _fileIntegration.FilterType == FilterType.RegularExpression; }
            set
            {
                // Only two types are set: true selects RegularExpression and false selects
                // DosPattern.
                if (value)
                    _fileIntegration.FilterType = FilterType.RegularExpression;
                else
                    _fileIntegration.FilterType = FilterType.DosPattern;

                NotifyOfPropertyChange(() => FilterUseRegularExpression);
            }
        }

        public override string Title
        {
            get
            {
                return string.Format(Resources.IntegrationTitleName, ((IntegrationAction)_fileIntegration).Name);
            }
        }

        public override bool CanFinish
        {
            get
            {
                return !string.IsNullOrEmpty(Filter);
            }
        }

        /// <summary>
        /// Returns the same integration object this page edited in place.
        /// </summary>
        public override Integration GetResultingIntegration()
        {
            return _fileIntegration;
        }
    }
}
