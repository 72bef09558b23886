/*
 * Defines the exception for a folder missing from the repository; as a RepositoryException,
 * handlers of that type catch it too.
 */
using System;

namespace Seagull.Repository.Exceptions
{
    /// <summary>
    /// Folder was not found in the repository.
    /// </summary>
    public class RepositoryFolderNotFoundException : RepositoryException
    {
        public RepositoryFolderNotFoundException(string message)
            : base(message)
        {
        }

        public RepositoryFolderNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// The text is formatted once here and reaches the base as a plain message, so braces in it
        /// are not read again.
        /// </summary>
        public RepositoryFolderNotFoundException(string format, params Object[] args)
            : base(string.Format(format, args))
        {
        }
    }
}
