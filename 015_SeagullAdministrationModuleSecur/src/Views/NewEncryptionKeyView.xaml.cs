/*
 * Code-behind for a WPF user control that only loads its XAML-defined layout and holds no logic of
 * its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Seagull.Administration.Module.Security.Views
{
    /// <summary>
    /// Interaction logic for NewEncryptionKeyView.xaml
    /// </summary>
    public partial class NewEncryptionKeyView : UserControl
    {
        public NewEncryptionKeyView()
        {
            InitializeComponent();
        }
    }
}
