/*
 * Dims a user control to 25% opacity and animates it to full opacity over 200 ms while the pointer
 * is over it, then animates it back when the pointer leaves. ForceFadedIn overrides the hover
 * behaviour: setting it fades the control in and clearing it fades it out. IsMouseHover mirrors
 * the pointer state as a dependency property.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
	public class FadingUserControl : UserControl
	{
		public static readonly DependencyProperty ForceFadedInProperty = DependencyProperty.Register (
			"ForceFadedIn", typeof (bool), typeof (FadingUserControl), new UIPropertyMetadata (false, OnForceFadedInChanged));

		public static readonly DependencyProperty IsMouseHoverProperty = DependencyProperty.Register (
			"IsMouseHover", typeof (bool), typeof (FadingUserControl), new UIPropertyMetadata (false));

		/// <summary>
		/// 200 ms, shared by both animations.
		/// </summary>
		private readonly Duration animationDuration = new Duration(new TimeSpan(0, 0, 0, 0, 200));
		private DoubleAnimation animationFadeIn;
		private DoubleAnimation animationFadeOut;
		private readonly double opacityFadeIn = 1.0;
		private readonly double opacityFadeOut = 0.25;

		public FadingUserControl()
		{
			// Both animations set an explicit From value, so each fade restarts from its own start
			// opacity. A fade-out cut short at 0.6 jumps to 0.25 before fading in to 1.0.
			animationFadeIn = new DoubleAnimation(opacityFadeOut, opacityFadeIn, animationDuration);
			animationFadeOut = new DoubleAnimation(opacityFadeIn, opacityFadeOut, animationDuration);

			MouseEnter += MouseEnter_Handler;
			MouseLeave += MouseLeave_Handler;

			// Starting value before any animation runs; a finished animation holds its end value
			// over this local setting.
			Opacity = opacityFadeOut;
		}

		public bool ForceFadedIn
		{
			get { return (bool) GetValue (ForceFadedInProperty); }
			set { SetValue (ForceFadedInProperty, value); }
		}

		public bool IsMouseHover
		{
			get { return (bool) GetValue (IsMouseHoverProperty); }
			set { SetValue (IsMouseHoverProperty, value); }
		}

		private static void OnForceFadedInChanged (DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			var control = o as FadingUserControl;
			if (control == null)
				return;

			// Clearing the flag fades out even while the pointer is still over the control.
			if ((bool) e.NewValue)
				control.FadeIn();
			else
				control.FadeOut();
		}

		private void MouseEnter_Handler (object sender, MouseEventArgs e)
		{
			IsMouseHover = true;

			// While forced in, hover changes only update IsMouseHover.
			if (ForceFadedIn == false)
				FadeIn();
		}

		private void MouseLeave_Handler (object sender, MouseEventArgs e)
		{
			IsMouseHover = false;

			if (ForceFadedIn == false)
				FadeOut();
		}

		private void FadeIn()
		{
			BeginAnimation (OpacityProperty, animationFadeIn);
		}

		private void FadeOut()
		{
			BeginAnimation (OpacityProperty, animationFadeOut);
		}
	}
}
