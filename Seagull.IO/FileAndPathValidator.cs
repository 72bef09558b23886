using System;
using System.IO;

namespace Seagull.IO
{
	/// <summary>
	/// Checks file names that users type or pick, before they are used.
	/// </summary>
	public class FileAndPathValidator
	{
		/// <summary>
		/// Whether the text is a well-formed file name with an optional folder: no characters that
		/// paths or file names may not hold, and a file name part that is not empty. The file
		/// need not exist.
		/// </summary>
		public bool ValidateFilePathAndName(string fileName)
		{
			if (string.IsNullOrWhiteSpace(fileName) || fileName.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
				return false;
			try
			{
				string name = Path.GetFileName(fileName);
				Path.GetFullPath(fileName);
				return !string.IsNullOrWhiteSpace(name) && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
			}
			catch (Exception ex) when (ex is ArgumentException || ex is NotSupportedException || ex is PathTooLongException || ex is System.Security.SecurityException)
			{
				return false;
			}
		}

		/// <summary>
		/// Whether the file can be written: an existing file is opened for writing, a missing one
		/// is created and removed again.
		/// </summary>
		public bool ValidateFileIsCreatable(string fileName)
		{
			try
			{
				bool existed = File.Exists(fileName);
				using (new FileStream(fileName, existed ? FileMode.Open : FileMode.CreateNew, FileAccess.Write))
				{
				}
				if (!existed)
					File.Delete(fileName);
				return true;
			}
			catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException || ex is System.Security.SecurityException)
			{
				return false;
			}
		}
	}
}
