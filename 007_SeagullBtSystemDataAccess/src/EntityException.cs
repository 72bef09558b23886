/*
 * Exception type for entity data access. It carries the table and command involved plus two flags,
 * LogToDb and ConnectionBroken. Message folds the table and command into the text when either is
 * set, and CompositeMessage appends the inner exception's message. The static helpers classify any
 * exception by walking its InnerException chain, either testing the number of the first
 * SqlException found or reading the flags of EntityException links. The SQL Server checks return
 * false unless EntityFactory reports a SQL Server provider.
 */
using System;
using System.Data.SqlClient;
using Seagull.BtSystem.Support;
using Seagull.BtSystem.DataAccess.SqlClient;

namespace Seagull.BtSystem.DataAccess
{
    [Serializable]
    public class EntityException : Exception
    {
        /// <summary>
        /// Lets IsDuplicateRecord and IsDeadlockPrevention share one chain walk and differ only in
        /// which SQLServerError test they pass in.
        /// </summary>
        protected delegate bool ErrorNumberCheck(int errorNumber);

        private bool m_connectionBroken = false;
        private string m_tableName = string.Empty;
        private string m_command = string.Empty;
        private bool m_logToDb = true;  // defaults to true, as most exceptions are logged

        public EntityException() { }
        public EntityException(string message) : base(message) { }
        public EntityException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// This is the only constructor that sets LogToDb; the others keep the default of true.
        /// </summary>
        public EntityException(bool logToDb, string message, Exception inner) : base(message, inner) { LogToDb = logToDb; }
        public EntityException(string tableName, string command, string message, Exception inner) : base(message, inner) { m_tableName = tableName; m_command = command; }

        // properties, to make serializable, or anything else
        public string TableName
        {
            get { return m_tableName; }
            set { m_tableName = value; }
        }

        public string Command
        {
            get { return m_command; }
            set { m_command = value; }
        }

        public bool LogToDb
        {
            get { return m_logToDb; }
            set { m_logToDb = value; }
        }

        public bool ConnectionBroken
        {
            get { return m_connectionBroken; }
            set { m_connectionBroken = value; }
        }

        public string CompositeMessage
        {
            get
            {
                // Reads the overridden Message, so table and command text come before the inner
                // text. For example, message "X" with inner message "Y" gives "X; <inner label>:
                // Y". With no inner message, the result equals Message.
                if (InnerException != null && !string.IsNullOrEmpty(InnerException.Message))
                {
                    if (!string.IsNullOrEmpty(Message))
                        return Message + "; " + BtStringResources.BtStrings.IDS_INNER_MESSAGE + ": " + InnerException.Message;
                    return BtStringResources.BtStrings.IDS_INNER_MESSAGE + ": " + InnerException.Message;
                }

                return Message;
            }
        }

        public override string Message
        {
            get
            {
                // With neither a table nor a command set, the plain base message is returned
                // unchanged.
                if (string.IsNullOrEmpty(TableName) && string.IsNullOrEmpty(Command))
                    return base.Message;

                if (!string.IsNullOrEmpty(base.Message))
                {
                    return base.Message + "\r\n\r\n" +
                        BtStringResources.BtStrings.IDS_TABLE + ": " + TableName + ", " +
                        BtStringResources.BtStrings.IDS_COMMAND + ": " + Command;
                }

                // Reached only when base.Message is null or empty, so the message label ends the
                // text with nothing after it.
                return BtStringResources.BtStrings.IDS_TABLE + ": " + TableName + ", " +
                    BtStringResources.BtStrings.IDS_COMMAND + ": " + Command + ", " +
                    BtStringResources.BtStrings.IDS_MESSAGE + ": " + base.Message;
            }
        }

        // global static to keep inner exceptions with SQL errors
        public static bool IsConnectionBroken(Exception ex)
        {
            // On any other provider the chain is not walked and the result is false.
            return (EntityFactory.IsSQLServerProvider) && ChainTestConnectionBroken(ex);
        }

        public static bool IsSameSqlException(Exception ex1, Exception ex2)
        {
            if (EntityFactory.IsSQLServerProvider)
            {
                int sqlEx1Number = ChainGetSQLConnectionExceptionNumber(ex1);
                int sqlEx2Number = ChainGetSQLConnectionExceptionNumber(ex2);
                // A number of 0 means no SqlException was found in that chain, so two exceptions
                // without one never count as the same.
                return (sqlEx1Number != 0 && sqlEx2Number != 0 && sqlEx1Number == sqlEx2Number);
            }
            return false;
        }

        public static bool IsLogToDb(Exception ex)
        {
            return ChainTestLogToDb(ex);
        }

        public static bool IsDuplicateRecord(Exception ex)
        {
            if (!EntityFactory.IsSQLServerProvider)
                return false;
            return ChainTestSQLConnectionException(ex, new ErrorNumberCheck(SQLServerError.IsDuplicateError));
        }

        public static bool IsDeadlockPrevention(Exception ex)
        {
            if (!EntityFactory.IsSQLServerProvider)
                return false;
            return ChainTestSQLConnectionException(ex, new ErrorNumberCheck(SQLServerError.IsDeadlockError));
        }

        protected static bool ChainTestSQLConnectionException(Exception ex, ErrorNumberCheck check)
        {
            int errno = ChainGetSQLConnectionExceptionNumber(ex);
            // An errno of 0 stands for no SqlException, so check only ever sees a number that was
            // actually found.
            return ((errno != 0) && check(errno));
        }

        protected static int ChainGetSQLConnectionExceptionNumber(Exception ex)
        {
            // Follows InnerException only, and the first SqlException found wins. For example,
            // EntityException -> SqlException(N) -> other SqlException returns N.
            if (ex == null)
                return 0;

            var sqlEx = ex as SqlException;
            if (sqlEx != null)
                return sqlEx.Number;

            if (ex.InnerException != null)
                return ChainGetSQLConnectionExceptionNumber(ex.InnerException);
            return 0;
        }

        protected static bool ChainTestLogToDb(Exception ex)
        {
            // Reaching the end of the chain means no link opted out, so the default is true. A
            // single EntityException with LogToDb false anywhere makes the whole chain false.
            if (ex == null) // ok, deep enough, default is true
                return true;
            var entityEx = ex as EntityException;
            if ((entityEx != null) && !entityEx.LogToDb)
                return false;
            return ChainTestLogToDb(ex.InnerException);
        }

        protected static bool ChainTestConnectionBroken(Exception ex)
        {
            if (ex == null)
                return false;

            var sqlEx = ex as SqlException;
            // A SqlException ends the walk: its number alone decides, and links below it are not
            // checked, not even an EntityException flagged ConnectionBroken.
            if (sqlEx != null)
                return SQLServerError.IsNoConnectionError(sqlEx.Number);

            var entityEx = ex as EntityException;
            // An EntityException whose flag is false does not stop the walk; its inner exception
            // is checked next.
            if ((entityEx != null) && entityEx.ConnectionBroken)
                return true;

            return ChainTestConnectionBroken(ex.InnerException);
        }
    }
}
