/*
 * Wraps the WPF open and save file dialogs so a caller gets back a single chosen path, or null
 * when nothing was chosen. Each public method builds its dialog with the options only that dialog
 * has. It then hands the dialog to the shared Show helper, which applies the common settings and
 * shows it modally.
 */
using Microsoft.Win32;

namespace Seagull.Wpf.Mvvm.Services
{
    /// <summary>
    /// Asks for file names through the common file dialogs.
    /// </summary>
    public class FileNameService : IFileNameService
    {
        public string GetSingleFileNameForOpen(string title,
                                               string fileName,
                                               bool checkFileExists,
                                               string defaultExtension,
                                               string filter,
                                               string initialDirectory,
                                               bool checkPathExists)
        {
            // Multiselect is off, so FileName always holds the one chosen path.
            var dialog = new OpenFileDialog
                             {
                                 Multiselect = false,
                                 CheckFileExists = checkFileExists
                             };

            return Show(dialog, title, fileName, defaultExtension, filter, initialDirectory, checkPathExists);
        }

        public string GetSingleFileNameForSave(string title,
                                               string fileName,
                                               bool checkFileExists,
                                               string defaultExtension,
                                               string filter,
                                               string initialDirectory,
                                               bool checkPathExists,
                                               bool createPrompt,
                                               bool overwritePrompt)
        {
            // CreatePrompt and OverwritePrompt exist only on the save dialog, so they are set here
            // rather than in Show.
            var dialog = new SaveFileDialog
                             {
                                 CheckFileExists = checkFileExists,
                                 CreatePrompt = createPrompt,
                                 OverwritePrompt = overwritePrompt
                             };

            return Show(dialog, title, fileName, defaultExtension, filter, initialDirectory, checkPathExists);
        }

        /// <summary>
        /// Applies the settings both dialogs share; it takes the FileDialog base type so that open
        /// and save go through one path.
        /// </summary>
        private static string Show(FileDialog dialog,
                                   string title,
                                   string fileName,
                                   string defaultExtension,
                                   string filter,
                                   string initialDirectory,
                                   bool checkPathExists)
        {
            dialog.Title = title;
            // A null file name becomes empty, so the dialog opens with a blank name box.
            dialog.FileName = fileName ?? string.Empty;
            dialog.DefaultExt = defaultExtension;
            dialog.Filter = filter;
            dialog.InitialDirectory = initialDirectory;
            dialog.CheckPathExists = checkPathExists;

            // ShowDialog returns a nullable bool: true means the user confirmed, while false or
            // null (cancelled or closed) both give null to the caller.
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }
    }
}
