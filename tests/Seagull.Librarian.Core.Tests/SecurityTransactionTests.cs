/*
 * Checks permission decisions of VaultSecurityContext.Instance against security settings written
 * to a machine file, inside scopes opened with ScopedSecurityContext. The tests show that checks
 * grant nothing outside a scope when no security is set up, that a grant is held until the
 * outermost scope ends, that denials count as potential only while the UI is not suppressed, and
 * that conflicting arguments are rejected. Dispose deletes the settings file so that each test
 * starts without one.
 */
using System;
using System.Collections.Generic;
using Seagull.Security;
using Xunit;
using static Seagull.Security.SecurityManager;

namespace Seagull.Librarian.Core.Tests
{
	/// <summary>
	/// Permission checks of the vault through ScopedSecurityContext and VaultSecurityContext, with
	/// the real SecurityManager reading a security settings file.
	/// </summary>
	[Collection("Machine files")]
	public class SecurityTransactionTests : IDisposable
	{
		public void Dispose()
		{
			MachineFiles.Delete(MachineFiles.SecurityFile);
		}

		/// <summary>
		/// Logging is suppressed, and extra, when given, collects the permissions found allowed or
		/// potential.
		/// </summary>
		private static bool Check(SecurityPermission permission, VaultSecurityExtraDetails extra = null)
		{
			return VaultSecurityContext.Instance.HasPermissions(permission: permission, extra: extra, suppressLogging: true);
		}

		[Fact]
		public void Check_WithoutSecuritySetUp_GrantsInsideAScopeOnly()
		{
			Assert.False(Check(SecurityPermission.ModifyFiles));

			VaultSecurityExtraDetails extra = new VaultSecurityExtraDetails();
			using (new ScopedSecurityContext())
			{
				Assert.True(Check(SecurityPermission.ModifyFiles, extra));
			}
			// The grant is recorded in extra.allowed exactly once.
			Assert.Equal(SecurityPermission.ModifyFiles, Assert.Single(extra.allowed));

			Assert.False(Check(SecurityPermission.ModifyFiles));
		}

		[Fact]
		public void Grants_StayCachedUntilTheOutermostScopeEnds()
		{
			// With these settings ModifyFiles is granted and EditVaultFile is not. The grant is
			// held by the outer scope: rewriting the file does not revoke it until that scope
			// ends, and a new scope reads the file afresh.
			MachineFiles.WriteSecurity(false, "10");
			using (new ScopedSecurityContext())
			{
				using (new ScopedSecurityContext(ScopedSecurityContext.UISuppression.on))
				{
					Assert.True(Check(SecurityPermission.ModifyFiles));
					Assert.False(Check(SecurityPermission.EditVaultFile));
				}

				// The right is taken away; the grant of this transaction still holds.
				MachineFiles.WriteSecurity(false, "0");
				Assert.True(Check(SecurityPermission.ModifyFiles));
			}

			using (new ScopedSecurityContext())
			{
				Assert.False(Check(SecurityPermission.ModifyFiles));
			}
		}

		[Fact]
		public void Denial_CountsAsPotentialOnlyWhileTheUiIsNotSuppressed()
		{
			// Another account has the right and may log in over the user.
			MachineFiles.WriteSecurity(true, "0", "10");
			VaultSecurityExtraDetails extra = new VaultSecurityExtraDetails();

			// With UISuppression.None the denial is listed in extra.potential.
			using (new ScopedSecurityContext(ScopedSecurityContext.UISuppression.None))
			{
				Assert.False(Check(SecurityPermission.ModifyFiles, extra));
				Assert.Equal(SecurityPermission.ModifyFiles, Assert.Single(extra.potential));

				using (new SuppressSecurityUI())
				{
					using (new ScopedSecurityContext(ScopedSecurityContext.UISuppression.Suppress))
					{
					}
					// Still suppressed: the inner scope ended only its own suppression.
					Assert.False(Check(SecurityPermission.ModifyFiles, extra));
					// The check also clears what an earlier check left in potential, because the
					// single entry from before is gone.
					Assert.Empty(extra.potential);
				}

				Check(SecurityPermission.ModifyFiles, extra);
				Assert.Equal(SecurityPermission.ModifyFiles, Assert.Single(extra.potential));
			}
		}

		[Fact]
		public void Check_RejectsArgumentsGivenTwoWays()
		{
			using (new ScopedSecurityContext())
			{
				// Each call gives half of a pair, or both the single and the list form of an
				// argument: a path without a file permission, a file permission without a path, a
				// path with a file query list, or a permission with a permission list.
				Assert.Throws<ArgumentException>(() => VaultSecurityContext.Instance.HasPermissions(path: "lib://a.btw"));
				Assert.Throws<ArgumentException>(() => VaultSecurityContext.Instance.HasPermissions(filePermission: FileSystemPermission.Acquire));
				Assert.Throws<ArgumentException>(() => VaultSecurityContext.Instance.HasPermissions("lib://a.btw", FileSystemPermission.Acquire,
					fileQuery: new List<FileSecurityQuery>()));
				Assert.Throws<ArgumentException>(() => VaultSecurityContext.Instance.HasPermissions(permission: SecurityPermission.ModifyFiles,
					requestedPermissions: new List<SecurityPermission>()));
			}
		}

		[Fact]
		public void FileCheck_AsksTheVaultForTheFilesAccessList()
		{
			IVaultSecurityContext context = Vault.GetSecurityContext();
			using (new ScopedSecurityContext())
			{
				// No system database is configured here, so the lookup of the access list fails.
				VaultException ex = Assert.Throws<VaultException>(() => context.HasPermissions("lib://Labels/a.btw", FileSystemPermission.Acquire,
					SecurityPermission.ViewPublishedFile, null, null, null, true));
				Assert.Equal(VaultException.Code.DbNotConfigured, ex.ExceptionCode);
			}
		}

		[Fact]
		public void SecurityException_NamesUserPermissionAndApplication()
		{
			VaultSecurityException ex = new VaultSecurityException(SecurityApplication.Vault, SecurityPermission.EditVaultFile);

			Assert.Equal(VaultException.Code.PermissionDenied, ex.ExceptionCode);
			Assert.Contains(System.Security.Principal.WindowsIdentity.GetCurrent().Name, ex.Message);
			Assert.Contains(SecurityPermissionText(SecurityPermission.EditVaultFile), ex.Message);
			Assert.Contains(SecurityApplicationText(SecurityApplication.Vault), ex.Message);
		}
	}
}
