using System.Collections.Generic;
using Seagull.Security;
using static Seagull.Security.SecurityManager;

namespace Seagull.Librarian.Core
{
	/// <summary>
	/// Checks vault rights within the current security transaction (see ScopedSecurityContext).
	/// </summary>
	public interface IVaultSecurityContext
	{
		bool HasPermissions(string path, FileSystemPermission filePermission, SecurityPermission permission,
			List<FileSecurityQuery> fileQuery, List<SecurityPermission> requestedPermissions, VaultSecurityExtraDetails extra, bool suppressLogging);
	}
}
