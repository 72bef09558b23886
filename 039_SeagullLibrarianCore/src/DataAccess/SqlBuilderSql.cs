/*
 * Supplies SqlBuilder with SQL Server quoting and the query that reads back a new row's identity
 * as an int.
 */
namespace Seagull.Librarian.Core.DataAccess
{
	/// <summary>
	/// SQL Server statements.
	/// </summary>
	internal class SqlBuilderSql : SqlBuilder
	{
		protected override string Quote(string name)
		{
			// Doubling any closing bracket keeps the whole name one identifier, so a]b becomes
			// [a]]b].
			return "[" + name.Replace("]", "]]") + "]";
		}

		protected override string SelectIdentity
		{
			get { return "SELECT CAST(SCOPE_IDENTITY() AS int)"; }
		}
	}
}
