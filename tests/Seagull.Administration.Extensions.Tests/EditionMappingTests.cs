/*
 * Checks the edition mapping of the administration extensions: the six sold editions map to the
 * BarTenderEditions value of the same name, and Express, Old and Trial map to None.
 */
using Seagull.BtSystem.Support;
using Seagull.Security.Licensing;
using Xunit;

namespace Seagull.Administration.Extensions.Tests
{
    public class EditionMappingTests
    {
        [Fact]
        public void SoldEditionsMapToTheirOwnAndOthersToNone()
        {
            Assert.Equal(BarTenderEditions.Automation, BtEdition.Automation.ToAllowedBarTenderEdition());
            Assert.Equal(BarTenderEditions.Basic, BtEdition.Basic.ToAllowedBarTenderEdition());
            Assert.Equal(BarTenderEditions.Enterprise, BtEdition.Enterprise.ToAllowedBarTenderEdition());
            Assert.Equal(BarTenderEditions.Lite, BtEdition.Lite.ToAllowedBarTenderEdition());
            Assert.Equal(BarTenderEditions.Professional, BtEdition.Professional.ToAllowedBarTenderEdition());
            Assert.Equal(BarTenderEditions.Standard, BtEdition.Standard.ToAllowedBarTenderEdition());

            Assert.Equal(BarTenderEditions.None, BtEdition.Express.ToAllowedBarTenderEdition());
            Assert.Equal(BarTenderEditions.None, BtEdition.Old.ToAllowedBarTenderEdition());
            Assert.Equal(BarTenderEditions.None, BtEdition.Trial.ToAllowedBarTenderEdition());
        }

        [Fact]
        public void ATrialIsTrialWhateverTheEdition()
        {
            // A true trial flag overrides the edition, so Enterprise and None both give Trial.
            Assert.Equal(BarTenderEditions.Trial, BtEdition.Enterprise.ToAllowedBarTenderEdition(true));
            Assert.Equal(BarTenderEditions.Trial, BtEdition.None.ToAllowedBarTenderEdition(true));
        }
    }
}
