using System;
using System.Security;
using Seagull.Security;

namespace Seagull.Librarian.Core
{
    /// <summary>
    /// Exception class that handles raising application specific exceptions related to VAULT operations.
    /// </summary>
    public class VaultException : ApplicationException
	{
        /// <summary>
        /// Enumerated type identifying the exception.
        /// </summary>
        public enum Code
        {
            /// <summary>
            /// Unspecified, however, this doesn't seem like it should be used anymore.
            /// </summary>
            Unspecified = 0,
            /// <summary>
            /// These values follow Unspecified in order, so DbNotConfigured is 1. Inserting a
            /// member renumbers every member after it, which matters wherever codes are kept as
            /// numbers.
            /// </summary>
            DbNotConfigured,
            DbCantConnect,
            DbSchemaMismatch,
            InvalidPath,
            InvalidOperation,
            InvalidPropertyValue,
            PathNotFound,
            DirectoryNotFound,
            DirectoryCreateFailed,
            DirectoryAlreadyExists,
            DirectoryHasChildren,
            LockedByAnotherUser,
            FileNotFound,
            FileAlreadyExists,
            FileAlreadyExistsDeleted,
            FileModified,
            RevisionNotFound,
            RevisionCreateFailed,
            TransactionNotFound,
            TransactionCreateFailed,
            StateNotFound,
            StateAlreadyExists,
            StateMaxedOut,
            StateInUse,
            StateNotAllowed,
            PermissionDenied
        }
        /// <summary>
        /// Stays Unspecified (0) when the message-only constructor is used.
        /// </summary>
        private Code _code;
        /// <summary>
        /// Only the path constructor sets this; every other constructor leaves it null.
        /// </summary>
        private string _path;

        public Code ExceptionCode
        {
            get { return _code; }
        }

        public string Path
        {
            get { return _path; }
        }

        /// <summary>
        /// Creates a new instance of the exception w/message and exception code.
        /// </summary>
        public VaultException(string msg, Code code)
			: base(msg)
		{
			this._code = code;
		}

        public VaultException(string msg, Code code, string path)
            : base(msg)
        {
            this._code = code;
            this._path = path;
        }

        public VaultException(string msg, Code code, Exception innerException)
            : base(msg, innerException)
        {
            // Only this constructor keeps the original exception as InnerException.
            this._code = code;
        }

        /// <summary>
        /// Creates instance of VaultException and maintains user exception message without a code.
        /// </summary>
        public VaultException(string msg)
            : base(msg)
        {
        }
    }
}
