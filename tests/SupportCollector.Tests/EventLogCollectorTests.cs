using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace SupportCollector.Tests
{
	/// <summary>
	/// The event log tool is looked for in the system folder, which Mono reports as empty, so a
	/// "wevtutil.exe" in the current folder is the one the collector runs. The test puts a script
	/// there that answers as the tool does.
	/// </summary>
	public class EventLogCollectorTests
	{
		private const string FakeTool =
			"#!/bin/sh\n" +
			"case \"$1\" in\n" +
			"  gli) printf 'creationTime: 2024-01-01T00:00:00.000Z\\nlastAccessTime: 2024-01-02T00:00:00.000Z\\nfileSize: 20975616\\nnumberOfLogRecords: 5\\n' ;;\n" +
			"  epl) echo \"$1 $2\" > \"$3\" ;;\n" +
			"esac\n";

		[Fact]
		public void SizeAndExportRunTheToolForTheApplicationAndSystemLogsOnly()
		{
			string folder = Path.Combine(Path.GetTempPath(), "wevtutil" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			string oldFolder = Environment.CurrentDirectory;
			try
			{
				Environment.CurrentDirectory = folder;
				// Without the tool there is no size and no export.
				Assert.Equal(0, EventLogCollector.GetEventLogSize("Application"));
				Assert.Null(EventLogCollector.StartExportEventLogProcess("Application", Path.Combine(folder, "none.evtx")));

				File.WriteAllText(Path.Combine(folder, "wevtutil.exe"), FakeTool);
				Process.Start("chmod", "+x \"" + Path.Combine(folder, "wevtutil.exe") + "\"").WaitForExit();

				Assert.Equal(20975616, EventLogCollector.GetEventLogSize("Application"));
				// Only the two log names, spelt exactly so, reach the tool.
				Assert.Equal(0, EventLogCollector.GetEventLogSize("application"));
				Assert.Equal(0, EventLogCollector.GetEventLogSize("Security"));
				Assert.Equal(0, EventLogCollector.GetEventLogSize(null));
				Assert.Null(EventLogCollector.StartExportEventLogProcess("Security", Path.Combine(folder, "security.evtx")));

				string exported = Path.Combine(folder, "System Log.evtx");
				using (Process export = EventLogCollector.StartExportEventLogProcess("System", exported))
				{
					Assert.True(export.WaitForExit(30000));
				}
				Assert.Equal("epl System", File.ReadAllText(exported).Trim());
			}
			finally
			{
				Environment.CurrentDirectory = oldFolder;
				Directory.Delete(folder, true);
			}
		}
	}
}
