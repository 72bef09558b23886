using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using Seagull.Data.ClientBase;

namespace Seagull.Data.TextFileClient
{
	/// <summary>
	/// Reads the records of a text file, one non-empty line each. A field in double quotes may hold the
	/// delimiter, and two double quotes in it stand for one. The fields are named by the first record
	/// when it holds the field names, else Field1, Field2, ...; a record with fewer fields gives the
	/// missing ones as empty text, and fields beyond the first record's are left out.
	/// </summary>
	public class TextFileDbDataReader : ClientDbDataReader
	{
		private readonly TextFileDbConnection _connection;
		private LineReader _lineReader;
		private readonly DataTable _schema;
		private List<string> _record;

		/// <summary>
		/// The record read ahead that Read gives next.
		/// </summary>
		private List<string> _pending;

		public TextFileDbDataReader(TextFileDbConnection connection)
		{
			_connection = connection;
			_lineReader = new LineReader(connection.DataSource);
			_schema = new DataTable("SchemaTable");
			_schema.Columns.Add(SchemaTableColumn.ColumnName, typeof(string));
			_schema.Columns.Add(SchemaTableColumn.ColumnOrdinal, typeof(int));
			_schema.Columns.Add(SchemaTableColumn.DataType, typeof(System.Type));
			_schema.Columns.Add(SchemaTableColumn.BaseTableName, typeof(string));

			List<string> first = this.ReadRecord() ?? new List<string>();
			for (int i = 0; i < first.Count; i++)
			{
				_schema.Rows.Add(connection.FirstRecordHasFieldNames ? first[i].Trim() : "Field" + (i + 1), i, typeof(string), connection.Database);
			}

			_pending = connection.FirstRecordHasFieldNames ? this.ReadRecord() : (first.Count > 0 ? first : null);
			this.HasRows = _pending != null;
		}

		public override int FieldCount
		{
			get { return _schema.Rows.Count; }
		}

		public override bool HasRows { get; }

		public override bool IsClosed
		{
			get { return _lineReader == null; }
		}

		/// <summary>
		/// Moves to the next record; false after the last.
		/// </summary>
		public override bool Read()
		{
			_record = _pending ?? this.ReadRecord();
			_pending = null;
			return _record != null;
		}

		public override string GetString(int ordinal)
		{
			return ordinal < _record.Count ? _record[ordinal] : EmptyString;
		}

		public override int GetValues(object[] values)
		{
			int count = System.Math.Min(values.Length, this.FieldCount);
			for (int i = 0; i < count; i++)
			{
				values[i] = this.GetString(i);
			}

			return count;
		}

		public override bool IsDBNull(int ordinal)
		{
			return false;
		}

		public override DataTable GetSchemaTable()
		{
			return _schema;
		}

		public override bool NextResult()
		{
			return false;
		}

		public override void Close()
		{
			if (_lineReader != null)
			{
				_lineReader.Dispose();
				_lineReader = null;
			}
		}

		public override IEnumerator GetEnumerator()
		{
			return new DbEnumerator(this);
		}

		private List<string> ReadRecord()
		{
			return _lineReader != null && _lineReader.GetLine(true) ? this.Split(_lineReader.BufferedLine) : null;
		}

		private List<string> Split(string line)
		{
			var fields = new List<string>();
			var field = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < line.Length; i++)
			{
				char c = line[i];
				if (c == '"' && quoted && i + 1 < line.Length && line[i + 1] == '"')
				{
					field.Append('"');
					i++;
				}
				else if (c == '"')
				{
					quoted = !quoted;
				}
				else if (c == _connection.Delimiter && !quoted)
				{
					fields.Add(field.ToString());
					field.Clear();
				}
				else
				{
					field.Append(c);
				}
			}

			fields.Add(field.ToString());
			return fields;
		}
	}
}
