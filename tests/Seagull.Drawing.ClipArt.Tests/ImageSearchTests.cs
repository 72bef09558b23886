/*
 * Drives ImageSearchController with FakeCollection added beside its online collection, and
 * collects what its events report. The constructor subscribes to results, finish and cancel,
 * guarding each list with a lock because events arrive on pool threads; results keep only the
 * fake's items. Tests fill the fake's batches, start a search and release Go. They then wait on
 * Done or poll with WaitFor before checking the shown items, the fake's recorded searches and
 * preview requests, and the controller's counters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using Seagull.Drawing.ClipArt.Collections;
using Seagull.Drawing.ClipArt.Collections.OpenClipArt;
using Xunit;

namespace Seagull.Drawing.ClipArt.Tests
{
    /// <summary>
    /// The search behind the clip art dialog, run the way the dialog runs it (no parent control:
    /// events come on pool threads), on a collection of the test's own pictures. The dialog's
    /// own online collection takes part too; without internet it just finishes with an error,
    /// and a search term nobody has drawn finds nothing in it otherwise.
    /// </summary>
    public class ImageSearchTests
    {
        private readonly string _term = "clipart-test-" + Guid.NewGuid().ToString("N");
        private readonly FakeCollection _collection = new FakeCollection();
        private readonly ImageSearchController _controller = new ImageSearchController(null);
        private readonly List<PictureCollectionItem> _shown = new List<PictureCollectionItem>();
        private readonly List<OnFinishEventArgs> _finished = new List<OnFinishEventArgs>();
        private readonly List<object> _canceledBy = new List<object>();

        public ImageSearchTests()
        {
            _controller.AddNewCollection(_collection);
            _controller.OnSearchResultUpdate += (sender, e) =>
            {
                lock (_shown)
                    _shown.AddRange(e.ResultSet.Where(_collection.IsOfCollectionItemType));
            };
            _controller.OnSearchFinished += (sender, e) =>
            {
                lock (_finished)
                    _finished.Add(e);
            };
            _controller.OnSearchCanceled += (sender, e) =>
            {
                lock (_canceledBy)
                    _canceledBy.Add(sender);
            };
        }

        /// <summary>
        /// Polls every 20 ms up to 500 times, about ten seconds, then asserts once more so that a
        /// timeout fails the test.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 500 && !condition(); i++)
                Thread.Sleep(20);
            Assert.True(condition());
        }

        private string[] Shown()
        {
            lock (_shown)
                return _shown.Select(i => i.Name).ToArray();
        }

        [Fact]
        public void SearchShowsEachBatch_AndTheResultsFetchTheirPicturesWhenFirstShown()
        {
            // The first item carries creator, pubDate and link metadata that the result's
            // properties read later.
            _collection.Batches.Add(new List<PictureCollectionItem> { FakeCollection.Item("cat", "creator", "Ann", "pubDate", "2014-01-02", "link", "http://example/cat"), FakeCollection.Item("dog") });
            _collection.Batches.Add(new List<PictureCollectionItem> { FakeCollection.Item("broken") });

            _controller.Search(_term, false);
            _collection.Go.Set();
            Assert.True(_collection.Done.Wait(TimeSpan.FromSeconds(10)));

            // Both batches are shown in order, 2 + 1 = 3 items, matching NumberOfCurrentResults.
            Assert.Equal(new[] { "cat", "dog", "broken" }, Shown());
            Assert.Equal(3, _controller.NumberOfCurrentResults);
            // The fake was searched once, with this term and with refresh off.
            Assert.Equal(_term, _collection.Searches.Single()[0]);
            Assert.Equal(false, _collection.Searches.Single()[1]);
            lock (_finished)
                Assert.Contains(_collection.Finished, _finished);

            // A result asks for its thumbnail when first shown, a placeholder meanwhile.
            ClipArtImage cat = ClipArtImage.FromPictureCollectionItem(Dispatcher.CurrentDispatcher, _shown[0], _controller);
            List<string> changed = new List<string>();
            cat.PropertyChanged += (sender, e) => { lock (changed) changed.Add(e.PropertyName); };
            ClipArtImageContainer placeholder = cat.Thumbnail;
            Assert.Equal(ClipArtImageContainer.State.Downloading, placeholder.ImageState);
            Assert.Null(placeholder.Image);
            // The picture arrives on another thread and is signalled by PropertyChanged for
            // Thumbnail, which this loop waits for.
            WaitFor(() => { lock (changed) return changed.Contains("Thumbnail"); });
            Assert.Equal(ClipArtImageContainer.State.Valid, cat.Thumbnail.ImageState);
            // A thumbnail is asked for at 200x200, and the fake returns a blank bitmap of exactly
            // that size.
            Assert.Equal(new Size(200, 200), cat.Thumbnail.Image.Size);
            // Author, Created and Link come from the creator, pubDate and link metadata. With no
            // description entry, Description is empty text.
            Assert.Equal("Ann", cat.Author);
            Assert.Equal("2014-01-02", cat.Created);
            Assert.Equal("http://example/cat", cat.Link);
            Assert.Equal(string.Empty, cat.Description);

            // A refreshed search fetches each picture anew once; a picture that cannot be had
            // shows as invalid.
            ClipArtImage broken = ClipArtImage.FromPictureCollectionItem(Dispatcher.CurrentDispatcher, _shown[2], _controller, true);
            broken.PropertyChanged += (sender, e) => { lock (changed) changed.Add("broken " + e.PropertyName); };
            Assert.Equal(ClipArtImageContainer.State.Downloading, broken.Preview.ImageState);
            WaitFor(() => { lock (changed) return changed.Contains("broken Preview"); });
            // The fake returns no image for broken, which leaves the preview Invalid rather than
            // Valid.
            Assert.Equal(ClipArtImageContainer.State.Invalid, broken.Preview.ImageState);
            lock (_collection.PreviewRequests)
                Assert.Equal(new[] { "cat 200x200", "broken 1600x1600 refresh" }, _collection.PreviewRequests);
        }

        [Fact]
        public void ANewSearch_CancelsTheOneRunning()
        {
            _collection.Batches.Add(new List<PictureCollectionItem> { FakeCollection.Item("old") });
            _collection.Batches.Add(new List<PictureCollectionItem> { FakeCollection.Item("never shown") });
            // Resetting this makes the first search pause after its first batch.
            _collection.AfterFirstBatch.Reset();
            _controller.Search(_term, false);
            _collection.Go.Set();
            WaitFor(() => Shown().Length == 1);

            // A second search, with refresh on, starts while the first one is paused.
            _controller.Search(_term + "-2", true);
            // Once released, the first search checks its canceler before the second batch and
            // stops.
            _collection.AfterFirstBatch.Set();

            WaitFor(() => { lock (_canceledBy) return _canceledBy.Contains(_controller); });
            WaitFor(() => { lock (_finished) return _finished.Any(f => f.SearchTerm == _term + "-2" && f.Error == null); });
            Assert.Equal(true, _collection.Searches.Last()[1]);
            // old appears twice, once per search. never shown comes only from the second search,
            // because the first was canceled before its second batch.
            Assert.Equal(new[] { "old", "old", "never shown" }, Shown());
        }

        [Fact]
        public void ResultsBeyondTheLimit_AreNotShownAndStopTheSearch()
        {
            // With a limit of 3 and batches of 2, the second batch brings the total to 4.
            _controller.ResultLimit = 3;
            for (int i = 0; i < 3; i++)
                _collection.Batches.Add(new List<PictureCollectionItem> { FakeCollection.Item("a" + i), FakeCollection.Item("b" + i) });

            _controller.Search(_term, false);
            _collection.Go.Set();
            Assert.True(_collection.Done.Wait(TimeSpan.FromSeconds(10)));

            // The batch that reaches the limit is dropped too.
            Assert.Equal(new[] { "a0", "b0" }, Shown());
            Assert.True(_collection.Canceled);
            // The count is 4: the shown batch plus the dropped one. The third batch never comes,
            // because the fake saw the cancel first.
            Assert.Equal(4, _controller.NumberOfCurrentResults);
        }

        [Fact]
        public void APreviewNeedsASize_AndSomewhereToGo()
        {
            PictureCollectionItem item = FakeCollection.Item("cat");
            Image received = null;
            OnImagePreview callback = image => received = image;

            // With no size given and none set on the controller the call throws, and a null
            // callback throws a plain Exception.
            Assert.Throws<ArgumentNullException>(() => _controller.GetImagePreviewForItem(item, Size.Empty, false, callback));
            Assert.Throws<Exception>(() => _controller.GetImagePreviewForItem(item, new Size(10, 10), false, null));

            // Without a size of its own the preview takes the controller's.
            _controller.PreviewImageSize = new Size(30, 20);
            _controller.GetImagePreviewForItem(item, Size.Empty, false, callback);
            // The callback may come later, so the result is polled for.
            WaitFor(() => received != null);
            Assert.Equal(new Size(30, 20), received.Size);
        }

        [Fact]
        public void CachedPictures_AreKeyedByNameIdAndLargerSide()
        {
            // The key is name_id_NxN with N the larger side, so a 200x150 bitmap gives
            // cat_7_200x200.
            Assert.Equal("cat_7_200x200", new OpenClipArtImageCacheItem("cat", new Bitmap(200, 150), 7).GetKey());
            Assert.Equal("cat_7_1600x1600", new OpenClipArtImageCacheItem("cat", new Size(1600, 1600), 7).GetKey());
            // An empty size gives no key, so asking for one throws.
            Assert.Throws<Exception>(() => new OpenClipArtImageCacheItem("cat", Size.Empty, 7).GetKey());
        }
    }
}
