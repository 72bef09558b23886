using Microsoft.Win32;

namespace Seagull.Interop
{
	/// <summary>
	/// Registration of a program as a DCOM application (an AppID), so that its DCOM launch and
	/// access settings can be managed.
	/// </summary>
	public static class DCom
	{
		/// <summary>
		/// Writes HKCR\AppID\{appId} (named <paramref name="applicationName"/>) and
		/// HKCR\AppID\<paramref name="exeName"/> pointing to it. With
		/// <paramref name="localService"/> the application is the Windows service of that name.
		/// </summary>
		public static void RegisterApplication(string exeName, string applicationName, string appId, bool localService)
		{
			using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"AppID\" + appId))
			{
				key.SetValue(null, applicationName);
				if (localService)
					key.SetValue("LocalService", applicationName);
			}

			using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"AppID\" + exeName))
			{
				key.SetValue("AppID", appId);
			}
		}

		/// <summary>
		/// Removes both keys written by <see cref="RegisterApplication"/>; missing keys are no error.
		/// </summary>
		public static void UnregisterApplication(string exeName, string appId)
		{
			Registry.ClassesRoot.DeleteSubKeyTree(@"AppID\" + exeName, false);
			Registry.ClassesRoot.DeleteSubKeyTree(@"AppID\" + appId, false);
		}
	}
}
