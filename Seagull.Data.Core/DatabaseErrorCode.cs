namespace Seagull.Data.Core
{
	/// <summary>
	/// Why a database setup could not be used.
	/// </summary>
	public enum DatabaseErrorCode
	{
		None,

		/// <summary>
		/// The connection a record set names is neither in the setup nor a connection file.
		/// </summary>
		ConnectionNotFound
	}
}
