using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Seagull.BtSystem.Support
{
	/// <summary>
	/// Finds and starts the suite's other programs. They are installed together, in the folder of
	/// the running program; a name without an extension means "name.exe".
	/// </summary>
	public static class SeagullAppManager
	{
		private const string SupportCollector = "SupportCollector.exe";
		private const string SystemInfo = "SysInfo.exe";
		private const string IntegrationBuilder = "IntegrationBuilder.exe";
		/// <summary>
		/// The system database setup wizard (part 003), named after its assembly.
		/// </summary>
		private const string DatabaseWizard = "Seagull.BtSystem.Wizard.LogDb.exe";

		/// <summary>
		/// The lowest edition that includes each program; a program not listed needs a licence of
		/// any edition.
		/// </summary>
		private static readonly Dictionary<string, BtEdition> _minimumEditions = new Dictionary<string, BtEdition>(StringComparer.OrdinalIgnoreCase)
		{
			{ "IntegrationBuilder", BtEdition.Automation },
			{ "PrintMaestro", BtEdition.Enterprise },
			{ "ReprintConsole", BtEdition.Enterprise },
			{ "Librarian", BtEdition.Enterprise },
			{ "HistoryExplorer", BtEdition.Automation },
			{ "BatchMaker", BtEdition.Professional },
		};

		public static string InstallFolder
		{
			get
			{
				Assembly entry = Assembly.GetEntryAssembly() ?? typeof(SeagullAppManager).Assembly;
				return Path.GetDirectoryName(entry.Location);
			}
		}

		private static string GetPath(string applicationName)
		{
			if (string.IsNullOrEmpty(Path.GetExtension(applicationName)))
				applicationName += ".exe";
			return Path.Combine(InstallFolder, applicationName);
		}

		public static bool IsInstalled(string applicationName)
		{
			return !string.IsNullOrWhiteSpace(applicationName) && File.Exists(GetPath(applicationName));
		}

		/// <summary>
		/// Starts the program with the arguments, each quoted where it holds a space.
		/// </summary>
		/// <exception cref="SeagullMessageException">The program is not installed or did not start.</exception>
		public static Process LaunchApplication(string applicationName, params string[] args)
		{
			string path = GetPath(applicationName);
			if (!IsInstalled(applicationName))
				throw new SeagullMessageException(string.Format("{0} is not installed.", path));
			string arguments = string.Join(" ", (args ?? new string[0]).Select(a => a.Contains(" ") && !a.Contains("\"") ? "\"" + a + "\"" : a));
			try
			{
				return Process.Start(new ProcessStartInfo(path, arguments) { UseShellExecute = false, WorkingDirectory = InstallFolder });
			}
			catch (Exception ex)
			{
				throw new SeagullMessageException(string.Format("{0} could not be started: {1}", path, ex.Message), ex);
			}
		}

		public static void LaunchSupportCollector()
		{
			LaunchApplication(SupportCollector);
		}

		public static void LaunchSystemInfo()
		{
			LaunchApplication(SystemInfo);
		}

		public static void LaunchBarTenderIntegrationBuilder(string[] args)
		{
			LaunchApplication(IntegrationBuilder, args);
		}

		public static Process LaunchDatabaseWizardProcess(string[] args)
		{
			return LaunchApplication(DatabaseWizard, args);
		}

		/// <summary>
		/// HIDDEN when the licensed edition does not include the program (always without a
		/// licence), TEST while the licence is a trial, else VISIBLE.
		/// </summary>
		public static ApplicationVisiblity GetToolsVisibilityForCurrentEdition(string applicationName)
		{
			BarTenderLicensingRegistryInfo.Refresh();
			BtEdition edition = BarTenderLicensingRegistryInfo.Edition;
			BtEdition minimum;
			string name = Path.GetFileNameWithoutExtension(applicationName ?? string.Empty);
			if (!_minimumEditions.TryGetValue(name, out minimum))
				minimum = BtEdition.Old;
			if (edition < minimum)
				return ApplicationVisiblity.HIDDEN;
			return BarTenderLicensingRegistryInfo.IsTrial ? ApplicationVisiblity.TEST : ApplicationVisiblity.VISIBLE;
		}
	}
}
