/*
 * Tests the log and dump collectors against real machine locations. These are the shared program
 * data folder, a value under HKEY_LOCAL_MACHINE and a process environment variable, so running
 * them needs write access there. Each test writes uniquely named files through TempFiles, points
 * the variable or registry value at its own folder, and runs the collector. It then checks which
 * files were picked. Finally it restores the previous variable or registry value and removes what
 * it wrote, so the machine is left as it was found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;

namespace SupportCollector.Tests
{
	/// <summary>
	/// The collectors read the machine's shared program data folder, the crash dump override in the
	/// registry and the Print Portal folder variable; each test puts uniquely named files there and
	/// removes them again.
	/// </summary>
	public class CollectorTests
	{
		private static readonly string CommonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

		[Fact]
		public void LogFilesAreTheTopLevelTextFilesOfEachSourceUnderItsPackageFolder()
		{
			// The "N" format gives 32 hex digits without dashes, so names are unique and
			// assertions can tell test files from files already on the machine.
			string id = Guid.NewGuid().ToString("N");
			string portal = Path.Combine(Path.GetTempPath(), "portal" + id);
			string archive = Path.Combine(CommonAppData, "Seagull", "Administration", "Logging", "Archive");
			var created = new TempFiles();
			// Kept so the finally block can put the previous value back, null included.
			string oldPortal = Environment.GetEnvironmentVariable("PrintPortalRootFolder");
			try
			{
				string portalLog = created.Write(Path.Combine(portal, "portal.txt"), "portal log");
				// The .log file and the file in a subfolder must both be left out: only top-level
				// .txt files count.
				created.Write(Path.Combine(portal, "portal.log"), "not a text log");
				created.Write(Path.Combine(portal, "Logging", "deeper.txt"), "not top level");
				string archived = created.Write(Path.Combine(archive, id + ".txt"), "old");
				Environment.SetEnvironmentVariable("PrintPortalRootFolder", portal);

				var collector = new LogFilesCollector();
				collector.GatherLogFiles();

				// Seven collections in a fixed order. Print Portal has no Archive entry, so index
				// 4 is Print Portal, 5 is Administration and 6 is its Archive.
				Assert.Equal(new[]
				{
					"Logs\\BarTender Services", "Logs\\BarTender Services\\Archive",
					"Logs\\Integration Builder", "Logs\\Integration Builder\\Archive",
					"Logs\\Print Portal",
					"Logs\\Administration", "Logs\\Administration\\Archive"
				}, collector.Collections.Select(c => c.ArchiveFolder));
				Assert.Equal(new[] { portalLog }, collector.Collections[4].Files);
				Assert.Contains(archived, collector.Collections[6].Files);
				// The archived file belongs only to the Archive collection, not to the
				// Administration top level.
				Assert.DoesNotContain(archived, collector.Collections[5].Files);
				// TotalSize is expected to equal the summed byte length of every collected file.
				Assert.Equal(collector.Collections.SelectMany(c => c.Files).Sum(f => new FileInfo(f).Length), collector.TotalSize);
			}
			finally
			{
				Environment.SetEnvironmentVariable("PrintPortalRootFolder", oldPortal);
				created.Dispose();
			}
		}

		[Fact]
		public void DumpFilesAreAllDumpsOfTheOverrideFolderAndTheKnownNamesOfTheDefaultFolders()
		{
			string id = Guid.NewGuid().ToString("N");
			string overrideFolder = Path.Combine(Path.GetTempPath(), "dumps" + id);
			// The same paths the collector builds.
			string programFolder = Path.Combine(CommonAppData, @"Seagull\BarTender\Dump");
			string driversFolder = Path.Combine(CommonAppData, @"Seagull\Drivers\Dump");
			const string keyPath = @"Software\Seagull Scientific\BarTender\Debug\CrashDump";
			var created = new TempFiles();
			// CreateSubKey opens the key, or creates it if absent, for writing; under
			// HKEY_LOCAL_MACHINE this needs administrative rights.
			RegistryKey key = Registry.LocalMachine.CreateSubKey(keyPath);
			// Null when the value did not exist, which decides below between deleting and
			// restoring.
			object oldLocation = key.GetValue("Location");
			try
			{
				// Expected: any .dmp in the override folder, and in the program folder names
				// starting BARTEND, or Cmd and SLS followed by an underscore. The drivers folder
				// contributes sscrash names. The four writes after this list are near misses that
				// must be skipped.
				var expected = new List<string>
				{
					created.Write(Path.Combine(overrideFolder, "any" + id + ".dmp"), "d"),
					created.Write(Path.Combine(programFolder, "BARTEND" + id + ".dmp"), "d"),
					created.Write(Path.Combine(programFolder, "Cmd" + id + "_1.dmp"), "d"),
					created.Write(Path.Combine(programFolder, "SLS" + id + "_1.dmp"), "d"),
					created.Write(Path.Combine(driversFolder, "sscrash" + id + ".dmp"), "d"),
				};
				created.Write(Path.Combine(overrideFolder, "notes" + id + ".txt"), "not a dump");
				created.Write(Path.Combine(programFolder, "Cmd" + id + ".dmp"), "no underscore");
				created.Write(Path.Combine(programFolder, "other" + id + ".dmp"), "unknown name");
				created.Write(Path.Combine(driversFolder, "BARTEND" + id + ".dmp"), "wrong folder");
				key.SetValue("Location", overrideFolder);

				var collector = new DumpFileCollector();
				collector.GatherDumpFiles();

				// Only files carrying this run's id are compared, and both sides are sorted, since
				// other dumps may exist and collection order is not checked.
				Assert.Equal(expected.OrderBy(f => f), collector.Files.Where(f => f.Contains(id)).OrderBy(f => f));
			}
			finally
			{
				// Passing false to DeleteValue keeps it from throwing if the value is already
				// gone.
				if (oldLocation == null)
					key.DeleteValue("Location", false);
				else
					key.SetValue("Location", oldLocation);
				key.Close();
				created.Dispose();
			}
		}

		/// <summary>
		/// Files written for a test, and the folders made for them, removed again afterwards.
		/// </summary>
		internal sealed class TempFiles : IDisposable
		{
			/// <summary>
			/// Files in the order written; all are deleted on Dispose.
			/// </summary>
			private readonly List<string> _files = new List<string>();
			/// <summary>
			/// Folders this instance created, with the deepest first, so each is removed before its
			/// parent.
			/// </summary>
			private readonly List<string> _folders = new List<string>();

			public string Write(string path, string text)
			{
				string folder = Path.GetDirectoryName(path);
				var made = new Stack<string>();
				// Walks up from the target folder while it does not exist. For a\b\c where only a
				// exists, this pushes a\b\c, then a\b.
				for (string f = folder; !Directory.Exists(f); f = Path.GetDirectoryName(f))
					made.Push(f);
				// CreateDirectory makes the whole missing chain at once.
				Directory.CreateDirectory(folder);
				// Enumerating the stack gives a\b then a\b\c; reversed, it becomes a\b\c, a\b.
				// Inserting at the front keeps later, deeper folders ahead of earlier ones.
				_folders.InsertRange(0, made.Reverse());
				File.WriteAllText(path, text);
				_files.Add(path);
				return path;
			}

			public void Dispose()
			{
				foreach (string file in _files)
					File.Delete(file);
				foreach (string folder in _folders)
				{
					// Only empty folders are removed, so a folder that has since gained other
					// files is kept.
					if (Directory.Exists(folder) && !Directory.EnumerateFileSystemEntries(folder).Any())
						Directory.Delete(folder);
				}
			}
		}
	}
}
