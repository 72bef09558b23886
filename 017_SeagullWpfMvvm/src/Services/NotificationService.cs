/*
 * Shows a modal message box for a notification and maps the answer back to a NotificationResult.
 * The option, the image and the default button are translated through extension methods.
 */
using System.Linq;
using System.Windows;

namespace Seagull.Wpf.Mvvm.Services
{
    /// <summary>
    /// Shows notifications as message boxes owned by the application's active window (the
    /// shell), so they stay in front of it.
    /// </summary>
    public class NotificationService : INotification
    {
        public NotificationResult Notify(string notificationMessage,
                                         string title = null,
                                         NotificationResultOption option = NotificationResultOption.Ok,
                                         NotificationImage resultImage = NotificationImage.None,
                                         NotificationResult defaultResult = NotificationResult.None)
        {
            var message = notificationMessage;
            // The option conversion takes the text by ref, so it may change the message that is
            // then shown.
            var button = option.ToMessageBoxButton(ref message);
            var image = resultImage.ToMessageBoxImage();
            var defaultButton = defaultResult.ToMessageBoxResult();

            // The owner is the active window, else the main window; with no application or no
            // window, the box is shown without an owner.
            var owner = Application.Current == null
                            ? null
                            : Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? Application.Current.MainWindow;

            var result = owner == null
                             ? MessageBox.Show(message, title ?? string.Empty, button, image, defaultButton)
                             : MessageBox.Show(owner, message, title ?? string.Empty, button, image, defaultButton);

            return result.ToNotificationResult(option);
        }
    }
}
