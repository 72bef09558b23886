using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Security.Principal;

namespace Seagull.Security
{
	/// <summary>
	/// Finds the users, groups and computers of the computer's domain.
	/// </summary>
	public static class ActiveDirectoryManager
	{
		/// <summary>
		/// Whether the computer belongs to a domain whose directory answers.
		/// </summary>
		public static bool CanConnect()
		{
			try
			{
				using (Domain domain = Domain.GetComputerDomain())
				{
					return domain != null;
				}
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// The domain's accounts whose name starts with the text (all for an empty text); none
		/// when the directory cannot be searched.
		/// </summary>
		public static List<UserAccount> Find(string name)
		{
			List<UserAccount> accounts = new List<UserAccount>();
			try
			{
				using (Domain domain = Domain.GetComputerDomain())
				using (DirectoryEntry root = domain.GetDirectoryEntry())
				using (DirectorySearcher searcher = new DirectorySearcher(root))
				{
					searcher.Filter = string.Format("(&(|(objectCategory=person)(objectCategory=group)(objectCategory=computer))(sAMAccountName={0}*))", Escape(name ?? string.Empty));
					searcher.PropertiesToLoad.AddRange(new[] { "sAMAccountName", "displayName", "objectSid", "objectClass" });
					foreach (SearchResult result in searcher.FindAll())
					{
						UserAccount account = new UserAccount();
						account.Name = (string)result.Properties["sAMAccountName"][0];
						account.Domain = domain.Name;
						account.Caption = result.Properties["displayName"].Count > 0 ? (string)result.Properties["displayName"][0] : account.Name;
						account.SID = new SecurityIdentifier((byte[])result.Properties["objectSid"][0], 0).Value;
						account.AccountType = result.Properties["objectClass"].Contains("computer") ? AccountType.Computer
							: result.Properties["objectClass"].Contains("group") ? AccountType.Group : AccountType.User;
						accounts.Add(account);
					}
				}
			}
			catch (Exception)
			{
				// No domain, or it does not answer: nothing found.
			}
			return accounts;
		}

		/// <summary>
		/// Escapes the characters that LDAP filters reserve.
		/// </summary>
		private static string Escape(string text)
		{
			return text.Replace("\\", "\\5c").Replace("*", "\\2a").Replace("(", "\\28").Replace(")", "\\29").Replace("\0", "\\00");
		}
	}
}
