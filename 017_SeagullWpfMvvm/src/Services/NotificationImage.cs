namespace Seagull.Wpf.Mvvm.Services
{
    /// <summary>
    /// The icon a notification shows. Notification, Ok and None show none.
    /// </summary>
    public enum NotificationImage
    {
        None,
        Information,
        INFORMATION = Information,
        Warning,
        WARNING = Warning,
        Exclamation = Warning,
        Error,
        Question,
        Notification,
        Ok
    }
}
