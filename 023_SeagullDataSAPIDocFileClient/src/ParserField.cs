/*
 * Holds one fixed-width field of a parser segment: its name, 1-based Position and Length, which
 * the reader uses to cut values out of record lines. It also carries per-row state (CurrentValue,
 * FirstSegmentFound) and the attached rule.
 */
using System;

using Seagull.Data.ClientBase;

namespace Seagull.Data.SAPIDocFileClient
{
	public class ParserField
	{
		public ParserField(string name, string description, int position, int length)
		{
			Name = name;
			Description = description;
			Position = position;
			Length = length;
		}

		public string Name { get; private set; }
		public string Description { get; private set; }
		public int Position { get; private set; }
		public int Length { get; private set; }
		public string FullName { get; set; }
		/// <summary>
		/// The text before the first '^' of FullName, e.g. "SEG" from "SEG^FLD"; null when FullName
		/// is blank or has no caret.
		/// </summary>
		public string SegmentName
		{
			get
			{
				if (string.IsNullOrWhiteSpace(FullName) || (!FullName.Contains(Field.SegmentSeparator)))
					return null;

				var nameParts = FullName.Split(Field.SegmentSeparatorChar);
				return nameParts[0];
			}
		}

		public string CurrentValue { get; set; }
		public Field RepeatingSegmentRule { get; set; }
		public bool FirstSegmentFound { get; set; }
		public bool IsVirtual { get; set; }
	}
}
