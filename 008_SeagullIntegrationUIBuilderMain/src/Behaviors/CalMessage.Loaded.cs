namespace Seagull.IntegrationUI.Builder.Main.Behaviors
{
    using System.Windows;
    using Caliburn.Micro;

    internal partial class CalMessage
    {
        /// <summary>
        /// Attaches the message again once the element is loaded, so its actions are bound where
        /// the element now sits in the tree.
        /// </summary>
        private static void FrameworkElement_Loaded(object sender, RoutedEventArgs e)
        {
            var element = (FrameworkElement)sender;
            element.ClearValue(Message.AttachProperty);
            element.SetValue(Message.AttachProperty, element.GetValue(AttachProperty));
        }
    }
}
