using System;

namespace PrintStation.Controls.FolderNavigator.Support
{
    /// <summary>
    /// The node that was selected or expanded.
    /// </summary>
    public class FolderNavigatorClickedArgs : EventArgs
    {
        public FolderNavigatorClickedArgs(IFolderNode selectedNode)
        {
            SelectedNode = selectedNode;
        }

        public IFolderNode SelectedNode { get; private set; }
    }
}
