using System;

namespace Seagull.Scales.Configuration
{
    /// <summary>
    /// Thrown when the scales depot file cannot be read or parsed; the cause is the inner
    /// exception.
    /// </summary>
    [Serializable]
    public class ScalesDepotLoadException : Exception
    {
        public ScalesDepotLoadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Thrown when the scales depot file cannot be written; the cause is the inner exception.
    /// </summary>
    [Serializable]
    public class ScalesDepotSaveException : Exception
    {
        public ScalesDepotSaveException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
