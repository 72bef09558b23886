/*
 * Exercises RepositoryWatcher on a real temporary folder. Handlers push every event into a
 * blocking queue from the watcher's threads. The test thread then takes from that queue until an
 * event matching its predicate arrives or the wait runs out. One queue serves the create, rename
 * and delete steps, so unmatched events are taken and dropped along the way. Storage kinds without
 * a watcher, and an empty path, are refused when the watcher is created.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Seagull.Repository.Tests
{
    public class WatcherTests
    {
        /// <summary>
        /// Upper bound for one whole Next call, counted from when that call starts rather than per
        /// item taken.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);

        [Fact]
        public void LocalWatcherTellsOfCreatedRenamedAndDeletedFiles()
        {
            using (var temp = new TempFolder())
            using (RepositoryWatcher watcher = RepositoryWatcher.CreateInstance(temp.Path))
            {
                var events = new BlockingCollection<RepositoryWatcherEventArgs>();
                watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName;
                watcher.Created += (sender, e) => events.Add(e);
                watcher.Renamed += (sender, e) => events.Add(e);
                watcher.Deleted += (sender, e) => events.Add(e);
                // Raising is switched on only after every handler is attached, so no event from
                // the first write can be missed.
                watcher.EnableRaisingEvents = true;

                File.WriteAllText(temp.Combine("new.txt"), "x");
                RepositoryWatcherEventArgs created = Next(events, WatcherChangeTypes.Created);
                Assert.Equal(temp.Combine("new.txt"), created.FullPath);
                Assert.IsAssignableFrom<RepositoryFile>(created.RepositoryItem);

                // Mono's watcher reports a rename as the new name created and the old one deleted;
                // the .NET Framework's as one Renamed event.
                File.Move(temp.Combine("new.txt"), temp.Combine("renamed.txt"));
                // Matching on the new path accepts either form of the rename, and skips any
                // Deleted event for new.txt that comes first.
                RepositoryWatcherEventArgs moved = Next(events, e => e.FullPath == temp.Combine("renamed.txt"));
                Assert.Equal(temp.Combine("renamed.txt"), moved.RepositoryItem.FullName);
                var renamed = moved as RepositoryRenameEventArgs;
                Assert.True(renamed == null ? moved.ChangeType == WatcherChangeTypes.Created : renamed.OldFullPath == temp.Combine("new.txt"));

                File.Delete(temp.Combine("renamed.txt"));
                RepositoryWatcherEventArgs deleted = Next(events, e => e.ChangeType == WatcherChangeTypes.Deleted && e.FullPath == temp.Combine("renamed.txt"));
                Assert.Equal(temp.Combine("renamed.txt"), deleted.FullPath);
                // The file no longer exists, so the event carries no repository item.
                Assert.Null(deleted.RepositoryItem);
            }
        }

        [Fact]
        public void NewFolderIsReportedAsAFolder()
        {
            using (var temp = new TempFolder())
            using (RepositoryWatcher watcher = RepositoryWatcher.CreateInstance("file://" + temp.Path))
            {
                var events = new BlockingCollection<RepositoryWatcherEventArgs>();
                watcher.Created += (sender, e) => events.Add(e);
                watcher.EnableRaisingEvents = true;

                Directory.CreateDirectory(temp.Combine("in"));

                Assert.IsAssignableFrom<RepositoryFolder>(Next(events, WatcherChangeTypes.Created).RepositoryItem);
            }
        }

        [Fact]
        public void StoragesWithoutAWatcherAreRefused()
        {
            Assert.Throws<NotSupportedException>(() => RepositoryWatcher.CreateInstance("ftp://host/in"));
            // An empty path is refused as ArgumentNullException, not as a plain ArgumentException.
            Assert.Throws<ArgumentNullException>(() => RepositoryWatcher.CreateInstance(string.Empty));
        }

        private static RepositoryWatcherEventArgs Next(BlockingCollection<RepositoryWatcherEventArgs> events, WatcherChangeTypes type)
        {
            return Next(events, e => e.ChangeType == type);
        }

        private static RepositoryWatcherEventArgs Next(BlockingCollection<RepositoryWatcherEventArgs> events, Func<RepositoryWatcherEventArgs, bool> wanted)
        {
            RepositoryWatcherEventArgs e;
            DateTime end = DateTime.Now + Wait;
            // The timeout is the time left until end, clamped to zero: TryTake rejects a negative
            // span, and a late pass should only look without waiting. When TryTake returns false
            // the loop ends and the timeout exception follows.
            while (events.TryTake(out e, end - DateTime.Now > TimeSpan.Zero ? end - DateTime.Now : TimeSpan.Zero))
            {
                if (wanted(e))
                {
                    return e;
                }
            }
            throw new TimeoutException("The event waited for did not come.");
        }
    }
}
