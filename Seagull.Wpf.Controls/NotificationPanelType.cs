namespace Seagull.Wpf.Controls
{
    /// <summary>
    /// The kind of message a notification panel shows, which sets its look. Info and Information
    /// are the same kind.
    /// </summary>
    public enum NotificationPanelType
    {
        Information,
        Info = Information,
        Warning,
        Error,
        Critical,
        YesNo,
        Busy
    }
}
