/*
 * Loads and saves integration definitions and plain text through repository files, and reports
 * failures through a notification service taken from the IoC container. The RepositoryFile
 * overloads do the work and let exceptions propagate. The string-path overloads wrap them and turn
 * any exception into a notification, a log entry and a null or false result. Task list files
 * (".tl", checked after any Librarian revision suffix is stripped) go through a converter, and all
 * other files are parsed as UTF-8 XML. Saves to a Librarian node path are submitted as a revision
 * or a draft instead of being written through RepositoryFile.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using Caliburn.Micro;
using Seagull.Repository;
using Seagull.Wpf.Mvvm;
using Seagull.Wpf.Mvvm.Services;
using BarTender.Services.Integrations;
using DevExpress.Xpf.Core;
using Seagull.Wpf.Controls;
using Seagull.Framework.Logging;
using Seagull.Framework.Extensions;
using Seagull.IntegrationUI.Builder.Main.Properties;
using BarTender.Services.Integrations.Converter;
using Path = Seagull.Repository.Path;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    internal static class FileUtility
    {
        #region Public Methods
        /// <summary>
        /// This overload throws on failure. A failed conversion raises an Exception whose message
        /// holds each converter message on its own line, and XML errors propagate unchanged.
        /// </summary>
        public static IntegrationFile LoadIntegrationFile(RepositoryFile file)
        {
            IntegrationFile integrationFile;
            // The revision suffix is stripped first because a Librarian name such as
            // "LIB:/F/a.tl?03" would otherwise not end in a plain ".tl" extension. The comparison
            // ignores case, so ".TL" also takes the converter path.
            if (string.Compare(".tl", System.IO.Path.GetExtension(RemoveLibrarianRevsion(file.FullName)), true) == 0)
            {
                //Get integration file from task list
                TaskListToIntegrationFileConverter converter = new TaskListToIntegrationFileConverter();
                // Convert reports failure by returning false, and its Messages collection then
                // holds the reasons.
                if (!converter.Convert(file.ReadAllBytes(), file.FileInfo.FullName))
                {
                    StringBuilder builder = new StringBuilder();
                    foreach (var errMsg in converter.Messages)
                    {
                        builder.AppendLine(errMsg);
                    }
                    throw new Exception(builder.ToString());
                }
                integrationFile = converter.IntegrationFile;
            }
            else
            {
                integrationFile = IntegrationFile.FromXML(file.ReadAllText(Encoding.UTF8, null, true));
            }

            return integrationFile;
        }

        /// <summary>
        /// Opens the file with Librarian settings that allow revision increments, unpublished files
        /// and revision reads. Any exception from opening or parsing is shown to the user and
        /// logged, and null is returned, so callers must check for null.
        /// </summary>
        public static IntegrationFile LoadIntegrationFile(string fileName)
        {
            try
            {
                return LoadIntegrationFile(RepositoryFile.FromPath(fileName, new RepositorySettings
                    {
                        Librarian = new LibrarianSettings
                        {
                            AllowRevisionNumberIncrement = true,
                            AllowUnpublishedFiles = true,
                            AllowRevisionRead = true
                        }
                    }));
            }
            catch (Exception ex)
            {
                // The message is built from the resource template with the file name and the
                // exception's flattened message, and the same text goes to both the notification
                // and the log.
                var msg = string.Format(Resources.Msg_OpenDocumentFailed, fileName, ex.FlattenMessage());
                INotification.Notify(msg, Resources.ApplicationTitle, resultImage: NotificationImage.Error);

                _log.Error(msg);
                return null;
            }
        }

        /// <summary>
        /// Returns false only when no file is given. Write errors are not caught here and reach the
        /// caller.
        /// </summary>
        public static bool SaveIntegrationFile(RepositoryFile file, IntegrationFile integrationFile)
        {
            if (file == null)
                return false;
            file.WriteAllText(integrationFile.ToXML(), Encoding.UTF8);
            return true;
        }

        public static bool SaveIntegrationFile(string fileName, IntegrationFile integrationFile, bool checkInLibrarinFile)
        {
            try
            {
                // Librarian node paths are submitted directly as XML. checkInLibrarinFile true
                // creates a Revision and false a Draft, and the submit result is returned as it
                // is.
                if (Librarian.RepositoryClientSupport.GetPathType(fileName) == Librarian.RepositoryClientSupport.PathType.Node)
                {
                    return LibrarianClientSupport.SubmitFile(fileName, integrationFile.ToXML(), Encoding.UTF8,
                        checkInLibrarinFile ? Librarian.SubmitType.Revision : Librarian.SubmitType.Draft);
                }

                // Other paths get settings that allow revision increments and unpublished files.
                // Unlike the load overload, AllowRevisionRead is not set.
                return SaveIntegrationFile(RepositoryFile.FromPath(fileName, new RepositorySettings
                {
                    Librarian = new LibrarianSettings
                    {
                        AllowRevisionNumberIncrement = true,
                        AllowUnpublishedFiles = true
                    }
                }), integrationFile);
            }
            catch (Exception ex)
            {
                // Reported the same way as a failed load, and false tells the caller nothing was
                // saved.
                var msg = string.Format(Resources.Msg_SaveDocumentFailed, fileName, ex.FlattenMessage());
                INotification.Notify(msg, Resources.ApplicationTitle, resultImage: NotificationImage.Error);

                _log.Error(msg);
                return false;
            }
        }

        /// <summary>
        /// Reads the text file given by file path.
        /// </summary>
        /// <param name="fileName">File path.</param>
        /// <param name="encoding">The character encoding.</param>
        /// <param name="throwIfError">Throw if error.</param>
        /// <returns>Returns all text from specified file.</returns>
        public static string ReadAllTextFromFile(string fileName, Encoding encoding, bool throwIfError = true)
        {
            try
            {
                RepositoryFile file = RepositoryFile.FromPath(fileName);
                return file.ReadAllText(encoding);
            }
            catch (Exception ex)
            {
                // The user is notified before the rethrow decision, so the notification appears
                // whether or not the exception is rethrown. With throwIfError false, an unreadable
                // file reads as an empty string.
                INotification.Notify(ex.Message, Resources.Msg_FileReadingErrorTitle, resultImage: NotificationImage.Error);
                if (throwIfError)
                    throw;
                return string.Empty;
            }
        }

        /// <summary>
        /// Writes specified text contents to specified text file.
        /// </summary>
        /// <param name="fileName">File path.</param>
        /// <param name="encoding">The character encoding.</param>
        /// <param name="contents">The text contents.</param>
        /// <param name="throwIfError">Throw if error.</param>
        public static void SaveAllTextToFile(string fileName, Encoding encoding, string contents, bool throwIfError = true)
        {
            try
            {
                RepositoryFile file = RepositoryFile.FromPath(fileName);
                file.WriteAllText(contents, encoding);
            }
            catch (Exception ex)
            {
                // Notifies before deciding to rethrow. With throwIfError false, a failed write
                // returns silently.
                INotification.Notify(ex.Message, Resources.Msg_FileSavingErrorTitle, resultImage: NotificationImage.Error);
                if (throwIfError)
                    throw;
            }
        }

        /// <summary>
        /// Validates provided folder path existence
        /// </summary>
        /// <param name="folderName">folder path to be validated</param>
        /// <returns>empty string if folder not exist otherwise folderName will return</returns>
        public static string ValidatePathExistence(this string folderName)
        {
            try
            {
                RepositoryFolder folder = RepositoryFolder.FromPath(folderName);
                // A missing folder yields an empty string. If FromPath or Exists throws, the
                // original folderName is returned unchanged, so an unparseable path passes
                // through.
                return !folder.Exists() ? string.Empty : folderName;
            }
            catch
            {
                return folderName;
            }
        }

        /// <summary> Removes librarian file version number(?0) where file found in librarian
        /// eg. <code> RemoveLibrarianRevsion(@"LIB:/Files/Integrations/IntTest1.xindef?04) --> return: --> @"LIB:/Files/Integrations/IntTest1.xindef
        /// </code> </summary>
        public static string RemoveLibrarianRevsion(string pathIn)
        {
            // Only LIB-prefixed paths are altered. The regex drops a trailing '?' plus digits, and
            // the greedy group means only the last such suffix goes: "LIB:/F/a.tl?04" becomes
            // "LIB:/F/a.tl". A name ending in "?" or "?1a" is left as it is.
            if (!string.IsNullOrEmpty(pathIn) && Path.HasLibPrefix(pathIn))
            {
                // look for revision # at the end of the name Example file.ext?01 and remove it
                return Regex.Replace(pathIn, @"(.*)\?\d+$", @"$1");
            }
            return pathIn;
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// The service is resolved from the container on every access, so the container must be set
        /// up before any failure path runs.
        /// </summary>
        static INotification INotification
        {
            get
            {
                return IoC.Get<INotification>();
            }
        }
        #endregion

        /// <summary>
        /// Shared logger used by the string-path load and save overloads when they catch an
        /// exception.
        /// </summary>
        private static Log _log = new Log();
    }
}
