/*
 * Turns the single-path, single-permission call into lists and passes them on to a protected
 * virtual HasPermissions. In this class that method returns false with null lists, and the
 * transaction and UI-suppression hooks do nothing, so a subclass has to override them.
 */
using System;
using System.Collections.Generic;
using System.Security;
using Seagull.Security;
using static Seagull.Security.SecurityManager;

namespace Seagull.Librarian.Core
{
	public class VaultSecurityNormalized : IVaultSecurityContext
	{
		public bool HasPermissions(string path = null, FileSystemPermission filePermission = new FileSystemPermission(), SecurityPermission permission = new SecurityPermission(),
				List<FileSecurityQuery> fileQuery = null, List<SecurityPermission> requestedPermissions = null, VaultSecurityExtraDetails extra = null, bool suppressLogging = false)
		{
			// Path and filePermission are set together or not at all; for example, a path with
			// filePermission 0 throws here.
			if ((path == null) != (filePermission == 0))
			{
				throw new ArgumentException("IVaultSecurity: path and filePermission must be set together.");
			}

			if (path != null && fileQuery != null)
			{
				throw new ArgumentException("IVaultSecurity: set either path or fileSecurityQuery, but not both.");
			}

			if (permission != 0 && requestedPermissions != null)
			{
				throw new ArgumentException("IVaultSecurity: set either permission or requestedPermissions, but not both.");
			}

			// If both the single and the list forms are left unset, empty lists are passed on
			// rather than null.
			if (fileQuery == null)
			{
				fileQuery = new List<FileSecurityQuery>();

				if (path != null)
				{
					fileQuery.Add(new FileSecurityQuery(path, (uint)filePermission));
				}
			}

			if (requestedPermissions == null)
			{
				requestedPermissions = new List<SecurityPermission>();

				if (permission != 0)
				{
					requestedPermissions.Add(permission);
				}
			}

			if (extra == null)
				extra = new VaultSecurityExtraDetails();

			// The normalized lists and the out and ref results go into extra, so a caller that
			// passes its own extra can read them afterwards.
			extra.requestedPermissions = requestedPermissions;
			extra.fileQuery = fileQuery;

			return HasPermissions(fileQuery, requestedPermissions, out extra.allowed, out extra.potential, ref extra.uiDisplayed, suppressLogging);
		}

		virtual protected bool HasPermissions(List<FileSecurityQuery> fileSecurityQuery,
				List<SecurityPermission> requestedPermissions, out List<SecurityPermission> allowed, out List<SecurityPermission> potential,
				ref bool uiDisplayed, bool suppressLogging)
		{
			allowed = null;
			potential = null;

			return false;
		}

		virtual public void SuppressUI()
		{
		}

		virtual public void EndUISuppression()
		{
		}

		virtual public void BeginTransaction()
		{
		}

		virtual public void EndTransaction()
		{
		}

	}
}
