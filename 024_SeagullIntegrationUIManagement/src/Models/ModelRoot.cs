/*
 * Exposes an injected IntegrationServerCollection as a bindable root model: Ninject supplies it
 * through the constructor, and replacing it later raises a change notification through
 * SetProperty.
 */
using Ninject;
using Seagull.Services.Deployment;
using Seagull.Wpf.Mvvm;

namespace Seagull.IntegrationUI.Management.Models
{
    public class ModelRoot : PropertyNotifierBase
    {
        IntegrationServerCollection _integrationServerCollection;

        [Inject]
        public ModelRoot(IntegrationServerCollection integrationServerCollection)
        {
            _integrationServerCollection = integrationServerCollection;
        }

        public IntegrationServerCollection IntegrationServerCollection
        {
            get { return _integrationServerCollection; }
            set { SetProperty(ref _integrationServerCollection, value, (() => IntegrationServerCollection)); }
        }
    }
}
