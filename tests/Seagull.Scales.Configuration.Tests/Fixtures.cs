using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Seagull.Scales.Configuration.Tests
{
	/// <summary>Depots as the host would hand them over, and helpers to answer the dialogs a form opens.</summary>
	internal static class Fixtures
	{
		internal static ScaleModelsDepot Models()
		{
			var depot = new ScaleModelsDepot();
			var standard = new ProtocolBase
			{
				Name = "Standard",
				BuiltIn = true,
				StableWeightCommand = ScaleStrings.ConvertToByteArray("W<CR>"),
				StableWeightResponsePattern = @"(?<weight>-?[\d.]+) ?(?<units>kg|lb)<CR>",
				TareCommand = ScaleStrings.ConvertToByteArray("T<CR>")
			};
			var mine = new UserDefinedProtocol
			{
				Name = "Bench",
				ImmediateWeightCommand = ScaleStrings.ConvertToByteArray("<STX>I<ETX>"),
				ImmediateWeightResponsePattern = @"(?<weight>\d+)"
			};
			depot.ScaleProtocolsMap.Add(standard.Name, standard);
			depot.ScaleProtocolsMap.Add(mine.Name, mine);

			var acme = new ScaleModel { Name = "Acme 100", ManufacturerName = "Acme", BuiltIn = true, DefaultProtocol = "Standard", DefaultConnectionType = ScaleDefinition.ConnectionType.TcpIp };
			acme.SupportedProtocols.Add("Standard");
			acme.DefaultSerialPortSettings = new SerialPortSettings();
			acme.DefaultTcpIpPortSettings = new TcpPortSettings { PortNumber = 4001 };
			var bench = new ScaleModel { Name = "Bench", ManufacturerName = "Workshop", DefaultProtocol = "Bench" };
			bench.SupportedProtocols.Add("Bench");
			depot.ModelsMap.Add(acme.Name, acme);
			depot.ModelsMap.Add(bench.Name, bench);
			return depot;
		}

		internal static ScalesDepot Scales()
		{
			var depot = new ScalesDepot();
			depot.Scales.Add(new ScaleDefinition
			{
				ScaleName = "Line 1",
				ScaleModel = "Acme 100",
				ProtocolName = "Standard",
				ProtocolSettings = new ProtocolSettings(),
				PortSettings = new TcpPortSettings { HostNameOrIpAddress = "scale1", PortNumber = 4001 },
				WeightUnits = global::Weight.WeightUnits.Kilograms
			});
			return depot;
		}

		internal static T Find<T>(Control root, string name) where T : Control
		{
			return (T)root.Controls.Find(name, true).Single();
		}

		internal static void Pump(int milliseconds = 60)
		{
			var until = DateTime.Now.AddMilliseconds(milliseconds);
			do
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
			while (DateTime.Now < until);
		}

		/// <summary>
		/// Runs an action that opens modal dialogs, handing each new dialog to the next handler; a
		/// handler returns the button to press, or null when it closes the dialog itself. Returns
		/// the dialogs' titles.
		/// </summary>
		internal static List<string> AnswerDialogs(Action action, params Func<Form, DialogResult?>[] handlers)
		{
			var seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
			var log = new List<string>();
			int next = 0;
			Exception failure = null;
			var timer = new Timer { Interval = 50 };
			timer.Tick += (s, e) =>
			{
				foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
				{
					if (seen.Contains(form) || !form.Visible)
					{
						continue;
					}

					seen.Add(form);
					log.Add(form.Text);
					if (next < handlers.Length)
					{
						// The handler runs after this tick, so a dialog it opens in turn is answered
						// by later ticks. A failing handler closes its dialog, and the failure is
						// reported after the action instead of stopping the message loop.
						Func<Form, DialogResult?> handler = handlers[next++];
						Form dialog = form;
						dialog.BeginInvoke(new Action(() =>
						{
							DialogResult? result;
							try
							{
								result = handler(dialog);
							}
							catch (Exception exception)
							{
								failure = failure ?? exception;
								result = DialogResult.Cancel;
							}

							if (result.HasValue)
							{
								dialog.DialogResult = result.Value;
							}
						}));
					}
				}
			};
			timer.Start();
			try
			{
				action();
			}
			finally
			{
				timer.Dispose();
			}

			if (failure != null)
			{
				throw new Exception("A dialog handler failed.", failure);
			}

			return log;
		}
	}
}
