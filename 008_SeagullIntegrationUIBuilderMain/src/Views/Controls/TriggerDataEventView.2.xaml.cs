/*
 * Partial code-behind for the trigger data event view. The constructor only builds the control
 * from its XAML through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    /// <summary>
    /// Interaction logic for TriggerDataEventView.xaml
    /// </summary>
    public partial class TriggerDataEventView
    {
        public TriggerDataEventView()
        {
            InitializeComponent();
        }
    }
}
