/*
 * Carries a request that names a service and one action from ServiceRequestType. Marked
 * Serializable, with both values fixed at construction through private setters.
 */
using System;

namespace Seagull.WindowsServices.Common
{
    [Serializable]
    public class ServiceRequest
    {
        /// <summary>
        /// No validation is done, so a null or empty serviceName is stored as given.
        /// </summary>
        public ServiceRequest(string serviceName, ServiceRequestType requestType)
        {
            ServiceName = serviceName;
            RequestType = requestType;
        }

        public string ServiceName { get; private set; }

        public ServiceRequestType RequestType { get; private set; }
    }

    public enum ServiceRequestType
    {
        StartService,

        StopService,

        RestartService,

        GetServiceStatus,

        SubscribeToStatusUpdates,

        UnsubscribeToStatusUpdates
    }
}
