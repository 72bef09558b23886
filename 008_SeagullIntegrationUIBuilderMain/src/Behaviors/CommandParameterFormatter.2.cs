/*
 * Defines an attached string property, Content, that copies each new value into the
 * CommandParameter of the DevExpress BarItem it is set on. On any other element the value is
 * stored but has no effect.
 */
using System.Windows;
using DevExpress.Xpf.Bars;

namespace Seagull.IntegrationUI.Builder.Main.Behaviors {
    class CommandParameterFormatter {
        #region Content

        public static string GetContent(DependencyObject obj) {
            return (string)obj.GetValue(ContentProperty);
        }

        public static void SetContent(DependencyObject obj, string value) {
            obj.SetValue(ContentProperty, value);
        }

        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.RegisterAttached("Content", typeof(string), typeof(CommandParameterFormatter), new PropertyMetadata("", (obj, e) => {
                var target = obj as BarItem;
                if (target == null) return;
                target.CommandParameter = e.NewValue;
            })
            );

        #endregion  
    }
}
