using System;
using System.IO;
using System.Linq;
using Seagull.Security;
using Xunit;

namespace Seagull.Librarian.Core.Tests
{
	[CollectionDefinition("Machine files", DisableParallelization = true)]
	public class MachineFilesCollection : ICollectionFixture<MachineFiles>
	{
	}

	/// <summary>
	/// The machine-wide files the vault reads: the security settings and the system service
	/// configuration (under CommonApplicationData, /usr/share on Mono). Files found there are put
	/// aside for the tests and put back afterwards.
	/// </summary>
	public class MachineFiles : IDisposable
	{
		public static readonly string SecurityFile = SecurityManager.LocalSecurityFile;
		public static readonly string ServiceConfigFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Seagull", "System", "DataService.xml");

		private static int _writes;
		private readonly string[] _newFolders;

		public MachineFiles()
		{
			Aside(SecurityFile);
			Aside(ServiceConfigFile);
			_newFolders = new[] { Path.GetDirectoryName(SecurityFile), Path.GetDirectoryName(ServiceConfigFile), Path.GetDirectoryName(Path.GetDirectoryName(ServiceConfigFile)) }
				.Where(d => !Directory.Exists(d)).ToArray();
		}

		public void Dispose()
		{
			Back(SecurityFile);
			Back(ServiceConfigFile);
			foreach (string folder in _newFolders.Where(d => Directory.Exists(d) && !Directory.EnumerateFileSystemEntries(d).Any()))
			{
				Directory.Delete(folder);
			}
		}

		/// <summary>
		/// Security enabled, with the given ApplicationRights elements of the vault (application 2).
		/// </summary>
		public static void WriteSecurity(bool allowLoginOverride, string everyoneAllow, string otherAllow = null)
		{
			string rights = "<Group Name=\"Everyone\" SID=\"S-1-1-0\"><ApplicationRights Application=\"2\" Allow=\"" + everyoneAllow + "\" Deny=\"0\" /></Group>";
			if (otherAllow != null)
			{
				rights += "<User Name=\"admin\" SID=\"S-1-5-21-1-2-3-500\"><ApplicationRights Application=\"2\" Allow=\"" + otherAllow + "\" Deny=\"0\" /></User>";
			}
			Write(SecurityFile, "<Security Enabled=\"True\"><SecurityOptions AllowLoginOverride=\"" + allowLoginOverride + "\" /><UserRights>" + rights + "</UserRights></Security>");
		}

		public static void WriteServiceConfig(string connectionString)
		{
			Write(ServiceConfigFile, "<DataService><Database><ConnectionString>" + connectionString + "</ConnectionString></Database></DataService>");
		}

		public static void Delete(string file)
		{
			File.Delete(file);
		}

		private static void Write(string file, string text)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, text);
			// Each write gets its own time, so readers that cache by write time see every change.
			File.SetLastWriteTimeUtc(file, new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMinutes(++_writes));
		}

		private static void Aside(string file)
		{
			if (File.Exists(file))
			{
				File.Copy(file, file + ".tests", true);
				File.Delete(file);
			}
		}

		private static void Back(string file)
		{
			File.Delete(file);
			if (File.Exists(file + ".tests"))
			{
				File.Move(file + ".tests", file);
			}
		}
	}
}
