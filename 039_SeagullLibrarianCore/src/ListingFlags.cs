using System;

namespace Seagull.Librarian.Core
{
	/// <summary>
	/// Options of Vault.GetDirectoryListing.
	/// </summary>
	[Flags]
	public enum ListingFlags
	{
		/// <summary>List the items of every subfolder too.</summary>
		Recursive = 1,
		/// <summary>List folders only.</summary>
		HideFiles = 2,
		/// <summary>Leave out items in the recycle bin.</summary>
		HideDeleted = 4
	}
}
