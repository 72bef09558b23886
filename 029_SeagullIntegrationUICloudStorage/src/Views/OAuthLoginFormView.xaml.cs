using System.Windows;
using System.Windows.Controls;

namespace Seagull.IntegrationUI.CloudStorage.Views
{
    public partial class OAuthLoginFormView : UserControl
    {
        /// <summary>
        /// InitializeComponent loads the markup: the sign-in browser, bound to Url and AuthorizationCode.
        /// </summary>
        public OAuthLoginFormView()
        {
            this.InitializeComponent();

          
        }
    }
    
}
