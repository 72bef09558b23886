using System;
using System.IO;
using System.Text;

namespace Seagull.IO
{
	/// <summary>
	/// Reads the target of a Windows shell link (.lnk) file.
	/// </summary>
	public static class SystemShortCut
	{
		private const int HeaderSize = 0x4C;
		private const uint HasLinkTargetIDList = 0x1;
		private const uint HasLinkInfo = 0x2;
		private const uint VolumeIDAndLocalBasePath = 0x1;

		/// <summary>
		/// The local path the link points to (its LinkInfo's base path and suffix); the link's own
		/// path when it is not a link to a local file.
		/// </summary>
		public static string GetRealFilePath(string path)
		{
			byte[] data = File.ReadAllBytes(path);
			if (data.Length < HeaderSize || BitConverter.ToInt32(data, 0) != HeaderSize)
				return path;

			uint linkFlags = BitConverter.ToUInt32(data, 0x14);
			int offset = HeaderSize;
			if ((linkFlags & HasLinkTargetIDList) != 0)
				offset += 2 + BitConverter.ToUInt16(data, offset);
			if ((linkFlags & HasLinkInfo) == 0 || offset + 0x1C > data.Length)
				return path;

			uint linkInfoFlags = BitConverter.ToUInt32(data, offset + 8);
			if ((linkInfoFlags & VolumeIDAndLocalBasePath) == 0)
				return path;

			string basePath = ReadString(data, offset + (int)BitConverter.ToUInt32(data, offset + 0x10));
			string suffix = ReadString(data, offset + (int)BitConverter.ToUInt32(data, offset + 0x18));
			return basePath + suffix;
		}

		/// <summary>
		/// A NUL-terminated string in the system's ANSI code page.
		/// </summary>
		private static string ReadString(byte[] data, int start)
		{
			int end = Array.IndexOf(data, (byte)0, start);
			return Encoding.Default.GetString(data, start, (end < 0 ? data.Length : end) - start);
		}
	}
}
