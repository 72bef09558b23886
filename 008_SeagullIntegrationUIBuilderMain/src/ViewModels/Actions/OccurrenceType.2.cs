namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    /// <summary>
    /// FirstOccurrences needs a count kept alongside this value.
    /// </summary>
    public enum OccurrenceType
    {
        /// <summary>
        /// All Occurrences
        /// </summary>
        All,

        /// <summary>
        /// Only on the 1st occurrence
        /// </summary>
        FirstOnly,

        /// <summary>
        /// n occurances
        /// </summary>
        FirstOccurrences
    }
}
