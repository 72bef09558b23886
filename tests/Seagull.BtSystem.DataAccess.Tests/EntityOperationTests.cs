/*
 * Tests entity operations against a FakeDb whose Answer decides each statement's result and whose
 * Log shows connection events and SQL in order. On a connection made with bReusable false, an
 * operation opens, begins, sends its statement, commits or rolls back, and closes on its own;
 * inside a transaction the caller began, it leaves the transaction and connection open. Failures
 * come out as EntityException carrying the table, the SQL cut to 1024 characters and the inner
 * exception, except schema version failures, which surface as DbSchemaVersionException before any
 * transaction begins.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Seagull.BtSystem.BtStringResources;
using Xunit;

namespace Seagull.BtSystem.DataAccess.Tests
{
    /// <summary>
    /// Entity operations as the data service runs them: the statements reach the connection, with
    /// transactions begun, committed or rolled back, and failures wrapped with table and SQL.
    /// </summary>
    public class EntityOperationTests
    {
        /// <summary>
        /// The statement that NewStatus's values produce, JobStateID 2 and PrintJobID 12, with the
        /// new identity read by SCOPE_IDENTITY in the same batch.
        /// </summary>
        const string InsertStatus = "INSERT INTO  dbo.BtJobStatus([JobStateID],[PrintJobID]) VALUES(2,12); SELECT SCOPE_IDENTITY()";

        /// <summary>
        /// bReusable is passed to FakeDb.Connect and, as the tests show, decides whether the
        /// operation manages its own transaction and closes the connection.
        /// </summary>
        static BtJobStatusEntity NewStatus(FakeDb db, bool bReusable)
        {
            var status = EntityFactory.CreateEntity<BtJobStatusEntity>(FakeDb.Connect(db, bReusable));
            status.JobStateID = 2;
            status.PrintJobID = 12;
            return status;
        }

        [Fact]
        public void SaveInsertsInItsOwnTransactionAndKeepsTheNewIdentity()
        {
            // Every statement answers 41m, so Save returns 41 and stores it in JobStatusID.
            var db = new FakeDb { Answer = sql => 41m };
            var status = NewStatus(db, false);

            Assert.Equal(41, status.Save());
            Assert.Equal(41, status.JobStatusID);
            Assert.Equal(new[] { "OPEN", "BEGIN", InsertStatus, "COMMIT", "CLOSE" }, db.Log);
            // The command text is emptied after the operation, both on success and after the
            // failure below, so no SQL is left on the connection's command.
            Assert.Equal(string.Empty, status.Connection.Command.CommandText);
        }

        [Fact]
        public void InsideTheCallersTransactionNothingIsCommittedOrClosed()
        {
            var db = new FakeDb { Answer = sql => 41m };
            var status = NewStatus(db, true);
            status.Connection.BeginTransaction();

            status.Save();

            Assert.Equal(new[] { "OPEN", "BEGIN", InsertStatus }, db.Log);
            // The caller's transaction is still open after Save.
            Assert.NotNull(status.Connection.Transaction);
        }

        [Fact]
        public void AFailedStatementIsRolledBackAndReportedWithTableAndSql()
        {
            // The answer is an exception, so the INSERT fails.
            var db = new FakeDb { Answer = sql => new FakeDbException("duplicate") };
            var status = NewStatus(db, false);

            var ex = Assert.Throws<EntityException>(() => status.Save());

            Assert.Equal(new[] { "OPEN", "BEGIN", InsertStatus, "ROLLBACK", "CLOSE" }, db.Log);
            Assert.Equal("BtJobStatus", ex.TableName);
            Assert.Equal(InsertStatus, ex.Command);
            Assert.IsType<FakeDbException>(ex.InnerException);
            // Message starts with the service name and the insert operation's name;
            // CompositeMessage adds the inner message after IDS_INNER_MESSAGE.
            Assert.StartsWith(BtStrings.IDS_DATASERVICE_NAME + ": " + BtStrings.IDS_DB_INSERT, ex.Message);
            Assert.Equal(ex.Message + "; " + BtStrings.IDS_INNER_MESSAGE + ": duplicate", ex.CompositeMessage);
            // An ordinary database exception does not count as a broken connection, unlike the
            // InvalidOperationException in the next test.
            Assert.False(EntityException.IsConnectionBroken(ex));
            Assert.Equal(string.Empty, status.Connection.Command.CommandText);
        }

        [Fact]
        public void TheSqlCopiedIntoTheExceptionIsCutAt1024Characters()
        {
            var db = new FakeDb { Answer = sql => new FakeDbException("too long") };
            var names = EntityFactory.CreateEntity<BtObjectNamesEntity>(FakeDb.Connect(db, false));
            // A 2000-character name makes the INSERT longer than the limit, so Command keeps only
            // its first 1024 characters.
            names.Name = new string('x', 2000);

            var ex = Assert.Throws<EntityException>(() => names.Save());

            Assert.Equal(1024, ex.Command.Length);
            Assert.StartsWith("INSERT INTO  dbo.BtObjectNames([Name]) VALUES(N'xxx", ex.Command);
        }

        [Fact]
        public void AnInvalidOperationMarksTheConnectionAsBroken()
        {
            var db = new FakeDb { Answer = sql => new InvalidOperationException("connection lost") };
            var job = EntityFactory.CreateEntity<BtPrintJobsEntity>(FakeDb.Connect(db, false));
            job.GUID = Guid.NewGuid();

            // The failure is rolled back and marked ConnectionBroken, and IsConnectionBroken still
            // finds the mark when the EntityException is wrapped as another exception's inner
            // exception.
            var ex = Assert.Throws<EntityException>(() => job.LookupKey(true, false));

            Assert.True(ex.ConnectionBroken);
            Assert.True(EntityException.IsConnectionBroken(new Exception("outer", ex)));
            Assert.Contains("ROLLBACK", db.Log);
        }

        [Fact]
        public void AnOperationWithNothingToWriteSendsNoStatement()
        {
            var db = new FakeDb();
            var job = EntityFactory.CreateEntity<BtPrintJobsEntity>(FakeDb.Connect(db, false));
            // Only the key is set, so Update has no column to write; it rolls back without sending
            // a statement.
            job.PrintJobID = 12;

            var ex = Assert.Throws<EntityException>(() => job.Update(true, true));

            Assert.Equal(new[] { "OPEN", "BEGIN", "ROLLBACK", "CLOSE" }, db.Log);
            Assert.Contains(string.Format(BtStrings.IDS_DB_OP_FAIL_NO_SQL, BtStrings.IDS_DB_UPDATE), ex.CompositeMessage);
        }

        [Fact]
        public void LookupKeyGivesTheFoundKeyOrMinValue()
        {
            // Only the query for 'SPOO' finds a row, answering 3; every other SELECT returns null.
            var db = new FakeDb { Answer = sql => sql.Contains("'SPOO'") ? (object)3 : null };
            var state = EntityFactory.CreateEntity<JobStatesEntity>(FakeDb.Connect(db, true));

            state.Code = "SPOO";
            Assert.Equal(3, state.LookupKey(false, false));
            // Log[0] is OPEN; the connection stays open, so the second lookup's SELECT follows as
            // Log[2] with no further OPEN.
            Assert.Equal("SELECT [JobStateID] FROM  dbo.JobStates WHERE [Code] = N'SPOO'", db.Log[1]);

            state = EntityFactory.CreateEntity<JobStatesEntity>(state.Connection);
            state.Code = "XXXX";
            // A lookup that finds no row gives int.MinValue, and true as the second argument adds
            // the TABLOCKX, XLOCK hints.
            Assert.Equal(int.MinValue, state.LookupKey(false, true));
            Assert.Equal("SELECT [JobStateID] FROM  dbo.JobStates WITH (TABLOCKX,XLOCK)  WHERE [Code] = N'XXXX'", db.Log[2]);
        }

        [Fact]
        public void SaveUniqueReturnsAnExistingRowWithoutInserting()
        {
            // SELECTs answer 17, so SaveUnique finds the existing row and never sends the INSERT,
            // whose answer would have been 99.
            var db = new FakeDb { Answer = sql => sql.StartsWith("SELECT") ? (object)17 : 99m };
            var category = EntityFactory.CreateEntity<StringResourceCategoriesEntity>(FakeDb.Connect(db, false));
            category.Name = "Messages";

            bool bExisted;
            Assert.Equal(17, category.SaveUnique(out bExisted));

            Assert.True(bExisted);
            Assert.Equal(new[] { "OPEN", "BEGIN", "SELECT [CategoryID] FROM  dbo.StringResourceCategories WITH (TABLOCKX,XLOCK)  WHERE [Name] = N'Messages'", "COMMIT", "CLOSE" }, db.Log);
        }

        [Fact]
        public void SaveUniqueInsertsWhenNoRowMatches()
        {
            var db = new FakeDb { Answer = sql => sql.StartsWith("SELECT") ? null : (object)99m };
            var category = EntityFactory.CreateEntity<StringResourceCategoriesEntity>(FakeDb.Connect(db, false));
            category.Name = "Messages";

            bool bExisted;
            Assert.Equal(99, category.SaveUnique(out bExisted));

            Assert.False(bExisted);
            // Log[3] follows OPEN, BEGIN and the locked SELECT that found nothing.
            Assert.Equal("INSERT INTO  dbo.StringResourceCategories([Name]) VALUES(N'Messages'); SELECT SCOPE_IDENTITY()", db.Log[3]);
        }

        [Fact]
        public void InsertUpdateAndDeleteRunInTurnOnOneRow()
        {
            // Only INSERT answers, with 5m; UPDATE and DELETE return null and still succeed.
            var db = new FakeDb { Answer = sql => sql.StartsWith("INSERT") ? (object)5m : null };
            var entity = EntityFactory.CreateEntity<TestEntity>(FakeDb.Connect(db, false));

            entity.Value = 1;
            // With false, each operation opens and closes the connection but begins no
            // transaction, and the identity from Insert becomes the key in the WHERE clauses of
            // the update and the delete.
            entity.Id = entity.Insert(false);
            entity.Value = 2;
            entity.Update(false, true);
            entity.Delete(false);

            Assert.Equal(new[]
            {
                "OPEN", "INSERT INTO  dbo.Test([Value]) VALUES(1); SELECT SCOPE_IDENTITY()", "CLOSE",
                "OPEN", "UPDATE  dbo.Test SET [Value] = 2 WHERE [Id] = 5", "CLOSE",
                "OPEN", "DELETE  FROM  dbo.Test WHERE [Id] = 5", "CLOSE",
            }, db.Log);
        }

        [Fact]
        public void OpeningChecksTheSchemaVersionOnce()
        {
            // Rows for versions 1 and 151; the highest, 151, is the expected schema version.
            var db = new FakeDb { Answer = sql => Versions(1, 151) };
            using (var connection = new EntityConnection(db, true))
            {
                connection.Open();
                // The second Open sends no version query, so the check runs only once on this
                // connection.
                connection.Open();
            }
            Assert.Equal(new[] { "OPEN", "SELECT * FROM DsDbVersionUpdates", "CLOSE" }, db.Log);
        }

        [Fact]
        public void AnUnknownSchemaVersionStopsEntityOperationsUnwrapped()
        {
            // A highest version of 150, a highest of 152, no rows at all and a missing table each
            // stop Save with DbSchemaVersionException, not an EntityException, before BEGIN is
            // sent.
            foreach (object answer in new object[] { Versions(1, 150), Versions(152), Versions(), new FakeDbException("Invalid object name") })
            {
                var db = new FakeDb { Answer = sql => answer };
                // This connection is built directly, not through FakeDb.Connect, so it checks the
                // schema version when it opens.
                var status = EntityFactory.CreateEntity<BtJobStatusEntity>(new EntityConnection(db, false));
                status.JobStateID = 2;

                Assert.Throws<DbSchemaVersionException>(() => status.Save());
                Assert.DoesNotContain("BEGIN", db.Log);
            }
        }

        [Fact]
        public void TheVersionReadIsTheHighestRecordedAndComparedWithTheExpectedOne()
        {
            int version;
            string dbHost;
            // The rows come in falling order, which shows that the highest VersionID is taken, not
            // the last row.
            var db = new FakeDb { Answer = sql => Versions(151, 1) };

            Assert.True(DbSchemaVersion.GetVersion(db, out version, out dbHost));
            Assert.Equal(151, version);
            Assert.Equal("DBHOST\\BarTender", dbHost);
            // TryCheckVersion gives the version read, and 0 when the table cannot be read.
            Assert.Equal(151, VersionHelper.TryCheckVersion(db));
            Assert.Equal(151, DbSchemaVersion.ExpectedSchemaVersion);
            // Only a version below the expected one needs an upgrade.
            Assert.False(DbSchemaVersion.IsUpgradeRequired(151));
            Assert.True(DbSchemaVersion.IsUpgradeRequired(150));

            db.Answer = sql => new FakeDbException("Invalid object name 'DsDbVersionUpdates'");
            Assert.False(DbSchemaVersion.GetVersion(db, out version, out dbHost));
            Assert.Equal(0, VersionHelper.TryCheckVersion(db));
        }

        /// <summary>
        /// Builds a result table with one row per version, UpdateID counting up from 0 and
        /// VersionID taken from the arguments; with no arguments the table is empty.
        /// </summary>
        static DataTable Versions(params int[] versions)
        {
            var table = new DataTable();
            table.Columns.Add("UpdateID", typeof(int));
            table.Columns.Add("VersionID", typeof(int));
            foreach (int v in versions)
                table.Rows.Add(table.Rows.Count, v);
            return table;
        }
    }
}
