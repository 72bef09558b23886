using System.Windows.Controls;

namespace PrintStation.UI.Controls
{
    /// <summary>
    /// The note shown on entering full screen, which tells how to leave it.
    /// </summary>
    public partial class FullScreenEscMessage : UserControl
    {
        public FullScreenEscMessage()
        {
            InitializeComponent();
        }
    }
}
