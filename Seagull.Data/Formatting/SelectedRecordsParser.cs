using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Seagull.Data.Formatting
{
	/// <summary>
	/// A run of selected records: 0-based first and last index and the copies printed of each.
	/// </summary>
	public class SelectedRecordRange
	{
		public int StartIndex { get; set; }

		public int EndIndex { get; set; }

		public int Copies { get; set; }
	}

	/// <summary>
	/// Reads and writes record selections. A selection lists 1-based records and ranges separated
	/// by commas: "3", "5-9", and "12..." for record 12 to the last. With quantities, "*n" after an
	/// item gives its copy count: "1-4*2, 7".
	/// </summary>
	public static class SelectedRecordsParser
	{
		private static readonly Regex ItemPattern = new Regex(
			@"^\s*(?<start>\d+)\s*(?:(?<open>\.\.\.)|-\s*(?<end>\d+))?\s*(?:\*\s*(?<copies>\d+))?\s*$");

		/// <summary>
		/// Returns the ranges of a selection of recordCount records, or null when the text does not
		/// parse or names a record outside 1 to recordCount. Without quantities a copy count is
		/// ignored; items without one get printCopies.
		/// </summary>
		public static List<SelectedRecordRange> GetSelectedRecordsArray(string selection, int recordCount, bool withQuantities, int printCopies)
		{
			List<SelectedRecordRange> ranges = new List<SelectedRecordRange>();
			if (string.IsNullOrWhiteSpace(selection))
			{
				return ranges;
			}

			foreach (string item in selection.Split(','))
			{
				Match match = ItemPattern.Match(item);
				int start, end, copies = printCopies;
				if (!match.Success || !int.TryParse(match.Groups["start"].Value, NumberStyles.None, CultureInfo.InvariantCulture, out start))
				{
					return null;
				}

				if (match.Groups["open"].Success)
				{
					end = recordCount;
				}
				else if (!match.Groups["end"].Success)
				{
					end = start;
				}
				else if (!int.TryParse(match.Groups["end"].Value, NumberStyles.None, CultureInfo.InvariantCulture, out end))
				{
					return null;
				}

				if (match.Groups["copies"].Success && withQuantities
					&& (!int.TryParse(match.Groups["copies"].Value, NumberStyles.None, CultureInfo.InvariantCulture, out copies) || copies < 1))
				{
					return null;
				}

				if (start < 1 || end < start || end > recordCount)
				{
					return null;
				}

				ranges.Add(new SelectedRecordRange { StartIndex = start - 1, EndIndex = end - 1, Copies = copies });
			}

			return ranges;
		}

		/// <summary>
		/// Returns the selection trimmed when it is valid for recordCount records, else an empty
		/// string.
		/// </summary>
		public static string ValidateSelectedRecordsString(string selection, int recordCount, int printCopies)
		{
			List<SelectedRecordRange> ranges = GetSelectedRecordsArray(selection, recordCount, true, printCopies);
			return ranges == null || ranges.Count == 0 ? string.Empty : selection.Trim();
		}

		/// <summary>
		/// Returns the first record of a valid selection as its 1-based number ("5-9" gives "5"),
		/// or an empty string.
		/// </summary>
		public static string ConvertToSingleSelection(string selection, int recordCount)
		{
			List<SelectedRecordRange> ranges = GetSelectedRecordsArray(selection, recordCount, false, 1);
			return ranges == null || ranges.Count == 0
				? string.Empty : (ranges[0].StartIndex + 1).ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Writes selected rows, given as pairs of 0-based record index and copies in record
		/// order, as a selection: neighbours with the same copies join into a range, and a count
		/// other than printCopies is written after it.
		/// </summary>
		public static string GetSelectedRecordsString(int[][] rows, int recordCount, int printCopies)
		{
			StringBuilder result = new StringBuilder();
			int i = 0;
			while (i < rows.Length)
			{
				if (rows[i] == null)
				{
					i++;
					continue;
				}

				int start = rows[i][0], copies = rows[i][1], end = start;
				while (i + 1 < rows.Length && rows[i + 1] != null && rows[i + 1][0] == end + 1 && rows[i + 1][1] == copies)
				{
					end = rows[++i][0];
				}

				i++;
				if (result.Length > 0)
				{
					result.Append(',');
				}

				result.Append(start + 1);
				if (end > start)
				{
					result.Append('-').Append(end + 1);
				}

				if (copies != printCopies)
				{
					result.Append('*').Append(copies);
				}
			}

			return result.ToString();
		}
	}
}
