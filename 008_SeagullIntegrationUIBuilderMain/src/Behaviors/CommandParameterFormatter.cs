using System.Windows;
using DevExpress.Xpf.Bars;

namespace Seagull.IntegrationUI.Builder.Main.Behaviors
{
    /// <summary>
    /// Attached property that copies a string into a DevExpress BarItem's CommandParameter.
    /// </summary>
    internal class CommandParameterFormatter
    {
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.RegisterAttached(
            "Content", typeof(string), typeof(CommandParameterFormatter),
            new PropertyMetadata("", (obj, e) =>
                {
                    // On elements other than a BarItem, the value is stored but has no effect.
                    BarItem barItem = obj as BarItem;
                    if (barItem == null)
                    {
                        return;
                    }

                    // Event such is needed so when new values for the Commandparameter is set during run time the commandparameter is set again
                    barItem.CommandParameter = e.NewValue;
                })
                );

        public static string GetContent(DependencyObject obj)
        {
            return (string)obj.GetValue(ContentProperty);
        }

        public static void SetContent(DependencyObject obj, string value)
        {
            obj.SetValue(ContentProperty, value);
        }
    }
}
