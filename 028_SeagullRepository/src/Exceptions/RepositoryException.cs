/*
 * Defines the exception for a failed storage operation, built from a message, a format with
 * arguments, or a message with the exception that caused it.
 */
using System;

namespace Seagull.Repository.Exceptions
{
    /// <summary>
    /// A storage operation failed.
    /// </summary>
    public class RepositoryException : Exception
    {
        public RepositoryException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// string.Format fills the placeholders, and a placeholder with no matching argument throws
        /// FormatException.
        /// </summary>
        public RepositoryException(string format, params object[] args)
            : base(string.Format(format, args))
        {
        }

        public RepositoryException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
