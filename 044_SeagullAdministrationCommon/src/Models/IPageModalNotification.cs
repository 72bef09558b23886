namespace Seagull.Administration.Common.Models
{
    using Seagull.Wpf.Controls;

    /// <summary>
    /// Contract for properties required for a modal notification blocking UI.
    /// </summary>
    public interface IPageModalNotification
    {
        /// <summary>
        /// Gets a value indicating whether modal notification is required. 
        /// </summary>
        bool ShowModalNotification { get; }

        /// <summary>
        /// Gets a value type for modal notifications when one is required. 
        /// </summary>
        NotificationPanelType ModalNotificationType { get; }

        /// <summary>
        /// Gets a text description for modal notifications when one is required. 
        /// </summary>
        string ModalNotificationText { get; }

        /// <summary>
        /// Called when the user clicks on a modal notification's hyperlink, when one is displayed.
        /// </summary>
        /// <param name="hyperlinkId">The id of the hyperlink which was clicked. Defined by the model.</param>
        void OnHyperlinkClick(string hyperlinkId);
    }
}
