/*
 * Checks PrinterStatusCache and the bounded EntitySourcedCache it builds on, over a FakeDb whose
 * Answer function gives a result for each SQL text and whose Log records what was sent. A lookup
 * that misses memory selects the row under a table lock inside the caller's transaction, inserts
 * the status when it is absent and keeps the new identity, so a second lookup of the same status
 * sends nothing. BoundedStatusCache, limited to two items, shows that a full cache drops its
 * oldest entry.
 */
using System;
using System.Linq;
using Xunit;

namespace Seagull.BtSystem.DataAccess.Tests
{
    /// <summary>
    /// The printer status cache of the print event monitor, and the bounded form of its base.
    /// </summary>
    public class CacheTests
    {
        [Fact]
        public void AStatusIsLookedUpOrInsertedOnceAndThenAnsweredFromMemory()
        {
            // The Guid keeps the status unique, because PrinterStatusCache.Instance is shared and
            // may already hold statuses from other tests.
            string status = "Paper out " + Guid.NewGuid();
            // SELECTs find no row, so the insert runs, and its identity comes back as the decimal
            // 8, the numeric type SCOPE_IDENTITY returns.
            var db = new FakeDb { Answer = sql => sql.StartsWith("SELECT") ? null : (object)8m };
            var connection = FakeDb.Connect(db, true);
            // The lookup runs inside the transaction begun here, which is why BEGIN is logged and
            // no COMMIT or CLOSE follows.
            connection.BeginTransaction();

            Assert.Equal(8, PrinterStatusCache.Instance.FindId(status, connection));
            Assert.Equal(new[]
            {
                "OPEN", "BEGIN",
                "SELECT [PrinterStatusID] FROM  dbo.PrinterStatus WITH (TABLOCKX,XLOCK)  WHERE [Status] = N'" + status + "'",
                "INSERT INTO  dbo.PrinterStatus([Status]) VALUES(N'" + status + "'); SELECT SCOPE_IDENTITY()",
            }, db.Log);

            db.Log.Clear();
            Assert.Equal(8, PrinterStatusCache.Instance.FindId(status, connection));
            Assert.Empty(db.Log);
        }

        class BoundedStatusCache : EntitySourcedCache<PrinterStatusEntity>
        {
            /// <summary>
            /// Capacity 2 with lazy loading: items enter only as they are looked up.
            /// </summary>
            public BoundedStatusCache() : base(2, ECacheLoadMethod.LoadLazy) { }

            /// <summary>
            /// The cache keeps its own copy holding only the identity and the status text.
            /// </summary>
            protected override PrinterStatusEntity CopyItem(IDataEntity iEntity)
            {
                var entity = (PrinterStatusEntity)iEntity;
                return new PrinterStatusEntity { PrinterStatusID = entity.PrinterStatusID, Status = entity.Status };
            }

            /// <summary>
            /// Builds an entity for the status and hands it to Find, which answers from memory when
            /// the predicate matches and otherwise looks up or inserts the row through the entity.
            /// </summary>
            public PrinterStatusEntity Get(string status, EntityConnection connection)
            {
                var entity = EntityFactory.CreateEntity<PrinterStatusEntity>(connection);
                entity.Status = status;
                return Find(s => s.Status == status, entity, ETableLockType.None);
            }
        }

        [Fact]
        public void AFullBoundedCacheOverwritesItsOldestItem()
        {
            int next = 0;
            // Each INSERT answers the next identity, 1, 2, 3 and so on, as a decimal.
            var db = new FakeDb { Answer = sql => sql.StartsWith("SELECT") ? null : (object)(decimal)++next };
            var connection = FakeDb.Connect(db, true);
            var cache = new BoundedStatusCache();

            foreach (string s in new[] { "A", "B", "C" })
                cache.Get(s, connection);

            // After A, B and C with room for two, A (identity 1) is gone, while B and C keep
            // identities 2 and 3.
            Assert.Null(cache.Find(s => s.Status == "A"));
            Assert.Equal(2, cache.Find(s => s.Status == "B").PrinterStatusID);
            Assert.Equal(3, cache.Find(s => s.Status == "C").PrinterStatusID);

            // D pushes out B, the oldest left; the second lookup of D is answered from memory, so
            // only four inserts were sent, for A, B, C and D.
            cache.Get("D", connection);
            Assert.Null(cache.Find(s => s.Status == "B"));
            Assert.Equal(4, cache.Get("D", connection).PrinterStatusID);
            Assert.Equal(4, db.Log.Count(sql => sql.StartsWith("INSERT")));

            cache.Clear();
            Assert.True(cache.IsEmpty);
        }
    }
}
