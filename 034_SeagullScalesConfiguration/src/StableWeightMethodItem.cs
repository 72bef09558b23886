/*
 * Wraps a StableWeightMethod value with a display name given to the ComboBoxItem base, so a combo
 * box entry carries the value.
 */
namespace Seagull.Scales.Configuration
{
    public class StableWeightMethodItem : ComboBoxItem
    {
        private StableWeightMethod _stableWeightMethod;

        public StableWeightMethodItem(StableWeightMethod method, string name)
            : base(name)
        {
            _stableWeightMethod = method;
        }

        public StableWeightMethod StableWeightMethod
        {
            get { return _stableWeightMethod; }
        }
    }
}
