/*
 * Parameterless exception type carrying no message or extra data.
 */
using System;

namespace Seagull.Services.PrintScheduler.Server
{
    internal class ServiceImpersonationMisMatchedArchException : Exception
    {
        public ServiceImpersonationMisMatchedArchException()
        {}
    }
}
