/*
 * Builds a temporary parser file describing the ORDERS05 IDoc layout, plus an IDoc file line by
 * line in fixed columns matching it. Control starts an IDoc and Segment appends data records
 * linked to their parents by number. Connection writes every line collected so far and returns a
 * provider connection over both files. Lines accumulate across Control calls, so one file can hold
 * several IDocs, and Dispose deletes the whole folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Seagull.Data.SAPIDocFileClient.Tests
{
	/// <summary>
	/// Writes a parser file for a small order IDoc type (ORDERS05) and IDoc files of that type:
	/// a control record, then data records with SEGNAM (1-30), SEGNUM (50-55), PSGNUM (56-61)
	/// and the segment data from column 64.
	/// </summary>
	public sealed class IDocFiles : IDisposable
	{
		/// <summary>
		/// A fresh folder per instance keeps each fixture's files apart.
		/// </summary>
		private readonly string _folder = Path.Combine(Path.GetTempPath(), "IDocTests", Guid.NewGuid().ToString("N"));
		private readonly List<string> _lines = new List<string>();
		/// <summary>
		/// Number of the last data record of the current IDoc; Control resets it and Segment
		/// increments it before use.
		/// </summary>
		private int _segnum;

		public IDocFiles()
		{
			Directory.CreateDirectory(_folder);
			ParserFile = Path.Combine(_folder, "ORDERS05.txt");
			IDocFile = Path.Combine(_folder, "orders.idoc");
			File.WriteAllText(ParserFile, Parser);
		}

		public string ParserFile { get; private set; }
		public string IDocFile { get; private set; }

		/// <summary>
		/// Starts an IDoc of the given type with its control record; its data records are
		/// numbered from 1.
		/// </summary>
		public IDocFiles Control(string idocType)
		{
			_segnum = 0;
			// Widths 10, 3, 16, 4 and 2, then four single characters, fill columns 1 to 39. The
			// type therefore lands in 40-69 (IDOCTYP), and after 30 blanks ORDERS lands in 100-129
			// (MESTYP). The 16-character number sits at 14-29 (DOCNUM), as the parser's control
			// record declares.
			_lines.Add(Pad("EDI_DC40", 10) + Pad("800", 3) + Pad("0000000000001234", 16) + Pad("740", 4) + Pad("30", 2) + "2" + " " + " " + " " + Pad(idocType, 30) + Pad("", 30) + Pad("ORDERS", 30));
			return this;
		}

		/// <summary>
		/// Adds a data record under the record numbered <paramref name="parent"/> (0: top level);
		/// returns its number. Data holds the segment's fields at their widths.
		/// </summary>
		public int Segment(string name, int parent, params string[] data)
		{
			++_segnum;
			// Name fills 1-30 and 3 plus 16 characters reach column 49. SEGNUM takes 50-55, PSGNUM
			// 56-61 and two more characters follow, so data starts at 64; the third record with
			// parent 0 writes 000003000000.
			var line = new StringBuilder(Pad(name, 30) + Pad("800", 3) + Pad("0000000000001234", 16) + _segnum.ToString("000000") + parent.ToString("000000") + "02");
			// Fields are appended unpadded, so callers pad each to its declared width; a short
			// last field just ends the line early.
			foreach (var field in data)
				line.Append(field);
			_lines.Add(line.ToString());
			return _segnum;
		}

		public static string Pad(string value, int width)
		{
			// Pads or cuts to exactly width characters: Pad("ORDERS", 3) is "ORD" and Pad("800",
			// 5) is "800" with two trailing spaces.
			return value.PadRight(width).Substring(0, width);
		}

		public SAPIDocFileDbConnection Connection(string groupChangeSegmentName, bool useEmptyData = false, SAPIDocFields fields = null)
		{
			// Rewrites the file with every line so far, so segments added after this call reach a
			// reader only through a later Connection call.
			File.WriteAllLines(IDocFile, _lines);
			return new SAPIDocFileDbConnection
			{
				IDocFileName = IDocFile,
				ParserFileName = ParserFile,
				GroupChangeSegmentName = groupChangeSegmentName,
				UseEmptyData = useEmptyData,
				SAPIDocFields = fields
			};
		}

		public void Dispose()
		{
			Directory.Delete(_folder, true);
		}

		/// <summary>
		/// Length is derived from the column range, so 64 to 66 gives 000003; each attribute is a
		/// keyword and value on its own line.
		/// </summary>
		private static string Field(string name, string text, int first, int last)
		{
			return "NAME                " + name + "\nTEXT                " + text + "\nTYPE                CHARACTER\nLENGTH              " + (last - first + 1).ToString("000000") +
				"\nCHARACTER_FIRST     " + first.ToString("000000") + "\nCHARACTER_LAST      " + last.ToString("000000") + "\n";
		}

		/// <summary>
		/// Every segment is optional with a minimum of one occurrence; level and loopMax are
		/// zero-padded to 2 and 10 digits.
		/// </summary>
		private static string Seg(string definition, string type, int level, int loopMax, string fields)
		{
			return "BEGIN_SEGMENT       " + definition + "\nSEGMENTTYPE         " + type + "\nQUALIFIED\nLEVEL               " + level.ToString("00") +
				"\nSTATUS              OPTIONAL\nLOOPMIN             0000000001\nLOOPMAX             " + loopMax.ToString("0000000000") +
				"\n\nBEGIN_FIELDS\n" + fields + "END_FIELDS\nEND_SEGMENT\n\n";
		}

		/// <summary>
		/// Data-record columns match what Segment writes, and each segment's fields start at 64 in
		/// the order tests pass their data. E1EDP01 is the group's level 1 segment, with E1EDP19
		/// and E1EDPT1 under it and E1EDPT2 under E1EDPT1.
		/// </summary>
		private static readonly string Parser =
			"BEGIN_RECORD_SECTION\nBEGIN_CONTROL_RECORD\nBEGIN_FIELDS\n" +
			Field("TABNAM", "Name of table structure", 1, 10) + Field("DOCNUM", "IDoc number", 14, 29) +
			Field("IDOCTYP", "Name of basic type", 40, 69) + Field("MESTYP", "Message type", 100, 129) +
			"END_FIELDS\nEND_CONTROL_RECORD\n\nBEGIN_DATA_RECORD\nBEGIN_FIELDS\n" +
			Field("SEGNAM", "Segment (external name)", 1, 30) + Field("SEGNUM", "Number of SAP segment", 50, 55) +
			Field("PSGNUM", "Number of the hierarchically higher SAP segment", 56, 61) + Field("SDATA", "Application data", 64, 1063) +
			"END_FIELDS\nEND_DATA_RECORD\nEND_RECORD_SECTION\n\n" +
			"BEGIN_SEGMENT_SECTION\nBEGIN_IDOC          ORDERS05\n" +
			Seg("E2EDK01005", "E1EDK01", 1, 1, Field("CURCY", "Currency", 64, 66) + Field("BELNR", "Document number", 67, 101)) +
			Seg("E2EDKA1003", "E1EDKA1", 1, 99, Field("PARVW", "Partner function", 64, 66) + Field("NAME1", "Name 1", 67, 101)) +
			"BEGIN_GROUP         01\nLEVEL               01\nLOOPMIN             0000000001\nLOOPMAX             0000999999\n\n" +
			Seg("E2EDP01007", "E1EDP01", 1, 999999, Field("POSEX", "Item number", 64, 69) + Field("MENGE", "Quantity", 70, 84)) +
			Seg("E2EDP19001", "E1EDP19", 2, 99, Field("QUALF", "Qualifier", 64, 66) + Field("IDTNR", "Material", 67, 101)) +
			Seg("E2EDPT1001", "E1EDPT1", 2, 99, Field("TDID", "Text ID", 64, 67)) +
			Seg("E2EDPT2001", "E1EDPT2", 3, 99, Field("TDLINE", "Text line", 64, 133)) +
			"END_GROUP\n\nEND_IDOC\nEND_SEGMENT_SECTION\n";
	}
}
