using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    /// <summary>
    /// A label shown as a hyperlink that runs a command when clicked.
    /// </summary>
    public class HyperlinkLabel : TextBlock
    {
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(HyperlinkLabel));

        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(HyperlinkLabel));

        public static readonly DependencyProperty CanBeActivatedInToolbarOnlyProperty =
            DependencyProperty.Register("CanBeActivatedInToolbarOnly", typeof(bool), typeof(HyperlinkLabel));

        private readonly Hyperlink _hyperlink = new Hyperlink();

        public HyperlinkLabel()
        {
            var text = new Run();
            text.SetBinding(Run.TextProperty, new Binding("Label") { Source = this });
            _hyperlink.Inlines.Add(text);
            _hyperlink.SetBinding(Hyperlink.CommandProperty, new Binding("Command") { Source = this });
            Inlines.Add(_hyperlink);

            // A link that may only be used in a toolbar stays disabled anywhere else.
            Loaded += (sender, e) => _hyperlink.IsEnabled = !CanBeActivatedInToolbarOnly || Parent is ToolBar;
        }

        /// <summary>
        /// Gets or sets the text of the link.
        /// </summary>
        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command the link runs.
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the link can be activated only when it is shown in a toolbar.
        /// </summary>
        public bool CanBeActivatedInToolbarOnly
        {
            get { return (bool)GetValue(CanBeActivatedInToolbarOnlyProperty); }
            set { SetValue(CanBeActivatedInToolbarOnlyProperty, value); }
        }
    }
}
