/*
 * Exposes the rows of an SAP IDoc flat file through the ADO.NET data-reader interface and as its
 * own enumerator. On the first Read or HasRows the file is scanned once: the control record
 * matching the connection's IDoc type is found, and the data records after it are linked into a
 * tree by their SEGNUM and PSGNUM numbers. Each Read then locates the next group-change segment in
 * that tree, fills the parser fields named in FieldList (applying concatenation and multiline
 * rules), and buffers their values as the current row.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Collections;
using System.Data;

using Seagull.Data.ClientBase;
using Sg = Seagull.Framework;

namespace Seagull.Data.SAPIDocFileClient
{
	public class SAPIDocFileDbDataReader : ClientDbDataReader, IEnumerator
	{
		/// <summary>
		/// Field names looked up in the control and data parser segments while preloading the file.
		/// </summary>
		private static readonly string IDOCTYP = "IDOCTYP";
		private static readonly string SEGNAM = "SEGNAM";
		private static readonly string PSGNUM = "PSGNUM";
		private static readonly string SEGNUM = "SEGNUM";
		private static readonly string SingleSpace = " ";
		private static Sg.Logging.Log _log = new Sg.Logging.Log();

		private SAPIDocFileDbConnection _sapIDocFileDbConnection;
		public SAPIDocFileDbCommand SAPIDocFileDbCommand { get; private set; }
		private List<string> _bufferedIDocRecord;
		private IDocDataRecordNode _containerDataRecordNode;
		/// <summary>
		/// Zero-based index of the row the next Read returns; Read advances it, and Clear and Reset
		/// set it back to zero.
		/// </summary>
		private int _currentRecordNumber;
		/// <summary>
		/// Name of the first accepted data record, taken during preload; it is passed to the node
		/// search helpers, and Read treats a root-level node with this name as the start of the
		/// next IDoc.
		/// </summary>
		private string _sectionDelimiterSegmentName;

		/// <summary>
		/// Must be set before Read, which otherwise logs and returns false; each entry is a
		/// "SEGMENT^FIELD" name telling Read which parser fields to fill.
		/// </summary>
		public List<string> FieldList;

		public SAPIDocFileDbDataReader(SAPIDocFileDbConnection sapIDocFileDbConnection) : this(sapIDocFileDbConnection, null)
		{
		}

		/// <summary>
		/// The connection is opened first because ApplySAPIDocFields does nothing on a connection
		/// that is not open. The file itself is not read until the first Read or HasRows.
		/// </summary>
		public SAPIDocFileDbDataReader(SAPIDocFileDbConnection sapIDocFileDbConnection, SAPIDocFileDbCommand sapIDocFileDbCommand)
		{
			_sapIDocFileDbConnection = sapIDocFileDbConnection;
			SAPIDocFileDbCommand = sapIDocFileDbCommand;

			if (_sapIDocFileDbConnection.State != ConnectionState.Open)
				_sapIDocFileDbConnection.Open();

			// Apply the SAPIDoc field information, if necessary.
			ApplySAPIDocFields(_sapIDocFileDbConnection.SAPIDocFields);

			_currentRecordNumber = 0;
			_containerDataRecordNode = null;
		}

		#region IDataReader interface...

		/// <summary>
		/// Throws NotSupportedException on a connection that is not open; otherwise gives the width
		/// of the current row, which is 0 before the first successful Read or after a failed one.
		/// </summary>
		public override int FieldCount
		{
			get
			{
				if (_sapIDocFileDbConnection.State != ConnectionState.Open)
					throw new NotSupportedException();

				return (_bufferedIDocRecord == null) ? 0 : _bufferedIDocRecord.Count;
			}
		}

		/// <summary>
		/// Whether the file holds at least one row, before the first Read as after the last. Asked
		/// before the first Read, it loads the file as Read does.
		/// </summary>
		public override bool HasRows
		{
			get
			{
				if (_containerDataRecordNode == null)
					_containerDataRecordNode = PreloadIDocFile();

				return _containerDataRecordNode.FindNext(_sapIDocFileDbConnection.GroupChangeSegmentName) != null;
			}
		}

		public override bool IsClosed
		{
			get { return _sapIDocFileDbConnection.State == ConnectionState.Closed; }
		}

		public override void Close()
		{
			Clear();
			_sapIDocFileDbConnection.Close();
		}

		/// <summary>
		/// An ordinal outside 0..FieldCount-1 throws InvalidCastException; an empty stored value
		/// comes back as null.
		/// </summary>
		public override string GetString(int ordinal)
		{
			if ((ordinal < 0) || (ordinal >= FieldCount))
				throw new InvalidCastException();

			var value = _bufferedIDocRecord[ordinal];
			return (!string.IsNullOrEmpty(value)) ? value : null;
		}

		public override DataTable GetSchemaTable()
		{
			return _sapIDocFileDbConnection.GetSchema();
		}

		/// <summary>
		/// Copies the current row into the caller's array, which must have at least that many
		/// slots, and returns the count; 0 when no row is buffered.
		/// </summary>
		public override int GetValues(object[] values)
		{
			if (_bufferedIDocRecord == null)
				return 0;

			for (var i = 0; i < _bufferedIDocRecord.Count; ++i)
				values[i] = _bufferedIDocRecord[i];

			return _bufferedIDocRecord.Count;
		}

		/// <summary>
		/// True both when no row is buffered and when the value is null, empty or only whitespace.
		/// </summary>
		public override bool IsDBNull(int ordinal)
		{
			if (_bufferedIDocRecord == null)
				return true;

			var value = _bufferedIDocRecord[ordinal];
			return (string.IsNullOrWhiteSpace(value));
		}

		/// <summary>
		/// Returns the text after the first '^', e.g. "FLD" from "SEG^FLD"; a name without a caret
		/// logs an assertion and returns null, which Read treats as an invalid column.
		/// </summary>
		private string ExtractFieldValueName(string fieldName)
		{
			var index = fieldName.IndexOf(Field.SegmentSeparatorChar);
			if (index == -1)
			{
				_log.Assert("SAPIDocFileDbDatReader.ExtractFieldValueName(): Caret '^' not found in field name {0}.", fieldName);
				return null;
			}
            return fieldName.Substring(index + 1);
        }

        /// <summary>
        /// Counterpart returning the text before the first caret, "SEG" in the same example.
        /// </summary>
        private string ExtractSegmentName(string fieldName)
        {
            var index = fieldName.IndexOf(Field.SegmentSeparatorChar);
            if (index == -1)
            {
                _log.Assert("SAPIDocFileDbDatReader.ExtractSegmentName(): Caret '^' not found in field name {0}.", fieldName);
                return null;
            }
            return fieldName.Substring(0, index);
        }

		public override bool NextResult()
		{
			return false;
		}

		public override bool Read()
		{
			if (_containerDataRecordNode == null)
				_containerDataRecordNode = PreloadIDocFile();

			var dataSegment = _sapIDocFileDbConnection.IDocDataSegment;
			var controlSegment = _sapIDocFileDbConnection.IDocControlSegment;

			// Set to null before the checks so that any failed Read leaves no current row.
			_bufferedIDocRecord = null;
			if ((dataSegment == null) || (controlSegment == null))
			{
				_log.Assert("SAPIDocFileDbDataReader.Read(): Root and Data ParserSegments are unexpectedly null.");
				return false;
			}

			if (FieldList == null)
			{
				_log.Assert("SAPIDocFileDbDataReader.Read(): FieldList has not been initialized.");
				return false;
			}

			// Blanket remove any current parser field values for the next iterative run.
			controlSegment.ClearCurrentFieldValues();

			// Each call rescans from the root: FindNext runs until the counter reaches
			// _currentRecordNumber, so for row 2 it starts at -1 and needs three hits (0, 1, 2).
			// Fewer hits mean the rows are exhausted, and false is returned with no current row.
			var recordNumber = -1;
			var currentDataRecordNode = _containerDataRecordNode;

			while ((currentDataRecordNode != null) && (recordNumber != _currentRecordNumber))
			{
				currentDataRecordNode = currentDataRecordNode.FindNext(_sapIDocFileDbConnection.GroupChangeSegmentName);
				if (currentDataRecordNode != null)
					++recordNumber;
			}

			if (recordNumber != _currentRecordNumber)
				return false;

			var masterRecordNode = currentDataRecordNode;

			// Parser segment of the group-change record; each column is later judged by whether
			// its segment lies below it.
			var masterParserSegment = controlSegment.FindParserSegment(_sapIDocFileDbConnection.GroupChangeSegmentName);

			foreach (var curFieldCompoundName in FieldList)
			{
				var segmentName = ExtractSegmentName(curFieldCompoundName);
				var fieldName = ExtractFieldValueName(curFieldCompoundName);

				if ((segmentName == null) || (fieldName == null))
				{
					_log.Assert("SAPIDocFileDbDataReader.Read(): Invalid SAPIDoc column name {0} (segment and/or field" +
								" portion of name is missing).", curFieldCompoundName);

					continue;
				}

				var parserSegment = controlSegment.FindParserSegment(segmentName);
				if (parserSegment == null)
				{
					_log.Assert("SAPIDocFileDbDataReader.Read(): Unable to find segment \"{0}\" in parser data. Parser file or idoc file may be corrupt.", segmentName);
                    continue;
				}

				// True when the column's segment is outside the master segment's subtree or
				// UseEmptyData is off; it is only passed on to FindViaSAPSearchOrder.
				var doShowEmpty = (!parserSegment.IsDescendantOf(masterParserSegment) ||
								   (!_sapIDocFileDbConnection.UseEmptyData));

                currentDataRecordNode = masterRecordNode.FindViaSAPSearchOrder(segmentName, doShowEmpty, _sectionDelimiterSegmentName);

                if (currentDataRecordNode != null)
				{
					// The scan for this column is bounded by the data node matching the nearest
					// parser ancestor shared by the master segment and the found node; if no such
					// data node exists, the file root bounds it.
					var commonAncestorParserSegment = masterParserSegment.FindCommonAncestor(currentDataRecordNode.Name);
					var ancestorDataRecordNode = currentDataRecordNode.FindAncestor(commonAncestorParserSegment.Name);

					if (ancestorDataRecordNode == null)
						ancestorDataRecordNode = _containerDataRecordNode;

					// A true result from ExtractFieldValueFromDataRecord means the value is final.
					// Moving to a sibling stops at a root-level node named like the section
					// delimiter, the start of the next IDoc; with no sibling left, FindCousin
					// continues, and the walk ends once it leaves the bounding ancestor.
					while (true)
					{
						if (ParserSegment.SegmentsEqual(currentDataRecordNode.Name, segmentName))
						{
							if (ExtractFieldValueFromDataRecord(currentDataRecordNode, masterRecordNode, fieldName, parserSegment))
								break;
						}

						if (currentDataRecordNode.Sibling != null)
						{
							currentDataRecordNode = currentDataRecordNode.Sibling;
							if (currentDataRecordNode.IsRootNode() &&
								ParserSegment.SegmentsEqual(currentDataRecordNode.Name, _sectionDelimiterSegmentName))
							{
								break;
							}
						}
						else
						{
							currentDataRecordNode = currentDataRecordNode.FindCousin(segmentName, _sectionDelimiterSegmentName);
							if ((currentDataRecordNode == null) || (!currentDataRecordNode.IsDescendantOf(ancestorDataRecordNode)))
								break;
						}
					}
				}
			}

			// Row values come from the connection's ParserFieldList in its own order, one per
			// parser field, not one per FieldList entry.
			_bufferedIDocRecord = new List<string>();
			_sapIDocFileDbConnection.ParserFieldList.ForEach(field => _bufferedIDocRecord.Add(field.CurrentValue));

			// Advanced only after a full row is built, so a failed Read leaves the cursor where it
			// was.
			++_currentRecordNumber;
			return true;
		}

		#endregion

		/// <summary>
		/// Detaches every rule, then attaches each configured Field to the parser field found by
		/// its segment and field name. Unmatched entries are logged and skipped, and for duplicates
		/// the last one wins. A null argument just leaves all rules cleared; a closed connection
		/// changes nothing.
		/// </summary>
		public void ApplySAPIDocFields(SAPIDocFields sapIDocFields)
		{
			if (_sapIDocFileDbConnection.State != ConnectionState.Open)
				return;

			// Clear out all of the rules, first.
			foreach (var parserField in _sapIDocFileDbConnection.ParserFieldList)
				parserField.RepeatingSegmentRule = null;

			if (sapIDocFields == null)
				return;

			var controlSegment = _sapIDocFileDbConnection.IDocControlSegment;

			foreach (var field in sapIDocFields.Fields)
			{
				var parserSegment = controlSegment.FindParserSegment(field.SegmentName);
				if (parserSegment == null)
				{
					_log.Assert("SAPIDocFileDbDataReader.ApplySAPIDocFields(): Unable to find segment \"{0}\" in parser data. Parser file or idoc file may be corrupt.", field.SegmentName);
				}
				else
				{
					var parserField = parserSegment.GetField(field.FieldName);
					if (parserField == null)
					{
						_log.Assert("SAPIDocFileDbDataReader.ApplySAPIDocFields(): Unable to find fieldname \"{0}\" in parser segment \"{1}\".", field.FieldName, parserSegment.Name);
					}
					else
					{
						parserField.RepeatingSegmentRule = field;
					}
				}
			}
		}

		/// <summary>
		/// Both paths clear the buffer and close the connection; the disposing one through the
		/// base class, which calls Close.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
				base.Dispose(disposing);
			else
			{
				Clear();
				_sapIDocFileDbConnection.Close();
			}
		}

		#region IEnumerable interface...

		/// <summary>
		/// Returns the reader itself, so enumeration shares its cursor with Read.
		/// </summary>
		public override IEnumerator GetEnumerator()
		{
			return this;
		}

		#endregion

		#region IEnumerator interface...

		/// <summary>
		/// Hands out a fresh copy of the buffered row on every access; throws
		/// InvalidOperationException before the first successful MoveNext or after a failed one.
		/// </summary>
		public object Current
		{
			get
			{
				if (_bufferedIDocRecord != null)
				{
					var currentList = new List<string>();

					foreach (var curValue in _bufferedIDocRecord)
						currentList.Add(curValue);

					return currentList;
				}

				throw new InvalidOperationException();
			}
		}

		public bool MoveNext()
		{
			return Read();
		}

		public void Reset()
		{
			// We're resetting our cursor, so restore all of our IDoc context.
			//
			_sapIDocFileDbConnection.Close();
			// The connection must be open again before ApplySAPIDocFields, which does nothing on a
			// closed connection; the file is then preloaded here rather than on the next Read.
			_sapIDocFileDbConnection.Open();
			ApplySAPIDocFields(_sapIDocFileDbConnection.SAPIDocFields);
			_bufferedIDocRecord = null;
			_containerDataRecordNode = PreloadIDocFile();
			_currentRecordNumber = 0;
		}

		#endregion

		/// <summary>
		/// Consumes the connection's line reader: first up to the matching control record, then to
		/// the end of input.
		/// </summary>
		private IDocDataRecordNode PreloadIDocFile()
		{
			var lineReader = _sapIDocFileDbConnection.LineReader;
			var controlSegment = _sapIDocFileDbConnection.IDocControlSegment;
			var dataSegment = _sapIDocFileDbConnection.IDocDataSegment;

			var startReader = false;

			string fieldValue;

			// Find the control record section of the idoc file.
			while (lineReader.GetLine(true))
			{
				fieldValue = GetFieldValueFromBufferedLine(controlSegment, IDOCTYP);
				if (!string.IsNullOrWhiteSpace(fieldValue))
				{
					if (fieldValue == _sapIDocFileDbConnection.IDocType)
					{
						startReader = true;
						break;
					}
				}
			}

			if (!startReader)
			{
				_log.Error("Error reading idoc file. Control record not found, or does not match Parser file.");
				throw new Exception(Properties.Resources.IDocFileReadError);
			}

			var saveSectionDelimiterSegmentName = true;
			int psgnumValue;
			int segnumValue;

			var dataRecordNodeList = new List<IDocDataRecordNode>();
			string segnamValue;
			string psgnumField;
			string segnumField;

			// A line becomes a data node only if SEGNAM is present and SEGNUM and PSGNUM parse as
			// non-negative integers; other lines are skipped without logging.
			while (lineReader.GetLine(true))
			{
				segnamValue = GetFieldValueFromBufferedLine(dataSegment, SEGNAM);
				if (string.IsNullOrWhiteSpace(segnamValue))
					continue; // Move on to the next record.

				segnumField = GetFieldValueFromBufferedLine(dataSegment, SEGNUM);
				if (string.IsNullOrWhiteSpace(segnumField) || (!int.TryParse(segnumField, out segnumValue)) || (segnumValue < 0))
					continue; // Move on to the next record.

				psgnumField = GetFieldValueFromBufferedLine(dataSegment, PSGNUM);
				if (string.IsNullOrWhiteSpace(psgnumField) || (!int.TryParse(psgnumField, out psgnumValue)) || (psgnumValue < 0))
					continue; // Move on to the next record.

				// The flag is cleared after the first accepted record, so the name is taken once,
				// from the file's first data record.
				if (saveSectionDelimiterSegmentName)
				{
					// Keep track of the first data segment found in each idoc. This will be important later,
					// for matching hierarchies of segments together.
					_sectionDelimiterSegmentName = segnamValue;
					saveSectionDelimiterSegmentName = false;
				}

				dataRecordNodeList.Add(new IDocDataRecordNode(lineReader.BufferedLine, segnamValue, segnumValue, psgnumValue));
			}

			// Unnamed root holding every top-level record; Read and HasRows start their searches
			// from it.
			var ultimateParent = new IDocDataRecordNode("", "", 0, 0);

			// Each IDoc in the file numbers its records again from its first one, and a parent comes
			// before its children, so the latest record with a number is the one a child names. A
			// record whose parent is not in the file hangs directly under the root.
			var nodesBySegnum = new Dictionary<int, IDocDataRecordNode>();
			foreach (var dataRecordNode in dataRecordNodeList)
			{
				IDocDataRecordNode parentToAssign;
				// Example: records (SEGNUM 1, PSGNUM 0), (2, 1), (3, 1) put 1 under the root, 2 as
				// its child and 3 as 2's sibling. A later (1, 0) replaces entry 1, so a following
				// (2, 1) hangs under the new record. The lookup precedes registration, so a record
				// never becomes its own parent.
				if ((dataRecordNode.PSGNUM == 0) || !nodesBySegnum.TryGetValue(dataRecordNode.PSGNUM, out parentToAssign))
					parentToAssign = ultimateParent;
				nodesBySegnum[dataRecordNode.SEGNUM] = dataRecordNode;
				dataRecordNode.Parent = parentToAssign;

				// New children go to the end of the sibling chain, which keeps file order among
				// siblings.
				if (parentToAssign.Child == null)
					parentToAssign.Child = dataRecordNode;
				else
				{
					var child = parentToAssign.Child;
					while (child.Sibling != null)
						child = child.Sibling;

					child.Sibling = dataRecordNode;
				}
			}

			return ultimateParent;
		}

		/// <summary>
		/// Returns true only when the value is settled and the caller can stop scanning. Without a
		/// rule, only the first matching segment is used. A failing multiline rule rejects this
		/// record. A concatenating mode appends this value (after a space for
		/// ConcatenateWithSpaces) and returns false, so later segments are added too.
		/// </summary>
		private bool ExtractFieldValueFromDataRecord(IDocDataRecordNode dataRecordNodeContainingFieldValue, IDocDataRecordNode masterRecordNode, string fieldValueName, ParserSegment parserSegment)
		{
			var parserField = parserSegment.Fields.Find(delegate(ParserField parserfield) { return parserfield.Name == fieldValueName; });
			if (parserField == null)
			{
				_log.Assert("SAPIDocFileDbDataReader.ExtractFieldValueFromDataRecord(): parserField == NULL." +
							" Unable to find field name \"{0}\" inside ParserSegment \"{1}\".", fieldValueName, parserSegment.Name);
				return false;
			}

			var fieldValue = GetFieldValueFromLine(dataRecordNodeContainingFieldValue.BufferedLine, parserField);

			var concatenate = SegmentConcatenation.UseFirstSegmentOnly;
			var fieldRule = parserField.RepeatingSegmentRule;
			MultilineRule rule = null;
			if (fieldRule != null)
			{
				concatenate = fieldRule.Concatenate;
				rule = fieldRule.MultilineRule;
			}

			// Check to see if this is a repeating segment...
			if ((concatenate == SegmentConcatenation.UseFirstSegmentOnly) && parserField.FirstSegmentFound)
				return false;

			if (rule != null)
			{
				// Evaluate the multi-line rules.
				if (!EvaluateMultilineRule(dataRecordNodeContainingFieldValue, masterRecordNode, rule, parserSegment))
					return false;
			}

			parserField.FirstSegmentFound = true;

			if (concatenate == SegmentConcatenation.UseFirstSegmentOnly)
			{
				// If we're only using the first segment, we're done..
				parserField.CurrentValue = fieldValue;
				return true;
			}

			if (concatenate == SegmentConcatenation.ConcatenateWithSpaces)
				parserField.CurrentValue += SingleSpace;

			parserField.CurrentValue += fieldValue;
			return false;
		}

		/// <summary>
		/// Reads from the line reader's current line, which is how preload inspects each line
		/// before storing it in a node.
		/// </summary>
		private string GetFieldValueFromBufferedLine(ParserSegment parserSegment, string fieldName)
		{
			if ((parserSegment == null) || string.IsNullOrWhiteSpace(fieldName))
			{
				_log.Assert("SAPIDocFileDbDataReader.GetFieldValueFromBufferedLine(): Unexpected null parameter passed to this method.");
				return null;
			}

			var parserField = parserSegment.GetField(fieldName);
			if (parserField == null)
			{
				_log.Assert("SAPIDocFileDbDataReader.GetFieldValueFromBufferedLine(): parserField == NULL." +
							" Unable to find field name \"{0}\" inside ParserSegment \"{1}\".", fieldName, parserSegment.Name);
				return null;
			}
			return GetFieldValueFromLine(_sapIDocFileDbConnection.LineReader.BufferedLine, parserField);
		}

		/// <summary>
		/// Same lookup, but against a stored node's line rather than the reader's current one.
		/// </summary>
		private string GetFieldValueFromDataRecord(IDocDataRecordNode dataRecordNode, ParserSegment parserSegment, string fieldName)
		{
			if ((parserSegment == null) || string.IsNullOrWhiteSpace(fieldName))
			{
				_log.Assert("SAPIDocFileDbDataReader.GetFieldValueFromDataRecord(): Unexpected null parameter or empty string passed to this method.");
				return null;
			}

			var parserField = parserSegment.GetField(fieldName);
			if (parserField == null)
			{
				_log.Assert("SAPIDocFileDbDataReader.GetFieldValueFromBufferedLine(): parserField == NULL." +
							" Unable to find field name \"{0}\" inside ParserSegment \"{1}\".", fieldName, parserSegment.Name);
				return null;
			}
			return GetFieldValueFromLine(dataRecordNode.BufferedLine, parserField);
		}

		/// <summary>
		/// Position is 1-based and the slice is clipped to the line end: Position 5 and Length 10
		/// on a 12-character line take 8 characters from index 4, trimmed. A Position past the end
		/// gives null.
		/// </summary>
		private string GetFieldValueFromLine(string line, ParserField parserField)
		{
			var startIndex = (parserField.Position - 1);
			var length = Math.Min(parserField.Length, (line.Length - startIndex));
			if (length <= 0)
				return null;

			var fieldValue = line.Substring(startIndex, length);
			return fieldValue.Trim();
		}

		/// <summary>
		/// Folds the children left to right without short-circuiting: And starts from true and Or
		/// from false, so an empty list passes under And and fails under Or. Children of neither
		/// rule kind count as false.
		/// </summary>
		private bool EvaluateMultilineRule(IDocDataRecordNode dataRecordNode, IDocDataRecordNode masterRecordNode, MultilineRule multilineRule, ParserSegment parserSegment)
		{
			var result = (multilineRule.CombineWith == MultilineRule.CombiningOperator.And);

			foreach (var repeatingSegmentRule in multilineRule.Children)
			{
				bool curResult;

				if (repeatingSegmentRule is MultilineRule)
					curResult = EvaluateMultilineRule(dataRecordNode, masterRecordNode, repeatingSegmentRule as MultilineRule, parserSegment);
				else if (repeatingSegmentRule is SimpleRule)
					curResult = EvaluateSimpleRule(dataRecordNode, masterRecordNode, repeatingSegmentRule as SimpleRule, parserSegment);
				else
				{
					_log.Assert("SAPIDocFileDbDataReader.EvaluateMultilineRule(): Invalid repeating segment rule. Type is neither MultilineRule nor SimpleRule.");
					curResult = false;
				}

				if (multilineRule.CombineWith == MultilineRule.CombiningOperator.And)
					result = result && curResult;
				else
					result = result || curResult;
			}

			return result;
		}

		/// <summary>
		/// The rule's segment is searched from the record holding the field and, failing that, from
		/// the group-change record. When no record is found or the slice lies past the line end,
		/// the value becomes ClientDbDataReader.EmptyString.
		/// </summary>
		private bool EvaluateSimpleRule(IDocDataRecordNode fieldDataRecordNode, IDocDataRecordNode masterRecordNode, SimpleRule simpleRule, ParserSegment parserSegment)
		{
			string fieldValue = null;

			var ruleParserSegment = _sapIDocFileDbConnection.IDocControlSegment.FindParserSegment(simpleRule.SegmentName);
			var doShowEmpty = (!ruleParserSegment.IsDescendantOf(parserSegment) || (!_sapIDocFileDbConnection.UseEmptyData));

            var ruleDataRecordNode = fieldDataRecordNode.FindViaSAPSearchOrder(simpleRule.SegmentName, doShowEmpty, _sectionDelimiterSegmentName);
            if (ruleDataRecordNode == null)
                ruleDataRecordNode = masterRecordNode.FindViaSAPSearchOrder(simpleRule.SegmentName, doShowEmpty, _sectionDelimiterSegmentName);

            if (ruleDataRecordNode != null)
			{
				var ruleParserField = ruleParserSegment.GetField(simpleRule.FieldName);
				if (ruleParserField == null)
				{
					_log.Assert("SAPIDocFileDbDataReader.EvaluateSimpleRule(): parserField == NULL." +
								" Unable to find field name \"{0}\" inside ParserSegment \"{1}\".", simpleRule.FieldName, parserSegment.Name);
					return false;
				}

				fieldValue = GetFieldValueFromLine(ruleDataRecordNode.BufferedLine, ruleParserField);
			}

			if (fieldValue == null)
				fieldValue = ClientDbDataReader.EmptyString;

			var result = false;

			// Numeric types parse both the criteria and the value with float.Parse or int.Parse,
			// which use the current culture; a parse failure is logged and makes the rule false.
			// Strings use string.Compare, which is culture-sensitive and case-sensitive.
			switch (simpleRule.CriteriaType)
			{
				case SimpleRule.DataType.Float:
				{
					var criteria = 0f;
					var value = 0f;

					try
					{
						criteria = float.Parse(simpleRule.Criteria);
						value = float.Parse(fieldValue);
					}
					catch (Exception ex)
					{
						_log.Assert("SAPIDocFileDbDataReader.EvaluateSimpleRule(): Exception in Float.Parse(). {0}", ex.Message);
						return false;
					}

					switch (simpleRule.Comparison)
					{
						case SimpleRule.Operator.Equal: result = (value == criteria); break;
						case SimpleRule.Operator.NotEqual: result = (value != criteria); break;
						case SimpleRule.Operator.LessThan: result = (value < criteria); break;
						case SimpleRule.Operator.GreaterThan: result = (value > criteria); break;
						case SimpleRule.Operator.LessThanOrEqual: result = (value <= criteria); break;
						case SimpleRule.Operator.GreaterThanOrEqual: result = (value >= criteria); break;
					}

					break;
				}

				case SimpleRule.DataType.Integer:
				{
					var criteria = 0;
					var value = 0;

					try
					{
						criteria = int.Parse(simpleRule.Criteria);
						value = int.Parse(fieldValue);
					}
					catch (Exception ex)
					{
						_log.Assert("SAPIDocFileDbDataReader.EvaluateSimpleRule(): Exception in int.Parse(). {0}", ex.Message);
						return false;
					}

					switch (simpleRule.Comparison)
					{
						case SimpleRule.Operator.Equal: result = (value == criteria); break;
						case SimpleRule.Operator.NotEqual: result = (value != criteria); break;
						case SimpleRule.Operator.LessThan: result = (value < criteria); break;
						case SimpleRule.Operator.GreaterThan: result = (value > criteria); break;
						case SimpleRule.Operator.LessThanOrEqual: result = (value <= criteria); break;
						case SimpleRule.Operator.GreaterThanOrEqual: result = (value >= criteria); break;
					}

					break;
				}

				case SimpleRule.DataType.String:
				{
					switch (simpleRule.Comparison)
					{
						case SimpleRule.Operator.Equal: result = (string.Compare(fieldValue, simpleRule.Criteria) == 0); break;
						case SimpleRule.Operator.NotEqual: result = (string.Compare(fieldValue, simpleRule.Criteria) != 0); break;
						case SimpleRule.Operator.LessThan: result = (string.Compare(fieldValue, simpleRule.Criteria) < 0); break;
						case SimpleRule.Operator.GreaterThan: result = (string.Compare(fieldValue, simpleRule.Criteria) > 0); break;
						case SimpleRule.Operator.LessThanOrEqual: result = (string.Compare(fieldValue, simpleRule.Criteria) <= 0); break;
						case SimpleRule.Operator.GreaterThanOrEqual: result = (string.Compare(fieldValue, simpleRule.Criteria) >= 0); break;
					}

					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Empties the buffered row and rewinds the row counter, but keeps the loaded node tree.
		/// </summary>
		private void Clear()
		{
			if (_bufferedIDocRecord != null)
				_bufferedIDocRecord.Clear();

			_currentRecordNumber = 0;
		}
	}
}
