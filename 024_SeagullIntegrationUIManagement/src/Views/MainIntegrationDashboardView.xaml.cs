/*
 * Code-behind for the main dashboard user control; it only loads its XAML, so its behaviour lives
 * in the markup.
 */
using System.Windows;
using System.Windows.Controls;
using Seagull.IntegrationUI.Management.ViewModels;
using DevExpress.Xpf.Docking;
using System.Windows.Threading;

namespace Seagull.IntegrationUI.Management.Views
{    
    public partial class MainIntegrationDashboardView : UserControl
    {       
        public MainIntegrationDashboardView()
        {
            InitializeComponent();            
        }
    }
}
