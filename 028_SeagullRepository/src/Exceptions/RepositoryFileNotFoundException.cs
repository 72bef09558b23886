/*
 * Exception for a file missing from the repository. A (string, Exception) call binds to the
 * inner-exception constructor, not the format overload; other extra arguments are formatted into
 * the message.
 */
using System;

namespace Seagull.Repository.Exceptions
{
    /// <summary>
    /// File was not found in the repository.
    /// </summary>
    public class RepositoryFileNotFoundException : RepositoryException
    {
        public RepositoryFileNotFoundException(string message)
            : base(message)
        {
        }

        public RepositoryFileNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public RepositoryFileNotFoundException(string format, params Object[] args)
            : base(string.Format(format, args))
        {
        }
    }
}
