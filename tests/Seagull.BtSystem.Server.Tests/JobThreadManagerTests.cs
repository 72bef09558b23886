/*
 * Runs work items through the job thread manager and checks the order they run in, how often a
 * failing item is retried, and that a suspended manager starts nothing until it is resumed. The
 * Step item logs its name on each run, throws while its failure count is above zero, and can
 * switch off retrying for itself.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Xunit;

namespace Seagull.BtSystem.Server.Tests
{
    /// <summary>
    /// The runner of the print job status writes.
    /// </summary>
    public class JobThreadManagerTests
    {
        /// <summary>
        /// Failures counts down once per run, so Failures = 1 throws on the first run and succeeds
        /// on the second.
        /// </summary>
        class Step : BaseUserWorkItem
        {
            public readonly List<string> Log;
            public readonly string Name;
            public int Failures;
            public bool CancelRetries;

            public Step(List<string> log, string name) { Log = log; Name = name; }

            public override int DataSize { get { return 0; } }

            protected override bool Execute(object stateInfo)
            {
                // The log is shared by every item and written on the manager's threads, so each
                // write takes a lock.
                lock (Log)
                    Log.Add(Name);
                // CancelRetryMode is called before returning false, so a false result does not
                // lead to another run.
                if (CancelRetries)
                    CancelRetryMode();
                if (Failures-- > 0)
                    throw new InvalidOperationException("database not there");
                return !CancelRetries;
            }
        }

        [Fact]
        public void ItemsOfAJobRunInOrderAndAFailedOneIsTriedAgainUnlessItCancelsRetries()
        {
            var log = new List<string>();
            var manager = new JobThreadManager();
            Guid job = Guid.NewGuid();

            manager.QueueUserWorkItem(new Step(log, "A") { Failures = 1 }, job, 1);
            manager.QueueUserWorkItem(new Step(log, "B") { Failures = 5 }, job, 2);
            // Trace of the log: A (1) fails once and then runs again; B (2) stops after three runs
            // with failures still left; C runs once because it cancels retries; D, queued with 1,
            // still runs after C.
            manager.QueueUserWorkItem(new Step(log, "C") { CancelRetries = true }, job, 3);
            manager.QueueUserWorkItem(new Step(log, "D"), job, 1);
            manager.Release(job);

            // WaitIdle returns true once all queued work has finished within the timeout.
            Assert.True(manager.WaitIdle(TimeSpan.FromSeconds(10)));
            Assert.Equal(new[] { "A", "A", "B", "B", "B", "C", "D" }, log);
        }

        [Fact]
        public void ASuspendedManagerRunsNothingUntilResumed()
        {
            var log = new List<string>();
            var manager = new JobThreadManager();
            manager.Suspend();

            manager.QueueUserWorkItem(new Step(log, "A"), Guid.NewGuid(), 1);
            // While suspended the item never starts, so WaitIdle times out and returns false.
            Assert.False(manager.WaitIdle(TimeSpan.FromMilliseconds(300)));
            Assert.Empty(log);

            manager.Resume();
            Assert.True(manager.WaitIdle(TimeSpan.FromSeconds(10)));
            Assert.Equal(new[] { "A" }, log);
        }
    }
}
