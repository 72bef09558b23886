using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;

namespace Seagull.Security
{
	/// <summary>
	/// Reads an account's SID and the SIDs of its groups. Kept apart because the account
	/// management library exists only on Windows: callers catch the failure to load it.
	/// </summary>
	internal static class AccountSids
	{
		/// <summary>
		/// Adds the SIDs of the account, a local account given by SID or a domain account given by
		/// name, and of its groups.
		/// </summary>
		public static void Add(ICollection<string> sids, string account, bool isDomain)
		{
			using (PrincipalContext context = new PrincipalContext(isDomain ? ContextType.Domain : ContextType.Machine))
			using (Principal principal = Principal.FindByIdentity(context, isDomain ? IdentityType.SamAccountName : IdentityType.Sid, account))
			{
				if (principal == null)
				{
					if (!isDomain)
						sids.Add(account);
					return;
				}
				sids.Add(principal.Sid.Value);
				foreach (Principal group in principal.GetGroups())
					sids.Add(group.Sid.Value);
			}
		}
	}
}
