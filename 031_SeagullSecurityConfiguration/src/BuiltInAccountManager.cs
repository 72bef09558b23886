using System;
using System.Collections.Generic;
using System.Security.Principal;

namespace Seagull.Security.Configuration
{
    /// <summary>
    /// Supplies accounts by fixed SID, with names resolved on this machine.
    /// </summary>
    class BuiltInAccountManager
    {
        // Built-in accounts that can not be looked up
        static readonly string[] _builtInAccountSids = 
        { 
            "S-1-1-0"  // (Everyone)
        };

        /// <summary>
        /// Add builtin accounts that match the search name
        /// </summary>
        /// <param name="name">Search name</param>
        /// <returns></returns>
        public static List<UserAccount> Find(String name)
        {
            List<UserAccount> accounts = new List<UserAccount>();
            foreach (String builtInSid in _builtInAccountSids)
            {
                try
                {

                    // Translate yields "DOMAIN\name". Only the part after the backslash is kept
                    // and matched. A failed translation skips this entry.
                    NTAccount ntAccount = new SecurityIdentifier(builtInSid).Translate(typeof(NTAccount)) as NTAccount;
                    string ntName = ntAccount.Value;
                    if (ntName.Contains("\\"))
                    {
                        ntName = ntName.Split('\\')[1];
                    }
                    // The match is a case-insensitive prefix, so an empty name matches every
                    // entry. A null name throws inside the try, which gives an empty list.
                    if (ntName.ToLowerInvariant().StartsWith(name.ToLowerInvariant()))
                    {
                        UserAccount acct = new UserAccount();
                        acct.Name = ntName;
                        acct.SID = builtInSid;
                        // Every entry here is reported as a Group.
                        acct.AccountType = AccountType.Group;
                        accounts.Add(acct);
                    }
                }
                catch (Exception)
                {
                    // Something was wrong with this account. We can't process
                    // it for some reason. Ignore this failure and keep going.
                }
            }

            return accounts;
        }
      }
}
