using System.Windows;
using System.Windows.Controls;

namespace Seagull.IntegrationUI.CloudStorage.Views
{
    public partial class OAuthLoginFormView : UserControl
    {
        /// <summary>
        /// InitializeComponent loads the markup; this view holds only an empty Grid.
        /// </summary>
        public OAuthLoginFormView()
        {
            this.InitializeComponent();

          
        }
    }
    
}
