namespace Seagull.Data.Core
{
	/// <summary>
	/// Which part of a field's name <see cref="FieldName.DisplayNameWithoutBrackets"/> gives.
	/// </summary>
	public enum RelevantFieldNamePart
	{
		/// <summary>
		/// The column name alone, as the fields of a single table are told apart.
		/// </summary>
		ColumnNameWithoutBrackets,

		/// <summary>
		/// The table name and the column name, as the fields of several tables are told apart.
		/// </summary>
		TableNameAndColumnNameWithoutBrackets
	}
}
