using System;
using System.Data;
using System.Data.Common;

namespace Seagull.Data.ClientBase
{
	/// <summary>
	/// Base of the readers of the file-based providers. Every column is text: a derived reader
	/// supplies the rows (Read, GetString, GetValues, IsDBNull) and the schema table, whose
	/// ColumnName column names the columns in ordinal order. The typed getters throw
	/// InvalidCastException, as for any text column.
	/// </summary>
	public abstract class ClientDbDataReader : DbDataReader
	{
		/// <summary>
		/// The value a missing field is taken as.
		/// </summary>
		public const string EmptyString = "";

		public override int Depth
		{
			get { return 0; }
		}

		/// <summary>
		/// -1: the readers only select.
		/// </summary>
		public override int RecordsAffected
		{
			get { return -1; }
		}

		public override object this[int ordinal]
		{
			get { return GetValue(ordinal); }
		}

		public override object this[string name]
		{
			get { return GetValue(GetOrdinal(name)); }
		}

		/// <summary>
		/// An empty field is DBNull.
		/// </summary>
		public override object GetValue(int ordinal)
		{
			return (object)GetString(ordinal) ?? DBNull.Value;
		}

		public override string GetName(int ordinal)
		{
			return (string)GetSchemaTable().Rows[ordinal][SchemaTableColumn.ColumnName];
		}

		public override int GetOrdinal(string name)
		{
			var schema = GetSchemaTable();
			for (var i = 0; i < schema.Rows.Count; ++i)
				if (string.Equals((string)schema.Rows[i][SchemaTableColumn.ColumnName], name, StringComparison.OrdinalIgnoreCase))
					return i;

			throw new IndexOutOfRangeException(name);
		}

		public override Type GetFieldType(int ordinal)
		{
			return typeof(string);
		}

		public override string GetDataTypeName(int ordinal)
		{
			return GetFieldType(ordinal).Name;
		}

		#region Typed getters (text columns only)

		public override bool GetBoolean(int ordinal) { throw new InvalidCastException(); }
		public override byte GetByte(int ordinal) { throw new InvalidCastException(); }
		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { throw new InvalidCastException(); }
		public override char GetChar(int ordinal) { throw new InvalidCastException(); }
		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { throw new InvalidCastException(); }
		public override DateTime GetDateTime(int ordinal) { throw new InvalidCastException(); }
		public override decimal GetDecimal(int ordinal) { throw new InvalidCastException(); }
		public override double GetDouble(int ordinal) { throw new InvalidCastException(); }
		public override float GetFloat(int ordinal) { throw new InvalidCastException(); }
		public override Guid GetGuid(int ordinal) { throw new InvalidCastException(); }
		public override short GetInt16(int ordinal) { throw new InvalidCastException(); }
		public override int GetInt32(int ordinal) { throw new InvalidCastException(); }
		public override long GetInt64(int ordinal) { throw new InvalidCastException(); }

		#endregion
	}
}
