namespace Seagull.Data.Core
{
	/// <summary>
	/// How the records of a database record set are read.
	/// </summary>
	public enum DatabaseReadMethod
	{
		/// <summary>
		/// Every record, in the order of the query.
		/// </summary>
		AllRecords,

		/// <summary>
		/// The last record only.
		/// </summary>
		LastRecord
	}
}
