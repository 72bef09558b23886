using System;
using System.IO;

namespace Seagull.BtSystem.Support
{
	public static class Utils
	{
		/// <summary>
		/// The NetBIOS name of this computer.
		/// </summary>
		public static string LocalMachineName
		{
			get { return Environment.MachineName; }
		}

		/// <summary>
		/// Database identities start at 1; zero or less marks a row that was not found or not
		/// saved yet.
		/// </summary>
		public static bool IsValidID(int id)
		{
			return id > 0;
		}

		/// <summary>
		/// Whether two computer names name the same computer: the NetBIOS part of each (before the
		/// first dot, at most 15 characters) compared without regard to case.
		/// </summary>
		public static bool CompareNetBiosName(string name1, string name2)
		{
			return string.Equals(NetBiosName(name1), NetBiosName(name2), StringComparison.OrdinalIgnoreCase);
		}

		private static string NetBiosName(string name)
		{
			if (name == null)
				return null;
			name = name.Trim();
			int dot = name.IndexOf('.');
			if (dot > 0)
				name = name.Substring(0, dot);
			return name.Length > 15 ? name.Substring(0, 15) : name;
		}

		/// <summary>
		/// The default folder for system database archives, under the common application data
		/// folder.
		/// </summary>
		public static void GetArchivePath(out string path)
		{
			path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Seagull Scientific", "Archives");
		}
	}
}
