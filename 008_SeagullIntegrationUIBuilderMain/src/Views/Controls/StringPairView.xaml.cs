/*
 * Code-behind for a key/value pair editor that adds two bindable column header texts on top of its
 * base control. Both headers default to localized resource strings and can be overridden per use
 * from XAML or from code.
 */
using System.Windows;
using Seagull.Wpf.Controls;
using Seagull.Wpf.ViewModels;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    public partial class StringPairView : StringPairViewBase
    {

        #region DependencyProperties
        /// <summary>
        /// The default caption is read from the resources once, when the type's static fields are
        /// initialized. A later change of UI culture does not alter this default, only values set
        /// explicitly.
        /// </summary>
        public static readonly DependencyProperty KeyColumnHeaderProperty =
            DependencyProperty.Register(
                "KeyColumnHeader", typeof(string), typeof(StringPairView),
                new UIPropertyMetadata(Properties.Resources.DataTargetSourceView_VariableName));

        public static readonly DependencyProperty ValueColumnHeaderProperty =
            DependencyProperty.Register(
                "ValueColumnHeader", typeof(string), typeof(StringPairView),
                new UIPropertyMetadata(Properties.Resources.DataTargetSourceView_Value));
        #endregion
        #region Constructor
        public StringPairView()
        {
            InitializeComponent();
        }
        #endregion
        #region Properties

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

        #endregion
    }
}
