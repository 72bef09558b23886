using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Seagull.BtSystem.DataAccess.Tests
{
    /// <summary>
    /// A connection that records what is sent to it (statements, OPEN, CLOSE, BEGIN, COMMIT,
    /// ROLLBACK) and answers each statement through Answer: a scalar, a DataTable for a reader, or
    /// an exception to throw. No SQL Server runs here, so this stands where the server would.
    /// </summary>
    class FakeDb : DbConnection
    {
        /// <summary>
        /// Shared by the connection, its commands and its transactions, in the order the calls
        /// happen.
        /// </summary>
        public readonly List<string> Log = new List<string>();
        /// <summary>
        /// The default answers null to everything, so scalars read null and non-queries report 1
        /// row.
        /// </summary>
        public Func<string, object> Answer = sql => null;
        ConnectionState m_state = ConnectionState.Closed;

        /// <summary>
        /// bReusable is passed through unchanged; only the schema version test is turned off.
        /// </summary>
        public static EntityConnection Connect(FakeDb db, bool bReusable)
        {
            return new EntityConnection(db, bReusable) { TestSchemaVersion = false };
        }

        public override string ConnectionString { get; set; }
        public override string Database { get { return "BarTender"; } }
        public override string DataSource { get { return "DBHOST\\BarTender"; } }
        public override string ServerVersion { get { return "0"; } }
        public override ConnectionState State { get { return m_state; } }
        public override void ChangeDatabase(string databaseName) { }
        public override void Open() { m_state = ConnectionState.Open; Log.Add("OPEN"); }
        /// <summary>
        /// CLOSE is logged only when the state was Open, so closing twice or closing a never-opened
        /// connection adds no extra entry.
        /// </summary>
        public override void Close() { if (m_state == ConnectionState.Open) Log.Add("CLOSE"); m_state = ConnectionState.Closed; }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { Log.Add("BEGIN"); return new FakeTransaction(this); }
        protected override DbCommand CreateDbCommand() { return new FakeCommand(this); }

        internal object Run(string sql)
        {
            Log.Add(sql);
            object result = Answer(sql);
            // An answer that is an exception, for example a FakeDbException, is thrown instead of
            // returned, which is how a test simulates a failing statement.
            if (result is Exception)
                throw (Exception)result;
            return result;
        }

        class FakeTransaction : DbTransaction
        {
            readonly FakeDb m_db;
            public FakeTransaction(FakeDb db) { m_db = db; }
            public override IsolationLevel IsolationLevel { get { return IsolationLevel.ReadCommitted; } }
            protected override DbConnection DbConnection { get { return m_db; } }
            public override void Commit() { m_db.Log.Add("COMMIT"); }
            public override void Rollback() { m_db.Log.Add("ROLLBACK"); }
        }

        class FakeCommand : DbCommand
        {
            readonly FakeDb m_db;
            public FakeCommand(FakeDb db) { m_db = db; }
            public override string CommandText { get; set; }
            public override int CommandTimeout { get; set; }
            public override CommandType CommandType { get; set; }
            public override bool DesignTimeVisible { get; set; }
            public override UpdateRowSource UpdatedRowSource { get; set; }
            protected override DbConnection DbConnection { get { return m_db; } set { } }
            /// <summary>
            /// Parameters are not supported, so statements sent here must carry their values as
            /// literals in the text.
            /// </summary>
            protected override DbParameterCollection DbParameterCollection { get { throw new NotSupportedException(); } }
            protected override DbTransaction DbTransaction { get; set; }
            public override void Cancel() { }
            public override void Prepare() { }
            protected override DbParameter CreateDbParameter() { throw new NotSupportedException(); }
            /// <summary>
            /// A null answer counts as 1 affected row; any other answer must convert to an int, so
            /// returning 0 reports that no row changed.
            /// </summary>
            public override int ExecuteNonQuery() { return Convert.ToInt32(m_db.Run(CommandText) ?? 1); }
            public override object ExecuteScalar() { return m_db.Run(CommandText); }
            /// <summary>
            /// For readers the answer must be a DataTable, whose rows are then read through the
            /// reader.
            /// </summary>
            protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return ((DataTable)m_db.Run(CommandText)).CreateDataReader(); }
        }
    }

    /// <summary>
    /// A DbException subtype that an Answer function can return to stand for a provider error.
    /// </summary>
    class FakeDbException : DbException
    {
        public FakeDbException(string message) : base(message) { }
    }
}
