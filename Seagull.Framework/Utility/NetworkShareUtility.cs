using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Seagull.Framework.Utility
{
	/// <summary>
	/// Lists the shares of a computer on the network.
	/// </summary>
	public static class NetworkShareUtility
	{
		private const uint SpecialShare = 0x80000000;
		private const int MaxPreferredLength = -1;

		/// <summary>
		/// Kinds of share.
		/// </summary>
		public enum ShareType : uint
		{
			/// <summary>A shared folder.</summary>
			Disk = 0,
			/// <summary>A shared printer.</summary>
			PrintQueue = 1,
			/// <summary>A shared printer (other spelling).</summary>
			Printer = PrintQueue,
		}

		/// <summary>
		/// The visible shares of one kind on the computer of a UNC path such as <c>\\server\</c>: full
		/// UNC paths (<c>\\server\share</c>) when <paramref name="fullPaths"/> is set, else the share names.
		/// Empty when the computer cannot be asked.
		/// </summary>
		public static IEnumerable<string> EnumerateShareNames(string uncPath, ShareType shareType = ShareType.Disk, bool fullPaths = false)
		{
			string server = new Uri(uncPath).Host;
			List<string> names = new List<string>();
			IntPtr buffer = IntPtr.Zero;
			try
			{
				int entries;
				int total;
				int resume = 0;
				if (NetShareEnum(server, 1, out buffer, MaxPreferredLength, out entries, out total, ref resume) != 0)
				{
					return names;
				}
				int size = Marshal.SizeOf(typeof(SHARE_INFO_1));
				for (int i = 0; i < entries; i++)
				{
					SHARE_INFO_1 info = (SHARE_INFO_1)Marshal.PtrToStructure(buffer + i * size, typeof(SHARE_INFO_1));
					if ((info.shi1_type & SpecialShare) == 0 && (info.shi1_type & 0xFF) == (uint)shareType)
					{
						names.Add(fullPaths ? @"\\" + server + @"\" + info.shi1_netname : info.shi1_netname);
					}
				}
			}
			catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
			{
			}
			finally
			{
				if (buffer != IntPtr.Zero)
				{
					NetApiBufferFree(buffer);
				}
			}
			return names;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private struct SHARE_INFO_1
		{
			public string shi1_netname;
			public uint shi1_type;
			public string shi1_remark;
		}

		[DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
		private static extern int NetShareEnum(string serverName, int level, out IntPtr buffer, int preferredMaxLength, out int entriesRead, out int totalEntries, ref int resumeHandle);

		[DllImport("netapi32.dll")]
		private static extern int NetApiBufferFree(IntPtr buffer);
	}
}
