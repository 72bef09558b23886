namespace Seagull.WindowsServices.Interfaces
{
    /// <summary>
    /// State of a Windows service as the admin console and the service helper report it.
    /// </summary>
    public enum WindowsServiceControllerStatus
    {
        Unavailable,

        Stopped,

        Starting,

        Stopping,

        Running,

        ContinuePending,

        PausePending,

        Paused,

        ServicePaused,

        HoldIndefinitely,

        Failed
    }
}
