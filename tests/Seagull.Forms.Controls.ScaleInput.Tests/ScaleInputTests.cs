/*
 * Tests the scale input control and its gauges with xUnit. WithScaleInput docks a new control in a
 * shown form and lets pending messages run before handing both to the test, so the control has
 * loaded and starts in Normal mode. Each test then calls public methods such as SetViewMode,
 * SelectScaleAppearance and SetScaleValue. It reads the results back through properties or by
 * finding inner controls by name. The static catalogue, the digital gauge's text and the half
 * dial's drawing are tested without a host form.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Seagull.Forms.Controls;
using Seagull.Forms.Controls.ScaleStyles;
using Xunit;
using ScaleInputControl = Seagull.Forms.Controls.ScaleInput;

namespace Seagull.Forms.Controls.Gauges.Tests
{
	public class ScaleInputTests
	{
		/// <summary>Hosts a ScaleInput on a shown form, as a dialog would.</summary>
		private static void WithScaleInput(Action<Form, ScaleInputControl> test)
		{
			// Disposing the form at the end of the using block also disposes the docked control,
			// because WinForms disposes child controls with their parent.
			using (var form = new Form { ClientSize = new Size(320, 360) })
			{
				var input = new ScaleInputControl { Dock = DockStyle.Fill };
				form.Controls.Add(input);
				form.Show();
				// Runs the messages queued by Show, so the control's Load handling has finished
				// before the test inspects it.
				Application.DoEvents();
				test(form, input);
			}
		}

		private static T Find<T>(Control root, string name) where T : Control
		{
			// Searches all descendants. Single throws if the name is missing or used twice, so a
			// renamed inner control fails here rather than in a later assert.
			return (T)root.Controls.Find(name, true).Single();
		}

		[Fact]
		public void NewControlShowsDefaultGaugeAndNoDataMessageUntilPreview()
		{
			WithScaleInput((form, input) =>
			{
				Assert.IsType<CircularThreeFourths_DeepFire>(input.ActiveGaugeControl);
				Assert.True(input.CaptureButtonVisible && input.TareButtonVisible && input.ClearTareWeightButtonVisible);
				Assert.True(input.CaptureTareSeparatorVisible);
				// Normal mode after Load: buttons disabled, error panel with the no-data text.
				Assert.False(input.CaptureButton.Enabled);
				Assert.False(Find<Panel>(input, "gaugeControlPanel").Visible);
				Assert.Equal("No data received from the scale.", Find<Label>(input, "errorLabel").Text);

				// Preview mode shows the gauge panel even with no data. With these flags the
				// capture button stays disabled and the capture/tare separator is hidden.
				input.SetViewMode(ScaleInputControl.ViewMode.Preview, true, false, false);
				Assert.True(Find<Panel>(input, "gaugeControlPanel").Visible);
				Assert.False(input.CaptureButton.Enabled);
				Assert.False(input.CaptureTareSeparatorVisible);

				// Returning to Normal without flags enables the capture and tare buttons.
				// ShowGauge with a message then puts that text in the error label, and the mode
				// stays Normal.
				input.SetViewMode(ScaleInputControl.ViewMode.Normal);
				Assert.True(input.CaptureButton.Enabled && input.TareButton.Enabled);
				input.ShowGauge("Port closed");
				Assert.Equal("Port closed", Find<Label>(input, "errorLabel").Text);
				Assert.Equal(ScaleInputControl.ViewMode.Normal, input.GetViewMode());
			});
		}

		[Fact]
		public void SelectingAppearanceSwapsGaugeAndAppliesSettings()
		{
			WithScaleInput((form, input) =>
			{
				var settings = new ScaleAppearanceSettings
				{
					ScaleType = ScaleStyleEnum.CircularHalf,
					ScaleColorTheme = ScaleColorThemeEnum.IceColdZone,
					ShowNetWeight = true,
					ShowCapturedWeight = false,
					ShowTareButton = false,
					TextWeightDecimalPlaces = 3,
					CircularScaleProperties = new CircularScaleProperties { MinValue = 0, MaxValue = 50, MajorTickDivisions = 5, MinorTickDivisions = 2, TickMarkTextPointSize = 9 }
				};
				// The previous gauge is kept so the test can check that the swap disposed it.
				var old = input.ActiveGaugeControl;
				input.SelectScaleAppearance(settings);

				// CircularHalf with IceColdZone picks the matching gauge class. That class takes
				// the fixed control name and the MaxValue of 50 from CircularScaleProperties. The
				// display flags and the three decimal places go to the host control.
				var gauge = Assert.IsType<CircularHalf_IceColdZone>(input.ActiveGaugeControl);
				Assert.True(old.IsDisposed);
				Assert.Equal("defaultScaleControlStyle", gauge.Name);
				Assert.Equal(50F, gauge.MaxValue);
				Assert.True(input.NetWeightVisible);
				Assert.False(input.CapturedWeightVisible);
				Assert.False(input.TareButtonVisible);
				Assert.Equal(3, input.DigitsAfterDecimalPoint);

				// Same family without own properties: the dial keeps the previous gauge's range.
				settings.ScaleType = ScaleStyleEnum.CircularWide;
				settings.CircularScaleProperties = null;
				input.SelectScaleAppearance(settings);
				Assert.Equal(50F, Assert.IsType<CircularWide_IceColdZone>(input.ActiveGaugeControl).MaxValue);

				// Digital styles all use the one digital gauge.
				settings.ScaleType = ScaleStyleEnum.DigitalSevenSegment;
				settings.DigitalScaleProperties = new DigitalScaleProperties { DigitCount = 6, DecimalPlaces = 1 };
				input.SelectScaleAppearance(settings);
				var digital = Assert.IsType<Digital_Generic>(input.ActiveGaugeControl);
				CircularScaleProperties circular;
				DigitalScaleProperties digitalProperties;
				// After a digital style, only the digital properties come back and the circular
				// ones are null.
				input.GetScaleTypeProperties(out circular, out digitalProperties);
				Assert.Null(circular);
				Assert.Equal(6, digitalProperties.DigitCount);

				// A style no gauge class draws keeps the current gauge.
				settings.ScaleType = ScaleStyleEnum.CircularQuarterLeft;
				input.SelectScaleAppearance(settings);
				Assert.Same(digital, input.ActiveGaugeControl);
			});
		}

		[Fact]
		public void ScaleValueReachesGaugeAndLabels()
		{
			WithScaleInput((form, input) =>
			{
				// All three calls below together must raise the event exactly once.
				int changes = 0;
				input.OnScaleValueChanged += (s, e) => changes++;
				// The numeric value drives the gauge needle, and the third argument is the text
				// shown in the gross weight label.
				input.SetScaleValue(12.5, "12.5 kg", "14.5 kg", "2.0 kg");
				input.SetCapturedWeight("12.5 kg");
				input.FireScaleValueChangedEvent();

				Assert.Equal(12.5, input.ActiveGaugeControl.Value);
				Assert.Equal("14.5 kg", Find<Label>(input, "grossWeightValueLabel").Text);
				Assert.Equal("12.5 kg", Find<Label>(input, "capturedWeightValueLabel").Text);
				Assert.Equal(1, changes);
			});
		}

		[Fact]
		public void DigitalGaugeRightAlignsValueAndMarksOverflow()
		{
			// Builds DeepFire theme data directly, so the digital gauge can be made without a host
			// control.
			var theme = new DigitalColorThemeData(ScaleColorThemeEnum.DeepFire, DevExpress.XtraGauges.Core.Model.DigitalBackgroundShapeSetType.Style3, "Color:#0FFF5000", "Color:#FF5000", null, 0f);
			using (var gauge = new Digital_Generic(DigitalGaugeDisplayMode.SevenSegment, theme))
			{
				// Every expected text fills five character cells, and the decimal point takes no
				// cell. At two places, 12.5 becomes the digits 1250, padded to " 12.50". Likewise
				// -3 becomes " -3.00".
				gauge.UpdateValue(12.5);
				Assert.Equal(" 12.50", gauge.DisplayText);
				gauge.UpdateValue(-3);
				Assert.Equal(" -3.00", gauge.DisplayText);
				// At two places, 1234.5 needs six digits, one more than the cells, so the display
				// shows five dashes instead.
				gauge.UpdateValue(1234.5);
				Assert.Equal("-----", gauge.DisplayText);
				// With no decimals, 1234.4 rounds to 1234. Its four digits fit and get one leading
				// space.
				gauge.DecimalPlaces = 0;
				gauge.UpdateValue(1234.4);
				Assert.Equal(" 1234", gauge.DisplayText);
			}
		}

		[Fact]
		public void CatalogueNamesStylesThemesAndValidCombinations()
		{
			// Eight styles and ten themes are listed. An undefined style value gives an empty
			// name, and an undefined theme makes any combination invalid.
			Assert.Equal(8, ScaleInputControl.SupportedScaleStyles.Count);
			Assert.Equal(10, ScaleInputControl.SupportedScalesColorThemes.Count);
			Assert.Equal("Deep Fire", ScaleInputControl.GetColorThemeName(ScaleColorThemeEnum.DeepFire));
			Assert.Equal(string.Empty, ScaleInputControl.GetScalesTypeName((ScaleStyleEnum)99));
			Assert.True(ScaleInputControl.IsValidScalesAppearance(ScaleStyleEnum.CircularQuarterRight, ScaleColorThemeEnum.CleanWhite));
			Assert.False(ScaleInputControl.IsValidScalesAppearance(ScaleStyleEnum.CircularFull, (ScaleColorThemeEnum)42));

			ScaleStyle style;
			ScaleColorTheme theme;
			// The default appearance is the three-quarter circle, and a theme's ToString returns
			// its Name.
			ScaleInputControl.GetDefaultScalesAppearance(out style, out theme);
			Assert.Equal(ScaleStyleEnum.CircularThreeFourths, style.Type);
			Assert.Equal(theme.Name, theme.ToString());
		}

		[Fact]
		public void DialNeedlePointsAtTheValue()
		{
			using (var gauge = new CircularHalf_DeepFire { Size = new Size(200, 110), ScaleBackgroundColor = Color.White, MinValue = 0, MaxValue = 100 })
			using (var bitmap = new Bitmap(200, 110))
			{
				Assert.Equal(0.56F, gauge.GaugeSizeRatio, 2);
				// Half dial: minimum at nine o'clock, maximum at three o'clock; the needle is the
				// theme's orange.
				gauge.UpdateValue(100);
				// Draws the gauge off screen. At full scale the needle lies along the right half
				// of the horizontal line through the pivot. So a point right of centre near the
				// bottom is orange, and its mirror point on the left is not.
				gauge.DrawToBitmap(bitmap, new Rectangle(0, 0, 200, 110));
				Color right = bitmap.GetPixel(150, 95);
				Color left = bitmap.GetPixel(50, 95);
				// The colour checks use loose ranges so antialiased edges still pass. The pixel's
				// value serves as the failure message.
				Assert.True(right.R > 200 && right.G < 150 && right.B < 80, right.ToString());
				Assert.False(left.R > 200 && left.G < 150 && left.B < 80, left.ToString());
			}
		}
	}
}
