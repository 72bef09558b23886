/*
 * Defines the browser's routed commands as shared static objects: Select, Search, RefreshSearch,
 * BrowseWebPage and SaveAs. Each is created once, uses its name as both its text and its command
 * name, and has this class as its owner. Command bindings match commands by object, so markup and
 * handlers must use these properties and must not create new commands.
 */
using System.ComponentModel;
using System.Windows.Input;

namespace Seagull.Drawing.ClipArt
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class ClipArtCommand
    {
        /// <summary>
        /// Created once, when the class is first used. Each getter below returns its field
        /// unchanged, so every caller gets the same command object.
        /// </summary>
        private static RoutedUICommand _commandSelect = new RoutedUICommand("Select", "Select", typeof(Seagull.Drawing.ClipArt.ClipArtCommand));
        public static RoutedUICommand Select
        {
            get
            {
                return _commandSelect;
            }
        }

        private static RoutedUICommand _commandSearch = new RoutedUICommand("Search", "Search", typeof(Seagull.Drawing.ClipArt.ClipArtCommand));
        public static RoutedUICommand Search
        {
            get
            {
                return _commandSearch;
            }
        }

        private static RoutedUICommand _commandRefreshSearch = new RoutedUICommand("RefreshSearch", "RefreshSearch", typeof(Seagull.Drawing.ClipArt.ClipArtCommand));
        public static RoutedUICommand RefreshSearch
        {
            get
            {
                return _commandRefreshSearch;
            }
        }

        private static RoutedUICommand _commandBrowseWebPage = new RoutedUICommand("BrowseWebPage", "BrowseWebPage", typeof(Seagull.Drawing.ClipArt.ClipArtCommand));
        public static RoutedUICommand BrowseWebPage
        {
            get
            {
                return _commandBrowseWebPage;
            }
        }

        private static RoutedUICommand _commandSaveAs = new RoutedUICommand("SaveAs", "SaveAs", typeof(Seagull.Drawing.ClipArt.ClipArtCommand));
        public static RoutedUICommand SaveAs
        {
            get
            {
                return _commandSaveAs;
            }
        }
    }
}
