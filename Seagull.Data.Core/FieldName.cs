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
		/// The part of the name that <see cref="DisplayNameWithoutBrackets"/> gives.
		/// </summary>
		public RelevantFieldNamePart RelevantPart { get; set; } = RelevantFieldNamePart.TableNameAndColumnNameWithoutBrackets;

		/// <summary>
		/// The relevant part of the name, without the brackets that quote a table or column name:
		/// "Column", or "Table.Column" (the column alone when the table is not known).
		/// </summary>
		public string DisplayNameWithoutBrackets
		{
			get
			{
				string columnName = WithoutBrackets(this.ColumnName);
				return this.RelevantPart == RelevantFieldNamePart.ColumnNameWithoutBrackets || string.IsNullOrEmpty(this.TableName)
					? columnName
					: WithoutBrackets(this.TableName) + "." + columnName;
			}
		}

		/// <summary>
		/// The full name: "Table.Column", or the column alone when the table is not known.
		/// </summary>
		public override string ToString()
		{
			return string.IsNullOrEmpty(this.TableName) ? this.ColumnName : this.TableName + "." + this.ColumnName;
		}

		private static string WithoutBrackets(string name)
		{
			return name != null && name.Length > 1 && name[0] == '[' && name[name.Length - 1] == ']' ? name.Substring(1, name.Length - 2) : name;
		}
	}
}
