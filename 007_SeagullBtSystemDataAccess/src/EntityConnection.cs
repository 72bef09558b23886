using System;
using System.Data;
using System.Data.Common;
using Seagull.BtSystem.BtStringResources;
using Seagull.BtSystem.Support;

namespace Seagull.BtSystem.DataAccess
{
    /// <summary>
    /// This class packs a single <see cref="DbConnection">connection</see> and the <see cref="DbCommand">command</see> that
    /// can use the connection into a singular container that can be passed between layers as a "handle". Implements <see cref="IDisposable"/>.
    /// </summary>
    public class EntityConnection : IDisposable
    {
        #region Fields

        bool m_bDisposed;
        bool m_bReusable;
        /// <summary>
        /// Defaults to true, so the first Open checks the schema version unless a caller turns this
        /// off.
        /// </summary>
        bool m_bTestVersion = true;
        DbCommand m_command;
        DbConnection m_connection;

        #endregion Fields

        #region Initialization

        /// <summary>
        /// Create a handle that packages the <see cref="DbConnection"/> together with a compatible <see cref="DbCommand"/>.
        /// </summary>
        /// <param name="conn">Connection (factory) object that (may) have been opened.</param>
        /// <param name="bReusable">True means that scope exits the handle will never close the underlying connection.</param>
        public EntityConnection(DbConnection conn, bool bReusable)
        {
            // A null connection leaves both the connection and the command null. Every routine
            // then returns early instead of throwing.
            if (conn == null)
            {
                return;
            }
            m_connection = conn;
            m_command = conn.CreateCommand();
            // CommandTimeout is in seconds and comes from the current settings instead of the
            // provider default.
            m_command.CommandTimeout = Settings.CurrentSettings.DbCommandTimeout;

            m_bReusable = bReusable;
        }

        #endregion Initialization

        #region Properties

        /// <summary>
        /// Return the <see cref="DbConnection"/> wrapped in this container. Could be null if the constructor parameter was null.
        /// </summary>
        public DbConnection Connection
        {
            get
            {
                return (m_connection);
            }
        }

        /// <summary>
        /// Contained compatible <see cref="DbCommand"/>. Could be null if the <see cref="Connection"/> was null at construction.
        /// </summary>
        /// <remarks>
        /// <para>This SqlCommand has been associated with the wrapped SqlConnection, which is true whether the connection
        /// factory was created in this instance of the container or passed to the container. However, each <see cref="SqlCommand.CommandText"/> must
        /// have a unique parameter collection, so <see cref="SqlCommand.Parameters"/> should be cleared before starting a
        /// new command on an existing connection.</para>
        /// <note type="implementnotes">Favor implicit behavior of creating parameters automatically when <see cref="SqlCommand.CommandText"/>
        /// is changed.
        /// </note>
        /// </remarks>
        public DbCommand Command
        {
            get
            {
                return (m_command);
            }
        }

        /// <summary>
        /// Return the <see cref="SqlTransaction"/> object of the current <see cref="SqlCommand"/> if it can be found; null if it cannot be found.
        /// </summary>
        public DbTransaction Transaction
        {
            get
            {
                if (m_command == null)
                {
                    return (null);
                }
                return (m_command.Transaction);
            }
        }

        /// <summary>
        /// True will not close the connection when the handle goes out of scope, which does not mean that the connection never closes,
        /// but may close outside the determination of the handle, false will close the managed connection on handle scope out, isolating
        /// a properly used connection from other layers of scope-in.
        /// </summary>
        /// <remarks>
        /// The connection can be recycled by the system later, but will only reopened for later scope-in if closed.
        /// </remarks>
        public bool Reusable
        {
            get
            {
                return (m_bReusable);
            }
        }

        /// <summary>
        /// Set true to wait for version testing.
        /// </summary>
        public bool TestSchemaVersion
        {
            get
            {
                return (m_bTestVersion);
            }
            set
            {
                m_bTestVersion = value;
            }
        }

        #endregion Properties

        #region Routines

        /// <summary>
        /// Determines if the given conection is, as of the moment of evaluation, open.
        /// </summary>
        /// <param name="connection">Connection to test.</param>
        /// <returns>True if the connection is open and neither broken or in some other state but closed, false if
        /// the connection parameter is null or the connection is in some state other than open.</returns>
        public static bool IsConnectionOpen(EntityConnection connection)
        {
            if (connection == null)
            {
                return (false);
            }
            return (IsConnectionOpen(connection.Connection));
        }

        /// <summary>
        /// Determines if the given conection is, as of the moment of evaluation, open.
        /// </summary>
        /// <param name="connection">Connection to test.</param>
        /// <returns>True if the connection is open and neither broken or in some other state but closed, false if
        /// the connection parameter is null or the connection is in some state other than open.</returns>
        public static bool IsConnectionOpen(DbConnection connection)
        {
            if (connection == null)
            {
                return (false);
            }
            // ConnectionState is a flags enum. Testing the Open bit counts any state that includes
            // Open as open.
            return ((connection.State & ConnectionState.Open) == ConnectionState.Open);
        }

        /// <summary>
        /// Open the connection passed into this handle by the constructor if it is currently in a closed state and test it versus the
        /// current schema version.
        /// </summary>
        public void Open()
        {
            if (m_connection == null)
            {
                return;
            }

            // Opens only a connection that is not open, so the schema version test runs once per
            // opening rather than on every call.
            if (!IsConnectionOpen(m_connection))
            {
                try
                {
                    m_connection.Open();
                }
                catch (InvalidOperationException exErr)
                {
                    // Only InvalidOperationException is wrapped and marked as a broken connection.
                    // Other exceptions from Open propagate unchanged.
                    throw (new EntityException(BtStrings.IDS_DB_CONNECTION_ERROR, exErr) { ConnectionBroken = true });
                }
                if (m_bTestVersion)
                {
                    DbSchemaVersion.TestVersion(m_connection);
                }
            }
        }

        /// <summary>
        /// Close the handled <see cref="SqlConnection"/> if it is in an open state; if columns are still trying
        /// to stream out data when this close has occurred the columns may throw an exception.
        /// </summary>
        public void Close()
        {
            if (m_connection == null)
            {
                return;
            }

            m_connection.Close();
        }

        /// <summary>
        /// Change the active database in the managed <see cref="DbConnection"/>.
        /// </summary>
        public void ChangeDatabase(string databaseName)
        {
            if (m_connection == null)
            {
                return;
            }
            m_connection.ChangeDatabase(databaseName);
        }

        /// <summary>
        /// Begin a transaction on the handled <see cref="DbConnection"/>; the underlying connection of the connection,
        /// which will open it if it is not currently open and then set the member <see cref="DbCommand.Transaction"/>.
        /// </summary>
        /// <returns>True if the transaction is initiated, false if the initiation failed for any reason. A failure is
        /// possible if a referenced connection has been broken.</returns>
        public bool BeginTransaction()
        {
            if (m_connection == null)
            {
                return (false);
            }

            // A command carries one transaction, so a second begin is refused rather than
            // replacing the first.
            if (m_command.Transaction != null)
            {
                return (false); // Nested transactions are not permitted.
            }

            // DbConnection.BeginTransaction needs an open connection, so Open must come first.
            // Opening may also run the schema version test.
            Open();
            // Assigning the transaction to the shared command puts every later execution through
            // this handle's command inside it.
            m_command.Transaction = m_connection.BeginTransaction();

            return (true);
        }

        /// <summary>
        /// Commit a transaction that is current on the handled <see cref="DbConnection"/> and set its <see cref="DbCommand.Transaction"/>
        /// to null.
        /// </summary>
        /// <returns>True if the commit was accepted, false if the parameters are not what could be expected.</returns>
        public bool CommitTransaction()
        {
            return (TransactionAction(true));
        }

        /// <summary>
        /// Rollback a transaction that is current on the handled <see cref="DbConnection"/> and set its <see cref="DbCommand.Transaction"/>
        /// to null.
        /// </summary>
        /// <returns>True if the commit was accepted, false if the parameters are not what could be expected.</returns>
        public bool RollbackTransaction()
        {
            return (TransactionAction(false));
        }

        /// <summary>
        /// Commit or roll back the current transaction, clear it from the command and close the connection unless it is reusable.
        /// </summary>
        /// <param name="bCommit">True commits, false rolls back.</param>
        /// <returns>True if a transaction was ended, false if there was none.</returns>
        private bool TransactionAction(bool bCommit)
        {
            if (m_command == null || m_command.Transaction == null)
            {
                return (false);
            }

            if (bCommit)
            {
                m_command.Transaction.Commit();
            }
            else
            {
                m_command.Transaction.Rollback();
            }
            // Clearing the reference lets BeginTransaction start a new transaction on this handle.
            m_command.Transaction = null;

            // A non-reusable handle closes its connection after each transaction ends. The next
            // BeginTransaction reopens it through Open.
            if (!m_bReusable)
            {
                m_connection.Close();
            }

            return (true);
        }

        #endregion Routines

        #region IDisposable Members

        /// <summary>
        /// Disposes of the <see cref="DbConnection"/> and its <see cref="DbCommand"/> by closing the
        /// connection, pending unreferenced garbage collection, and releasing system resources. Required
        /// by IDisposable.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Closes the connection, pending unreferenced garbage collection, and dereferences all nested objects.
        /// </summary>
        ~EntityConnection()
        {
            Dispose(false);
        }

        #endregion IDisposable Members

        #region Overridings

        /// <summary>
        /// See <see cref="Dispose()"/>, above.
        /// </summary>
        /// <param name="bCanDisposeManaged"></param>
        protected virtual void Dispose(bool bCanDisposeManaged)
        {
            // Repeat calls do nothing.
            if (m_bDisposed)
            {
                return;
            }

            // From the finalizer the command and connection are left alone, since they may already
            // have been finalized.
            if (bCanDisposeManaged)
            {
                if (m_command != null)
                {
                    // A transaction still pending at disposal is rolled back, never committed,
                    // before the command and connection are released.
                    if (m_command.Transaction != null)
                    {
                        m_command.Transaction.Rollback();
                        if (m_command.Transaction != null)
                        {
                            m_command.Transaction.Dispose();
                            m_command.Transaction = null;
                        }
                    }
                    m_command.Dispose();
                    m_command = null;
                }
                if (m_connection != null)
                {
                    m_connection.Close();
                    m_connection.Dispose();
                    // After disposal the handle acts like one built with a null connection, so
                    // routines return early.
                    m_connection = null;
                }
            }

            m_bDisposed = true;
        }

        #endregion Overridings
    }
}
