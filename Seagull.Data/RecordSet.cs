using System;
using System.Collections.Generic;
using System.Data;
using Seagull.Data.Core;

namespace Seagull.Data
{
	/// <summary>
	/// The records a data source returned: its fields and rows, read through an
	/// <see cref="IDataReader"/>. The rows can be read once.
	/// </summary>
	public class RecordSet
	{
		/// <summary>
		/// Which fields GetFieldNames lists.
		/// </summary>
		public enum GetFieldOption
		{
			/// <summary>
			/// Database fields and the fields added to the record set; a record set read from a
			/// data reader holds database fields only.
			/// </summary>
			IncludeReblendFields
		}

		private readonly IDataReader _reader;

		private List<FieldName> _fieldNames;

		public RecordSet(IDataReader reader)
		{
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}

			_reader = reader;
		}

		/// <summary>
		/// Gets the number of fields.
		/// </summary>
		public int NumColumns
		{
			get { return _reader.FieldCount; }
		}

		/// <summary>
		/// Returns the fields in data source order. A field is qualified by its table when the
		/// data source names the table.
		/// </summary>
		public List<FieldName> GetFieldNames(GetFieldOption option)
		{
			if (_fieldNames == null)
			{
				DataTable schema = _reader.GetSchemaTable();
				_fieldNames = new List<FieldName>();
				for (int i = 0; i < _reader.FieldCount; i++)
				{
					string tableName = null;
					if (schema != null && schema.Columns.Contains("BaseTableName") && i < schema.Rows.Count)
					{
						tableName = schema.Rows[i]["BaseTableName"] as string;
					}

					_fieldNames.Add(new FieldName(tableName, _reader.GetName(i)));
				}
			}

			return new List<FieldName>(_fieldNames);
		}

		/// <summary>
		/// Reads up to maxRecords further records into a data set of one table whose columns are
		/// named by the fields' full names.
		/// </summary>
		public DataSet ToDataSet(int maxRecords)
		{
			List<FieldName> fields = this.GetFieldNames(GetFieldOption.IncludeReblendFields);
			DataTable table = new DataTable(fields.Count > 0 && !string.IsNullOrEmpty(fields[0].TableName) ? fields[0].TableName : "Records");
			for (int i = 0; i < fields.Count; i++)
			{
				table.Columns.Add(fields[i].ToString(), _reader.GetFieldType(i));
			}

			object[] values = new object[fields.Count];
			for (int count = 0; count < maxRecords && !_reader.IsClosed && _reader.Read(); count++)
			{
				_reader.GetValues(values);
				table.Rows.Add(values);
			}

			DataSet dataSet = new DataSet();
			dataSet.Tables.Add(table);
			return dataSet;
		}

		/// <summary>
		/// Closes the data source's reader.
		/// </summary>
		public void Close()
		{
			_reader.Close();
		}
	}
}
