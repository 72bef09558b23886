/*
 * Converts between the notification service's option, image and result enums and the WPF
 * MessageBox button, image and result enums. ToMessageBoxButton and ToNotificationResult work as a
 * pair: the option chosen for display also decides how an OK click is read back. This lets Close
 * and RetryCancel be shown with the plain OK or OK/Cancel buttons.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Seagull.Wpf.Mvvm.Properties;

namespace Seagull.Wpf.Mvvm.Services
{
    static class NotificationExtensionMethods
    {
        public static NotificationResult ToNotificationResult(this MessageBoxResult result, NotificationResultOption option)
        {
            switch (result)
            {
                case MessageBoxResult.OK:

                    // RetryCancel is shown as OK/Cancel, so an OK click under that option means
                    // Retry. Under Close it means Close, under None it means None, and under any
                    // other option it means Ok.
                    switch (option)
                    {
                        case NotificationResultOption.Close:
                            return NotificationResult.Close;

                        case NotificationResultOption.None:
                            return NotificationResult.None;

                        case NotificationResultOption.RetryCancel:
                            return NotificationResult.Retry;

                        default:
                            return NotificationResult.Ok;
                    }

                case MessageBoxResult.Yes:
                    return NotificationResult.Yes;

                case MessageBoxResult.No:
                    return NotificationResult.No;

                case MessageBoxResult.Cancel:
                    return NotificationResult.Cancel;

                // Covers MessageBoxResult.None and any value not listed.
                default:
                    return NotificationResult.None;
            }
        }

        /// <summary>
        /// message is passed by reference because the RetryCancel case appends a resource text to
        /// the caller's string.
        /// </summary>
        public static MessageBoxButton ToMessageBoxButton(this NotificationResultOption option, ref string message)
        {
            switch (option)
            {
                case NotificationResultOption.Close:
                case NotificationResultOption.Ok:
                    return MessageBoxButton.OK;

                case NotificationResultOption.OkCancel:
                    return MessageBoxButton.OKCancel;

                case NotificationResultOption.YesNo:
                    return MessageBoxButton.YesNo;

                case NotificationResultOption.YesNoCancel:
                    return MessageBoxButton.YesNoCancel;

                case NotificationResultOption.RetryCancel:
                    // A non-empty message gets a line break first; for example, "Upload failed"
                    // becomes "Upload failed\n" followed by the resource text. A null or empty
                    // message becomes just the resource text.
                    if (!string.IsNullOrEmpty(message))
                    {
                        message += "\n";
                    }

                    message += Resources.NotificationExtensionMethods_ToMessageBoxButton_RetryCancelMessage;

                    return MessageBoxButton.OKCancel;

                // NotificationResultOption.None and any unlisted value throw here, so None cannot
                // be displayed through this method.
                default:
                    throw new InvalidEnumArgumentException(String.Format(Resources.NotificationExtensionMethods_ToMessageBoxButton_InvalidArgumentException, option.ToString()));
            }
        }

        public static MessageBoxImage ToMessageBoxImage(this NotificationImage image)
        {
            switch (image)
            {
                case NotificationImage.Information:
                    return MessageBoxImage.Asterisk;

                case NotificationImage.Warning:
                    return MessageBoxImage.Exclamation;

                case NotificationImage.Error:
                    return MessageBoxImage.Hand;

                case NotificationImage.Question:
                    return MessageBoxImage.Question;

                // Any unlisted image shows no icon.
                default:
                    return MessageBoxImage.None;
            }
        }

        /// <summary>
        /// Only Cancel, Yes and No map directly; Ok, Retry, Close, None and any other value all
        /// become MessageBoxResult.OK.
        /// </summary>
        public static MessageBoxResult ToMessageBoxResult(this NotificationResult result)
        {
            switch (result)
            {
                case NotificationResult.Cancel:
                    return MessageBoxResult.Cancel;

                case NotificationResult.Yes:
                    return MessageBoxResult.Yes;

                case NotificationResult.No:
                    return MessageBoxResult.No;

                default:
                    return MessageBoxResult.OK;
            }
        }
    }
}
