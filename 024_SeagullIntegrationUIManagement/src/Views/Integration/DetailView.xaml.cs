/*
 * Code-behind for the integration detail view. The constructor only calls InitializeComponent to
 * load the XAML-defined content.
 */
using DevExpress.Mvvm.UI;
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Management.Views.Integration
{
    /// <summary>
    /// Interaction logic for Integration.DetailView.xaml
    /// </summary>
    public partial class DetailView : UserControl
    {
        #region Constructors

        public DetailView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
