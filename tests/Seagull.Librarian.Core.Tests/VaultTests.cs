using System;
using Xunit;

namespace Seagull.Librarian.Core.Tests
{
	/// <summary>
	/// Vault paths, the database configuration, and the jobs that need the database (settings,
	/// watcher) when there is none.
	/// </summary>
	[Collection("Machine files")]
	public class VaultTests
	{
		[Theory]
		[InlineData("lib://Labels/Shipping/a.btw", "lib://Labels/Shipping")]
		[InlineData("lib://Labels/a.btw?r3", "lib://Labels")]
		[InlineData("lib://Labels/", "lib://")]
		[InlineData("lib://a.btw", "lib://")]
		[InlineData("lib://", null)]
		public void GetParentPath_GivesTheContainingFolder(string path, string parent)
		{
			Assert.Equal(parent, Vault.GetParentPath(path));
		}

		/// <summary>
		/// Local paths, the malformed suffix and null all throw with InvalidPath instead of
		/// returning null.
		/// </summary>
		[Theory]
		[InlineData(@"C:\Labels\a.btw")]
		[InlineData("lib://a.btw?rx")]
		[InlineData(null)]
		public void PathsOutsideTheVault_AreRejected(string path)
		{
			VaultException ex = Assert.Throws<VaultException>(() => Vault.GetParentPath(path));
			Assert.Equal(VaultException.Code.InvalidPath, ex.ExceptionCode);
		}

		[Fact]
		public void Connect_ReportsAMissingOrUnreachableDatabase()
		{
			VaultException ex = Assert.Throws<VaultException>(() => Vault.Connect());
			Assert.Equal(VaultException.Code.DbNotConfigured, ex.ExceptionCode);
			Assert.Contains("not configured", ex.Message);

			// With a configured but unanswering server, Connect fails with DbCantConnect instead
			// of DbNotConfigured. GetConnectionString returns the configured text unchanged.
			const string unreachable = "Data Source=127.0.0.1,1;Initial Catalog=BarTender;User ID=sa;Password=x;Connect Timeout=3";
			MachineFiles.WriteServiceConfig(unreachable);
			try
			{
				ex = Assert.Throws<VaultException>(() => Vault.Connect());
				Assert.Equal(VaultException.Code.DbCantConnect, ex.ExceptionCode);
				Assert.Equal(unreachable, Vault.GetConnectionString());
			}
			finally
			{
				MachineFiles.Delete(MachineFiles.ServiceConfigFile);
				// Connect reads the configuration again, so the string cached above is dropped.
				Assert.Throws<VaultException>(() => Vault.Connect());
			}
		}

		[Fact]
		public void Settings_WithoutDatabase_LoadDefaultsAndSaveSilently()
		{
			VaultSettings settings = VaultSettings.Load();

			// Without a database, Load gives all three options on. Save does not throw, but
			// nothing persists: a fresh Load still reads PromptForCheckIn as true.
			Assert.True(settings.ConfirmOnCheckOut);
			Assert.True(settings.RequireCommentOnCheckIn);
			Assert.True(settings.PromptForCheckIn);

			settings.PromptForCheckIn = false;
			settings.Save();
			Assert.True(VaultSettings.Load().PromptForCheckIn);
		}

		[Fact]
		public void Watcher_NeedsAFolderNameAndTheDatabase()
		{
			// An empty folder name is refused with ArgumentNullException before any database work.
			Assert.Throws<ArgumentNullException>(() => new VaultWatcher(""));

			VaultException ex = Assert.Throws<VaultException>(() => new VaultWatcher("lib://Labels"));
			Assert.Equal(VaultException.Code.DbNotConfigured, ex.ExceptionCode);

			// The scope the constructor opened has ended.
			Assert.False(VaultSecurityContext.Instance.HasPermissions(permission: Seagull.Security.SecurityPermission.ModifyFiles));
		}
	}
}
