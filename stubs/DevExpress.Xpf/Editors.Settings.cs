// Stand-in for DevExpress WPF: DevExpress.Xpf.Editors.Settings, editor settings a grid column or filter clause builds its cell editor from.
using System.Windows;

namespace DevExpress.Xpf.Editors.Settings
{
    /// <summary>Describes the editor a grid cell or filter value uses.</summary>
    public abstract class BaseEditSettings : FrameworkContentElement
    {
    }

    public class TextEditSettings : BaseEditSettings
    {
        public static readonly DependencyProperty AllowLogicalLineBreakProperty = Dp.Register<TextEditSettings, bool>("AllowLogicalLineBreak");

        /// <summary>Whether Enter starts a new line in the cell text.</summary>
        public bool AllowLogicalLineBreak
        {
            get { return (bool)GetValue(AllowLogicalLineBreakProperty); }
            set { SetValue(AllowLogicalLineBreakProperty, value); }
        }
    }

    public class ComboBoxEditSettings : BaseEditSettings
    {
        public static readonly DependencyProperty ItemsSourceProperty = Dp.Register<ComboBoxEditSettings, object>("ItemsSource");

        public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
    }
}
