/*
 * Collects crash dump file paths into the inherited _files collection from up to three folders.
 * One folder is read from a string value under a local machine registry key, and two are fixed
 * folders under the all-users application data directory. Each folder is searched only if it
 * exists, and a missing key or value is silently skipped.
 */
using System;
using System.IO;

namespace SupportCollector
{
	class DumpFileCollector : BaseFileCollector
	{
		public DumpFileCollector()
		{
		}

		public void GatherDumpFiles()
		{
			// check for an override in the registry
			Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Seagull Scientific\BarTender\Debug\CrashDump");
			if (key != null)
			{
				Object value = key.GetValue("Location");
				// Only a string registry value is used, so a missing value or one of another type
				// skips the override. In the override folder every *.dmp file is taken, whatever
				// its name.
				if (value is string)
				{
					string dumpLocation = value as string;

					if (Directory.Exists(dumpLocation))
					{
						string[] files = Directory.GetFiles(dumpLocation, "*.dmp");

						foreach (string file in files)
						{
							_files.Add(file);
						}
					}
				}
			}

			string allUsersAppDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

			// check the default locations
			string defaultBTDumpLocation = Path.Combine(allUsersAppDataFolder, @"Seagull\BarTender\Dump");
			string defaultDriversDumpLocation = Path.Combine(allUsersAppDataFolder, @"Seagull\Drivers\Dump");

			if (Directory.Exists(defaultBTDumpLocation))
			{
				// In the default folder only these three name patterns are taken, so other dumps
				// stored there are ignored.
				string[] programDumpFiles = Directory.GetFiles(defaultBTDumpLocation, "BARTEND*.dmp");
				foreach (string file in programDumpFiles)
				{
					_files.Add(file);
				}

				string[] commandLineDumpFiles = Directory.GetFiles(defaultBTDumpLocation, "Cmd*_*.dmp");
				foreach (string file in commandLineDumpFiles)
				{
					_files.Add(file);
				}

				string[] slsDumpFiles = Directory.GetFiles(defaultBTDumpLocation, "SLS*_*.dmp");
				foreach (string file in slsDumpFiles)
				{
					_files.Add(file);
				}
			}

			if (Directory.Exists(defaultDriversDumpLocation))
			{
				string[] driverDumpFiles = Directory.GetFiles(defaultDriversDumpLocation, "sscrash*.dmp");
				foreach (string file in driverDumpFiles)
				{
					_files.Add(file);
				}
			}
		}
	}
}
