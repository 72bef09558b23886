using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;

using Seagull.Data.ClientBase;

namespace Seagull.Data.SAPIDocFileClient
{
	/// <summary>
	/// A connection to one IDoc file. Open reads the parser file that SAP writes for the IDoc
	/// type (record section with the control and data record layouts, segment section with
	/// BEGIN_IDOC and one BEGIN_SEGMENT ... END_SEGMENT block per segment) and opens the IDoc
	/// file for reading. The segments form a tree under IDocControlSegment by their LEVEL.
	/// </summary>
	public class SAPIDocFileDbConnection
	{
		private const string ControlRecordName = "EDI_DC40";
		private const string DataRecordName = "EDI_DD40";

		public string IDocFileName { get; set; }
		public string ParserFileName { get; set; }

		/// <summary>
		/// Each occurrence of this segment is one row.
		/// </summary>
		public string GroupChangeSegmentName { get; set; }

		/// <summary>
		/// True: a segment below the group change segment that is missing there gives an empty
		/// value. False: it is looked for in the rest of the IDoc.
		/// </summary>
		public bool UseEmptyData { get; set; }

		public SAPIDocFields SAPIDocFields { get; set; }

		public ConnectionState State { get; private set; }

		/// <summary>
		/// The IDoc type the parser file describes (BEGIN_IDOC).
		/// </summary>
		public string IDocType { get; private set; }

		public ParserSegment IDocControlSegment { get; private set; }
		public ParserSegment IDocDataSegment { get; private set; }

		/// <summary>
		/// Every field of every segment, in parser file order: the columns of a row.
		/// </summary>
		public List<ParserField> ParserFieldList { get; private set; }

		public LineReader LineReader { get; private set; }

		public void Open()
		{
			LoadParserFile();
			LineReader = new LineReader(IDocFileName);
			State = ConnectionState.Open;
		}

		public void Close()
		{
			if (LineReader != null)
			{
				LineReader.Dispose();
				LineReader = null;
			}

			State = ConnectionState.Closed;
		}

		/// <summary>
		/// The schema table of the rows: one text column per ParserFieldList entry, named
		/// "SEG^FLD".
		/// </summary>
		public DataTable GetSchema()
		{
			var schema = new DataTable("SchemaTable");
			schema.Columns.Add(SchemaTableColumn.ColumnName, typeof(string));
			schema.Columns.Add(SchemaTableColumn.ColumnOrdinal, typeof(int));
			schema.Columns.Add(SchemaTableColumn.ColumnSize, typeof(int));
			schema.Columns.Add(SchemaTableColumn.DataType, typeof(Type));

			for (var i = 0; i < ParserFieldList.Count; ++i)
				schema.Rows.Add(ParserFieldList[i].FullName, i, ParserFieldList[i].Length, typeof(string));

			return schema;
		}

		/// <summary>
		/// Each line is a keyword and a value. A field starts at NAME and takes TEXT,
		/// CHARACTER_FIRST and CHARACTER_LAST (1-based columns of the line); a segment is named
		/// by SEGMENTTYPE when it has one, and hangs under the last segment one LEVEL up.
		/// </summary>
		private void LoadParserFile()
		{
			IDocControlSegment = new ParserSegment { Name = ControlRecordName };
			IDocDataSegment = new ParserSegment { Name = DataRecordName };
			ParserFieldList = new List<ParserField>();
			IDocType = null;

			var levels = new List<ParserSegment> { IDocControlSegment };
			ParserSegment segment = null;
			string fieldName = null, fieldText = null;
			int first = 0, last = 0;

			foreach (var line in File.ReadAllLines(ParserFileName))
			{
				var parts = line.Trim().Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length == 0)
					continue;

				var value = (parts.Length > 1) ? parts[1].Trim() : string.Empty;

				if (((parts[0] == "NAME") || (parts[0] == "END_FIELDS")) && (fieldName != null))
				{
					segment.Fields.Add(new ParserField(fieldName, fieldText, first, last - first + 1));
					fieldName = null;
				}

				switch (parts[0])
				{
					case "BEGIN_CONTROL_RECORD": segment = IDocControlSegment; break;
					case "BEGIN_DATA_RECORD": segment = IDocDataSegment; break;
					case "BEGIN_SEGMENT": segment = new ParserSegment { Name = value }; break;
					case "END_CONTROL_RECORD":
					case "END_DATA_RECORD":
					case "END_SEGMENT": segment = null; break;
					case "BEGIN_IDOC": IDocType = value; break;
					case "SEGMENTTYPE": if (segment != null) segment.Name = value; break;
					case "LOOPMAX": if (segment != null) segment.Repeatable = (int.Parse(value) > 1); break;
					case "LEVEL":
						if (segment != null)
						{
							var level = int.Parse(value);
							levels.RemoveRange(level, levels.Count - level);
							AddChild(levels[level - 1], segment);
							levels.Add(segment);
						}
						break;
					case "NAME": if (segment != null) { fieldName = value; fieldText = null; } break;
					case "TEXT": fieldText = value; break;
					case "CHARACTER_FIRST": first = int.Parse(value); break;
					case "CHARACTER_LAST": last = int.Parse(value); break;
				}
			}

			for (var child = IDocControlSegment.Child; child != null; child = child.Sibling)
				AddFields(child);
		}

		private static void AddChild(ParserSegment parent, ParserSegment segment)
		{
			segment.Parent = parent;
			if (parent.Child == null)
			{
				parent.Child = segment;
				return;
			}

			var child = parent.Child;
			while (child.Sibling != null)
				child = child.Sibling;

			child.Sibling = segment;
		}

		private void AddFields(ParserSegment segment)
		{
			foreach (var field in segment.Fields)
			{
				field.FullName = Field.CompoundName(segment.Name, field.Name, false);
				ParserFieldList.Add(field);
			}

			for (var child = segment.Child; child != null; child = child.Sibling)
				AddFields(child);
		}
	}
}
