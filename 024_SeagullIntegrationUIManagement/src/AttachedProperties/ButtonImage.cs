/*
 * Declares an attached Source property of type ImageSource, defaulting to null, that can be set on
 * any element so that a button style or template can bind to it and show an image.
 */
using System.Windows;
using System.Windows.Media;

namespace Seagull.IntegrationUI.Management.AttachedProperties
{
    public static class ButtonImage
    {
        #region Source

        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.RegisterAttached(
                "Source",
                typeof(ImageSource),
                typeof(ButtonImage),
                new FrameworkPropertyMetadata(null));

        public static ImageSource GetSource(DependencyObject obj)
        {
            return (ImageSource)obj.GetValue(SourceProperty);
        }

        public static void SetSource(DependencyObject obj, ImageSource value)
        {
            obj.SetValue(SourceProperty, value);
        }

        #endregion

    }
}
