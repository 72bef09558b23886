using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Security.Principal;
using Microsoft.Win32;

namespace Seagull.Framework.OS
{
	/// <summary>
	/// User Account Control: whether it applies, whether this process is elevated, and starting a
	/// program elevated.
	/// </summary>
	public static class Elevation
	{
		/// <summary>
		/// Thrown when an elevated process cannot be started, for example when the user declines the prompt.
		/// </summary>
		public class ElevationException : Exception
		{
			/// <summary>
			/// Creates the exception.
			/// </summary>
			public ElevationException(string message, Exception innerException)
				: base(message, innerException)
			{
			}
		}

		/// <summary>
		/// True on Windows versions that have User Account Control (Vista and later).
		/// </summary>
		public static bool UACSupported()
		{
			return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6;
		}

		/// <summary>
		/// True when User Account Control is switched on (EnableLUA policy).
		/// </summary>
		public static bool UACEnabled()
		{
			if (!UACSupported())
			{
				return false;
			}
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\System"))
			{
				object value = key == null ? null : key.GetValue("EnableLUA");
				return value is int && (int)value != 0;
			}
		}

		/// <summary>
		/// True when this process runs with administrator rights.
		/// </summary>
		public static bool IsElevated()
		{
			try
			{
				using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
				{
					return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
				}
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Starts a program with administrator rights (the system asks the user) and returns its process.
		/// </summary>
		public static Process RunElevatedProcess(string path, string[] args)
		{
			ProcessStartInfo startInfo = new ProcessStartInfo(path)
			{
				Arguments = string.Join(" ", (args ?? new string[0]).Select(arg => arg.Contains(" ") ? "\"" + arg + "\"" : arg)),
				UseShellExecute = true,
				Verb = "runas"
			};
			try
			{
				return Process.Start(startInfo);
			}
			catch (Win32Exception ex)
			{
				throw new ElevationException("The elevated process could not be started: " + ex.Message, ex);
			}
		}
	}
}
