using System.Windows.Controls;

namespace Seagull.IntegrationUI.CloudStorage.Views
{
    public partial class WebDavOptionView : UserControl
    {
        /// <summary>
        /// InitializeComponent loads the markup; Caliburn.Micro binds each named control to the
        /// same-named view-model property.
        /// </summary>
        public WebDavOptionView()
        {
            this.InitializeComponent();
        }
    }
}
