/*
 * Tests the scales depot's XML storage and how it keeps scale and model references in step. Each
 * test instance makes its own temporary folder in the constructor and deletes it, with its
 * contents, in Dispose, which xUnit calls after each test. Saving and loading go through the
 * static FileName and Instance, so that state is shared by every test that touches it.
 */
using System;
using System.IO;
using System.IO.Ports;
using Xunit;

namespace Seagull.Scales.Configuration.Tests
{
	public class ScalesDepotTests : IDisposable
	{
		/// <summary>
		/// A new GUID for each instance keeps separate tests' folders apart; the "N" format gives
		/// 32 hex digits without dashes.
		/// </summary>
		private readonly string _folder = Path.Combine(Path.GetTempPath(), "ScalesDepotTests-" + Guid.NewGuid().ToString("N"));

		public ScalesDepotTests()
		{
			Directory.CreateDirectory(_folder);
		}

		public void Dispose()
		{
			Directory.Delete(_folder, true);
		}

		[Fact]
		public void SavedScalesLoadBackWithTheirSettings()
		{
			var depot = Fixtures.Scales();
			var serial = new ScaleDefinition
			{
				ScaleName = "Dock",
				ScaleModel = "Bench",
				ProtocolName = "Bench",
				PortSettings = new SerialPortSettings { PortName = "COM3", BaudRate = 2400, Parity = Parity.Even, DataBits = 7 },
				ProtocolSettings = new ProtocolSettings { PollingInterval = 500, TareMethod = TareMethod.Simulated, MinimumStableWeight = new Weight(0.5, global::Weight.WeightUnits.Pounds) }
			};
			depot.Scales.Add(serial);
			string file = Path.Combine(_folder, "Scales.xml");
			ScalesDepot.FileName = file;
			// Save writes Instance to FileName; clearing Instance afterwards makes the read below
			// load a fresh depot from the file.
			ScalesDepot.Instance = depot;
			ScalesDepot.Save();
			ScalesDepot.Instance = null;

			Assert.StartsWith("<?xml", File.ReadAllText(file));
			var loaded = ScalesDepot.Instance;
			Assert.NotSame(depot, loaded);
			var tcp = Assert.IsType<TcpPortSettings>(loaded.FindScale("LINE 1").PortSettings);
			Assert.Equal(4001, tcp.PortNumber);
			Assert.Equal(global::Weight.WeightUnits.Kilograms, loaded.FindScale("line 1").WeightUnits);
			var dock = loaded.FindScale("Dock");
			var port = Assert.IsType<SerialPortSettings>(dock.PortSettings);
			Assert.Equal(new object[] { "COM3", 2400, Parity.Even, 7 }, new object[] { port.PortName, port.BaudRate, port.Parity, port.DataBits });
			Assert.Equal(500, dock.ProtocolSettings.PollingInterval);
			Assert.Equal(TareMethod.Simulated, dock.ProtocolSettings.TareMethod);
			Assert.Equal(0.5, dock.ProtocolSettings.MinimumStableWeight.Value);

			// Serializing, reading back and serializing again must give the same text, so no
			// setting is lost or changed in a round trip.
			Assert.Equal(ScalesDepot.Serialize(loaded), ScalesDepot.Serialize(ScalesDepot.Deserialize(ScalesDepot.Serialize(loaded))));
		}

		[Fact]
		public void MissingOrEmptyFilesGiveAnEmptyDepotAndBadFilesThrow()
		{
			// A file that does not exist, or an empty one, loads as an empty depot rather than
			// failing.
			Assert.Empty(ScalesDepot.Load(Path.Combine(_folder, "none.xml")).Scales);
			string empty = Path.Combine(_folder, "empty.xml");
			File.WriteAllText(empty, string.Empty);
			Assert.Empty(ScalesDepot.Load(empty).Scales);

			string broken = Path.Combine(_folder, "broken.xml");
			File.WriteAllText(broken, "<ScalesDepot><Scales>");
			// Truncated XML fails as ScalesDepotLoadException, with the underlying error kept as
			// InnerException.
			var load = Assert.Throws<ScalesDepotLoadException>(() => ScalesDepot.Load(broken));
			Assert.NotNull(load.InnerException);

			Assert.Throws<ScalesDepotSaveException>(() => ScalesDepot.Save(Path.Combine(_folder, "no", "such", "Scales.xml"), new ScalesDepot()));
		}

		[Fact]
		public void RenamingAProtocolFollowsItsUsesIgnoringCase()
		{
			var scales = Fixtures.Scales();
			var models = Fixtures.Models();
			// After the rename the list holds only Standard 2, so this lower-case entry is renamed
			// too and leaves no duplicate.
			models.ModelsMap["Acme 100"].SupportedProtocols.Add("standard");

			ScalesDepot.UpdateScaleProtocolReferences("Standard", "Standard 2", scales, models);

			Assert.Equal("Standard 2", scales.FindScale("Line 1").ProtocolName);
			Assert.Equal(new[] { "Standard 2" }, models.ModelsMap["Acme 100"].SupportedProtocols);
			Assert.Equal("Standard 2", models.ModelsMap["Acme 100"].DefaultProtocol);
			Assert.Equal("Standard 2", models.ScaleProtocolsMap["Standard 2"].Name);
			Assert.False(models.ScaleProtocolsMap.ContainsKey("Standard"));
			Assert.True(ScalesDepot.IsProtocolInUse("standard 2", scales, models));
			Assert.False(ScalesDepot.IsProtocolInUse("Bench", new ScalesDepot(), new ScaleModelsDepot()));
		}

		[Fact]
		public void ValidationDropsScalesWhoseModelOrProtocolIsGone()
		{
			var scales = Fixtures.Scales();
			scales.Scales.Add(new ScaleDefinition { ScaleName = "Old", ScaleModel = "Retired", ProtocolName = "Standard" });
			var models = Fixtures.Models();

			ScaleDefinition definition;
			ScaleModel model;
			IScale protocol;
			// GetScaleProperties looks up a scale's definition, model and protocol by name, and
			// returns false when one is missing. For Old the definition is still set, though its
			// model Retired is not in the models depot.
			Assert.True(scales.GetScaleProperties("Line 1", models, out definition, out model, out protocol));
			Assert.True(protocol.CanUseScaleTare());
			Assert.False(scales.GetScaleProperties("Old", models, out definition, out model, out protocol));
			Assert.NotNull(definition);

			Assert.False(scales.Validate(models));
			Assert.Equal(new[] { "Line 1" }, scales.Scales.ConvertAll(s => s.ScaleName));
			Assert.True(scales.Validate(models));
			Assert.False(scales.Validate(new ScaleModelsDepot()));
		}
	}
}
