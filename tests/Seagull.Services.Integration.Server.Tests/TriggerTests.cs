/*
 * Deploys integrations on the scheduled event, deployment schedule and database triggers and
 * checks when and how often their actions run. The scheduled test logs each run as a timestamp
 * line in a file and checks the count and spread of those lines. The other tests check the folders
 * the actions create. The database test also reads back the trigger's stored detection state and
 * removes its property file afterwards.
 */
using System;
using System.IO;
using System.Linq;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Integrations;
using Xunit;

namespace Seagull.Services.Integration.Server.Tests
{
	using Integration = global::BarTender.Services.Integrations.Integration;

	/// <summary>
	/// The scheduled event, deployment schedule and database triggers of a deployed integration.
	/// </summary>
	public class TriggerTests : IntegrationFileRun
	{
		/// <summary>
		/// An action that appends a line with the current time (in ticks) to the file.
		/// </summary>
		private static ShellCommandAction AppendTime(string file)
		{
			// date +%s%N prints nanoseconds since 1970, and >> appends, so each run adds one line.
			return new ShellCommandAction { Command = { Value = "date +%s%N >> '" + file + "'" }, LogCommandOutput = false };
		}

		[Fact]
		public void AScheduledEventComesAtItsStartTimeAndRepeatsForItsDuration()
		{
			string events = Path.Combine(Folder, "events.txt");
			// Starting one second ahead leaves time for Deploy to finish before the first event.
			DateTime start = DateTime.Now.AddSeconds(1);
			var trigger = new ScheduledEventIntegration { ScheduleMethod = ScheduleMethod.OneTime, StartTime = start, RepeatEvery = TimeSpan.FromMilliseconds(300), RepeatDuration = TimeSpan.FromMilliseconds(700) };

			Integration integration = Deploy(trigger, AppendTime(events));

			Assert.Equal(WaitStatus.Completed, integration.Wait(10000));
			long[] times = File.ReadAllLines(events).Select(long.Parse).ToArray();
			// Repeating every 300 ms for 700 ms gives runs at about 0, 300 and 600 ms, hence three
			// lines.
			Assert.Equal(3, times.Length);
			// Dividing nanoseconds by 100 gives ticks from 1970; the first run must come no
			// earlier than start, allowing 20 ms.
			Assert.True(new DateTime(1970, 1, 1).AddTicks(times[0] / 100).ToLocalTime() >= start.AddMilliseconds(-20));
			// Dividing by a million gives milliseconds, and the expected 600 ms spread may range
			// from 500 to 900.
			Assert.InRange((times[2] - times[0]) / 1000000, 500, 900);
		}

		[Fact]
		public void ADeploymentScheduledImmediatelyComesOnceAtOnce()
		{
			var trigger = new DeploymentScheduleIntegration { DeploymentScheduleMethod = DeploymentScheduleMethod.Immediately, StartTime = DateTime.Today };

			Integration integration = Deploy(trigger, MakeFolder("deployed"));

			Assert.Equal(WaitStatus.Completed, integration.Wait(5000));
			Assert.True(Directory.Exists(Path.Combine(Folder, "deployed")));
		}

		[Fact]
		public void ADatabaseTriggerOnATextFileHandsOnEachRecordAddedAfterItsStart()
		{
			string orders = Path.Combine(Folder, "orders.csv");
			File.WriteAllText(orders, "Id,Item\r\n1,A\r\n2,B\r\n");
			// Ids 1 and 2 exist before the trigger starts, the trigger polls every 50 ms, and it
			// stops after two events.
			var trigger = new DatabaseIntegration { ConnectionInfo = TextFileSetup(orders, ","), PollInterval = 50, MaxTriggerCount = 2, DetectionMethod = new FieldIncreasingDbDetectionMethod { FieldName = "Id" } };
			var item = new XslTransformAction { Source = { Value = "%EventData%" }, TransformOutputVariable = "Item",
				XSL = { Value = "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\"><xsl:output method=\"text\"/><xsl:template match=\"/\"><xsl:value-of select=\"//Item\"/></xsl:template></xsl:stylesheet>" } };

			var running = (DatabaseIntegration)Deploy(trigger, item, MakeFolder("%Item%-%RecordCount%"));
			try
			{
				string propertyFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BarTender.Services.Integrations", running.GUID + ".xml");
				// Rows are appended only after the trigger has written its property file, so they
				// come after its start.
				WaitFor(() => File.Exists(propertyFile));
				File.AppendAllText(orders, "4,D\r\n3,C\r\n");

				Assert.Equal(WaitStatus.Completed, running.Wait(10000));
				// The names are sorted, so the order in which rows 4 and 3 are handed on doesn't
				// matter.
				Assert.Equal(new[] { "C-2", "D-2" }, Directory.GetDirectories(Folder).Select(Path.GetFileName).OrderBy(name => name));
				Assert.Equal(5, ((FieldIncreasingDbDetectionMethod)running.ReadPropertiesFromFile<DatabaseIntegration>().DetectionMethod).DefaultLastValue);
			}
			finally
			{
				// The property file under the common application data folder is removed even when
				// an assertion fails.
				running.DeletePropertyFile(string.Empty);
			}
		}
	}
}
