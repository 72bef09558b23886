using System;
using System.Collections.Generic;
using System.Data;
using Seagull.Data.Core;
using Seagull.Data.Databases;

namespace Seagull.Data
{
	/// <summary>
	/// The records a data source returned: its fields and rows, read through an
	/// <see cref="IDataReader"/>. A record set given a reader reads its rows once; a record set of a
	/// database record set can run the query again to count the records or to go back.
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

		private readonly List<DatabaseRecordSet> _databaseRecordSets = new List<DatabaseRecordSet>();

		private IDataReader _reader;

		private List<FieldName> _fieldNames;

		/// <summary>
		/// The index of the record last read; -1 before the first.
		/// </summary>
		private int _position = -1;

		public RecordSet(IDataReader reader)
		{
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}

			_reader = reader;
		}

		/// <summary>
		/// Runs the query of the database record set; when that fails the record set
		/// <see cref="HasError"/> and holds no records.
		/// </summary>
		public RecordSet(DatabaseRecordSet databaseRecordSet)
		{
			_databaseRecordSets.Add(databaseRecordSet);
			try
			{
				_reader = databaseRecordSet.ExecuteReader();
			}
			catch (Exception)
			{
				this.HasError = true;
			}
		}

		/// <summary>
		/// Gets whether the query of the record set failed.
		/// </summary>
		public bool HasError { get; private set; }

		/// <summary>
		/// Gets the number of fields.
		/// </summary>
		public int NumColumns
		{
			get { return _reader.FieldCount; }
		}

		/// <summary>
		/// Gets the number of records, counted by running the query again.
		/// </summary>
		public int NumRecords
		{
			get
			{
				int count = 0;
				using (IDataReader reader = this.GetDatabaseRecordSet(0).ExecuteReader())
				{
					while (reader.Read())
					{
						count++;
					}
				}

				return count;
			}
		}

		/// <summary>
		/// Gets a database record set of the record set by its index (0 for the first).
		/// </summary>
		public DatabaseRecordSet GetDatabaseRecordSet(int index)
		{
			return _databaseRecordSets[index];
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
		/// Returns an empty table whose columns are the fields (named by their full names, typed by the
		/// data source), and the fields themselves. <see cref="ReadNextRow"/> fills rows of the table.
		/// </summary>
		public DataTable GetSchema(out List<FieldName> fieldNames)
		{
			fieldNames = this.GetFieldNames(GetFieldOption.IncludeReblendFields);
			DataTable table = new DataTable(fieldNames.Count > 0 && !string.IsNullOrEmpty(fieldNames[0].TableName) ? fieldNames[0].TableName : "Records");
			for (int i = 0; i < fieldNames.Count; i++)
			{
				table.Columns.Add(fieldNames[i].ToString(), _reader.GetFieldType(i));
			}

			return table;
		}

		/// <summary>
		/// Reads the next record into a new row of the schema table (not added to it); null after the
		/// last record.
		/// </summary>
		public DataRow ReadNextRow(DataTable schemaTable, List<FieldName> fieldNames)
		{
			if (!_reader.Read())
			{
				return null;
			}

			_position++;
			object[] values = new object[fieldNames.Count];
			_reader.GetValues(values);
			DataRow row = schemaTable.NewRow();
			row.ItemArray = values;
			return row;
		}

		/// <summary>
		/// Makes the record of the index (0 for the first) the one last read, so that
		/// <see cref="ReadNextRow"/> reads the record after it. Going back runs the query again.
		/// </summary>
		public void GoToRecord(int index)
		{
			if (index < _position)
			{
				_reader.Close();
				_reader = this.GetDatabaseRecordSet(0).ExecuteReader();
				_position = -1;
			}

			while (_position < index && _reader.Read())
			{
				_position++;
			}
		}

		/// <summary>
		/// Reads up to maxRecords further records into a data set of one table whose columns are
		/// named by the fields' full names.
		/// </summary>
		public DataSet ToDataSet(int maxRecords)
		{
			List<FieldName> fields;
			DataTable table = this.GetSchema(out fields);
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
		/// Closes the data source's reader and the connections of the database record sets.
		/// </summary>
		public void Close()
		{
			if (_reader != null)
			{
				_reader.Close();
			}

			_databaseRecordSets.ForEach(databaseRecordSet => databaseRecordSet.Dispose());
		}
	}
}
