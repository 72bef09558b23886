/*
 * Code-behind for a control with two string dependency properties, a built-in variables title and
 * description, whose defaults come from localized resources and which XAML can bind or override.
 */
using System.Windows;
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    /// <summary>
    /// Interaction logic for VariableOptionsView.xaml
    /// </summary>
    public partial class VariableOptionsView : UserControl
    {
        #region Constructors (1)

        public VariableOptionsView()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Properties (2)

       
        /// <summary>
        /// Registered with a resource string as default, so the title shows localized text unless a
        /// binding or setter replaces it.
        /// </summary>
        public static readonly DependencyProperty BuiltInVariablesTitleProperty
            = DependencyProperty.Register(
            "BuiltInVariablesTitle",
            typeof(string),
            typeof(VariableOptionsView),
            new PropertyMetadata(Properties.Resources.VariablesOptions_Title_BuiltIn_Integration_Variables));

        public string BuiltInVariablesTitle
        {
            // Bindings call GetValue and SetValue directly rather than going through this wrapper,
            // so logic added here would be skipped.
            get { return (string)GetValue(BuiltInVariablesTitleProperty); }
            set { SetValue(BuiltInVariablesTitleProperty, value); }
        }

        /// <summary>
        /// Same pattern as the title, defaulting to the localized description text.
        /// </summary>
        public static readonly DependencyProperty BuiltInVariableDescriptionProperty
            = DependencyProperty.Register(
            "BuiltInVariableDescription",
            typeof(string),
            typeof(VariableOptionsView),
            new PropertyMetadata(Properties.Resources.VariablesOptions_BuiltIn_Integration_Variables_Description));

        public string BuiltInVariableDescription
        {
            get { return (string)GetValue(BuiltInVariableDescriptionProperty); }
            set { SetValue(BuiltInVariableDescriptionProperty, value); }
        }

        #endregion Properties


    }
}
