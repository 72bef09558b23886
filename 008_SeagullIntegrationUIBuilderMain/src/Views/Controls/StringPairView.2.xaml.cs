/*
 * View for editing string pairs whose two column headers can be set from markup. Both headers are
 * dependency properties that default to resource texts for a variable name and a value. The view
 * can therefore be bound or styled with other header texts without code changes.
 */
namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    using DevExpress.Xpf.Grid;

    using Seagull.IntegrationUI.Builder.Main.Properties;
    using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;

    /// <summary>
    /// Interaction logic for StringPairView.xaml
    /// </summary>
    public partial class StringPairView : StringPairViewBase
    {
        /// <summary>
        /// The default is read from resources once, when the type's static fields initialize. A
        /// resource value that changes later does not alter this default.
        /// </summary>
        public static readonly DependencyProperty KeyColumnHeaderProperty =
            DependencyProperty.Register(
                "KeyColumnHeader",
                typeof(string),
                typeof(StringPairView),
                new UIPropertyMetadata(Resources.DataTargetSourceView_VariableName));

        /// <summary>
        /// Same as the key header: the value-column default is captured once from resources at type
        /// initialization.
        /// </summary>
        public static readonly DependencyProperty ValueColumnHeaderProperty =
            DependencyProperty.Register(
                "ValueColumnHeader",
                typeof(string),
                typeof(StringPairView),
                new UIPropertyMetadata(Resources.DataTargetSourceView_Value));

        public StringPairView()
        {
            this.InitializeComponent();
        }

        public string KeyColumnHeader
        {
            get { return (string)GetValue(KeyColumnHeaderProperty); }
            set { SetValue(KeyColumnHeaderProperty, value); }
        }

        public string ValueColumnHeader
        {
            get { return (string)GetValue(ValueColumnHeaderProperty); }
            set { SetValue(ValueColumnHeaderProperty, value); }
        }
    }
}
