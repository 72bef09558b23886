namespace Seagull.Services.PrintScheduler.Server.Data
{
    /// <summary>
    /// How the print engines are restarted while running recovery (the "RestartEngineMethod"
    /// attribute of the configuration's PrintEngine element).
    /// </summary>
    public enum RestartEngineMethod
    {
        /// <summary>
        /// An engine is restarted only after it failed.
        /// </summary>
        OnlyOnFailure
    }
}
