/*
 * Runs Program.CreateSupportFile end to end. It first places a service log and a dump where the
 * collectors look, then passes one extra file and a library path that cannot be read. Each status
 * message is recorded through the callback. Finally the test opens the zip and checks entry names
 * and one entry's contents.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Xunit;

namespace SupportCollector.Tests
{
	public class SupportFileTests
	{
		private static readonly string CommonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

		/// <summary>
		/// The start's gathering: each collector's files land in the zip under their folder, in the
		/// order of the steps shown; a library item that cannot be read (no vault here) is left out.
		/// </summary>
		[Fact]
		public void TheGatheredFilesArePackedIntoTheZipFileStepByStep()
		{
			string id = Guid.NewGuid().ToString("N");
			string zipFile = Path.Combine(Path.GetTempPath(), "support" + id + ".zip");
			// TempFiles from the collector tests removes the seeded files and any folders it had
			// to create.
			var created = new CollectorTests.TempFiles();
			try
			{
				// Files under Services\Logging are expected in the zip under Logs/BarTender
				// Services.
				created.Write(Path.Combine(CommonAppData, "Seagull", "Services", "Logging", id + ".txt"), "service log");
				created.Write(Path.Combine(CommonAppData, @"Seagull\BarTender\Dump", "BARTEND" + id + ".dmp"), "dump");
				string extra = created.Write(Path.Combine(Path.GetTempPath(), "extra" + id, "notes.txt"), "notes");
				var steps = new List<string>();

				// steps.Add receives each status message in order; the assertion below fixes that
				// order.
				Program.CreateSupportFile(zipFile, new[] { extra, "lib://Labels/Missing" + id + ".btw" }, steps.Add);

				Assert.Equal(new[] { "Gathering log files...", "Gathering dump files...", "Gathering system information...",
					"Gathering additional information...", "Starting file compression." }, steps);
				using (ZipArchive zip = ZipFile.OpenRead(zipFile))
				{
					List<string> names = zip.Entries.Select(e => e.FullName).ToList();
					Assert.Contains("Logs/BarTender Services/" + id + ".txt", names);
					Assert.Contains("Dumps/BARTEND" + id + ".dmp", names);
					// Only the readable extra file is packed here, under its file name alone
					// rather than its full path.
					Assert.Equal(new[] { "Additional Files/notes.txt" }, names.Where(n => n.StartsWith("Additional Files/")));
					using (StreamReader reader = new StreamReader(zip.GetEntry("Additional Files/notes.txt").Open()))
					{
						Assert.Equal("notes", reader.ReadToEnd());
					}
				}
			}
			finally
			{
				// File.Delete does not throw if the zip was never created, so cleanup still
				// reaches the temp files.
				File.Delete(zipFile);
				created.Dispose();
			}
		}
	}
}
