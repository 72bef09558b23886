/*
 * Code-behind for a view whose constructor only loads the XAML markup that builds it.
 */
using Seagull.Framework.Queues;
using Seagull.Wpf.Mvvm;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    /// <summary>
    /// Interaction logic for ActionTestView.xaml
    /// </summary>
    public partial class ActionTestView
    {
        public ActionTestView()
        {
            // Creates the elements declared in the markup; nothing else sets the view up here.
            InitializeComponent();
        }
    }
}
