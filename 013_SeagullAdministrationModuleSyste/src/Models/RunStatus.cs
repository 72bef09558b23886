namespace Seagull.Administration.Module.SystemDb.Models
{
    /// <summary>
    /// The outcome of a maintenance run.
    /// </summary>
    public enum RunStatus
    {
        Success,
        Failure,
        InProgress
    }
}
