using System.Windows.Controls;

namespace PrintStation.UI.Controls
{
    /// <summary>
    /// The preview image and name of the document a print wizard page is about.
    /// </summary>
    public partial class LabelFormatPreviewPanel : UserControl
    {
        public LabelFormatPreviewPanel()
        {
            InitializeComponent();
        }
    }
}
