/*
 * Converts a BtEdition into the BarTenderEditions value it permits, with the trial flag taking
 * precedence over the edition passed in.
 */
using Seagull.BtSystem.Support;
using Seagull.Security.Licensing;

namespace Seagull.Administration.Interfaces.ExtensionMethods
{
    internal static class ExtensionMethods
    {
        /// <summary>
        /// isTrial defaults to false, so callers that omit it get the plain edition-to-edition
        /// mapping below.
        /// </summary>
        public static BarTenderEditions ToAllowedBarTenderEdition(this BtEdition edition, bool isTrial = false)
        {
            // Starting at None means any edition not matched below is returned as None rather than
            // raising an error.
            var allowedBarTenderEdition = BarTenderEditions.None;

            // trial always equals Professional
            if (isTrial)
            {
                allowedBarTenderEdition = BarTenderEditions.Professional;
            }
            else
            {
                // Each listed BtEdition maps one-to-one onto the BarTenderEditions member of the
                // same name.
                switch (edition)
                {
                    case BtEdition.Automation:
                        allowedBarTenderEdition = BarTenderEditions.Automation;
                        break;
                    case BtEdition.Enterprise:
                        allowedBarTenderEdition = BarTenderEditions.Enterprise;
                        break;
                    case BtEdition.Professional:
                        allowedBarTenderEdition = BarTenderEditions.Professional;
                        break;
                    case BtEdition.Standard:
                        allowedBarTenderEdition = BarTenderEditions.Standard;
                        break;
                    case BtEdition.Express:
                        allowedBarTenderEdition = BarTenderEditions.Express;
                        break;
                    case BtEdition.Old:
                        allowedBarTenderEdition = BarTenderEditions.Old;
                        break;
                    // Any unlisted edition leaves the initial None in place.
                    default:
                        break;
                }
            }            

            return allowedBarTenderEdition;
        }
    }
}
