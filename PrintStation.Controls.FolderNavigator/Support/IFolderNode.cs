using System.Collections.ObjectModel;

namespace PrintStation.Controls.FolderNavigator.Support
{
    /// <summary>
    /// A folder shown in the folder navigator tree.
    /// </summary>
    public interface IFolderNode
    {
        string DisplayName { get; set; }

        string FullPath { get; set; }

        /// <summary>
        /// The host's data for the folder.
        /// </summary>
        object Data { get; set; }

        bool IsSelected { get; set; }

        bool IsExpanded { get; set; }

        bool ShowLoadingBar { get; set; }

        bool ChildrenPopulated { get; set; }

        bool ChildrenPopulating { get; set; }

        ObservableCollection<IFolderNode> Children { get; }

        bool ContainsChild(string name);
    }
}
