/*
 * Builds a temporary folder with one subfolder, one label document and one text file before each
 * test, and deletes it in Dispose, which xUnit calls after each test. SiteData reads that folder,
 * and FilteredSiteData wraps it with LabelFilter, which should pass on only the changes its filter
 * matches. The thumbnail test draws its own picture into the same folder. xUnit builds a new class
 * instance per test, so each test gets a new Guid-named folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using PrintStation.DocumentLibrary;
using PrintStation.DocumentLibrary.Events;
using Seagull.Drawing.Imaging;
using Seagull.Repository;
using Xunit;

namespace PrintStation.Tests
{
    /// <summary>
    /// A site's folder data over a folder of the file system, as the site reads and filters it,
    /// and the thumbnails of its documents.
    /// </summary>
    public class BrowsingTests : IDisposable
    {
        /// <summary>
        /// A new instance per test means a new folder, so tests do not share files.
        /// </summary>
        private readonly string _folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "PrintStationTests-" + Guid.NewGuid().ToString("N"));

        public BrowsingTests()
        {
            Directory.CreateDirectory(System.IO.Path.Combine(_folder, "Pallets"));
            File.WriteAllText(System.IO.Path.Combine(_folder, "Shipping.btw"), "<LabelFormatDocument/>");
            File.WriteAllText(System.IO.Path.Combine(_folder, "notes.txt"), "notes");
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Takes folders and label documents, as a site's file type filter does.
        /// </summary>
        private class LabelFilter : IRepositoryFilter
        {
            /// <summary>
            /// Every folder passes, and a file passes when its name ends in .btw in any case.
            /// </summary>
            public bool IsMatch(RepositoryItem item)
            {
                return item is RepositoryFolder || item.Name.EndsWith(".btw", StringComparison.OrdinalIgnoreCase);
            }
        }

        [Fact]
        public void FolderDataListsTheFolderAndTheFilteredViewPassesOnOnlyItsChanges()
        {
            SiteData data = new SiteData(null, _folder);
            // Folders and files are listed apart; the files are sorted here because the order
            // SiteData gives them is not what is asserted.
            Assert.Equal(new[] { "Pallets" }, data.Folders.Select(f => f.Name).ToArray());
            Assert.Equal(new[] { "Shipping.btw", "notes.txt" }, data.Files.Select(f => f.Name).OrderBy(n => n, StringComparer.Ordinal).ToArray());

            FilteredSiteData filtered = new FilteredSiteData(data, new LabelFilter());
            // The filtered view drops notes.txt but keeps the one folder.
            Assert.Equal("Shipping.btw", Assert.Single(filtered.Files).Name);
            Assert.Single(filtered.Folders);

            List<FilesChangedEventArgs> changes = new List<FilesChangedEventArgs>();
            EventHandler<FilesChangedEventArgs> handler = (sender, e) => changes.Add(e);
            filtered.FilesChanged += handler;
            string added = System.IO.Path.Combine(_folder, "Pallet.btw");
            File.WriteAllText(added, "<LabelFormatDocument/>");
            // Each file is written to disk before RepositoryFile.FromPath reads it and AddFile
            // takes it in.
            data.AddFile(RepositoryFile.FromPath(added, null));
            File.WriteAllText(System.IO.Path.Combine(_folder, "more.txt"), "more");
            data.AddFile(RepositoryFile.FromPath(System.IO.Path.Combine(_folder, "more.txt"), null));
            // Removal by name ignores case, and removing a name already gone returns false and
            // sends no change to the filtered view.
            Assert.True(data.RemoveFileByName("SHIPPING.BTW"));
            Assert.False(data.RemoveFileByName("Shipping.btw"));

            // Of the three changes, more.txt is filtered out, leaving the add of Pallet.btw and
            // then the delete of Shipping.btw, each reported by file name.
            Assert.Equal(new[] { LibraryChangeAction.Add, LibraryChangeAction.Delete }, changes.Select(c => c.ActionType).ToArray());
            Assert.Equal(new[] { "Pallet.btw", "Shipping.btw" }, changes.Select(c => c.FileName).ToArray());

            // After unsubscribing, adding again reaches no handler here, so the count stays at
            // two.
            filtered.FilesChanged -= handler;
            data.AddFile(RepositoryFile.FromPath(added, null));
            Assert.Equal(2, changes.Count);
        }

        [Fact]
        public void RemovingAFolderTellsItsPathAndAMissingFolderCannotBeRead()
        {
            SiteData data = new SiteData(null, _folder);
            FoldersChangedEventArgs change = null;
            data.FoldersChanged += (sender, e) => change = e;

            // Lower-case pallets still finds Pallets; the event gives the full path as FolderName
            // and the folder's data under its own cased name.
            Assert.True(data.RemoveFolderByName("pallets"));
            Assert.Equal(LibraryChangeAction.Delete, change.ActionType);
            Assert.Equal(System.IO.Path.Combine(_folder, "Pallets"), change.FolderName);
            Assert.Equal("Pallets", change.FolderData.Folder.Name);

            // Constructing SiteData over a folder that does not exist throws; the exact exception
            // type is left open.
            Assert.ThrowsAny<Exception>(() => new SiteData(null, System.IO.Path.Combine(_folder, "Missing")));
        }

        [Fact]
        public void ThumbnailIsTheDocumentsPictureOnTheBackgroundOrNoneForADocumentWithout()
        {
            string picture = System.IO.Path.Combine(_folder, "Logo.png");
            // A 40 by 20 solid red picture, so the thumbnail's centre and its top edge can be told
            // apart by colour.
            using (Bitmap bitmap = new Bitmap(40, 20))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.Red);
                }
                bitmap.Save(picture, ImageFormat.Png);
            }

            // Fitting the 2:1 picture into 100 by 100 leaves a 100 by 50 picture from y 25 to 75,
            // so (50,5) shows the background and (50,50) the picture.
            using (Bitmap thumbnail = (Bitmap)Thumbnail.Create(picture, Thumbnail.FileType.Document, Color.FromArgb(115, 115, 115), new Size(100, 100)))
            {
                Assert.Equal(new Size(100, 100), thumbnail.Size);
                Assert.Equal(Color.FromArgb(115, 115, 115).ToArgb(), thumbnail.GetPixel(50, 5).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), thumbnail.GetPixel(50, 50).ToArgb());
            }

            // A .btw document with no picture gives null rather than an empty image.
            Assert.Null(Thumbnail.Create(System.IO.Path.Combine(_folder, "Shipping.btw"), Thumbnail.FileType.Document, Color.Gray, new Size(100, 100)));
        }
    }
}
