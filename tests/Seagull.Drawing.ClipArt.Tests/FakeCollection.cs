/*
 * Acts as a collection the search controller drives, recording each search's arguments and each
 * preview request for the test. StartSearch runs on the controller's thread and waits on Go. It
 * then raises OnUpdateResults per batch, checking the canceler before each one and waiting on
 * AfterFirstBatch after each. Finally it raises OnCancel or OnFinish and sets Done. Tests fill
 * Batches before setting Go.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using Seagull.Drawing.ClipArt.Collections;

namespace Seagull.Drawing.ClipArt.Tests
{
    /// <summary>
    /// A picture collection on the test's own pictures (no internet here). A search waits until
    /// the test lets it go, then reports its batches one by one, stopping when canceled; the test
    /// may hold it after the first batch. Previews are blank bitmaps of the size asked for, none
    /// for an item named "broken".
    /// </summary>
    public class FakeCollection : IPictureCollection
    {
        /// <summary>
        /// StartSearch reads this without a lock, so it must be filled before Go is set.
        /// </summary>
        public readonly List<List<PictureCollectionItem>> Batches = new List<List<PictureCollectionItem>>();
        public readonly ManualResetEventSlim Go = new ManualResetEventSlim();
        /// <summary>
        /// Starts set, so batches follow one another unless a test resets it.
        /// </summary>
        public readonly ManualResetEventSlim AfterFirstBatch = new ManualResetEventSlim(true);
        public readonly ManualResetEventSlim Done = new ManualResetEventSlim();
        public readonly List<object[]> Searches = new List<object[]>();
        public readonly List<string> PreviewRequests = new List<string>();
        public OnFinishEventArgs Finished;
        public bool Canceled;

        public event SearchResults OnUpdateResults;
        public event EventHandler OnCancel;
        public event OnFinishEventHandler OnFinish;

        public static PictureCollectionItem Item(string name, params string[] metaData)
        {
            // Metadata comes as name and value pairs, and a trailing odd name is ignored, so five
            // strings give two entries.
            FakeItem item = new FakeItem { Name = name, PreviewUri = "file:///" + name + ".svg" };
            for (int i = 0; i + 1 < metaData.Length; i += 2)
                item.MetaData[metaData[i]] = metaData[i + 1];
            return item;
        }

        public void StartSearch(object data)
        {
            // Index 0 is the search term, 1 the flag passed back with the results, and 2 the
            // canceler.
            object[] args = (object[])data;
            lock (Searches)
                Searches.Add(args);
            ImageSearchCanceler canceler = (ImageSearchCanceler)args[2];
            // Waits at most ten seconds, after which the search runs even if Go was never set.
            Go.Wait(TimeSpan.FromSeconds(10));
            foreach (List<PictureCollectionItem> batch in Batches)
            {
                if (canceler.IsCanceled)
                {
                    Canceled = true;
                    OnCancel(this, EventArgs.Empty);
                    Done.Set();
                    return;
                }
                OnUpdateResults(this, new OnSearchResultsEventArgs((string)args[0], (bool)args[1], batch));
                AfterFirstBatch.Wait(TimeSpan.FromSeconds(10));
            }
            Finished = new OnFinishEventArgs((string)args[0], null);
            OnFinish(this, Finished);
            Done.Set();
        }

        public Image GetPreviewImage(PictureCollectionItem item, bool refresh, Size size)
        {
            // Recorded as name, then WxH, then refresh when asked, for example cat 200x200.
            lock (PreviewRequests)
                PreviewRequests.Add(item.Name + " " + size.Width + "x" + size.Height + (refresh ? " refresh" : ""));
            return item.Name == "broken" ? null : new Bitmap(size.Width, size.Height);
        }

        public bool IsOfCollectionItemType(PictureCollectionItem item)
        {
            return item is FakeItem;
        }

        private class FakeItem : PictureCollectionItem
        {
        }
    }
}
