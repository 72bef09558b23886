/*
 * Shows content faded in while the mouse is over it and faded out otherwise, using two storyboards
 * looked up in the control's resources. ForceFadedIn overrides hover. While it is true, the mouse
 * handlers only update IsMouseHover and start no animation. Changing ForceFadedIn fades in or out
 * at once. IsMouseHover records whether the pointer is over the control, whatever ForceFadedIn is.
 */
namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Animation;

    /// <summary>
    /// VS UserControl requires partial be public
    /// </summary>
    public partial class FadeInContentControl
    {
        /// <summary>
        /// The default is false. The change callback runs only when the value actually changes, so
        /// setting true twice starts just one fade-in.
        /// </summary>
        public static readonly DependencyProperty ForceFadedInProperty =
            DependencyProperty.Register("ForceFadedIn", typeof(bool), typeof(FadeInContentControl), new UIPropertyMetadata(false, OnForceFadedInChanged));

        public static readonly DependencyProperty IsMouseHoverProperty =
            DependencyProperty.Register("IsMouseHover", typeof(bool), typeof(FadeInContentControl), new UIPropertyMetadata(false));

        public FadeInContentControl()
            : base()
        {
            InitializeComponent();
        }

        public bool ForceFadedIn
        {
            get { return (bool)this.GetValue(ForceFadedInProperty); }
            set { this.SetValue(ForceFadedInProperty, value); }
        }

        public bool IsMouseHover
        {
            get { return (bool)this.GetValue(IsMouseHoverProperty); }
            set { this.SetValue(IsMouseHoverProperty, value); }
        }

        private static void OnForceFadedInChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            FadeInContentControl control = (FadeInContentControl)o;

            if (control == null)
            {
                return;
            }

            if ((bool)e.NewValue)
            {
                control.FadeIn();
            }
            else
            {
                // Turning the override off fades out even if the pointer is still over the
                // control.
                control.FadeOut();
            }
        }

        private void Button_MouseEnter(object sender, MouseEventArgs e)
        {
            IsMouseHover = true;
            // With the override on, the content is already faded in, so no animation is started.
            if (!ForceFadedIn)
            {
                FadeIn();
            }
        }

        private void Button_MouseLeave(object sender, MouseEventArgs e)
        {
            IsMouseHover = false;
            if (!ForceFadedIn)
            {
                FadeOut();
            }
        }

        /// <summary>
        /// Fade in the button
        /// </summary>
        private void FadeIn()
        {
            // The cast is direct, so a missing resource or one that is not a Storyboard throws
            // here instead of silently skipping the fade.
            Storyboard sb = (Storyboard)this.Resources["aniFadeIn"];
            sb.Begin();
        }

        /// <summary>
        /// Fade out the button
        /// </summary>
        private void FadeOut()
        {
            Storyboard sb = (Storyboard)this.Resources["aniFadeOut"];
            sb.Begin();
        }
    }
}
