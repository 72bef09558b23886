/*
 * Tests the integration server through the IntegrationFileRun base, which gives each test a fresh
 * instance name (and with it a storage folder) and a Folder for outputs, and stops the server's
 * integrations and deletes both folders on dispose. Each test builds a file with CreateFile,
 * deploys it with DeployIntegrationFile, and checks what the server reports and which folders and
 * stored files appear. The tests cover deploy modes, reloading from storage, removal, manual
 * start, event playback, test deployments and the context of logged engine errors.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Integrations;
using Seagull.Framework.Logging;
using Seagull.Framework.Logging.Targets;
using Xunit;

namespace Seagull.Services.Integration.Server.Tests
{
	/// <summary>
	/// The integration server as the integration service creates it: files are deployed to it, kept
	/// in its local storage (a folder of the machine's program data named by the service instance),
	/// and their integrations run, stop and replay.
	/// </summary>
	public class IntegrationServerTests : IntegrationFileRun
	{
		/// <summary>
		/// A file whose integration fires every 20 ms (at most maxEvents times) and creates a folder,
		/// by default the one its Out variable names.
		/// </summary>
		private static IntegrationFile CreateFile(string name, string outPath, int maxEvents, IntegrationStartupType startupType = IntegrationStartupType.Automatic, string folderPath = "%Out%")
		{
			// A 20 ms interval lets WaitFor, which polls for up to about 10 seconds, see the
			// folder quickly; StoredFilesStartWithTheServerAndStopWhenRemoved passes -1 for an
			// integration that is still running when it is stopped.
			var integration = new TimeTriggerIntegration { Name = name + " trigger", IntervalMilliseconds = 20, MaxTriggerCount = maxEvents, StartupType = startupType };
			// The default folder path %Out% resolves to this variable, and a playback can override
			// it through the recorded state's fields.
			integration.Private_VariableDictionary["Out"] = outPath;
			integration.Actions.Actions.Add(new CreateFolderAction { Folder = { Path = folderPath } });
			var file = new IntegrationFile { Name = name, GUID = Guid.NewGuid() };
			file.Actions.Actions.Add(integration);
			return file;
		}

		[Fact]
		public void ADeployedFileIsStoredAndItsIntegrationRunsWithTheFileVariables()
		{
			string source = Path.Combine(Folder, "Orders.btin");
			// With source Folder/Orders.btin, the test expects these file variables to resolve to
			// Folder/Orders-out, so the folder's name proves which source path the run used.
			IntegrationFile file = CreateFile("", null, 1, folderPath: "%IntegrationFileFolder%%IntegrationFileNameWithoutExtension%-out");
			_server = new IntegrationServer();
			DeployMethod deployMethod;

			IntegrationFile deployed = _server.DeployIntegrationFile(file.ToXML(), source, false, false, out deployMethod);

			Assert.Equal(DeployMethod.New, deployMethod);
			Assert.Equal(source, deployed.SourcePath);
			// The file's own name is empty, so the expected name "Orders" can only come from the
			// source file.
			Assert.Equal("Orders", _server.GetNameOfIntegration(deployed));
			WaitFor(() => Directory.Exists(Path.Combine(Folder, "Orders-out")));
			Assert.True(File.Exists(Path.Combine(StorageFolder, file.GUID + ".btin")));

			// Deploying the same GUID again without the fourth argument set faults; setting it
			// replaces the file, so only one file remains.
			Assert.Throws<FaultException>(() => _server.DeployIntegrationFile(file.ToXML(), source, false, false, out deployMethod));
			_server.DeployIntegrationFile(file.ToXML(), source, false, true, out deployMethod);
			Assert.Equal(DeployMethod.Replace, deployMethod);
			Assert.Single(_server.IntegrationFiles);
		}

		[Fact]
		public void AFileToMergeIsDeployedAsNewUntilLoadedAndThenMerged()
		{
			IntegrationFile file = CreateFile("Merged", Path.Combine(Folder, "merged"), 1, IntegrationStartupType.Manual);
			// The server still reports New on the first deploy, because no file with this GUID is
			// loaded yet, and Update only once one is.
			file.DeployMethod = DeployMethod.Update;
			DeployMethod deployMethod;
			_server = new IntegrationServer();

			_server.DeployIntegrationFile(file.ToXML(), Path.Combine(Folder, "Merged.btin"), false, false, out deployMethod);
			Assert.Equal(DeployMethod.New, deployMethod);

			_server.DeployIntegrationFile(file.ToXML(), Path.Combine(Folder, "Merged.btin"), false, true, out deployMethod);
			Assert.Equal(DeployMethod.Update, deployMethod);
			Assert.Single(_server.IntegrationFiles);
		}

		[Fact]
		public void StoredFilesStartWithTheServerAndStopWhenRemoved()
		{
			IntegrationFile file = CreateFile("Endless", Path.Combine(Folder, "endless"), -1);
			// The integration's GUID is read before deploying so that the running instance can be
			// looked up after the deploy and again after the restart.
			Guid integrationGUID = file.Actions.Actions[0].GUID;
			DeployMethod deployMethod;
			_server = new IntegrationServer();
			_server.DeployIntegrationFile(file.ToXML(), Path.Combine(Folder, "Endless.btin"), false, false, out deployMethod);
			var running = _server.FindIntegration(file.GUID, integrationGUID);
			WaitFor(() => Directory.Exists(Path.Combine(Folder, "endless")));

			_server.StopIntegrations();

			Assert.Equal(IntegrationActionStatus.Canceled, running.Status);
			// After StopIntegrations returns, a zero timeout is enough, because the wait must
			// already be over.
			Assert.Equal(WaitStatus.Canceled, running.Wait(0));

			// Deleting the folder makes its reappearance prove that the new server loaded the
			// stored file and started it by itself.
			Directory.Delete(Path.Combine(Folder, "endless"));
			_server = new IntegrationServer();
			var restarted = _server.FindIntegration(file.GUID, integrationGUID);
			Assert.NotSame(running, restarted);
			WaitFor(() => Directory.Exists(Path.Combine(Folder, "endless")));

			// The first remove reports true and cancels the running integration; a second remove
			// of the same GUID reports false.
			Assert.True(_server.RemoveIntegrationFile(file.GUID));
			Assert.Equal(WaitStatus.Canceled, restarted.Wait(5000));
			Assert.False(File.Exists(Path.Combine(StorageFolder, file.GUID + ".btin")));
			Assert.Empty(_server.IntegrationFiles);
			Assert.False(_server.RemoveIntegrationFile(file.GUID));
		}

		[Fact]
		public void ManualIntegrationsRunWhenStartedAndEventsReplayWithTheirRecordedVariables()
		{
			IntegrationFile file = CreateFile("Manual", Path.Combine(Folder, "manual"), 1, IntegrationStartupType.Manual);
			Guid integrationGUID = file.Actions.Actions[0].GUID;
			DeployMethod deployMethod;
			_server = new IntegrationServer();
			_server.DeployIntegrationFile(file.ToXML(), Path.Combine(Folder, "Manual.btin"), false, false, out deployMethod);
			// The lookup finds the integration by its own GUID even with an empty file GUID;
			// Manual startup leaves it in Created.
			var integration = _server.FindIntegration(Guid.Empty, integrationGUID);
			Assert.Equal(IntegrationActionStatus.Created, integration.Status);

			// An integration GUID that no file holds throws a plain Exception rather than a fault.
			Exception notFound = Assert.Throws<Exception>(() => _server.StartIntegration(file.GUID, Guid.Empty, Guid.NewGuid()));
			Assert.StartsWith("Unable to start deployment schedule", notFound.Message);

			_server.StartIntegration(file.GUID, Guid.Empty, integrationGUID);
			Assert.Equal(WaitStatus.Completed, integration.Wait(5000));
			Assert.True(Directory.Exists(Path.Combine(Folder, "manual")));

			var state = new IntegrationActionState();
			// The replayed state sets Out to a new path, so the folder "replayed" appears only if
			// playback uses the recorded variables instead of the file's.
			state.Fields["Out"] = Path.Combine(Folder, "replayed");
			Assert.True(_server.PlaybackIntegrationEvent(file.GUID, integrationGUID, state.ToXml()));
			WaitFor(() => Directory.Exists(Path.Combine(Folder, "replayed")));
			Assert.False(_server.PlaybackIntegrationEvent(file.GUID, Guid.NewGuid(), state.ToXml()));
		}

		[Fact]
		public void ATestDeploymentIsNeitherStoredNorStarted()
		{
			IntegrationFile file = CreateFile("Test", Path.Combine(Folder, "test"), 1);
			DeployMethod deployMethod;
			_server = new IntegrationServer();

			// The third argument marks a test deployment.
			_server.DeployIntegrationFile(file.ToXML(), Path.Combine(Folder, "Test.btin"), true, false, out deployMethod);

			// 300 ms is about 15 trigger intervals of 20 ms, long enough for the folder to appear
			// had the integration started.
			Thread.Sleep(300);
			Assert.False(Directory.Exists(Path.Combine(Folder, "test")));
			Assert.False(File.Exists(Path.Combine(StorageFolder, file.GUID + ".btin")));
			Assert.Equal(file.GUID, _server.IntegrationFiles.Single().GUID);
		}

		[Fact]
		public void EngineMessagesNameTheirIntegrationAndIntegrationFile()
		{
			// /dev/null is not a directory, so the folder cannot be created and the engine logs an
			// error.
			IntegrationFile file = CreateFile("Orders", null, 1, folderPath: "/dev/null/out");
			var integration = (TimeTriggerIntegration)file.Actions.Actions[0];
			var logged = new BlockingCollection<Dictionary<string, string>>();
			var target = new LoggerMethodLogTarget { Name = "EngineMessages-" + Guid.NewGuid(), LowestLogLevel = LogLevel.Error };
			foreach (string item in new[] { "ActionGUID", "IntegrationGUID", "IntegrationName", "IntegrationFileGUID", "IntegrationFileName" })
			{
				// Each layout puts one event-context item into the event's fields, under the
				// layout text in quotes, as the lookup below reads it.
				target.LogEventLayouts.Add("${event-context:item=" + item + "}");
			}
			target.LogEvent += (sender, e) => logged.Add(e.Fields);
			var configuration = new LoggerConfiguration();
			configuration.Targets.Add(target);
			configuration.Initialize();
			DeployMethod deployMethod;
			_server = new IntegrationServer();

			_server.DeployIntegrationFile(file.ToXML(), Path.Combine(Folder, "Orders.btin"), false, false, out deployMethod);

			Dictionary<string, string> fields = null;
			Func<string, string> field = item => fields["'${event-context:item=" + item + "}'"];
			// Errors from integrations that other tests left running are skipped until one names
			// this file's create-folder action.
			do
			{
				Assert.True(logged.TryTake(out fields, 10000));
			}
			while (field("ActionGUID") != integration.Actions.Actions[0].GUID.ToString());
			Assert.Equal(integration.GUID.ToString(), field("IntegrationGUID"));
			Assert.Equal("Orders trigger", field("IntegrationName"));
			Assert.Equal(file.GUID.ToString(), field("IntegrationFileGUID"));
			Assert.Equal("Orders", field("IntegrationFileName"));
		}
	}
}
