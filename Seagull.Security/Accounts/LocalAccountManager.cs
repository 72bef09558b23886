using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Security.Principal;

namespace Seagull.Security
{
	/// <summary>
	/// Finds the users and groups of this computer.
	/// </summary>
	public static class LocalAccountManager
	{
		/// <summary>
		/// The local accounts whose name starts with the text, without regard to case (all for an
		/// empty text); none when the accounts cannot be read.
		/// </summary>
		public static List<UserAccount> Find(string name)
		{
			List<UserAccount> accounts = new List<UserAccount>();
			name = name ?? string.Empty;
			try
			{
				using (DirectoryEntry machine = new DirectoryEntry("WinNT://" + Environment.MachineName + ",computer"))
				{
					foreach (DirectoryEntry child in machine.Children)
					{
						using (child)
						{
							AccountType type;
							if (child.SchemaClassName == "User")
								type = AccountType.User;
							else if (child.SchemaClassName == "Group")
								type = AccountType.Group;
							else
								continue;
							if (!child.Name.StartsWith(name, StringComparison.OrdinalIgnoreCase))
								continue;
							UserAccount account = new UserAccount();
							account.Name = child.Name;
							account.Domain = Environment.MachineName;
							account.Caption = child.Name;
							account.SID = new SecurityIdentifier((byte[])child.Properties["objectSid"].Value, 0).Value;
							account.AccountType = type;
							accounts.Add(account);
						}
					}
				}
			}
			catch (Exception)
			{
				// The local accounts cannot be read here: nothing found.
			}
			return accounts;
		}
	}
}
