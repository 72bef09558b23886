using System;
using System.IO;

namespace Seagull.IO
{
	/// <summary>
	/// Temporary files with names nobody else uses.
	/// </summary>
	public static class TempFile
	{
		/// <summary>
		/// Creates an empty file with a random name in <paramref name="directory"/>, or in the
		/// user's temporary folder when it is null or empty, and returns its full path.
		/// </summary>
		public static string CreateRandomTempFile(string directory)
		{
			if (string.IsNullOrEmpty(directory))
				directory = Path.GetTempPath();

			while (true)
			{
				string path = Path.Combine(directory, Path.GetRandomFileName());
				try
				{
					using (new FileStream(path, FileMode.CreateNew))
					{
					}
					return Path.GetFullPath(path);
				}
				catch (IOException) when (File.Exists(path))
				{
					// Taken meanwhile: try another name.
				}
			}
		}
	}
}
