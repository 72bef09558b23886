namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    using System.Windows;

    /// <summary>
    /// A Caliburn Micro binding support view for the custom variables.
    /// </summary>
    public partial class CustomVariableOptionsView
    {
        /// <summary>
        /// Dependency property for the <see cref="VariableNotReferencedMessage"/> property.
        /// </summary>
        public static readonly DependencyProperty VariableNotReferencedMessageProperty = DependencyProperty.Register("VariableNotReferencedMessage", typeof(string), typeof(CustomVariableOptionsView), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Dependency property for the <see cref="VariableReferencedMessage"/> property.
        /// </summary>
        public static readonly DependencyProperty VariableReferencedMessageProperty = DependencyProperty.Register("VariableReferencedMessage", typeof(string), typeof(CustomVariableOptionsView), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Initializes an instance of <see cref="CustomVariableOptionsView"/>.
        /// </summary>
        public CustomVariableOptionsView()
        {
            // Loads the XAML-defined content for this custom variable options view.
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the message to display when the DataSource action variable is not referenced by another action.
        /// </summary>
        public string VariableNotReferencedMessage
        {
            get { return (string)GetValue(VariableNotReferencedMessageProperty); }
            set { SetValue(VariableNotReferencedMessageProperty, value); }
        }

        /// <summary>
        /// Gets or sets the message to display when the DataSource action variable is referenced by another action.
        /// </summary>
        public string VariableReferencedMessage
        {
            get { return (string)GetValue(VariableReferencedMessageProperty); }
            set { SetValue(VariableReferencedMessageProperty, value); }
        }
    }
}
