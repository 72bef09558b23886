/*
 * Loads and saves integration documents and plain text through repository file objects, and
 * reports failures to the user through a notification service taken from the IoC container. The
 * load checks the file's full name, with any trailing librarian revision removed, to choose the
 * format: a .tl task list goes through a converter, and anything else is parsed as XML. The
 * path-based load and save overloads wrap the file-object overloads. They turn any exception into
 * a notification and a log entry, and return null or false instead of throwing. The text helpers
 * either rethrow or fall back, depending on their flag.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Seagull.Framework.Extensions;
using Seagull.IntegrationUI.Messaging;
using Seagull.IntegrationUI.Messaging.MessageTypes;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.BusinessRules;
using BarTender.Services.Integrations.Converter;
using Seagull.Repository;
using Seagull.Wpf.Utility;
using System.Windows;
using Seagull.Wpf.Mvvm.Services;
using Seagull.Framework.Logging;
using Seagull.IO;
using Path = Seagull.Repository.Path;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    static class FileUtility
    {
        #region Public Functions

        public static IntegrationFile LoadIntegrationFile(Seagull.Repository.RepositoryFile file)
        {

            // The revision suffix is removed first because a revision-qualified name ends in '?'
            // and digits, which would keep the extension from equalling .tl. The comparison
            // ignores case, so '.TL' also takes this branch.
            if (String.Compare(".tl", System.IO.Path.GetExtension(RemoveLibrarianRevsion(file.FullName)), true) == 0)
            {
                var tlConvert = new TaskListToIntegrationFileConverter();

                // The converter takes the raw bytes and the file system path. A false result means
                // its Messages hold the reasons.
                if (tlConvert.Convert(file.ReadAllBytes(), file.FileInfo.FullName))
                {
                    return tlConvert.IntegrationFile;
                }
                else
                {
                    var message = new StringBuilder();
                    foreach (var msg in tlConvert.Messages)
                    {
                        message.AppendLine(msg);
                    }

                    // All converter messages, one per line, become the exception text. The
                    // path-based overload catches this and shows it to the user.
                    throw new Exception(message.ToString());
                }
            }

            // Any other extension, including none, is read as XML text.
            return IntegrationFile.FromXML(file.ReadAllText());
        }

        public static IntegrationFile LoadIntegrationFile(string fileName)
        {
            try
            {
                // These settings allow revision increment, unpublished files and revision reads,
                // while the save overload passes only the first two.
                return LoadIntegrationFile(Seagull.Repository.RepositoryFile.FromPath(fileName,
                    new RepositorySettings {Librarian = new LibrarianSettings {AllowRevisionNumberIncrement = true, AllowUnpublishedFiles = true, AllowRevisionRead = true}}));
            }
            catch (Exception e)
            {
                var message = string.Format(Properties.Resources.Msg_OpenDocumentFailed, fileName, e.FlattenMessage());
                INotification.Notify(message, Properties.Resources.ApplicationTitle, NotificationResultOption.Ok, NotificationImage.Error, NotificationResult.Ok);
                _log.Error(message); 
                // Callers must check for null, because every failure here, including a failed
                // conversion, ends with the error shown, logged and null returned.
                return null;
            }
        }


        public static bool SaveIntegrationFile(Seagull.Repository.RepositoryFile file, IntegrationFile integrationFile)
        {
            // A null file gives false and nothing is written. Otherwise the document's XML is
            // written and true returned.
            if (file == null)
                return false;
            file.WriteAllText(integrationFile.ToXML());
            return true;
        }

        public static bool SaveIntegrationFile(string fileName, IntegrationFile integrationFile)
        {
            try
            {

                return SaveIntegrationFile(Seagull.Repository.RepositoryFile.FromPath(fileName,
                    new RepositorySettings { Librarian = new LibrarianSettings { AllowRevisionNumberIncrement = true, AllowUnpublishedFiles = true} }), integrationFile);
            }
            catch (Exception e)
            {
                var message = string.Format(Properties.Resources.Msg_SaveDocumentFailed, fileName, ExceptionExtensions.FlattenMessage(e));
                INotification.Notify(message, Properties.Resources.ApplicationTitle, NotificationResultOption.Ok, NotificationImage.Error, NotificationResult.Ok);
                _log.Error(message);
                // Failures come back as false rather than as an exception; the reason is only in
                // the notification and the log.
                return false;
            }
        }

        public static string ReadAllTextFromFile(string fileName, Encoding encoding, bool throwIfError = true)
        {
            try
            {
                // No repository settings are passed here, unlike in the integration file
                // overloads.
                var file=Seagull.Repository.RepositoryFile.FromPath(fileName, null);
                return file.ReadAllText(encoding);
            }

            catch (Exception e)
            {
                INotification.Notify(e.Message, Properties.Resources.Msg_FileReadingErrorTitle, NotificationResultOption.Ok, NotificationImage.Error, NotificationResult.Ok);
                // The user is notified in both cases. 'throw;' rethrows the original exception
                // with its stack intact.
                if (throwIfError) throw;
                else return string.Empty;
            }
        }

        public static void SaveAllTextToFile(string fileName, Encoding encoding, string contents, bool throwIfError = true)
        {
            try
            {
                var file = Seagull.Repository.RepositoryFile.FromPath(fileName, null);
                file.WriteAllText(contents, encoding);
            }

            catch (Exception e)
            {
                INotification.Notify(e.Message, Properties.Resources.Msg_FileSavingErrorTitle, NotificationResultOption.Ok, NotificationImage.Error, NotificationResult.Ok);
                // With throwIfError false the exception ends here after the notification, so the
                // call itself gives no sign that the write did not happen.
                if (throwIfError) throw;
            }
        }

        public static string ValidatePathExistence(string folderName)
        {
            try
            {
                var folder = Seagull.Repository.RepositoryFolder.FromPath(folderName, null);
                // Returns the name when the folder exists and an empty string when it does not. If
                // the lookup throws, the name is returned unchanged, just as for an existing
                // folder.
                return folder.Exists() ? folderName : string.Empty;
            }

            catch 
            {
                return folderName;
            }
        }

        public static string RemoveLibrarianRevsion(string pathIn)
        {
            if (!String.IsNullOrEmpty(pathIn))
                if (Path.HasLibPrefix(pathIn))
                {
                    // Only a trailing '?' followed by digits is removed, and the greedy group
                    // keeps everything before it. For a prefixed path ending in 'Task.tl?12', the
                    // result ends in 'Task.tl'. Paths without the librarian prefix are returned as
                    // given, and so are null and empty strings.
                    pathIn = Regex.Replace(pathIn, @"(.*)\?\d+$", "$1");
                }
            return pathIn;
        }

        #endregion


        #region Private Properties

        /// <summary>
        /// Resolved from the Caliburn.Micro container on each access, not cached.
        /// </summary>
        private static INotification INotification { get { return Caliburn.Micro.IoC.Get<INotification>();}  }

        #endregion

        #region Privtae Fields

        private static Log _log = new Log();

        #endregion
    }
}
