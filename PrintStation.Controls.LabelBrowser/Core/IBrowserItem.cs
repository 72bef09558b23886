namespace PrintStation.Controls.LabelBrowser.Core
{
    /// <summary>
    /// An item the label browser shows.
    /// </summary>
    public interface IBrowserItem
    {
        /// <summary>
        /// The name shown, which the browser's search matches.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The host's data for the item.
        /// </summary>
        object Data { get; }

        /// <summary>
        /// True when this item differs from an older item for the same place.
        /// </summary>
        bool HasChanged(IBrowserItem oldVersion);
    }
}
