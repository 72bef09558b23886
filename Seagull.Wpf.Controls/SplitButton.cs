using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace Seagull.Wpf.Controls
{
    /// <summary>
    /// A button with a drop-down arrow: clicking the content raises Click, clicking the arrow opens
    /// the button's ContextMenu below it.
    /// </summary>
    public class SplitButton : Button
    {
        private const string TemplateXaml =
            "<ControlTemplate TargetType='Button' xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'>" +
            "<Border Background='{TemplateBinding Background}' BorderBrush='{TemplateBinding BorderBrush}' BorderThickness='1' Padding='2'>" +
            "<DockPanel><Button x:Name='PART_Arrow' DockPanel.Dock='Right' Content='&#x25BE;' Margin='2,0,0,0'/>" +
            "<ContentPresenter VerticalAlignment='Center'/></DockPanel></Border></ControlTemplate>";

        public SplitButton()
        {
            Template = (ControlTemplate)XamlReader.Parse(TemplateXaml);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            Button arrow = GetTemplateChild("PART_Arrow") as Button;
            if (arrow != null)
            {
                arrow.Click += Arrow_Click;
            }
        }

        private void Arrow_Click(object sender, RoutedEventArgs e)
        {
            // Handled, so that the arrow's click does not reach this button's Click handlers.
            e.Handled = true;
            if (ContextMenu != null)
            {
                ContextMenu.PlacementTarget = this;
                ContextMenu.Placement = PlacementMode.Bottom;
                ContextMenu.IsOpen = true;
            }
        }
    }
}
