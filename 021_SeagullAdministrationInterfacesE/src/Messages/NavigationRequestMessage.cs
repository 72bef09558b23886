namespace Seagull.Administration.Messages
{
    /// <summary>
    /// Published to make the administration console show another page.
    /// </summary>
    public class NavigationRequestMessage
    {
        public NavigationRequestMessage(string pageId)
        {
            PageId = pageId;
        }

        /// <summary>
        /// Gets the id of the page to show.
        /// </summary>
        public string PageId { get; private set; }
    }
}
