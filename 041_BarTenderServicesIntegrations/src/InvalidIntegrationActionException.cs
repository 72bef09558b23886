using System;
using System.Runtime.Serialization;

namespace BarTender.Services.Integrations
{
    /// <summary>
    /// Thrown when an action is to run but cannot: it failed validation, and nothing of it has run.
    /// </summary>
    [Serializable]
    public class InvalidIntegrationActionException : Exception
    {
        public InvalidIntegrationActionException(string message)
            : base(message)
        {
        }

        protected InvalidIntegrationActionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
