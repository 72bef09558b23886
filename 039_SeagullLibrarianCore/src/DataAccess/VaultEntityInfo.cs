namespace Seagull.Librarian.Core.DataAccess
{
	/// <summary>
	/// The table of an entity and its columns; the first column is the key.
	/// </summary>
	internal class VaultEntityInfo
	{
		private readonly string _tableName;
		private readonly string[] _columns;

		public VaultEntityInfo(string tableName, params string[] columns)
		{
			_tableName = tableName;
			_columns = columns;
		}

		public string TableName
		{
			get { return _tableName; }
		}

		public string[] Columns
		{
			get { return _columns; }
		}

		public string KeyColumn
		{
			get { return _columns[0]; }
		}
	}
}
