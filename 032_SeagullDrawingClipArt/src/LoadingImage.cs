/*
 * Shows an animated busy indicator in place of a clip art picture until its download ends, and
 * then shows the picture. Setting SourceImage to a Downloading container loads the frames of an
 * embedded GIF and builds a repeating animation of FrameIndex, and OnRender starts that animation
 * on the next render. Each FrameIndex change shows that frame. Once the container has left the
 * Downloading state, the animation is removed and SourceImageCallback shows the final state. Valid
 * pictures are converted from System.Drawing images to WPF bitmaps.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.IO;

namespace Seagull.Drawing.ClipArt
{
    /// <summary>
    /// Wrapper for a blank image to display while the proper image Loads
    /// </summary>
    public class LoadingImage : Image
    {
        /// <summary>
        /// Driven by the Int32Animation; its value is an index into the GIF frames.
        /// </summary>
        public int FrameIndex
        {
            get { return (int)GetValue(FrameIndexProperty); }
            set { SetValue(FrameIndexProperty, value); }
        }

        public static readonly DependencyProperty FrameIndexProperty =
           DependencyProperty.Register("FrameIndex", typeof(int), typeof(LoadingImage), new UIPropertyMetadata(0, new PropertyChangedCallback(ChangingFrameIndex)));

        private static void ChangingFrameIndex(DependencyObject obj, DependencyPropertyChangedEventArgs ev)
        {
            LoadingImage loadingImage = obj as LoadingImage;
            int newValue = (int)ev.NewValue;

            // When the first tick arrives after the download has ended, it stops the animation and
            // shows the image for the container's final state.
            if (loadingImage.SourceImage == null || loadingImage.SourceImage.ImageState == ClipArtImageContainer.State.Downloading)
            {
                // Frames[newValue] stays in range because the animation runs from 0 to Count - 1.
                loadingImage.Source = loadingImage.gifDecoder.Frames[newValue];
            }
            else
            {
                // Removing the animation stops further ticks. The callback is then called directly
                // with the current container as its new value.
                loadingImage.BeginAnimation(LoadingImage.FrameIndexProperty, null);
                SourceImageCallback(loadingImage, new DependencyPropertyChangedEventArgs(SourceImageProperty, null, loadingImage.SourceImage));
            }
            loadingImage.InvalidateVisual();
        }

        public ClipArtImageContainer SourceImage
        {
            get
            {
                return GetValue(SourceImageProperty) as ClipArtImageContainer;
            }
            set { SetValue(SourceImageProperty, value); }
        }

        public static readonly DependencyProperty SourceImageProperty =
            DependencyProperty.Register("SourceImage", typeof(ClipArtImageContainer), typeof(LoadingImage), new FrameworkPropertyMetadata((ClipArtImageContainer)null, new PropertyChangedCallback(SourceImageCallback)));

        /// <summary>
        /// Handles each state of the new container. Null and Invalid clear the image and stop the
        /// animation, Downloading prepares the busy animation, and Valid shows the picture scaled
        /// to fit.
        /// </summary>
        private static void SourceImageCallback(DependencyObject obj, DependencyPropertyChangedEventArgs ev)
        {
            LoadingImage loadingImage = obj as LoadingImage;
            ClipArtImageContainer source = ev.NewValue as ClipArtImageContainer;

            if (loadingImage != null)
            {
                if (source == null)
                {
                    loadingImage.Stretch = Stretch.None;
                    loadingImage.Source = null;
                    loadingImage.BeginAnimation(LoadingImage.FrameIndexProperty, null);
                }
                else if (source.ImageState == ClipArtImageContainer.State.Downloading)
                {
                    loadingImage.Stretch = Stretch.None;
                    loadingImage.gifDecoder = new GifBitmapDecoder(_animationUri, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
                    // The duration is Count / 10 seconds, split into whole seconds and
                    // milliseconds, which gives ten frames per second. Example: 12 frames give 1
                    // second and 200 ms.
                    loadingImage.anim = new Int32Animation(0, loadingImage.gifDecoder.Frames.Count - 1, new Duration(new TimeSpan(0, 0, 0, loadingImage.gifDecoder.Frames.Count / 10, (int)(((loadingImage.gifDecoder.Frames.Count / 10.0) - (loadingImage.gifDecoder.Frames.Count / 10)) * 1000))));
                    loadingImage.anim.RepeatBehavior = RepeatBehavior.Forever;
                    loadingImage.Source = loadingImage.gifDecoder.Frames[0];
                    // Cleared so that the next OnRender starts this new animation.
                    loadingImage.animationIsWorking = false;
                }
                else if (source.ImageState == ClipArtImageContainer.State.Valid)
                {
                    // next the image
                    loadingImage.BeginAnimation(LoadingImage.FrameIndexProperty, null);
                    loadingImage.Stretch = Stretch.Uniform;
                    try
                    {
                        BitmapImage bitmapImage = null;
                        using (MemoryStream ms = new MemoryStream())
                        {
                            // Saving as PNG into memory and reading it back converts the
                            // System.Drawing image into a WPF bitmap.
                            source.Image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                            ms.Seek(0, SeekOrigin.Begin);
                            bitmapImage = new BitmapImage();
                            bitmapImage.BeginInit();
                            bitmapImage.StreamSource = ms;
                            // OnLoad reads the whole stream during EndInit, so the bitmap stays
                            // usable after the using block disposes the stream.
                            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;

                            bitmapImage.EndInit();
                        }
                        loadingImage._bitmapImage = bitmapImage;
                        loadingImage.Source = bitmapImage;
                    }
                    catch 
                    { }
                }
                else if (source.ImageState == ClipArtImageContainer.State.Invalid)
                {
                    loadingImage.Stretch = Stretch.None;
                    loadingImage.Source = null;
                    loadingImage.BeginAnimation(LoadingImage.FrameIndexProperty, null);
                }

            }

        }

        
        /// <summary>
        /// Pack URI of the GIF that is compiled into this assembly's resources.
        /// </summary>
        private static Uri _animationUri = new Uri(@"pack://application:,,,/Seagull.Drawing.ClipArt;component/Resources/updating.gif", UriKind.RelativeOrAbsolute);
        
        GifBitmapDecoder gifDecoder;
        Int32Animation anim;
        BitmapImage _bitmapImage;


        public LoadingImage()
        {
            Stretch = Stretch.None;
        }

        /// <summary>
        /// False means an animation has been prepared but not started yet.
        /// </summary>
        public bool animationIsWorking;
        /// <summary>
        /// Starts each prepared animation only once. Before the first Downloading container, anim
        /// is null, and BeginAnimation with null only clears any running animation.
        /// </summary>
        protected override void OnRender(System.Windows.Media.DrawingContext dc)
        {
            base.OnRender(dc);
            if (!animationIsWorking)
            {
                this.BeginAnimation(FrameIndexProperty, anim);
                animationIsWorking = true;
            }
        }
    
    }
}
