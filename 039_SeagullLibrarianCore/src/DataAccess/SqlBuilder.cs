using System.Linq;

namespace Seagull.Librarian.Core.DataAccess
{
	/// <summary>
	/// Builds the statements of an entity's table; values are passed as parameters named "@" and
	/// the column. Derived classes supply the provider's quoting and identity query.
	/// </summary>
	internal abstract class SqlBuilder
	{
		public VaultEntityInfo EntityInfo { get; set; }

		public void InitializeFromEntity(VaultEntity entity)
		{
			EntityInfo = entity.Info;
		}

		protected abstract string Quote(string name);

		/// <summary>
		/// A query that returns the key of the row just inserted.
		/// </summary>
		protected abstract string SelectIdentity { get; }

		/// <summary>
		/// All columns of the rows matching <paramref name="whereColumns"/>; every row when null.
		/// </summary>
		public string Select(string[] whereColumns)
		{
			string sql = "SELECT " + string.Join(", ", EntityInfo.Columns.Select(Quote)) + " FROM " + Quote(EntityInfo.TableName);
			if (whereColumns != null && whereColumns.Length > 0)
			{
				sql += " WHERE " + string.Join(" AND ", whereColumns.Select(c => Quote(c) + " = @" + c));
			}
			return sql;
		}

		public string Insert()
		{
			string[] columns = EntityInfo.Columns.Skip(1).ToArray();
			return "INSERT INTO " + Quote(EntityInfo.TableName) + " (" + string.Join(", ", columns.Select(Quote)) + ") VALUES (" +
				string.Join(", ", columns.Select(c => "@" + c)) + "); " + SelectIdentity;
		}

		public string Update()
		{
			return "UPDATE " + Quote(EntityInfo.TableName) + " SET " + string.Join(", ", EntityInfo.Columns.Skip(1).Select(c => Quote(c) + " = @" + c)) +
				" WHERE " + Quote(EntityInfo.KeyColumn) + " = @" + EntityInfo.KeyColumn;
		}
	}
}
