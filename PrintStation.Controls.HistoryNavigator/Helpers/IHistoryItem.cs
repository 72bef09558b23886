namespace PrintStation.Controls.HistoryNavigator.Helpers
{
    /// <summary>
    /// An entry of the navigation history.
    /// </summary>
    public interface IHistoryItem
    {
        /// <summary>
        /// True when the other entry names the same place, so that the two make one history step.
        /// </summary>
        bool AreEqual(IHistoryItem other);
    }
}
