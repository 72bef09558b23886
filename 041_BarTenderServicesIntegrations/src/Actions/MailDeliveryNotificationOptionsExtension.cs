using System.Net.Mail;
using Seagull.Framework.Extensions;

namespace BarTender.Services.Integrations.Actions
{
    /// <summary>
    /// Provides extension code for the <see cref="MailDeliveryNotificationOptions" />.
    /// </summary>
    internal static class MailDeliveryNotificationOptionsExtension
    {
        /// <summary>
        /// Returns the corresponding <see cref="DeliveryNotificationOptions" /> value.
        /// </summary>
        /// <param name="mailDeliveryNotificationOptions">Mail delivery notification option.</param>
        /// <returns><see cref="DeliveryNotificationOptions" />.</returns>
        internal static DeliveryNotificationOptions ToDeliveryNotificationOptions(this MailDeliveryNotificationOptions mailDeliveryNotificationOptions)
        {
            // The cast keeps the numeric value, so MailDeliveryNotificationOptions must match
            // DeliveryNotificationOptions value for value. Anything that makes the check throw
            // maps to None.
            try
            {
                mailDeliveryNotificationOptions.ThrowIfNotDefined();
                return (DeliveryNotificationOptions) mailDeliveryNotificationOptions;
            }
            catch
            {
                return DeliveryNotificationOptions.None;
            }
        }
    }
}
