/*
 * Exception for a file that already exists at a target location; the format overload runs
 * string.Format first, so ("{0} exists", "a.txt") gives "a.txt exists".
 */
using System;

namespace Seagull.Repository.Exceptions
{
    /// <summary>
    /// File already exists in the particular directory.
    /// </summary>
    public class RepositoryFileAlreadyExistsException : RepositoryException
    {
        public RepositoryFileAlreadyExistsException(string message)
            : base(message)
        {
        }

        public RepositoryFileAlreadyExistsException(string format, params Object[] args)
            : base(string.Format(format, args))
        {
        }
    }
}
