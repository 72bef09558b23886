namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    /// <summary>
    /// Records where an item sits in its container so it can be located again.
    /// </summary>
    public interface IHasBindingListParentData
    {
        /// <summary>
        /// Container object
        /// </summary>
        object Parent { get; set; }

        /// <summary>
        /// Index in container
        /// </summary>
        int Index { get; set; }
    }
}
