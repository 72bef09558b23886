using System;
using System.Windows.Controls;
using PrintStation.DocumentLibrary.Utils;
using Seagull.Repository;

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
            DataContextChanged += (sender, e) =>
            {
                // A command item shows its browser item's image; a file printed without one (instant
                // print) shows its own preview.
                var file = e.NewValue as RepositoryFile;
                if (file == null)
                {
                    PreviewImage.SetBinding(Image.SourceProperty, "BrowserItem.Image");
                    return;
                }
                try
                {
                    PreviewImage.Source = RepositoryHelper.GetRepositoryFilePreviewImage(file);
                }
                catch (NullReferenceException)
                {
                    // The file has no preview: the name alone is shown.
                }
            };
        }
    }
}
