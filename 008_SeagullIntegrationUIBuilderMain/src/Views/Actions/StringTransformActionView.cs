namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    /// <summary>
    /// Interaction logic for StringTransformActionView.xaml
    /// </summary>
    public partial class StringTransformActionView
    {
        /// <summary>
        /// Initializes an instance of a <see cref="StringTransformActionView"/>.
        /// </summary>
        public StringTransformActionView()
        {
            // Loads the XAML-defined content for this string transform action view.
            InitializeComponent();
        }
    }
}
