using System;

namespace Seagull.Scales.Configuration
{
    /// <summary>
    /// Contains data about Weight events.
    /// </summary>
    public class CapturedWeightArg : EventArgs
    {
        private Weight _netWeight;
        private Weight _tareWeight;
        private Weight _grossWeight;

        /// <summary>
        /// Contains data about Weight events.
        /// </summary>
        /// <param name="netWeight">Selected net weight</param>
        public CapturedWeightArg(Weight netWeight)
            : this(netWeight, null)
        {
        }

        /// <summary>
        /// Contains data about Weight events.
        /// </summary>
        /// <param name="netWeight">Selected net weight</param>
        /// <param name="tareWeight">Tare weight</param>
        public CapturedWeightArg(Weight netWeight, Weight tareWeight)
        {
            _netWeight = netWeight;
            // When tareWeight is null, netWeight must not be null, because its Units are read to
            // build a zero tare in the same units.
            _tareWeight = tareWeight ?? new Weight(0d, netWeight.Units);
            // Gross is worked out once here as net plus tare. For example, net 10 with tare 2
            // gives gross 12.
            _grossWeight = _netWeight + _tareWeight;
        }

        /// <summary>
        /// Net weight of a captured weight
        /// </summary>
        public Weight NetWeight
        {
            get { return _netWeight; }
        }

        /// <summary>
        /// Tare weight for a captured weight
        /// </summary>
        public Weight TareWeight
        {
            get { return _tareWeight; }
        }

        /// <summary>
        /// Gross weight for a captured weight
        /// </summary>
        public Weight GrossWeight
        {
            get { return _grossWeight; }
        }
    }
}
