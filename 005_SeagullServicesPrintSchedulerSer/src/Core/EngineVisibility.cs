namespace Seagull.Services.PrintScheduler.Server.Core
{
    /// <summary>
    /// Whether the print engines show their windows when the service runs in a console
    /// (the "EngineVisibility" attribute of the configuration's Console element).
    /// </summary>
    public enum EngineVisibility
    {
        /// <summary>
        /// The engines show no window.
        /// </summary>
        None
    }
}
