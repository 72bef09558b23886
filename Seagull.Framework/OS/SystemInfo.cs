using System;
using System.Management;

namespace Seagull.Framework.OS
{
	/// <summary>
	/// Describes the operating system.
	/// </summary>
	public static class SystemInfo
	{
		/// <summary>
		/// The name of the operating system without the maker's prefix, for example "Windows 10 Pro";
		/// where WMI cannot tell, the platform and version.
		/// </summary>
		public static string Caption
		{
			get
			{
				try
				{
					using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem"))
					{
						foreach (ManagementBaseObject os in searcher.Get())
						{
							string caption = ((string)os["Caption"] ?? string.Empty).Trim();
							return caption.StartsWith("Microsoft ", StringComparison.Ordinal) ? caption.Substring("Microsoft ".Length) : caption;
						}
					}
				}
				catch (Exception)
				{
				}
				return Environment.OSVersion.VersionString;
			}
		}

		/// <summary>
		/// Name, version and word size of the operating system, for the log.
		/// </summary>
		public static string Description
		{
			get
			{
				return string.Format("{0} ({1}, {2})", Caption, Environment.OSVersion.Version, Environment.Is64BitOperatingSystem ? "64-bit" : "32-bit");
			}
		}
	}
}
