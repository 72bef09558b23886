/*
 * Translates an installed edition value into the matching licensing edition through a single
 * extension method, with a trial flag that overrides the edition entirely.
 */
using Seagull.BtSystem.Support;
using Seagull.Security.Licensing;

namespace Seagull.Administration.Extensions {
    public static class ExtensionMethods {

        /// <summary>
        /// Converts from BtEdition to BarTenderEditions.
        /// </summary>
        /// <param name="edition">The installed BarTender edition.</param>
        /// <param name="isTrial">Indicates whether BarTender is a Trial version.</param>
        public static BarTenderEditions ToAllowedBarTenderEdition(this BtEdition edition, bool isTrial = false) {

            // initialize with default except trial
            BarTenderEditions allowed = (isTrial) ?
                 BarTenderEditions.Trial : BarTenderEditions.None;

            // When isTrial is true the switch is skipped, so the result is Trial whatever edition
            // was passed.
            if (!isTrial) {
                // The cases map one-to-one by name; any edition value without a case here leaves
                // the result at None.
                switch (edition) {
                    case BtEdition.Automation:
                        allowed = BarTenderEditions.Automation;
                        break;

                    case BtEdition.Basic:
                        allowed = BarTenderEditions.Basic;
                        break;

                    case BtEdition.Enterprise:
                        allowed = BarTenderEditions.Enterprise;
                        break;

                    case BtEdition.Lite:
                        allowed = BarTenderEditions.Lite;
                        break;

                    case BtEdition.Professional:
                        allowed = BarTenderEditions.Professional;
                        break;

                    case BtEdition.Standard:
                        allowed = BarTenderEditions.Standard;
                        break;
                }
            }

            // For example, (Professional, false) returns Professional, (Professional, true)
            // returns Trial, and an unmatched edition with false returns None.
            return allowed;
        }
    }
}
