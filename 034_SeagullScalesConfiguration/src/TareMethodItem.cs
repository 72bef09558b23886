namespace Seagull.Scales.Configuration
{
    /// <summary>
    /// Combo box entry pairing a TareMethod value with the display name passed to ComboBoxItem.
    /// </summary>
    public class TareMethodItem : ComboBoxItem
    {
        /// <summary>
        /// Initializes a TareMethodItem.
        /// </summary>
        /// <param name="tareMethod">tare method, enumerated type.</param>
        /// <param name="name">tare method name.</param>
        public TareMethodItem(TareMethod tareMethod, string name) : base(name)
        {
            this._tareMethod = tareMethod;
        }

        public TareMethod TareMethod => _tareMethod;

        private TareMethod _tareMethod;
    }
}
