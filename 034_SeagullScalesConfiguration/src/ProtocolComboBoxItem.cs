namespace Seagull.Scales.Configuration
{
    /// <summary>
    /// A <see cref="ComboBoxItem"/> specific to the protocol used for scales.
    /// </summary>
    internal class ProtocolComboBoxItem : ComboBoxItem
    {
        /// <summary>
        /// Kept apart from the display text, so changing what the user sees never alters the
        /// protocol name used for lookup.
        /// </summary>
        string _protocolName;

        /// <summary>
        /// Constructor for a <see cref="ProtocolComboBoxItem"/> object.
        /// </summary>
        /// <param name="protocolName">Protocol name as a string</param>
        /// <param name="displayName">Text to be displayed to the user.</param>
        public ProtocolComboBoxItem(string protocolName, string displayName)
            : base(displayName)
        {
            _protocolName = protocolName;
        }

        /// <summary>
        /// Gets the protocol assembly assigned this protocol.
        /// </summary>
        public string ProtocolName
        {
            get { return _protocolName; }
        }
    }
}
