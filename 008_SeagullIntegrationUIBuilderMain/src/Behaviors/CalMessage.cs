/*
 * Defines an attached string property "Attach" that an element can carry and mirrors it onto
 * Caliburn.Micro's Message.Attach property. Changing the value also adds or removes the class's
 * Loaded handler on the element, so the two properties and the handler change together.
 */
namespace Seagull.IntegrationUI.Builder.Main.Behaviors
{
    using System.Windows;
    using Caliburn.Micro;

    internal partial class CalMessage
    {
        /// <summary>
        /// The default value is null, and OnAttachChanged runs on every change, including the first
        /// time it is set from XAML.
        /// </summary>
        public static readonly DependencyProperty AttachProperty =
            DependencyProperty.RegisterAttached("Attach", typeof(string), typeof(CalMessage),
                                                new UIPropertyMetadata(null, OnAttachChanged));

        #region Getters/Setters

        public static string GetAttach(FrameworkElement frameworkElement)
        {
            return (string)frameworkElement.GetValue(AttachProperty);
        }

        public static void SetAttach(FrameworkElement frameworkElement, string value)
        {
            frameworkElement.SetValue(AttachProperty, value);
        }

        #endregion

        #region Event Controls
        private static void OnAttachChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {

            // Only FrameworkElement targets are handled, because the Loaded event is needed; other
            // dependency objects are ignored.
            var element = depObj as FrameworkElement;
            if (element == null)
            {
                return;
            }

            // A non-empty string turns the mirror on; null or an empty string turns it off.
            if (!string.IsNullOrEmpty(e.NewValue as string))
            {
                element.SetValue(Message.AttachProperty, element.GetValue(AttachProperty));
                // Removing before adding keeps exactly one Loaded subscription, even when the
                // value is changed several times on the same element.
                element.Loaded -= FrameworkElement_Loaded;
                element.Loaded += FrameworkElement_Loaded;
            }
            else
            {
                // Clearing the value, rather than setting it to null, removes the local value from
                // Caliburn's property.
                element.ClearValue(Message.AttachProperty);
                element.Loaded -= FrameworkElement_Loaded;
            }
        }
        #endregion
    }
}
