namespace Seagull.Librarian
{
    /// <summary>
    /// Dialog to choose a folder of the local file system or, with ShowVault, of the vault: the
    /// folder selected in the list, else the folder shown.
    /// </summary>
    public class FolderBrowser : FileDialog
    {
        public FolderBrowser()
        {
            FoldersOnly = true;
        }

        /// <summary>
        /// The folder shown first, when it exists.
        /// </summary>
        public string StartingFolder
        {
            get { return InitialDirectory; }
            set { InitialDirectory = value; }
        }

        public string SelectedPath
        {
            get { return FileName; }
        }
    }
}
