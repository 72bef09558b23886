/*
 * Runs print, command line, batch and command script actions of deployed integrations against a
 * print scheduler service hosted in the test process. It then checks the print records written to
 * the PrintEngineStandIn folder under the temp path. Each test instance licenses the Automation
 * edition, names the scheduler instance, writes a label file, opens the service host and starts
 * the scheduler. Dispose stops and closes them and deletes the database. TakePrintRecords returns
 * only the records that mention this test's Folder, and deletes them.
 */
using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Integrations;
using Seagull.Framework.Services.Host;
using Seagull.Services.Integration.Server.Tests;
using Seagull.Services.PrintScheduler.Server.Data;
using Xunit;

namespace Seagull.Services.PrintScheduler.Server.Tests
{
	using Integration = global::BarTender.Services.Integrations.Integration;

	/// <summary>
	/// The print actions of an integration file deployed as the integration service deploys it,
	/// printing through the print scheduler of the service's instance (hosted here on loopback, as its
	/// program hosts it) on the print engine stand-in, whose print records are read.
	/// </summary>
	public class PrintActionTests : IntegrationFileRun
	{
		private readonly PrintSchedulerService _printScheduler = new PrintSchedulerService(false, IntPtr.Zero);
		private readonly ServiceHost _host;
		private readonly string _label;

		public PrintActionTests()
		{
			PrintSchedulerServiceTests.SetLicensedEdition("Automation");
			WcfDomainCache.SetValue("PrintSchedulerInstanceName", "Service");
			_label = Path.Combine(Folder, "shelf.btw");
			// The Item substring starts as ?, so finding Value="Apple" in the file after printing
			// shows the print saved its data into the document.
			File.WriteAllText(_label, "<Label><PrintSetup PrinterName=\"Shelf\" /><SubStrings><SubString Name=\"Item\" Type=\"Named\" Value=\"?\" /></SubStrings></Label>");
			_host = new ServiceHost(_printScheduler);
			_host.Open();
			_printScheduler.Start();
		}

		public override void Dispose()
		{
			// The scheduler is stopped before its host closes, the reverse of the constructor's
			// order.
			_printScheduler.Stop(100, true);
			_host.Close();
			new PrintSchedulerDb().DeleteDatabase();
			base.Dispose();
		}

		/// <summary>
		/// The records the print engine stand-in wrote for this test's files; they are removed.
		/// </summary>
		private string[] TakePrintRecords()
		{
			// Records are matched by Folder and ordered by path, so the index checks in the second
			// test rely on file names sorting in print order.
			string[] files = Directory.GetFiles(Path.Combine(Path.GetTempPath(), "PrintEngineStandIn")).Where(path => File.ReadAllText(path).Contains(Folder)).OrderBy(path => path).ToArray();
			string[] records = files.Select(File.ReadAllText).ToArray();
			Array.ForEach(files, File.Delete);
			return records;
		}

		[Fact]
		public void APrintActionPrintsTheDocumentWithItsVariablesAndSavesItAndAMissingDocumentFails()
		{
			var input = new SetVariablesAction();
			input.Private_VariableDictionary["Item"] = "Apple";
			input.Private_VariableDictionary["Copies"] = "2";
			// Copies resolves to 2 and SerialNumbers is 3, so the record shows 2 identical copies
			// of 3 serialized labels, and the job name becomes Shelf Apple.
			var print = new PrintAction { Document = _label, CopiesPerSerialNumber = "%Copies%", SerialNumbers = "3", JobName = "Shelf %Item%" };
			print.NamedDataSources["Item"] = "%Item%";
			print.MediaHandling.Action = MediaHandlingAction.Cut;
			print.MediaHandling.Occurrence = MediaHandlingOccurrence.AfterEveryPage;
			// The missing document fails, IgnoreErrors lets the folder action still run, and
			// Missing reads Failure.
			var missing = new PrintAction { Document = Path.Combine(Folder, "missing.btw"), PrintResponseVariable = "Missing", IgnoreErrors = true };

			Integration integration = Deploy(OneEvent(), input, print, missing, MakeFolder("%Response%-%Missing%"));

			Assert.Equal(WaitStatus.Completed, integration.Wait(20000));
			// %Response% comes from the successful print as Success, and %Missing% from the failed
			// one as Failure.
			Assert.True(Directory.Exists(Path.Combine(Folder, "Success-Failure")));
			Assert.Equal(IntegrationActionStatus.Faulted, integration.Actions.Actions[2].Status);
			Assert.Contains("missing.btw", integration.Actions.Actions[2].LastErrorMessage);
			// Single also shows that the missing document produced no record.
			string record = Assert.Single(TakePrintRecords());
			foreach (string line in new[] { "Printer: Shelf", "IdenticalCopiesOfLabel: 2", "NumberOfSerializedLabels: 3", "JobName: Shelf Apple", "MediaHandling: Cut AfterEveryPage", "SubString Item: Apple" })
			{
				Assert.Contains(line, record);
			}
			Assert.Contains("Value=\"Apple\"", File.ReadAllText(_label));
		}

		[Fact]
		public void CommandLineBatchAndCommandScriptActionsRunOnThePrintEngine()
		{
			var input = new SetVariablesAction();
			input.Private_VariableDictionary["Label"] = _label;
			// The command line picks the label, printer Dock, 4 copies and the job name, and /P
			// prints, giving the first record.
			var commandLine = new BarTenderCommandLineAction { CommandLine = { Value = "/F=\"%Label%\" /PRN=Dock /C=4 /PrintJobName=\"Night run\" /P /Close" } };
			// The batch and script bodies contain Folder, so TakePrintRecords finds their records,
			// which show the bodies as CommandScript lines.
			var batch = new BarTenderBatchAction { BatchXml = { Value = "<Batch>" + Folder + "</Batch>" }, PrintResponseVariable = "Batch" };
			var script = new IntegrationCommandScriptAction { Script = { Value = "<Script>" + Folder + "</Script>" } };

			Integration integration = Deploy(OneEvent(), input, commandLine, batch, script, MakeFolder("%Response%-%Batch%"));

			Assert.Equal(WaitStatus.Completed, integration.Wait(20000));
			Assert.True(Directory.Exists(Path.Combine(Folder, "Success-Success")));
			string[] records = TakePrintRecords();
			Assert.Equal(3, records.Length);
			Assert.Contains("Printer: Dock", records[0]);
			Assert.Contains("IdenticalCopiesOfLabel: 4", records[0]);
			Assert.Contains("JobName: Night run", records[0]);
			Assert.Contains("CommandScript: <Batch>" + Folder + "</Batch>", records[1]);
			Assert.Contains("CommandScript: <Script>" + Folder + "</Script>", records[2]);
		}
	}
}
