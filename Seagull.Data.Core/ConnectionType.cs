namespace Seagull.Data.Core
{
	/// <summary>
	/// The kind of a database connection.
	/// </summary>
	public enum ConnectionType
	{
		OleDb,
		Access,
		SqlCE35,
		SqlCE40,
		SqlCE50,
		Odbc,
		SqlServer,
		Db2,
		Oracle,
		Text,
		Cdi,
		SeagullOdbc,
		Vistadb,
		MySql,
		Sqlite,
		Firebird,
		TextFile,
		TextFileText,
		SingleRecordSet
	}
}
