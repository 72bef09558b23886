using System;
using Microsoft.Win32;

namespace Seagull.Framework.Utility
{
	/// <summary>
	/// Opens registry keys given as a base path and a "Root:SubKey" part, where Root is UserRoot
	/// (current user) or MachineRoot (local machine); for example ("Software\App", "UserRoot:MRU") is
	/// HKEY_CURRENT_USER\Software\App\MRU.
	/// </summary>
	public static class RegistryUtility
	{
		/// <summary>
		/// Opens the key for reading; null when it does not exist.
		/// </summary>
		public static RegistryKey OpenKeyReadOnly(string basePath, string rootAndSubKey)
		{
			string path;
			return Resolve(basePath, rootAndSubKey, out path).OpenSubKey(path, false);
		}

		/// <summary>
		/// Opens the key for writing, creating it when needed.
		/// </summary>
		public static RegistryKey CreateKey(string basePath, string rootAndSubKey)
		{
			string path;
			return Resolve(basePath, rootAndSubKey, out path).CreateSubKey(path);
		}

		private static RegistryKey Resolve(string basePath, string rootAndSubKey, out string path)
		{
			RegistryKey root = Registry.CurrentUser;
			string subKey = rootAndSubKey ?? string.Empty;
			int colon = subKey.IndexOf(':');
			if (colon >= 0)
			{
				string rootName = subKey.Substring(0, colon);
				subKey = subKey.Substring(colon + 1);
				if (rootName.Equals("MachineRoot", StringComparison.OrdinalIgnoreCase))
				{
					root = Registry.LocalMachine;
				}
			}
			path = string.IsNullOrEmpty(subKey) ? basePath : basePath.TrimEnd('\\') + "\\" + subKey;
			return root;
		}
	}
}
