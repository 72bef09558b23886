/*
 * Checks the interfaces library's edition mapping, which differs from the extensions library's.
 * Express and Old map to their own values here, while Basic, Lite and Trial map to None. A true
 * trial flag always gives Professional.
 */
using Seagull.BtSystem.Support;
using Seagull.Administration.Interfaces.ExtensionMethods;
using Seagull.Security.Licensing;
using Xunit;

namespace Seagull.Administration.Interfaces.Tests
{
    public class EditionMappingTests
    {
        [Fact]
        public void SoldEditionsMapToTheirOwnAndOthersToNone()
        {
            Assert.Equal(BarTenderEditions.Automation, BtEdition.Automation.ToAllowedBarTenderEdition());
            Assert.Equal(BarTenderEditions.Enterprise, BtEdition.Enterprise.ToAllowedBarTenderEdition());
            Assert.Equal(BarTenderEditions.Professional, BtEdition.Professional.ToAllowedBarTenderEdition());
            Assert.Equal(BarTenderEditions.Standard, BtEdition.Standard.ToAllowedBarTenderEdition());
            Assert.Equal(BarTenderEditions.Express, BtEdition.Express.ToAllowedBarTenderEdition());
            Assert.Equal(BarTenderEditions.Old, BtEdition.Old.ToAllowedBarTenderEdition());

            Assert.Equal(BarTenderEditions.None, BtEdition.Basic.ToAllowedBarTenderEdition());
            Assert.Equal(BarTenderEditions.None, BtEdition.Lite.ToAllowedBarTenderEdition());
            Assert.Equal(BarTenderEditions.None, BtEdition.Trial.ToAllowedBarTenderEdition());
        }

        [Fact]
        public void ATrialIsProfessionalWhateverTheEdition()
        {
            // Basic, which maps to None without the flag, gives Professional with it, and so does
            // None.
            Assert.Equal(BarTenderEditions.Professional, BtEdition.Basic.ToAllowedBarTenderEdition(true));
            Assert.Equal(BarTenderEditions.Professional, BtEdition.None.ToAllowedBarTenderEdition(true));
        }
    }
}
