namespace Seagull.Wpf.Mvvm.Services
{
    /// <summary>
    /// Shows a message to the user and tells which button closed it.
    /// </summary>
    public interface INotification
    {
        /// <summary>
        /// Shows the message and waits until the user closes it.
        /// </summary>
        /// <param name="notificationMessage">The message.</param>
        /// <param name="title">The title of the message window.</param>
        /// <param name="option">The buttons shown.</param>
        /// <param name="resultImage">The icon shown.</param>
        /// <param name="defaultResult">The button that Enter presses.</param>
        /// <returns>The button that closed the message.</returns>
        NotificationResult Notify(string notificationMessage,
                                  string title = null,
                                  NotificationResultOption option = NotificationResultOption.Ok,
                                  NotificationImage resultImage = NotificationImage.None,
                                  NotificationResult defaultResult = NotificationResult.None);
    }
}
