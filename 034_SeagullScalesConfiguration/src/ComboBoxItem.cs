namespace Seagull.Scales.Configuration
{
    /// <summary>
    /// A <see cref="ComboBoxItem"/> is used for UI displays that require both the Display Text and the associated
    /// values (held as subclasses, based on the uses of each <see cref="ComboBoxItem"/>).
    /// </summary>
    public class ComboBoxItem
    {
        /// <summary>
        /// Fixed at construction. ToString returns it because a ComboBox shows its items through
        /// ToString when no DisplayMember is set.
        /// </summary>
        string _name;

        /// <summary>
        /// Constructor for a <see cref="ComboBoxItem"/> object.
        /// </summary>
        /// <param name="name">Display text.</param>
        public ComboBoxItem(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Gets the name (or Display Text) of the <see cref="ComboBoxItem"/>.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Overridden to get the display text.
        /// </summary>
        /// <returns>Display text of the item.</returns>
        public override string ToString()
        {
            return _name;
        }
    }
}
