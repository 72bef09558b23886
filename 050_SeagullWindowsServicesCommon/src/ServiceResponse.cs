/*
 * Copies a service controller's name, install state, status, error flag and message into a
 * serializable object whose values cannot change after construction.
 */
using System;
using Seagull.WindowsServices.Interfaces;
namespace Seagull.WindowsServices.Common
{
    [Serializable]
    public class ServiceResponse
    {
        /// <summary>
        /// Each controller property is read once, so later controller changes are not reflected; a
        /// null controller throws NullReferenceException before the other constructor runs.
        /// </summary>
        public ServiceResponse(IWindowsServiceController controller) :
            this(controller.ServiceName, controller.IsServiceInstalled, controller.ServiceStatus, controller.HasServiceError, controller.ServiceMessage)
        { 
        }
        public ServiceResponse(string name, bool isServiceInstalled, WindowsServiceControllerStatus status, bool hasError, string message)
        {
            ServiceName = name;
            IsServiceInstalled = isServiceInstalled;
            ServiceStatus = status;
            HasServiceError = hasError;
            ServiceMessage = message;
        }


        public string ServiceName { get; private set; }

        public WindowsServiceControllerStatus ServiceStatus { get; private set; }

        public bool HasServiceError { get; private set; }

        public string ServiceMessage { get; private set; }

        public bool IsServiceInstalled { get; private set; }
    }
}
