using System.Linq;
using System.Security.AccessControl;
using Xunit;

namespace Seagull.Security.Configuration.Tests
{
	/// <summary>
	/// The access list of a file or folder in its serialized (SDDL) form, and its rules.
	/// </summary>
	public class FilePermissionsTests
	{
		private static readonly UserAccount Everyone = new UserAccount { Name = "Everyone", SID = "S-1-1-0", AccountType = AccountType.Group };
		private static readonly UserAccount User = new UserAccount { Name = "user", SID = "S-1-5-21-1-2-3-1001", AccountType = AccountType.User };

		[Theory]
		[InlineData("ID:(A;;FA;;;WD)", true, "ID:(A;;FA;;;WD)")]
		[InlineData("D:(A;;FA;;;WD)", false, "D:(A;;FA;;;WD)")]
		public void SerializedForm_KeepsTheRulesAndTheInheritanceFlag(string serialized, bool inherit, string written)
		{
			FilePermissions permissions = new FilePermissions(serialized, false);

			Assert.Equal(inherit, permissions.inheritPermissions);
			Assert.Equal(written, permissions.ToString());
		}

		[Fact]
		public void Rules_AreAddedAndFoundPerAccount()
		{
			// Mono reads no empty access list ("D:"), so the list starts with a rule of the administrators.
			FilePermissions permissions = new FilePermissions("D:(A;;FA;;;BA)", true);
			permissions.PerformSecurityRuleChange(FileSystemRights.ReadData, AccessControlType.Allow, User, true);
			permissions.PerformSecurityRuleChange(FileSystemRights.WriteData, AccessControlType.Deny, User, true);
			permissions.PerformSecurityRuleChange(FileSystemRights.ReadData, AccessControlType.Allow, Everyone, true);

			Assert.True(permissions.HasSecurityRule(FileSystemRights.ReadData, AccessControlType.Allow, User));
			Assert.True(permissions.HasSecurityRule(FileSystemRights.WriteData, AccessControlType.Deny, User));
			// The rights must lie in one rule.
			Assert.False(permissions.HasSecurityRule(FileSystemRights.ReadData | FileSystemRights.WriteData, AccessControlType.Allow, User));
			Assert.Equal(new[] { "S-1-5-32-544", User.SID, Everyone.SID }.OrderBy(s => s), permissions.GetSIDs().OrderBy(s => s));

			// Taking rules away (PerformSecurityRuleChange with add false, RemoveSID) is not
			// implemented by Mono's access control lists.
		}

		[Fact]
		public void EffectivePermissions_AreTheAllowedRightsLessTheDenied()
		{
			FilePermissions permissions = new FilePermissions("D:(A;;FA;;;WD)(D;;0x2;;;" + User.SID + ")", false);

			uint rights = permissions.GetEffectivePermissions(User);

			Assert.Equal((uint)(FileSystemRights.FullControl & ~FileSystemRights.WriteData), rights);
			// Another account has only the rights of Everyone.
			Assert.Equal((uint)FileSystemRights.FullControl, permissions.GetEffectivePermissions(new UserAccount { SID = "S-1-5-21-1-2-3-1002" }));
		}
	}
}
