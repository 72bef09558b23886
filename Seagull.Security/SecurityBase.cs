using System;
using System.Collections.Generic;
using System.Security.Principal;

namespace Seagull.Security
{
	/// <summary>
	/// Works out the rights an account has from an access list: the masks of the entries that
	/// allow the account or one of its groups, less the masks of those that deny, as Windows
	/// does for an access list in canonical order.
	/// </summary>
	public class SecurityBase : IDisposable
	{
		private readonly List<KeyValuePair<string, uint>> _allow = new List<KeyValuePair<string, uint>>();
		private readonly List<KeyValuePair<string, uint>> _deny = new List<KeyValuePair<string, uint>>();

		public void AddAccessAceBySID(string sid, uint accessMask)
		{
			_allow.Add(new KeyValuePair<string, uint>(sid, accessMask));
		}

		public void AddDenyAceBySID(string sid, uint accessMask)
		{
			_deny.Add(new KeyValuePair<string, uint>(sid, accessMask));
		}

		/// <summary>
		/// The rights of the account with this SID, its groups (as far as they can be read) and
		/// Everyone counting.
		/// </summary>
		public uint GetEffectiveRightsForUserSID(string sid)
		{
			HashSet<string> sids = new HashSet<string> { "S-1-1-0", sid };
			try
			{
				WindowsIdentity current = WindowsIdentity.GetCurrent();
				if (current.User != null && current.User.Value == sid)
				{
					foreach (IdentityReference group in current.Groups)
						sids.Add(group.Value);
				}
				else
				{
					AccountSids.Add(sids, sid, false);
				}
			}
			catch (Exception)
			{
				// The groups cannot be read here; the account's own entries still count.
			}
			return GetEffectiveRights(sids);
		}

		internal uint GetEffectiveRights(ICollection<string> sids)
		{
			uint allow = 0, deny = 0;
			foreach (KeyValuePair<string, uint> ace in _allow)
			{
				if (sids.Contains(ace.Key))
					allow |= ace.Value;
			}
			foreach (KeyValuePair<string, uint> ace in _deny)
			{
				if (sids.Contains(ace.Key))
					deny |= ace.Value;
			}
			return allow & ~deny;
		}

		public void Dispose()
		{
			_allow.Clear();
			_deny.Clear();
		}
	}
}
