namespace Seagull.Data.Core
{
	/// <summary>
	/// The name of a record set field: its column, and the table it comes from when known.
	/// </summary>
	public class FieldName
	{
		public FieldName(string tableName, string columnName)
		{
			this.TableName = tableName;
			this.ColumnName = columnName;
		}

		public string TableName { get; private set; }

		public string ColumnName { get; private set; }

		/// <summary>
		/// The full name: "Table.Column", or the column alone when the table is not known.
		/// </summary>
		public override string ToString()
		{
			return string.IsNullOrEmpty(this.TableName) ? this.ColumnName : this.TableName + "." + this.ColumnName;
		}
	}
}
