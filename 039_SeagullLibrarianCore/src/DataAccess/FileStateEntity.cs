/*
 * Reads the vault's workflow states from the LibFileStates table into read-only entities. LoadAll
 * builds one SELECT over the columns named in EntityInfo and creates one FileStateEntity per row.
 * Each entity copies its row through the base class's Load, and the properties then read those
 * values back by column name.
 */
using System.Collections.Generic;
using System.Data.Common;

namespace Seagull.Librarian.Core.DataAccess
{
	/// <summary>
	/// A workflow state of the vault.
	/// </summary>
	internal class FileStateEntity : VaultEntity
	{
		/// <summary>
		/// The column names here double as the keys that the property getters below pass to
		/// GetValue, so a renamed column must change in both places.
		/// </summary>
		internal static readonly VaultEntityInfo EntityInfo = new VaultEntityInfo("LibFileStates",
			"StateID", "Name", "Published", "AllowedOnCheckIn", "DefaultOnCheckIn", "AllowedPreviousStates");

		private FileStateEntity(VaultConnection connection)
			: base(connection, EntityInfo)
		{
		}

		/// <summary>
		/// Every state, in the order of their IDs.
		/// </summary>
		public static List<FileStateEntity> LoadAll(VaultConnection connection)
		{
			List<FileStateEntity> states = new List<FileStateEntity>();
			// Appending ORDER BY fixes the order of the returned list to ascending StateID.
			string sql = VaultProvider.CreateSqlBuilder(EntityInfo).Select(null) + " ORDER BY StateID";
			using (DbCommand command = connection.CreateCommand(sql))
			using (DbDataReader reader = command.ExecuteReader())
			{
				// An empty table yields an empty list, not null.
				while (reader.Read())
				{
					// The private constructor means LoadAll is the only way shown here to get a
					// state. Each one is filled from the reader's current row before the next Read
					// moves on.
					FileStateEntity state = new FileStateEntity(connection);
					state.Load(reader);
					states.Add(state);
				}
			}
			return states;
		}

		public int StateID
		{
			// StateID comes from the base class's Key rather than from a named column lookup.
			get { return Key; }
		}

		public string Name
		{
			get { return GetValue<string>("Name"); }
		}

		public bool Published
		{
			get { return GetValue<bool>("Published"); }
		}

		public bool AllowedOnCheckIn
		{
			get { return GetValue<bool>("AllowedOnCheckIn"); }
		}

		public bool DefaultOnCheckIn
		{
			get { return GetValue<bool>("DefaultOnCheckIn"); }
		}

		/// <summary>
		/// The bits (WorkflowSupport.GetEnumerationBit) of the states this one may follow.
		/// </summary>
		public long AllowedPreviousStates
		{
			// A state may follow another when that state's bit is set in this mask.
			get { return GetValue<long>("AllowedPreviousStates"); }
		}
	}
}
