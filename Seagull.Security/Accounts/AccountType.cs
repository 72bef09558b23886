namespace Seagull.Security
{
	/// <summary>
	/// The kind of a Windows account; the values are the indexes of the kinds' images in lists.
	/// </summary>
	public enum AccountType
	{
		Group = 0,
		User = 1,
		Computer = 2,
	}

	public enum SecurityPrincipalScope
	{
		Local,
		Domain,
	}

	/// <summary>
	/// A Windows account found by a search.
	/// </summary>
	public class UserAccount
	{
		public string Name { get; set; }

		public string Domain { get; set; }

		public string Caption { get; set; }

		/// <summary>
		/// The security identifier in string form ("S-1-5-...").
		/// </summary>
		public string SID { get; set; }

		public AccountType AccountType { get; set; }
	}
}
