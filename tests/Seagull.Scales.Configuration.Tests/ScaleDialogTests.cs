/*
 * Drives the scale configuration dialogs as a user would. Tests find controls by name on shown
 * forms through Fixtures, set their text and click buttons, then read back the scale, protocol or
 * appearance settings each dialog produced. Boxes that pop up during a click are answered through
 * Fixtures.AnswerDialogs, and the log it returns is matched against the expected captions. The
 * last test runs a loopback TCP listener thread that answers the test dialog's request with a
 * weight line.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraWizard;
using Seagull.Forms.Controls;
using Xunit;

namespace Seagull.Scales.Configuration.Tests
{
	public class ScaleDialogTests
	{
		/// <summary>
		/// Takes the one visible button with this caption among the wizard's direct children. A
		/// hidden button with the same caption is skipped, and a missing or doubled one fails the
		/// test through Single. Every wizard click goes through here, so each is followed by the
		/// same Fixtures.Pump call.
		/// </summary>
		private static void Click(Control wizard, string text)
		{
			wizard.Controls.OfType<Button>().Single(b => b.Text == text && b.Visible).PerformClick();
			Fixtures.Pump(30);
		}

		[Fact]
		public void WizardAddsAScaleOfAnExistingModelOverTcpIp()
		{
			var scales = Fixtures.Scales();
			scales.Scales.Add(new ScaleDefinition { ScaleName = "ACME 100", ScaleModel = "Acme 100", ProtocolName = "Standard" });
			using (var form = new AddScaleWizardForm(scales, Fixtures.Models()))
			{
				form.Show();
				Fixtures.Pump();
				var wizard = Fixtures.Find<WizardControl>(form, "wizardControl");

				Click(wizard, "Next >");
				// Manufacturers are listed in order, the first one selected: Acme, whose model is picked.
				Click(wizard, "Next >");
				Assert.Same(Fixtures.Find<Control>(form, "chooseNameWizardPage"), wizard.SelectedPage);
				// The model's name is taken (ignoring case), so the default name is numbered.
				Assert.Equal("Acme 100 (1)", Fixtures.Find<TextBox>(form, "scaleNameTextBox").Text);
				// Surrounding spaces are trimmed when the wizard finishes, so the scale is saved
				// as Packing.
				Fixtures.Find<TextBox>(form, "scaleNameTextBox").Text = "  Packing  ";
				// The remaining pages are passed with their defaults: TCP/IP to this machine's
				// host name in capitals, port 4001, and kilograms.
				Click(wizard, "Next >");
				Click(wizard, "Next >");
				Click(wizard, "Finish");

				ScaleDefinition added = form.AddedScale;
				Assert.Equal("Packing", added.ScaleName);
				Assert.Equal("Acme 100", added.ScaleModel);
				Assert.Equal("Standard", added.ProtocolName);
				var tcp = Assert.IsType<TcpPortSettings>(added.PortSettings);
				Assert.Equal(Dns.GetHostName().ToUpperInvariant(), tcp.HostNameOrIpAddress);
				Assert.Equal(4001, tcp.PortNumber);
				Assert.Equal(global::Weight.WeightUnits.Kilograms, added.WeightUnits);
				// The new scale goes into the form's own depot and is found by name regardless of
				// case.
				Assert.Same(added, form.ScalesDepot.FindScale("packing"));
			}
		}

		[Fact]
		public void WizardRefusesAnEmptyName()
		{
			using (var form = new AddScaleWizardForm(Fixtures.Scales(), Fixtures.Models()))
			{
				form.Show();
				Fixtures.Pump();
				var wizard = Fixtures.Find<WizardControl>(form, "wizardControl");
				Click(wizard, "Next >");
				Click(wizard, "Next >");
				// A name that is blank after trimming counts as empty, so the wizard warns and
				// stays on the name page.
				Fixtures.Find<TextBox>(form, "scaleNameTextBox").Text = "   ";
				var log = Fixtures.AnswerDialogs(() => Click(wizard, "Next >"), f => DialogResult.OK);

				Assert.Equal("Scale Name", log.Single());
				Assert.Same(Fixtures.Find<Control>(form, "chooseNameWizardPage"), wizard.SelectedPage);
			}
		}

		[Fact]
		public void PropertiesRenameScaleAndRejectADuplicateName()
		{
			var scales = Fixtures.Scales();
			scales.Scales.Add(new ScaleDefinition { ScaleName = "Line 2", ScaleModel = "Acme 100", ProtocolName = "Standard" });
			using (var form = new ScalePropertiesForm("line 1", scales, Fixtures.Models(), ScalePropertiesForm.InitialTab.GeneralTab))
			{
				form.Show();
				Fixtures.Pump();
				Assert.Equal("Line 1 Properties", form.Text);
				var name = Fixtures.Find<TextBox>(form, "scaleNameTextBox");
				// The General tab is loaded at open.
				var model = Fixtures.Find<Label>(form, "scaleModelText");
				Assert.Equal("Acme 100", model.Text);
				// The model's name stands after its label, in the value column.
				Assert.True(Fixtures.Find<Label>(form, "scaleModelLabel").Right <= model.Left);
				Assert.Equal("Line 1", name.Text);

				name.Text = "LINE 2";
				var log = Fixtures.AnswerDialogs(() => Fixtures.Find<Button>(form, "okButton").PerformClick(), f => DialogResult.OK);
				Assert.Equal("Duplicate Scale Name", log.Single());
				Assert.Equal("Line 1", form.ScaleDefinition.ScaleName);

				name.Text = " Line 3 ";
				Fixtures.Find<Button>(form, "okButton").PerformClick();
				Assert.Equal("Line 3", form.ScaleDefinition.ScaleName);
			}
		}

		[Fact]
		public void AdvancedTabOffersOnlyWhatTheProtocolCanDoAndChecksValues()
		{
			var scales = Fixtures.Scales();
			var scale = scales.FindScale("Line 1");
			scale.ScaleModel = "Bench";
			scale.ProtocolName = "Bench";
			using (var form = new ScalePropertiesForm("Line 1", scales, Fixtures.Models(), ScalePropertiesForm.InitialTab.GeneralTab))
			{
				form.Show();
				Fixtures.Pump();
				// Index 2 is the third tab, which holds the unit, stable weight and tare lists
				// read below.
				Fixtures.Find<TabControl>(form, "mainTabControl").SelectedIndex = 2;
				Fixtures.Pump();

				var units = Fixtures.Find<ComboBox>(form, "unitsOfMeasureComboBox");
				Assert.Equal(new[] { "None", "Pounds (lb)", "Ounces (oz)", "Kilograms (kg)", "Grams (g)" }, units.Items.Cast<object>().Select(i => i.ToString()));
				Assert.Equal("Kilograms (kg)", units.Text);

				// The bench protocol has only an immediate weight command and no tare command.
				var stable = Fixtures.Find<ComboBox>(form, "stableWeightMethodComboBox");
				Assert.Equal(new[] { "Immediate weight command", "Simulated" }, stable.Items.Cast<object>().Select(i => i.ToString()));
				Assert.Equal("Simulated", stable.Text);
				Assert.Equal(new[] { "Simulated" }, Fixtures.Find<ComboBox>(form, "tareMethodComboBox").Items.Cast<object>().Select(i => i.ToString()));

				// A negative minimum weight fails the check on OK.
				Fixtures.Find<TextBox>(form, "minimumWeightTextBox").Text = "-2";
				var log = Fixtures.AnswerDialogs(() => Fixtures.Find<Button>(form, "okButton").PerformClick(), f => DialogResult.OK);
				Assert.Equal("Invalid Value", log.Single());

				Fixtures.Find<TextBox>(form, "minimumWeightTextBox").Text = "1.5";
				// Index 0 is the immediate weight command, saved as
				// StableWeightMethod.ImmediateProtocol; the tare stays Simulated, the only choice
				// offered.
				stable.SelectedIndex = 0;
				Fixtures.Find<Button>(form, "okButton").PerformClick();
				Assert.Equal(StableWeightMethod.ImmediateProtocol, form.ScaleDefinition.ProtocolSettings.StableWeightMethod);
				Assert.Equal(TareMethod.Simulated, form.ScaleDefinition.ProtocolSettings.TareMethod);
				Assert.Equal(1.5, form.ScaleDefinition.ProtocolSettings.MinimumStableWeight.Value);
			}
		}

		[Fact]
		public void UserDefinedProtocolTakesEscapedCommandsAndNeedsAWeightCommand()
		{
			var models = Fixtures.Models();
			using (var form = new UserDefinedProtocolForm(null, models))
			{
				form.Show();
				Fixtures.Pump();
				// Standard already names a protocol in the models depot, so it is refused.
				Fixtures.Find<TextBox>(form, "protocolNameTextBox").Text = "Standard";
				var log = Fixtures.AnswerDialogs(() => Fixtures.Find<Button>(form, "okButton").PerformClick(), f => DialogResult.OK);
				Assert.Equal("Duplicate Protocol Name", log.Single());

				// A fresh name passes the name check, but a protocol without a stable weight
				// command is still invalid.
				Fixtures.Find<TextBox>(form, "protocolNameTextBox").Text = "Counter";
				log = Fixtures.AnswerDialogs(() => Fixtures.Find<Button>(form, "okButton").PerformClick(), f => DialogResult.OK);
				Assert.Equal("Invalid Scale Protocol", log.Single());

				// Names in angle brackets stand for control bytes: <STX> is 2, <CR> 13 and <LF>
				// 10, so the command is four bytes. ScaleStrings.ConvertToString turns them back
				// into the same text.
				Fixtures.Find<TextBox>(form, "stableWeightCommandTextBox").Text = "<STX>W<CR><LF>";
				Fixtures.Find<TextBox>(form, "stableWeightResponseTextBox").Text = @"(?<weight>\d+)";
				Fixtures.Find<Button>(form, "okButton").PerformClick();

				Assert.Equal(new byte[] { 2, (byte)'W', 13, 10 }, form.DefinedProtocol.StableWeightCommand);
				Assert.False(form.DefinedProtocol.HasTareCommand);
				Assert.False(form.DefinedProtocol.BuiltIn);
				Assert.Equal("<STX>W<CR><LF>", ScaleStrings.ConvertToString(form.DefinedProtocol.StableWeightCommand));
			}
		}

		[Fact]
		public void AppearanceDialogPreviewsStylesAndSavesGridEdits()
		{
			using (var host = new Form())
			{
				host.Show();
				// Starts on the seven-segment digital style with auto-capture on and the capture
				// button off, so the test can show both being overridden.
				var settings = new ScaleAppearanceSettings { ScaleType = ScaleStyleEnum.DigitalSevenSegment, ScaleColorTheme = ScaleColorThemeEnum.PureDark, AlwaysAutoCaptureStableWeight = true, ShowCaptureButton = false };
				using (var form = new ScaleAppearanceForm(settings, Color.White, Color.Black, null, global::Weight.WeightUnits.Pounds))
				{
					form.Show();
					Fixtures.Pump();
					var preview = Fixtures.Find<GroupBox>(form, "previewGroupBox").Controls.OfType<ScaleInput>().Single();
					Assert.IsType<Forms.Controls.ScaleStyles.Digital_Generic>(preview.ActiveGaugeControl);
					// Always auto-capturing forces the capture button on and hides its property.
					Assert.Equal(new[] { "ShowCaptureButton" }, ((Seagull.Framework.Controls.FilteredPropertyGrid)Fixtures.Find<PropertyGrid>(form, "propertyGrid1")).HiddenProperties);
					Assert.Equal("12.3 lb", ((Label)preview.Controls.Find("capturedWeightValueLabel", true).Single()).Text);

					// A grid edit reaches the preview at once, and the settings when the style changes.
					object data = ((Seagull.Framework.Controls.FilteredPropertyGrid)Fixtures.Find<PropertyGrid>(form, "propertyGrid1")).SelectedObject;
					System.ComponentModel.PropertyDescriptor digits = System.ComponentModel.TypeDescriptor.GetProperties(data)["DigitCount"];
					Assert.Equal("Digit Count", digits.DisplayName);
					digits.SetValue(data, 6);
					Assert.Equal(6, ((DigitalScaleBaseControl)preview.ActiveGaugeControl).DigitCount);

					// Index 0 of the style list is the circular half style, drawn here in the
					// PureDark theme.
					Fixtures.Find<ComboBox>(form, "scaleStyleComboBox").SelectedIndex = 0;
					Assert.IsType<Forms.Controls.ScaleStyles.CircularHalf_PureDark>(preview.ActiveGaugeControl);
					Fixtures.Find<Button>(form, "okButton").PerformClick();

					Assert.Equal(ScaleStyleEnum.CircularHalf, form.AppearanceSettings.ScaleType);
					Assert.True(form.AppearanceSettings.ShowCaptureButton);
					Assert.Equal(6, form.AppearanceSettings.DigitalScaleProperties.DigitCount);
					Assert.NotNull(form.AppearanceSettings.CircularScaleProperties);
					// The settings object passed in keeps its old style; the dialog's result is a
					// separate object in AppearanceSettings.
					Assert.Equal(ScaleStyleEnum.DigitalSevenSegment, settings.ScaleType);
				}
			}
		}

		[Fact]
		public void TestDialogShowsTheWeightAScaleReports()
		{
			// Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			string received = null;
			// Serves exactly one client: it reads one request of up to 16 bytes, records it,
			// writes a weight line and waits 300 ms before closing.
			var scaleThread = new Thread(() =>
			{
				using (var client = listener.AcceptTcpClient())
				using (var stream = client.GetStream())
				{
					var buffer = new byte[16];
					int count = stream.Read(buffer, 0, buffer.Length);
					received = Encoding.ASCII.GetString(buffer, 0, count);
					byte[] reply = Encoding.ASCII.GetBytes("   12.5 kg\r\n");
					stream.Write(reply, 0, reply.Length);
					Thread.Sleep(300);
				}
			});
			scaleThread.Start();

			var scale = Fixtures.Scales().FindScale("Line 1");
			scale.PortSettings = new TcpPortSettings { HostNameOrIpAddress = "127.0.0.1", PortNumber = port };
			// A 5000 ms polling interval leaves time for only the single request the listener
			// thread answers during the 200 ms pump.
			scale.ProtocolSettings.PollingInterval = 5000;
			using (var form = new ScaleTestForm(scale, Fixtures.Models().ScaleProtocolsMap["Standard"]))
			{
				form.Show();
				Fixtures.Pump(200);
				// The Standard protocol's weight command is W followed by a carriage return.
				Assert.Equal("W\r", received);
				// The weight is shown with two decimals. The raw reply below it shows the carriage
				// return as <CR> and stops before the line feed.
				Assert.Equal("12.50 kg", Fixtures.Find<Label>(form, "weightLabel").Text);
				Assert.Equal("   12.5 kg<CR>", Fixtures.Find<TextBox>(form, "replyTextBox").Text);
			}

			// Joined only after the form is gone, because the thread's last step is the 300 ms
			// wait before it closes the connection.
			scaleThread.Join();
			listener.Stop();
		}
	}
}
