using System;
using System.Collections.Generic;
using System.Data.Common;

namespace Seagull.Librarian.Core.DataAccess
{
	/// <summary>
	/// One row of a vault table, held as column values. The key is int.MinValue until the row is
	/// found or saved.
	/// </summary>
	internal abstract class VaultEntity
	{
		private readonly VaultConnection _connection;
		private readonly VaultEntityInfo _info;
		private readonly Dictionary<string, object> _values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		protected VaultEntity(VaultConnection connection, VaultEntityInfo info)
		{
			_connection = connection;
			_info = info;
			_values[info.KeyColumn] = int.MinValue;
		}

		public VaultEntityInfo Info
		{
			get { return _info; }
		}

		protected int Key
		{
			get { return GetValue<int>(_info.KeyColumn); }
		}

		protected T GetValue<T>(string column)
		{
			object value;
			return _values.TryGetValue(column, out value) && value != null ? (T)value : default(T);
		}

		protected void SetValue(string column, object value)
		{
			_values[column] = value;
		}

		/// <summary>
		/// Loads the first row whose <paramref name="columns"/> hold this entity's values. When no
		/// row matches, the key becomes int.MinValue and the other values stay as they are.
		/// </summary>
		public void Find(string[] columns)
		{
			SqlBuilder builder = VaultProvider.CreateSqlBuilder(this);
			using (DbCommand command = _connection.CreateCommand(builder.Select(columns), Parameters(columns)))
			using (DbDataReader reader = command.ExecuteReader())
			{
				if (reader.Read())
				{
					Load(reader);
				}
				else
				{
					_values[_info.KeyColumn] = int.MinValue;
				}
			}
		}

		/// <summary>
		/// Updates the row of the key, or inserts a new row and takes its key.
		/// </summary>
		public void Save()
		{
			SqlBuilder builder = VaultProvider.CreateSqlBuilder(this);
			bool insert = Key == int.MinValue;
			using (DbCommand command = _connection.CreateCommand(insert ? builder.Insert() : builder.Update(), Parameters(_info.Columns)))
			{
				object key = command.ExecuteScalar();
				if (insert)
				{
					_values[_info.KeyColumn] = Convert.ToInt32(key);
				}
			}
		}

		internal void Load(DbDataReader reader)
		{
			for (int i = 0; i < reader.FieldCount; i++)
			{
				_values[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
			}
		}

		private object[] Parameters(string[] columns)
		{
			List<object> parameters = new List<object>();
			foreach (string column in columns ?? new string[0])
			{
				object value;
				_values.TryGetValue(column, out value);
				parameters.Add("@" + column);
				parameters.Add(value);
			}
			return parameters.ToArray();
		}
	}
}
