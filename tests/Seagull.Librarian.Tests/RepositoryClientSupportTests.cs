/*
 * Exercises the repository client's path classification, the local side of obtaining and
 * submitting files, and its permission checks, all without a vault database. xUnit builds a fresh
 * instance for every test, so each test gets its own temporary folder, and Dispose removes any
 * security file a test wrote before the next one runs. The shared collection keeps these tests
 * from running alongside others that use the same machine files. RecordingSupport replaces the
 * denial hook with a list, so tests can assert which permissions were refused. Vault paths are
 * driven through two calls: a first Obtain that throws after making its local copy, and a second
 * Obtain that returns that copy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Seagull.Librarian.Core;
using Seagull.Security;
using Xunit;
using PathType = Seagull.Librarian.RepositoryClientSupport.PathType;

namespace Seagull.Librarian.Tests
{
	/// <summary>
	/// The client's path rules, the local side of obtaining and submitting (no vault database is
	/// configured here), and its permission checks against the security settings.
	/// </summary>
	[Collection("Machine files")]
	public class RepositoryClientSupportTests : IDisposable
	{
		/// <summary>
		/// Records the denials instead of showing them.
		/// </summary>
		private class RecordingSupport : RepositoryClientSupport
		{
			/// <summary>
			/// Filled in call order, so a test can assert either that nothing was refused or that
			/// exactly one permission was.
			/// </summary>
			public readonly List<SecurityPermission> Denied = new List<SecurityPermission>();

			/// <summary>
			/// There is no base call, so the list entry is the only effect a denial has here.
			/// </summary>
			public override void OnPermissionDenied(SecurityPermission permission)
			{
				Denied.Add(permission);
			}
		}

		/// <summary>
		/// A new folder for each test instance, so no test sees another's files.
		/// </summary>
		private readonly TempFolder _folder = new TempFolder();

		public void Dispose()
		{
			_folder.Dispose();
			// Removes whatever a theory row wrote with WriteSecurity, so the next test starts with
			// no security file.
			File.Delete(MachineFiles.SecurityFile);
		}

		/// <summary>
		/// Covers a case-insensitive vault prefix, a revision suffix, shortcut and local
		/// extensions, and relative, empty and null paths.
		/// </summary>
		public static IEnumerable<object[]> PathTypes()
		{
			yield return new object[] { "lib://Labels/a.btw", PathType.Vault };
			// Upper-case prefix plus a revision suffix still counts as a vault path.
			yield return new object[] { "LIB://Labels/a.btw?r3", PathType.Vault };
			// The vault prefix is tested first.
			yield return new object[] { "lib://Labels/a.lnk", PathType.Vault };
			yield return new object[] { Path.Combine(Path.GetTempPath(), "a.lnk"), PathType.Shortcut };
			yield return new object[] { Path.Combine(Path.GetTempPath(), "a.btw"), PathType.File };
			// A bare name is not rooted, so it is neither a file nor a shortcut, unlike the same
			// name under the temp folder.
			yield return new object[] { "a.btw", PathType.Unknown };
			yield return new object[] { "", PathType.Unknown };
			yield return new object[] { null, PathType.Unknown };
		}

		[Theory]
		[MemberData(nameof(PathTypes))]
		public void GetPathType_TellsVaultShortcutAndLocalPaths(string path, PathType type)
		{
			Assert.Equal(type, RepositoryClientSupport.GetPathType(path));
		}

		[Theory]
		[InlineData("lib://Labels/a.btw", "lib://Labels/")]
		[InlineData("a.btw", "")]
		[InlineData(null, null)]
		public void GetDirectoryName_OfAVaultPathKeepsTheSlash(string path, string folder)
		{
			// A vault folder keeps its trailing slash, a bare name has an empty folder part, and
			// null passes through as null.
			Assert.Equal(folder, RepositoryClientSupport.GetDirectoryName(path));
		}

		[Fact]
		public void LocalFiles_AreUsedInPlaceAndNeedNoVaultWork()
		{
			string file = _folder.File("label.btw");
			using (RecordingSupport support = new RecordingSupport())
			{
				Assert.Equal(file, support.GetFileSystemPath(file));
				// A local path comes back unchanged whatever the three flags are, so no copy is
				// made.
				Assert.Equal(file, support.Obtain(file, true, true, true));
				Assert.True(support.CheckOutIfNeeded(file));
				// Every vault query answers as if the vault does not hold the file: not checked
				// out, no draft, nothing to undo, no workflow.
				Assert.False(support.IsCheckedOut(file));
				Assert.True(support.CheckInIfNeeded(file, IntPtr.Zero));
				Assert.False(support.Exists(file));
				Assert.False(support.DraftExists(file));
				Assert.False(support.UndoCheckout(file));
				Assert.Null(support.GetWorkflow(file));

				// A file the vault does not hold is submitted as a revision; a local one needs nothing.
				bool checkedOut = true;
				// Submit succeeds and clears the caller's flag, even though it was true going in.
				Assert.True(support.Submit(file, file, IntPtr.Zero, SubmitType.Prompt, ref checkedOut));
				Assert.False(checkedOut);

				support.Release(file);
				// None of these calls reached the denial hook.
				Assert.Empty(support.Denied);
			}
			// Release and Dispose leave a local file in place.
			Assert.True(File.Exists(file));
		}

		[Fact]
		public void GetFileSystemPath_FollowsShortcutsAndTakesUnknownPathsForFilesOnlyWhenAsked()
		{
			// The shortcut is not created on disk; with both flags off, its path comes back
			// exactly as given.
			string shortcut = Path.Combine(_folder.Path, "label.lnk");
			using (RepositoryClientSupport support = new RepositoryClientSupport())
			{
				Assert.Equal(shortcut, support.GetFileSystemPath(shortcut, false, false));
				// A relative name is returned as is unless the last flag is set, in which case
				// Path.GetFullPath resolves it against the current directory.
				Assert.Equal("label.btw", support.GetFileSystemPath("label.btw", false, false));
				Assert.Equal(Path.GetFullPath("label.btw"), support.GetFileSystemPath("label.btw", false, true));
			}
		}

		[Fact]
		public void Obtain_MakesALocalCopyWithTheVaultFilesExtension_KeptUntilReleased()
		{
			// The copy's extension comes from the file name and not from the revision suffix.
			const string path = "lib://Labels/label.btw?r3";
			using (RepositoryClientSupport support = new RepositoryClientSupport())
			{
				// No vault database is configured, so fetching the file fails...
				VaultException ex = Assert.Throws<VaultException>(() => support.Obtain(path, false, false, true));
				Assert.Equal(VaultException.Code.DbNotConfigured, ex.ExceptionCode);

				// ...after its local copy was made; the next Obtain gives that copy without the vault.
				string copy = support.Obtain(path, false, false, true);
				Assert.Equal(".btw", Path.GetExtension(copy));
				Assert.True(File.Exists(copy));
				// While the copy is held, GetFileName maps it back to the vault path, revision
				// suffix included.
				Assert.Equal(path, support.GetFileName(copy));

				// Release deletes the copy and drops the mapping, so the copy's path afterwards
				// maps only to itself.
				support.Release(path);
				Assert.False(File.Exists(copy));
				Assert.Equal(copy, support.GetFileName(copy));
			}
		}

		[Fact]
		public void Dispose_DeletesTheLocalCopies()
		{
			string copy;
			using (RepositoryClientSupport support = new RepositoryClientSupport())
			{
				// The first Obtain fails because no vault database is configured, but it still
				// leaves a copy, and the second Obtain returns that copy.
				Assert.Throws<VaultException>(() => support.Obtain("lib://Labels/a.btw", false, false, true));
				copy = support.Obtain("lib://Labels/a.btw", false, false, true);
				Assert.True(File.Exists(copy));
			}
			// Disposing the client removes copies that were never released.
			Assert.False(File.Exists(copy));
		}

		[Fact]
		public void HasPermissionToAddFiles_IsRefusedOutsideASecurityScope()
		{
			// No ScopedSecurityContext is opened, so no security settings are consulted.
			RecordingSupport support = new RecordingSupport();

			// Outside a scope the check is refused and reported once through the hook.
			Assert.False(support.HasPermissionToAddFiles(null, true, IntPtr.Zero));
			Assert.Equal(SecurityPermission.EditVaultFile, Assert.Single(support.Denied));
		}

		[Theory]
		[InlineData(null, true)]
		[InlineData("8", true)]
		[InlineData("4", false)]
		public void HasPermissionToAddFiles_NeedsTheRightToEditVaultFiles(string everyoneAllow, bool allowed)
		{
			// With no file written the right is granted; of the two values written, one grants it
			// and the other refuses it.
			if (everyoneAllow != null)
				MachineFiles.WriteSecurity(everyoneAllow);
			RecordingSupport support = new RecordingSupport();

			// The settings are consulted only while this scope is open.
			using (new ScopedSecurityContext())
			{
				Assert.Equal(allowed, support.HasPermissionToAddFiles(null, true, IntPtr.Zero));
				// Without the edit check nothing is asked.
				Assert.True(support.HasPermissionToAddFiles(null, false, IntPtr.Zero));
			}
			// The unchecked call never reaches the hook, so the list holds at most the one entry
			// from the checked call.
			if (allowed)
				Assert.Empty(support.Denied);
			else
				Assert.Equal(SecurityPermission.EditVaultFile, Assert.Single(support.Denied));
		}

		[Fact]
		public void APathNeverObtained_PassesTheChecksOfChangesInTheVault()
		{
			using (RepositoryClientSupport support = new RepositoryClientSupport())
			{
				string path = "lib://Labels/a.btw";
				bool getPublished;

				// Validation passes and leaves the ref path untouched.
				Assert.True(support.ValidateCurrentProperties(ref path, true));
				Assert.Equal("lib://Labels/a.btw", path);
				// No newer revision is reported, yet getPublished comes back true.
				Assert.False(support.HasNewerRevision(path, out getPublished));
				Assert.True(getPublished);
				// A path with no obtained copy reports revision zero.
				Assert.Equal(0, support.GetObtainedRevisionNumber(path));
			}
		}
	}
}
