using System;
using System.Data;
using System.Data.Common;
using System.IO;

namespace Seagull.Data.TextFileClient
{
	/// <summary>
	/// A connection to one delimited text file: its records are the rows of one table named after the
	/// file. The connection string names the file (Data Source), the character between the fields
	/// (Delimiter, a comma when not given) and whether the first record holds the field names
	/// (FirstRecordHasFieldNames, true when not given).
	/// </summary>
	public class TextFileDbConnection : DbConnection
	{
		private readonly DbConnectionStringBuilder _builder = new DbConnectionStringBuilder();
		private ConnectionState _state;

		public override string ConnectionString
		{
			get { return _builder.ConnectionString; }
			set { _builder.ConnectionString = value; }
		}

		/// <summary>
		/// Gets the path of the text file.
		/// </summary>
		public override string DataSource
		{
			get { return this.GetValue("Data Source", string.Empty); }
		}

		public override string Database
		{
			get { return Path.GetFileName(this.DataSource); }
		}

		public char Delimiter
		{
			get { return this.GetValue("Delimiter", ",")[0]; }
		}

		public bool FirstRecordHasFieldNames
		{
			get { return bool.Parse(this.GetValue("FirstRecordHasFieldNames", bool.TrueString)); }
		}

		public override string ServerVersion
		{
			get { return string.Empty; }
		}

		public override ConnectionState State
		{
			get { return _state; }
		}

		/// <exception cref="FileNotFoundException">The text file does not exist.</exception>
		public override void Open()
		{
			if (!File.Exists(this.DataSource))
			{
				throw new FileNotFoundException(null, this.DataSource);
			}

			_state = ConnectionState.Open;
		}

		public override void Close()
		{
			_state = ConnectionState.Closed;
		}

		/// <summary>
		/// The Tables collection holds the one table of the file (TABLE_NAME); the other collections
		/// are those of every provider.
		/// </summary>
		public override DataTable GetSchema(string collectionName)
		{
			if (!string.Equals(collectionName, "Tables", StringComparison.OrdinalIgnoreCase))
			{
				return base.GetSchema(collectionName);
			}

			DataTable tables = new DataTable("Tables");
			tables.Columns.Add("TABLE_NAME", typeof(string));
			tables.Columns.Add("TABLE_TYPE", typeof(string));
			tables.Rows.Add(this.Database, "TABLE");
			return tables;
		}

		public override void ChangeDatabase(string databaseName)
		{
			throw new NotSupportedException();
		}

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			throw new NotSupportedException();
		}

		protected override DbCommand CreateDbCommand()
		{
			return new TextFileDbCommand { Connection = this };
		}

		private string GetValue(string keyword, string defaultValue)
		{
			object value;
			return _builder.TryGetValue(keyword, out value) && !string.IsNullOrEmpty(value as string) ? (string)value : defaultValue;
		}
	}
}
