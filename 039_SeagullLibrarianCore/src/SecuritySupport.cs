using Seagull.Security;

namespace Seagull.Librarian.Core
{
	internal static class SecuritySupport
	{
		/// <summary>
		/// Whether the user has the right or another account could grant it by logging in.
		/// </summary>
		public static bool HasPotentialPermission(SecurityPermission permission)
		{
			return SecurityManager.Instance.HasPotentialPermission(permission);
		}
	}
}
