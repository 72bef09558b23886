/*
 * Runs integrations through EngineRun.Run, which is imported statically along with Find, Messages
 * and Message, and checks the files on disk and the statuses and messages of the integration that
 * comes back. xUnit creates a new instance for each test, so every test gets its own temporary
 * root folder holding "in", made in the constructor and deleted in Dispose. Action paths refer to
 * the root as %Root%, which each test sets in the integration's private variables. Copy and Save
 * build the file actions that several tests repeat.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Integrations;
using Seagull.Repository.FileTargets;
using Xunit;
using static BarTender.Services.Integrations.Tests.EngineRun;

namespace BarTender.Services.Integrations.Tests
{
	/// <summary>
	/// File actions and file and time triggers of integrations run as the integration service runs them,
	/// on local folders of a temporary folder.
	/// </summary>
	public class EngineFileTests : IDisposable
	{
		/// <summary>
		/// The random name keeps each test's files apart from those of other tests.
		/// </summary>
		private readonly string _root = Path.Combine(Path.GetTempPath(), "Engine-" + Guid.NewGuid().ToString("N"));

		public EngineFileTests()
		{
			Directory.CreateDirectory(Path.Combine(_root, "in"));
		}

		public void Dispose()
		{
			Directory.Delete(_root, true);
		}

		private string At(string name)
		{
			return Path.Combine(_root, name);
		}

		[Fact]
		public void FilesAreCopiedMovedRenamedAndDeletedAndAMissingFileFailsTheAction()
		{
			File.WriteAllText(At("in/a.txt"), "A");
			var integration = new Integration();
			integration.Private_VariableDictionary["Root"] = _root;
			// CreateFolderAction makes the nested folders out and out/sub in one step.
			integration.Actions.Add(new CreateFolderAction { Folder = { Path = "%Root%/out/sub" } });
			integration.Actions.Add(Copy("%Root%/in/a.txt", "%Root%/out/sub/", OverwriteFileOperation.Failed));
			integration.Actions.Add(Copy("%Root%/in/a.txt", "%Root%/out/sub/a.txt", OverwriteFileOperation.Serialize));
			integration.Actions.Add(new MoveFileAction { SourceFile = { Path = "%Root%/in/a.txt" }, DestinationFile = { Path = "%Root%/out/moved.txt" } });
			// The destination is a bare name, so the file is renamed within its own folder, out.
			integration.Actions.Add(new RenameFileAction { SourceFile = { Path = "%Root%/out/moved.txt" }, DestinationFile = { Path = "renamed.txt" } });
			integration.Actions.Add(new DeleteFileAction { File = { Path = "%Root%/out/sub/a.txt" } });
			// The source does not exist, so this action ends Faulted with an error naming
			// missing.txt.
			CopyFileAction missing = Copy("%Root%/in/missing.txt", "%Root%/out/", OverwriteFileOperation.Failed);
			missing.Name = "Missing";
			integration.Actions.Add(missing);

			Integration loaded = Run(integration);

			Assert.Equal(new[] { "a(1).txt" }, Array.ConvertAll(Directory.GetFiles(At("out/sub")), Path.GetFileName));
			Assert.Equal("A", File.ReadAllText(At("out/renamed.txt")));
			Assert.False(File.Exists(At("in/a.txt")));
			Assert.False(File.Exists(At("out/moved.txt")));
			Assert.Equal(IntegrationActionStatus.Faulted, Find(loaded, "Missing").Status);
			Assert.Contains("missing.txt", Find(loaded, "Missing").LastErrorMessage);
		}

		[Fact]
		public void DataIsSavedByTheSaveModeAndLoadedIntoVariablesAndMessages()
		{
			var integration = new Integration();
			integration.Private_VariableDictionary["Root"] = _root;
			integration.Private_VariableDictionary["Order"] = "42";
			// Two Append saves build "order 42;order 43;", with %Order% replaced by 42.
			integration.Actions.Add(Save("order %Order%;", FileActionSaveMethod.Append, ""));
			integration.Actions.Add(Save("order 43;", FileActionSaveMethod.Append, ""));
			// orders.txt already exists, so SerializedSuffix writes orders(1).txt and puts its
			// path into the variable Saved.
			integration.Actions.Add(Save("new", FileActionSaveMethod.SerializedSuffix, "Saved"));
			// With the Failed mode an existing file makes the action fail with "exists already";
			// IgnoreErrors lets the run go on to the load.
			SaveFileAction failed = Save("x", FileActionSaveMethod.Failed, "");
			failed.Name = "Exists";
			failed.IgnoreErrors = true;
			integration.Actions.Add(failed);
			// The load reads orders.txt, not orders(1).txt.
			integration.Actions.Add(new LoadFileAction { File = { Path = "%Root%/orders.txt" }, FileContentsVariableName = "Orders" });
			integration.Actions.Add(Message("Loaded", "%Orders% then %Saved%"));
			// A message taken from a file data system holds that file's text.
			integration.Actions.Add(new MessageAction
			{
				Name = "From file",
				Message = new DataTarget { DataSystem = new FileDataSystem("%Root%/orders.txt") }
			});

			Integration loaded = Run(integration);

			Assert.Equal(new[] { "order 42;order 43; then " + At("orders(1).txt") }, Messages(loaded, "Loaded"));
			Assert.Equal(new[] { "order 42;order 43;" }, Messages(loaded, "From file"));
			Assert.Equal("new", File.ReadAllText(At("orders(1).txt")));
			Assert.Contains("exists already", Find(loaded, "Exists").LastErrorMessage);
		}

		[Fact]
		public void WaitForFileWaitsForAFileOfTheFilterOrFailsAfterItsTimeout()
		{
			var integration = new Integration();
			// The action polls "in" every 50 ms, for up to 5000 ms, for a *.dat file. skip.txt
			// does not match, and order.dat appears after about 300 ms, when the delayed task
			// writes it; its full path goes into Found.
			var wait = new WaitForFileAction { Filter = "*.dat", PollingInterval = 50, OutputVariableName = "Found", Timeout = 5000 };
			wait.ScanFolder.Path = At("in");
			integration.Actions.Add(wait);
			integration.Actions.Add(Message("Found", "%Found%"));
			// Nothing matches *.none within 200 ms, so this action ends Faulted.
			var late = new WaitForFileAction { Name = "Late", Filter = "*.none", PollingInterval = 50, Timeout = 200 };
			late.ScanFolder.Path = At("in");
			integration.Actions.Add(late);
			File.WriteAllText(At("in/skip.txt"), "");
			Task.Delay(300).ContinueWith(task => File.WriteAllText(At("in/order.dat"), "1"));

			Integration loaded = Run(integration);

			Assert.Equal(new[] { At("in/order.dat") }, Messages(loaded, "Found"));
			Assert.Equal(IntegrationActionStatus.Faulted, Find(loaded, "Late").Status);
			Assert.Contains("no file came into", Find(loaded, "Late").LastErrorMessage);
		}

		[Fact]
		public void FileTriggerRunsItsActionsForEachDroppedFileAndRenamesOrMovesItAfterwards()
		{
			Directory.CreateDirectory(At("out"));
			Directory.CreateDirectory(At("failed"));
			// The trigger polls "in" every 50 ms for *.dat files and handles them in name order,
			// stopping after three events. A file that is still there after a successful event
			// gets the extension done; after a failed event it is moved to the failed folder.
			var trigger = new FileTriggerIntegration
			{
				Filter = "*.dat",
				PollingInterval = 50,
				MaxTriggerCount = 3,
				DetectionExtension = "done",
				FailureAction = FileAction.Move,
				FailureMoveToFolder = new FolderTarget { Path = At("failed") },
				DetectedFileSortOrderList = { new SortOrderItem { Field = SortOrderField.Name } }
			};
			trigger.ScanFolder.Path = At("in");
			trigger.Private_VariableDictionary["Out"] = At("out");
			// For each file the actions copy it into out, rename the copy to copy-<name>.txt, and
			// then select a case on the file's name.
			trigger.Actions.Add(Copy("%FilePath%", "%Out%/", OverwriteFileOperation.Failed));
			trigger.Actions.Add(new SetOneVariableAction { VariableName = "NewName", VariableValue = "copy-%FileNameWithoutExtension%.txt" });
			trigger.Actions.Add(new RenameFileAction { SourceFile = { Path = "%Out%/%FileName%" }, DestinationFile = { Path = "%NewName%" } });
			var select = new SelectCaseAction { ConditionVariableName = "FileName" };
			var first = new CaseAction { CaseActionCondition = new CaseActionConditionEquals("a.dat") };
			// The a.dat case deletes the source file, so it is gone afterwards and gets no done
			// extension.
			first.Add(new DeleteFileAction { File = { Path = "%FilePath%" } });
			var bad = new CaseAction { CaseActionCondition = new CaseActionConditionEquals("c.dat") };
			// The c.dat case stops with an error, so the event fails and c.dat is moved to the
			// failed folder.
			bad.Add(new StopAction { ReportError = true, ErrorMessage = "%EventData% is bad" });
			select.Add(first);
			select.Add(bad);
			trigger.Actions.Add(select);
			File.WriteAllText(At("in/a.dat"), "first");
			File.WriteAllText(At("in/b.dat"), "second");
			File.WriteAllText(At("in/c.dat"), "third");
			// d.txt does not match the filter and stays where it is.
			File.WriteAllText(At("in/d.txt"), "not taken");

			Run(trigger);

			Assert.Equal("first", File.ReadAllText(At("out/copy-a.txt")));
			Assert.Equal("second", File.ReadAllText(At("out/copy-b.txt")));
			Assert.False(File.Exists(At("in/a.dat")));
			Assert.Equal("second", File.ReadAllText(At("in/b.done")));
			Assert.Equal("third", File.ReadAllText(At("failed/c.dat")));
			Assert.True(File.Exists(At("in/d.txt")));
		}

		[Fact]
		public void TimeTriggerWaitsIntervalCountIntervalsBetweenEvents()
		{
			// Each wait lasts 10 ms × 30 = 300 ms. A lower bound of 550 ms needs two such waits
			// for two events, so the first event also comes only after a full wait.
			var trigger = new TimeTriggerIntegration { IntervalMilliseconds = 10, IntervalCount = 30, MaxTriggerCount = 2 };
			trigger.Actions.Add(new DelayAction { DelayMilliseconds = 0 });
			Stopwatch watch = Stopwatch.StartNew();

			Run(trigger);

			Assert.InRange(watch.ElapsedMilliseconds, 550, 5000);
		}

		private static CopyFileAction Copy(string source, string destination, OverwriteFileOperation operation)
		{
			return new CopyFileAction { SourceFile = { Path = source }, DestinationFile = { Path = destination }, OverwriteFileOperation = operation };
		}

		/// <summary>
		/// Every save targets %Root%/orders.txt; pathVariableName names the variable that receives
		/// the written path, and the tests pass an empty name where they need no path.
		/// </summary>
		private static SaveFileAction Save(string text, FileActionSaveMethod saveMode, string pathVariableName)
		{
			return new SaveFileAction { Source = DataTarget.CreateDataTarget(text), SaveMode = saveMode, File = { Path = "%Root%/orders.txt" }, PathVariableName = pathVariableName };
		}
	}
}
