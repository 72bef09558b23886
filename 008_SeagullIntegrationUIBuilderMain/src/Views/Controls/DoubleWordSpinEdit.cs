using System.Windows;
using DevExpress.Xpf.Editors;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    /// <summary>
    /// Spin editor for a double word (unsigned 32-bit) value; the views set its range to 0 to
    /// 4294967295. <see cref="VariableType"/> names the type of the variable the value applies to.
    /// </summary>
    public class DoubleWordSpinEdit : SpinEdit
    {
        public static readonly DependencyProperty VariableTypeProperty =
            DependencyProperty.Register("VariableType", typeof(string), typeof(DoubleWordSpinEdit), new PropertyMetadata(null));

        public string VariableType
        {
            get { return (string)GetValue(VariableTypeProperty); }
            set { SetValue(VariableTypeProperty, value); }
        }
    }
}
