using PrintStation.UI.Controls;
using PrintStation.DocumentLibrary.FileTypes;
using Seagull.Repository;

namespace PrintStation.Commands
{
    /// <summary>
    /// What a file type does with an item of its type.
    /// </summary>
    public interface ICommand
    {
        /// <summary>
        /// Runs the command on the item; see each command for what the result means.
        /// </summary>
        bool Execute(ICommandItem item);
    }

    /// <summary>
    /// The item a command runs on.
    /// </summary>
    public interface ICommandItem
    {
        /// <summary>
        /// The repository item, e.g. a RepositoryFile.
        /// </summary>
        object Data { get; }
    }

    /// <summary>
    /// A file of the document browser that a command runs on.
    /// </summary>
    public class PrintStationCommandItem : ICommandItem
    {
        public PrintStationCommandItem(RepositoryFile file)
        {
            Data = file;
        }

        public object Data { get; private set; }

        /// <summary>
        /// The browser item the file was clicked in; its image is the preview the wizard shows.
        /// </summary>
        public DocumentBrowserItem BrowserItem { get; set; }

        /// <summary>
        /// The file name, shown by the wizard.
        /// </summary>
        public string Name
        {
            get { return ((RepositoryFile)Data).Name; }
        }

        /// <summary>
        /// True when the file is a label document, the only kind the print wizard prints.
        /// </summary>
        public bool IsPrintable()
        {
            RepositoryFile file = (RepositoryFile)Data;
            return file.FileInfo != null && file.FileInfo.Custom.ContainsKey("FileType")
                && file.FileInfo.Custom.GetPropertyValue<FileTypeBase>("FileType") is FileTypeBtw;
        }
    }
}
