/*
 * Exception for a folder that already exists; a call with only a string binds to the plain message
 * constructor, so braces in that text never reach string.Format.
 */
using System;

namespace Seagull.Repository.Exceptions
{
    /// <summary>
    /// Item already exists in the particular directory.
    /// </summary>
    public class RepositoryFolderAlreadyExistsException : RepositoryException
    {
        public RepositoryFolderAlreadyExistsException(string message)
            : base(message)
        {
        }

        public RepositoryFolderAlreadyExistsException(string format, params Object[] args)
            : base(string.Format(format, args))
        {
        }
    }
}
