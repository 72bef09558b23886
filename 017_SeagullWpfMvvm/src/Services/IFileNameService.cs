namespace Seagull.Wpf.Mvvm.Services
{
    /// <summary>
    /// Asks the user for the name of a file to open or to save.
    /// </summary>
    public interface IFileNameService
    {
        /// <summary>
        /// Shows an open-file dialog.
        /// </summary>
        /// <returns>The chosen file name, or null when the user cancelled.</returns>
        string GetSingleFileNameForOpen(string title,
                                        string fileName,
                                        bool checkFileExists,
                                        string defaultExtension,
                                        string filter,
                                        string initialDirectory,
                                        bool checkPathExists);

        /// <summary>
        /// Shows a save-file dialog.
        /// </summary>
        /// <returns>The chosen file name, or null when the user cancelled.</returns>
        string GetSingleFileNameForSave(string title,
                                        string fileName,
                                        bool checkFileExists,
                                        string defaultExtension,
                                        string filter,
                                        string initialDirectory,
                                        bool checkPathExists,
                                        bool createPrompt,
                                        bool overwritePrompt);
    }
}
