using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace PrintStation.Library.Graphics
{
    /// <summary>
    /// Fades an element in: its opacity goes from 0 to 1 over the given seconds.
    /// </summary>
    public class FadeInEffect
    {
        private readonly double _seconds;

        public FadeInEffect(double seconds)
        {
            _seconds = seconds;
        }

        public event EventHandler Completed;

        public void Start(UIElement element)
        {
            Fade(element, 0, 1, _seconds, Completed, this);
        }

        /// <summary>
        /// Animates the element's opacity; the animation holds the end value until it is removed.
        /// </summary>
        internal static void Fade(UIElement element, double from, double to, double seconds, EventHandler completed, object sender)
        {
            DoubleAnimation animation = new DoubleAnimation(from, to, new Duration(TimeSpan.FromSeconds(seconds)));
            animation.Completed += delegate
            {
                if (completed != null)
                {
                    completed(sender, EventArgs.Empty);
                }
            };
            element.BeginAnimation(UIElement.OpacityProperty, animation);
        }
    }

    /// <summary>
    /// Fades an element out: its opacity goes from its current value to 0 over the given seconds.
    /// </summary>
    public class FadeOutEffect
    {
        private readonly double _seconds;

        public FadeOutEffect(double seconds)
        {
            _seconds = seconds;
        }

        public event EventHandler Completed;

        public void Start(UIElement element)
        {
            FadeInEffect.Fade(element, element.Opacity, 0, _seconds, Completed, this);
        }
    }
}
