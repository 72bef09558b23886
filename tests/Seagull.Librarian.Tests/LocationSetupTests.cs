/*
 * Tests how a LocationSetup keeps each SetupLocation, registered under a folder and name pair, on
 * top of a DotNetLocationManager. Each location hands selecting, creating, copying and moving to
 * its ILocationStrategy. ChoosingStrategy stands in for the dialogs and records each call, so the
 * tests can check the order of steps. A choice stays pending on the location until
 * CommitSelection, and SaveSettings then stores it where a new manager reads it. The folder and
 * file strategies run against real folders in a temporary folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Seagull.Librarian.LocationSetup;
using Xunit;

namespace Seagull.Librarian.Tests
{
	// Here the name alone would mean the namespace Seagull.Librarian.LocationSetup.
	using LocationSetup = Seagull.Librarian.LocationSetup.LocationSetup;

	/// <summary>
	/// The user's file locations: defaults, pending choices, their storage relative to the special
	/// folders, export and import, and the folder and file strategies on local folders.
	/// </summary>
	[Collection("Machine files")]
	public class LocationSetupTests : IDisposable
	{
		/// <summary>
		/// Chooses the path it is given and records what it is asked to do.
		/// </summary>
		private class ChoosingStrategy : ILocationStrategy
		{
			/// <summary>
			/// Null stands for a cancelled dialog, because SelectLocation then returns false.
			/// </summary>
			public string Choice;
			/// <summary>
			/// Create returns this value, so setting it to false stands for a location that cannot
			/// be made.
			/// </summary>
			public bool CanCreate = true;
			/// <summary>
			/// Every call in order, with its paths, for comparison against the expected sequence.
			/// </summary>
			public readonly List<string> Calls = new List<string>();

			public LocationType LocationType
			{
				get { return LocationType.Folders; }
			}

			public LocationStatus Status(string path)
			{
				return LocationStatus.Exists;
			}

			/// <summary>
			/// Records the path the location offers as current, which shows what the location
			/// passes in.
			/// </summary>
			public bool SelectLocation(string currentPath, IWin32Window parent, out string newLocation)
			{
				Calls.Add("Select " + currentPath);
				newLocation = Choice;
				return Choice != null;
			}

			public bool Copy(string currentPath, IWin32Window parent, string newLocation)
			{
				Calls.Add("Copy " + currentPath + " " + newLocation);
				return true;
			}

			public bool Move(string currentPath, IWin32Window parent, string newLocation)
			{
				Calls.Add("Move " + currentPath + " " + newLocation);
				return true;
			}

			public bool Exists(string path)
			{
				return true;
			}

			public void Explore(string path)
			{
			}

			/// <summary>
			/// Recorded because Select calls it on the chosen path before the choice applies.
			/// </summary>
			public bool Create(string path)
			{
				Calls.Add("Create " + path);
				return CanCreate;
			}
		}

		/// <summary>
		/// The stock file strategy, choosing the path it is given instead of asking.
		/// </summary>
		private class ChoosingFileStrategy : FileStrategy, ILocationStrategy
		{
			public string Choice;

			public ChoosingFileStrategy()
				: base("Custom Stocks.stk File", "BarTender Stock", ".stk")
			{
			}

			/// <summary>
			/// `new` hides the base method, and listing ILocationStrategy again makes calls through
			/// the interface reach this version. It returns true even when Choice is null.
			/// </summary>
			public new bool SelectLocation(string currentPath, IWin32Window parent, out string newLocation)
			{
				newLocation = Choice;
				return true;
			}
		}

		/// <summary>
		/// The expected paths: the default for ("BarTender", "Label Formats"), and the folder that
		/// the tests choose instead.
		/// </summary>
		private static readonly string Documents = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
		private static readonly string LabelFormats = Path.Combine(Documents, "BarTender", "Label Formats");
		private static readonly string Labels = Path.Combine(Documents, "Labels");

		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets its own temporary folder.
		/// </summary>
		private readonly TempFolder _folder = new TempFolder();

		/// <summary>
		/// SaveSettings writes the locations file, so it is deleted here and the next test starts
		/// from the defaults.
		/// </summary>
		public void Dispose()
		{
			_folder.Dispose();
			File.Delete(MachineFiles.LocationsFile);
		}

		private static SetupLocation AddLabelFormats(LocationSetup setup, ChoosingStrategy strategy)
		{
			return setup.AddSetupLocation("BarTender", "Label Formats", 3, "Label Formats folder", strategy);
		}

		[Fact]
		public void Defaults_LieInTheApplicationsFolderOfTheDocuments()
		{
			DotNetLocationManager manager = new DotNetLocationManager();
			LocationSetup setup = new LocationSetup("Batch Maker", manager);
			SetupLocation scale = setup.AddSetupLocation("BarTender", "Scale Setup", 17, "Scale Setup.xml File",
				new FileStrategy("Scale Setup.xml File", "BarTender XML Settings", ".xml"));

			// The default is the application's folder under Documents, followed by the location's
			// name.
			Assert.Equal(LabelFormats, manager.GetLocation("BarTender", "Label Formats"));
			// A file location's default bears the extension of its kind.
			Assert.Equal(Path.Combine(Documents, "BarTender", "Scale Setup.xml"), scale.CurrentPath);
			Assert.True(scale.IsUsingDefault);
			Assert.Equal(LocationType.Files, scale.LocationType);
			Assert.Equal("Scale Setup.xml File", scale.ToString());
		}

		[Fact]
		public void AChoice_StaysPendingUntilCommitted_AndIsKeptRelativeToTheDocuments()
		{
			DotNetLocationManager manager = new DotNetLocationManager();
			ChoosingStrategy strategy = new ChoosingStrategy { Choice = Labels };
			SetupLocation location = AddLabelFormats(new LocationSetup("Batch Maker", manager), strategy);
			List<string> changes = new List<string>();
			location.PropertyChanged += (sender, e) => changes.Add(e.PropertyName);

			// Trace: the strategy is offered the default path, returns Labels, and Create is
			// called on Labels before the choice is recorded.
			Assert.True(location.Select(null));

			Assert.True(location.IsModified);
			Assert.False(location.IsUsingDefault);
			// The pending value is stored relative to the special folder, while CurrentPath gives
			// the expanded path.
			Assert.Equal(Path.Combine("%Documents%", "Labels"), location.CurrentUserValue);
			Assert.Equal(Labels, location.CurrentPath);
			// The stored setting is untouched until the selection is committed.
			Assert.Null(location.Setting.UserValue);
			Assert.Contains("CurrentUserValue", changes);
			Assert.Equal(new[] { "Select " + LabelFormats, "Create " + Labels }, strategy.Calls);

			// Committing moves the pending value into the Setting, and SaveSettings persists it,
			// so a new manager reads Labels.
			location.CommitSelection();
			manager.SaveSettings();

			Assert.False(location.IsModified);
			Assert.Equal(Path.Combine("%Documents%", "Labels"), location.Setting.UserValue);
			Assert.Equal(Labels, new DotNetLocationManager().GetLocation("BarTender", "Label Formats"));

			// Resetting is itself a pending change.
			location.ResetToDefault();
			Assert.True(location.IsUsingDefault);
			Assert.Equal(LabelFormats, location.CurrentPath);

			// UndoSelection goes back to the committed Labels, not to the default.
			location.UndoSelection();
			Assert.False(location.IsModified);
			Assert.Equal(Labels, location.CurrentPath);
		}

		[Fact]
		public void Select_ChangesNothing_WhenCancelled_OnTheSamePath_OrWhenTheLocationCannotBeMade()
		{
			ChoosingStrategy strategy = new ChoosingStrategy();
			SetupLocation location = AddLabelFormats(new LocationSetup("Batch Maker", new DotNetLocationManager()), strategy);

			// Trace: a null choice is a cancel; an upper-case copy of the current path counts as
			// the same path, so the comparison ignores case and Create is never called; and Labels
			// fails because Create returns false.
			Assert.False(location.Select(null));
			strategy.Choice = LabelFormats.ToUpperInvariant();
			Assert.False(location.Select(null));
			strategy.Choice = Labels;
			strategy.CanCreate = false;
			Assert.False(location.Select(null));

			Assert.False(location.IsModified);
			Assert.Equal(LabelFormats, location.CurrentPath);
			// Create appears only once, so it runs only after a choice passes the cancel and
			// same-path checks.
			Assert.Equal(new[] { "Select " + LabelFormats, "Select " + LabelFormats, "Select " + LabelFormats, "Create " + Labels }, strategy.Calls);
		}

		[Fact]
		public void CopyAndMove_TakeTheDataAlongBeforeTheChoiceApplies()
		{
			ChoosingStrategy strategy = new ChoosingStrategy { Choice = Labels };
			SetupLocation location = AddLabelFormats(new LocationSetup("Batch Maker", new DotNetLocationManager()), strategy);

			// Copy applies the choice just as Select does, and CurrentPath becomes Labels.
			Assert.True(location.Copy(null));
			Assert.Equal(Labels, location.CurrentPath);
			// The undo restores the default, so Move's selection is offered LabelFormats again.
			location.UndoSelection();
			Assert.True(location.Move(null));

			// The order for both is select, then copy or move from the current path to the new
			// one, then create the new path.
			Assert.Equal(new[] { "Select " + LabelFormats, "Copy " + LabelFormats + " " + Labels, "Create " + Labels,
				"Select " + LabelFormats, "Move " + LabelFormats + " " + Labels, "Create " + Labels }, strategy.Calls);
		}

		[Fact]
		public void Move_ToAFileOfAnotherKind_LeavesTheFileWhereTheLocationPoints()
		{
			string stocks = Path.Combine(_folder.Path, "stocks.stk");
			File.WriteAllText(stocks, "stock list");
			ChoosingFileStrategy strategy = new ChoosingFileStrategy { Choice = stocks };
			SetupLocation location = new LocationSetup("Batch Maker", new DotNetLocationManager()).AddSetupLocation("BarTender", "Custom Stocks", 13, "Custom Stocks.stk File", strategy);
			// The choice must be an existing .stk file so that the location points at it before
			// the move.
			Assert.True(location.Select(null));

			strategy.Choice = Path.Combine(_folder.Path, "stocks.txt");
			bool moved = true;
			// The .txt target is refused with one message, answered "OK", and no move happens.
			int messages = Ui.Answering(() => moved = location.Move(null), "OK");

			Assert.False(moved);
			Assert.Equal(1, messages);
			// The location still points at the original file, and its content is unchanged.
			Assert.Equal(stocks, location.CurrentPath);
			Assert.Equal("stock list", File.ReadAllText(stocks));
		}

		[Fact]
		public void ValidateSelection_RefusesAFileOfAnotherKind()
		{
			LocationSetup setup = new LocationSetup("Batch Maker", new DotNetLocationManager());
			SetupLocation stocks = setup.AddSetupLocation("BarTender", "Custom Stocks", 13, "Custom Stocks.stk File",
				new FileStrategy("Custom Stocks.stk File", "BarTender Stock", ".stk"));
			SetupLocation labels = AddLabelFormats(setup, new ChoosingStrategy());

			bool refused = true;
			// A .stk file location rejects a .txt path and shows one message.
			int messages = Ui.Answering(() => refused = !setup.ValidateSelection(stocks, Path.Combine(_folder.Path, "stocks.txt")), "OK");

			Assert.True(refused);
			Assert.Equal(1, messages);
			// The extension check ignores case.
			Assert.True(setup.ValidateSelection(stocks, Path.Combine(_folder.Path, "STOCKS.STK")));
			// A folder location does not check extensions at all.
			Assert.True(setup.ValidateSelection(labels, Path.Combine(_folder.Path, "stocks.txt")));
		}

		[Fact]
		public void Locations_AreExportedAndImportedAsPendingChoices()
		{
			string file = Path.Combine(_folder.Path, "locations.xml");
			LocationSetup first = new LocationSetup("Batch Maker", new DotNetLocationManager());
			// Only the label formats location gets a pending choice, while Pictures keeps its
			// default.
			AddLabelFormats(first, new ChoosingStrategy { Choice = Labels }).Select(null);
			first.AddSetupLocation("BarTender", "Pictures", 7, "Pictures folder", new ChoosingStrategy());
			first.ExportLocations(file);

			LocationSetup second = new LocationSetup("Batch Maker", new DotNetLocationManager());
			SetupLocation labels = AddLabelFormats(second, new ChoosingStrategy());
			SetupLocation pictures = second.AddSetupLocation("BarTender", "Pictures", 7, "Pictures folder", new ChoosingStrategy());
			// Importing sets pending choices on the matching locations without committing them.
			second.ImportLocations(file);

			Assert.True(labels.IsModified);
			Assert.Equal(Labels, labels.CurrentPath);
			// A location exported at its default gets no pending choice.
			Assert.False(pictures.IsModified);
			Assert.True(pictures.IsUsingDefault);
		}

		[Fact]
		public void FileContents_AreExportedAndImported()
		{
			string stocks = _folder.File("stocks.stk", "Stock list");
			string export = Path.Combine(_folder.Path, "settings.xml");
			LocationSetup setup = new LocationSetup("Batch Maker", new DotNetLocationManager());
			SetupLocation location = setup.AddSetupLocation("BarTender", "Custom Stocks", 13, "Custom Stocks.stk File",
				new FileStrategy("Custom Stocks.stk File", "BarTender Stock", ".stk"));
			// The user value is set directly on the Setting so the export reads this file.
			location.Setting.UserValue = stocks;

			// ExportSettings includes the file's content, so the import can write the file again
			// at the same path after it is deleted.
			setup.ExportSettings(export, new[] { location });
			File.Delete(stocks);
			setup.ImportSettings(export);

			Assert.Equal("Stock list", File.ReadAllText(stocks));
		}

		[Fact]
		public void FolderStrategy_MovesTheContent_ButNotIntoTheFolderItself()
		{
			string from = Path.Combine(_folder.Path, "from");
			string to = Path.Combine(_folder.Path, "to");
			_folder.File(Path.Combine("from", "a.btw"));
			_folder.File(Path.Combine("from", "sub", "b.btw"));
			FolderStrategy strategy = new FolderStrategy("Label Formats folder", true);

			// The whole tree is moved, including subfolders, and the source folder is gone
			// afterwards.
			Assert.True(strategy.Move(from, null, to));

			Assert.True(File.Exists(Path.Combine(to, "a.btw")));
			Assert.True(File.Exists(Path.Combine(to, "sub", "b.btw")));
			Assert.Equal(LocationStatus.NotFound, strategy.Status(from));
			Assert.Equal(LocationStatus.Exists, strategy.Status(to));

			bool moved = true;
			// A target inside the source is refused with one message, and nothing is moved.
			int messages = Ui.Answering(() => moved = strategy.Move(to, null, Path.Combine(to, "inner")), "OK");
			Assert.False(moved);
			Assert.Equal(1, messages);
			Assert.True(File.Exists(Path.Combine(to, "a.btw")));

			// Create makes the folder that the move removed.
			Assert.True(strategy.Create(from));
			Assert.True(strategy.Exists(from));
		}

		[Fact]
		public void FileStrategy_MakesAMissingFileWithTheDefaultContent()
		{
			// Neither the file nor its "setup" folder exists yet.
			string file = Path.Combine(_folder.Path, "setup", "messages.btm");
			FileStrategy strategy = new FileStrategy("Message Setup.btm File", "BarTender Messages", ".btm", new byte[] { 1, 2, 3 });

			Assert.Equal(LocationStatus.NotFound, strategy.Status(file));
			// Create writes the default bytes, making the missing folder as well.
			Assert.True(strategy.Create(file));
			Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(file));
			Assert.Equal(LocationStatus.Exists, strategy.Status(file));

			File.WriteAllText(file, "edited");
			// On an existing file, Create succeeds and keeps the file's content.
			Assert.True(strategy.Create(file));
			Assert.Equal("edited", File.ReadAllText(file));

			string copy = Path.Combine(_folder.Path, "other", "messages.btm");
			// The target's "other" folder does not exist, so Copy makes it too.
			Assert.True(strategy.Copy(file, null, copy));
			Assert.Equal("edited", File.ReadAllText(copy));
		}

		[Fact]
		public void Resolution_NamesTheSpecialFolder()
		{
			LocationResolution resolution = new LocationResolution();
			string value = Path.Combine("%Documents%", "Labels");

			// The display value names the special folder without the percent signs, and the full
			// path expands it under Documents.
			Assert.Equal(Path.Combine("Documents", "Labels"), resolution.GetDisplayValue(value));
			Assert.Equal(Labels, resolution.GetFullPath(value));
			// A path that is not under a special folder is shown unchanged.
			Assert.Equal(_folder.Path, resolution.GetDisplayValue(_folder.Path));
			Assert.Equal(SeagullDriveType.Librarian, SeagullDirectory.GetDriveType("lib://Labels"));
			Assert.Equal(SeagullDriveType.UnknownType, SeagullDirectory.GetDriveType(""));
		}
	}
}
