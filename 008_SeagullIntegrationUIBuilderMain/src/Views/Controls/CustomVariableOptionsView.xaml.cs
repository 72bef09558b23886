/*
 * Code-behind for a DevExpress LayoutGroup that declares three dependency properties so XAML can
 * set or bind them: two message strings defaulting to empty and a CanSelectVariables flag
 * defaulting to false. The constructor only loads the XAML layout.
 */
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.Views;
using System.Windows;
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    /// <summary>
    /// Interaction logic for CustomVariableOptionsView.xaml
    /// </summary>
    public partial class CustomVariableOptionsView : DevExpress.Xpf.LayoutControl.LayoutGroup
    {
        /// <summary>
        /// WPF bindings and XAML set a registered property through the property system directly and
        /// bypass the CLR wrapper, so the wrapper below must do nothing besides GetValue and
        /// SetValue.
        /// </summary>
        public static readonly DependencyProperty VariableNotReferencedMessageProperty =
            DependencyProperty.Register("VariableNotReferencedMessage", typeof(string), typeof(CustomVariableOptionsView), new PropertyMetadata(string.Empty));

        public string VariableNotReferencedMessage
        {
            get
            {
                return (string)GetValue(VariableNotReferencedMessageProperty);
            }
            set
            {
                SetValue(VariableNotReferencedMessageProperty, value);
            }
        }

        /// <summary>
        /// This property is registered like the message above, with an empty string as its default.
        /// </summary>
        public static readonly DependencyProperty VariableReferencedMessageProperty =
            DependencyProperty.Register("VariableReferencedMessage", typeof(string), typeof(CustomVariableOptionsView), new PropertyMetadata(string.Empty));

        public string VariableReferencedMessage
        {
            get
            {
                return (string)GetValue(VariableReferencedMessageProperty);
            }
            set
            {
                SetValue(VariableReferencedMessageProperty, value);
            }
        }

        /// <summary>
        /// The default is false, so variable selection stays off unless XAML or a binding sets it.
        /// </summary>
        public static readonly DependencyProperty CanSelectVariablesProperty =
            DependencyProperty.Register("CanSelectVariables", typeof(bool), typeof(CustomVariableOptionsView), new PropertyMetadata(false));

        public bool CanSelectVariables
        {
            get
            {
                return (bool)GetValue(CanSelectVariablesProperty);
            }
            set
            {
                SetValue(CanSelectVariablesProperty, value);
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CustomVariableOptionsView()
        {
            this.InitializeComponent();
        }
    }
}
