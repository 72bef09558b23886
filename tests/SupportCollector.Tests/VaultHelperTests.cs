using System.IO;
using Xunit;

namespace SupportCollector.Tests
{
	public class VaultHelperTests
	{
		/// <summary>
		/// No library database is set up here, so the lookup fails; the helper still hands back a
		/// stream, the empty one.
		/// </summary>
		[Fact]
		public void AnItemThatCannotBeReadGivesTheEmptyStream()
		{
			Assert.Same(Stream.Null, new VaultHelper().GetVaultItemStream(VaultHelper.VaultPrefix + "//Labels/Missing.btw"));
		}
	}
}
