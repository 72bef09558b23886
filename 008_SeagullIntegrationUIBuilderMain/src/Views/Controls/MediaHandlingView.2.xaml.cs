/*
 * Code-behind for the media handling view; it only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    /// <summary>
    /// Interaction logic for MediaHandlingView.xaml
    /// </summary>
    public partial class MediaHandlingView 
    {
        public MediaHandlingView()
        {
            InitializeComponent();
        }
    }
}
