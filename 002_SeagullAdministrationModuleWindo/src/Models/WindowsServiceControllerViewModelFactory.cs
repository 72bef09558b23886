/*
 * Builds one controller view model per Windows service by wrapping the shared pipe client and
 * process status in a new ServiceControlClient keyed by the service name, then handing that client
 * to the view model with its display text.
 */
using NamedPipeWrapper;
using Seagull.Administration.Module.WindowsServices.ViewModels;
using Seagull.Framework.OS;
using Seagull.WindowsServices.Common;
using Seagull.WindowsServices.Client;

namespace Seagull.Administration.Module.WindowsServices.Models
{
    public class WindowsServiceControllerViewModelFactory
    {
        public WindowsServiceControllerViewModel CreateWindowsServiceControllerViewModel(string serviceName, string serviceTitle, string serviceDescription, NamedPipeClient<ServiceResponse, ServiceRequest> pipeClient, IProcessWrapperStatus processStatus)
        {
            ServiceControlClient client = new ServiceControlClient(serviceName, pipeClient, processStatus);
            return new WindowsServiceControllerViewModel(serviceName, serviceTitle, serviceDescription, client);
        }
    }
}
