namespace Seagull.Librarian.Core
{
	/// <summary>
	/// The kinds of vault transactions; the values are stored in the transaction log.
	/// </summary>
	public enum TransactionType
	{
		Add,
		Delete,
		Rename,
		CheckIn,
		CheckOut,
		/// <summary>A check-out undone.</summary>
		Revert,
		AddComment,
		Undelete,
		Rollback,
		ChangeState
	}
}
