using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;

namespace Seagull.Librarian.Core
{
	/// <summary>
	/// One entry of the vault's transaction log.
	/// </summary>
	internal class VaultTransaction
	{
		public long TransactionID { get; set; }

		public TransactionType TypeOfTransaction { get; set; }

		/// <summary>
		/// The item's path at the time of the transaction.
		/// </summary>
		public string Path { get; set; }

		public string Comment { get; set; }
	}

	/// <summary>
	/// Transactions as the log query returns them.
	/// </summary>
	internal class VaultTransactionCollection : ReadOnlyCollection<VaultTransaction>
	{
		private VaultTransactionCollection(IList<VaultTransaction> list)
			: base(list)
		{
		}

		/// <summary>
		/// One transaction per row of the columns TransactionID, Type, Path and Comment.
		/// </summary>
		public static VaultTransactionCollection Bind(DataTable table)
		{
			List<VaultTransaction> list = new List<VaultTransaction>();
			foreach (DataRow row in table.Rows)
			{
				list.Add(new VaultTransaction
				{
					TransactionID = Convert.ToInt64(row["TransactionID"]),
					TypeOfTransaction = (TransactionType)Convert.ToInt32(row["Type"]),
					Path = row["Path"] as string,
					Comment = row["Comment"] as string
				});
			}
			return new VaultTransactionCollection(list);
		}
	}
}
