/*
 * Adapts the repository client for this application. It is a single shared instance whose
 * OnCheckingOut override asks the user, through an INotification Yes/No prompt, before a file is
 * checked out. SubmitFile writes text to the local file that backs a library path and submits it
 * with the current process's main window as the owner. It then releases the temporary file and
 * turns a failed submit into a RepositoryException. Every step runs inside a
 * ScopedSecurityContext.
 */
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.Librarian;
using Seagull.Librarian.Core;
using Seagull.Repository;
using Seagull.Repository.Exceptions;
using Seagull.Wpf.Mvvm.Services;
using System.Diagnostics;
using System.Text;
using Caliburn.Micro;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    /// <summary>
    /// Uses Nexus' RepositoryClient library to access Nexus' file system.
    /// </summary>
    public class LibrarianClientSupport : RepositoryClientSupport
    {
        /// <summary>
        /// Created eagerly, and the constructor is private, so Instance is the only object of this
        /// type.
        /// </summary>
        private static LibrarianClientSupport _instance = new LibrarianClientSupport();
        public static LibrarianClientSupport Instance
        {
            get { return _instance; }
        }

        private LibrarianClientSupport()
        {
        }

        /// <summary>
        /// Returns true only when the user answers Yes; any other result refuses the checkout.
        /// </summary>
        public override bool OnCheckingOut(string path)
        {
            return IoC.Get<INotification>().Notify(string.Format(Resources.LibrarianFile_CheckOutConfirm, path), Resources.ApplicationTitle,
                NotificationResultOption.YesNo, NotificationImage.Question) == NotificationResult.Yes;
        }

        /// <summary>
        /// Submits a Librarian file.
        /// </summary>
        public static bool SubmitFile(string librarianFilePath, string data, Encoding encoding, SubmitType submitType)
        {
            bool result = false;
            using (new ScopedSecurityContext())
            {
                // Resolves the local file-system path behind the library path, and the data is
                // written there before Submit reads it.
                var fileName = Instance.GetFileSystemPath(librarianFilePath, follow: false, assumeFile: false);
                RepositoryFile sourceFile = RepositoryFile.FromPath(fileName, null);
                sourceFile.WriteAllText(data, encoding);

                // Submit needs the live-mode flag passed by reference; the value it returns here
                // is not used.
                bool liveMode = false;
                result = Instance.Submit(librarianFilePath, fileName, Process.GetCurrentProcess().MainWindowHandle, submitType, ref liveMode);
                // The release runs before the result is checked, so a submit that returns false
                // still releases the temporary file before the exception is thrown.
                ReleaseTempFile(librarianFilePath);

                if(!result)
                {
                    throw new RepositoryException(Resources.Msg_Librarian_SubmitFileFailed, librarianFilePath);
                }
            }
            // Because a false result throws, any value that is returned here is true.
            return result;
        }

        /// <summary>
        /// Releases the specified temporary file to the Librarian.
        /// </summary>
        private static void ReleaseTempFile(string filePath)
        {
            using (new ScopedSecurityContext())
            {
                Instance.Release(filePath);
            }
        }
    }
}
