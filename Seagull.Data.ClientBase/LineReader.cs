using System;
using System.IO;

namespace Seagull.Data.ClientBase
{
	/// <summary>
	/// Reads a text file line by line; the line last read stays in BufferedLine.
	/// </summary>
	public class LineReader : IDisposable
	{
		private readonly TextReader _reader;

		public LineReader(string fileName)
		{
			_reader = new StreamReader(fileName);
		}

		/// <summary>
		/// The line the last successful GetLine read, without its line break.
		/// </summary>
		public string BufferedLine { get; private set; }

		/// <summary>
		/// Reads the next line into BufferedLine, passing over empty lines when
		/// <paramref name="skipEmptyLines"/>. False at the end of the file.
		/// </summary>
		public bool GetLine(bool skipEmptyLines)
		{
			string line;
			do
			{
				line = _reader.ReadLine();
				if (line == null)
					return false;
			} while (skipEmptyLines && (line.Length == 0));

			BufferedLine = line;
			return true;
		}

		public void Dispose()
		{
			_reader.Dispose();
		}
	}
}
