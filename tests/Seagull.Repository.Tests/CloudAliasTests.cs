/*
 * Writes a fixed storage-account list to this machine's accounts file before each test and
 * restores the previous file afterwards, then checks how repository paths resolve through it.
 * xUnit builds a new instance per test, so every test starts from the same four accounts: one
 * Amazon S3 account reached as "ShopLabels", two Dropbox accounts "Box" and "Archive", and one
 * WebDAV account. The tests expect the storage kind to come from the account named in the path,
 * not from the path's prefix, and an unknown account to be refused.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Seagull.CloudStorage;
using Seagull.CloudStorage.AmazonS3;
using Seagull.Framework.Encryption;
using Seagull.Repository.Exceptions;
using Seagull.Repository.Repositories.AmazonS3;
using Seagull.Services.StorageSite.Accounts;
using Xunit;

namespace Seagull.Repository.Tests
{
    /// <summary>
    /// Writes the storage site's account list of this machine for the test and puts the old one back.
    /// </summary>
    public class CloudAliasTests : IDisposable
    {
        /// <summary>
        /// Text of the accounts file as it was before the test, or null when there was none;
        /// Dispose uses this to choose between deleting and rewriting.
        /// </summary>
        private readonly string _saved;

        public CloudAliasTests()
        {
            string file = CloudAccounts.AccountsFilePath;
            _saved = File.Exists(file) ? File.ReadAllText(file) : null;
            // The settings folder may not exist yet on a fresh machine, and File.Create would then
            // fail.
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
            // "Shop Labels" is only the display name; paths use UrlAccountName "ShopLabels". The
            // two Dropbox accounts let the watcher test tell which account a path selects.
            var accounts = new List<StorageAccount>
            {
                new AmazonS3StorageAccount { AccountName = "Shop Labels", UrlAccountName = "ShopLabels", IDKey = "id", SecretKey = new EncryptedString { Value = "key" } },
                new CloudStorageAccount(CloudStorageAccountType.Dropbox) { AccountName = "Box" },
                new CloudStorageAccount(CloudStorageAccountType.Dropbox) { AccountName = "Archive" },
                new WebDavStorageAccount { AccountName = "Dav", Host = "dav.example" }
            };
            using (FileStream stream = File.Create(file))
            {
                // The list is declared with the base type, so each derived account class must be
                // named here or XmlSerializer cannot write the entries.
                new XmlSerializer(typeof(List<StorageAccount>), new[] { typeof(AmazonS3StorageAccount), typeof(CloudStorageAccount), typeof(WebDavStorageAccount) })
                    .Serialize(stream, accounts);
            }
        }

        public void Dispose()
        {
            // Null means the test created the file, so it is removed rather than left behind empty
            // or changed.
            if (_saved == null)
            {
                File.Delete(CloudAccounts.AccountsFilePath);
            }
            else
            {
                File.WriteAllText(CloudAccounts.AccountsFilePath, _saved);
            }
        }

        [Fact]
        public void CloudPathOpensTheStorageOfItsAccount()
        {
            // The lowercase "box" in the second path still has to match the account "Box".
            Assert.Equal(StorageAccountType.AmazonS3, Repository.GetCloudAccountType("cloud://ShopLabels/bucket/in"));
            Assert.Equal(StorageAccountType.Dropbox, Repository.GetCloudAccountType("cloud://box/Labels"));

            RepositoryFolder folder = RepositoryFolder.FromPath("cloud://ShopLabels/bucket/in/", null);
            Assert.Equal("AmazonS3_Folder", folder.GetType().Name);
            // A cloud path keeps its trailing slash in FullName, unlike the dropbox path checked
            // further down.
            Assert.Equal("cloud://ShopLabels/bucket/in/", folder.FullName);
            Assert.Equal("in", folder.Name);
            // The folder's authorization carries the URL account name, not the display name.
            Assert.Equal("ShopLabels", folder.Settings.Authorization.UserName);

            RepositoryFile file = RepositoryFile.FromPath("cloud://ShopLabels/bucket/in/a.btw");
            Assert.IsType<AmazonS3_File>(file);
            Assert.Equal("a.btw", file.Name);

            Assert.Equal("Dropbox_Folder", RepositoryFolder.FromPath("cloud://Box/Labels").GetType().Name);
            // With the dropbox prefix, the trailing slash is dropped from FullName.
            Assert.Equal("dropbox://Box/Labels", RepositoryFolder.FromPath("dropbox://Box/Labels/").FullName);
            Assert.Equal("WebDav_File", RepositoryFile.FromPath("webdav://dav.example/labels/a.btw").GetType().Name);
            using (RepositoryWatcher watcher = RepositoryWatcher.CreateInstance("cloud://Box/Labels"))
            {
                Assert.Equal("Dropbox_Watcher", watcher.GetType().Name);
                // The watcher reports its path exactly as given, cloud prefix included.
                Assert.Equal("cloud://Box/Labels", watcher.Path);
            }
        }

        [Fact]
        public void PrefixDoesNotOverruleTheAccountKind()
        {
            // "ShopLabels" is an Amazon S3 account, so the dropbox prefix still yields an Amazon
            // S3 folder.
            Assert.Equal("AmazonS3_Folder", RepositoryFolder.FromPath("dropbox://ShopLabels/bucket").GetType().Name);
        }

        [Fact]
        public void FileRefusesASharedClientOfAnotherRegionAndLeavesTheClientsRegionAlone()
        {
            var client = new AmazonS3Client("ShopLabels") { Region = "eu-west-1" };
            // A file in the client's own region is accepted.
            new AmazonS3_File("amazon://ShopLabels/bucket/a.btw?region=eu-west-1", null, client);

            // A second file asking for another region must throw and leave the shared client in
            // eu-west-1.
            Assert.Throws<ArgumentException>(() => new AmazonS3_File("amazon://ShopLabels/other/b.btw?region=us-west-2", null, client));
            Assert.Equal("eu-west-1", client.Region);
        }

        [Fact]
        public void NewFolderWithTheCloudPrefixIsMadeInTheStorageOfItsAccount()
        {
            // Assert.Throws requires the exact type Exception, not a subclass.
            var ex = Assert.Throws<Exception>(() => RepositoryFolder.NewFolder("cloud://ShopLabels/", null));
            Assert.Equal("The path names no bucket.", ex.Message);
        }

        [Fact]
        public void DropboxWatcherListsTheAccountOfThePathItWasGivenLast()
        {
            // The collection lets the test wait, with a timeout, for errors that the watcher may
            // raise on another thread.
            var errors = new BlockingCollection<RepositoryWatcherErrorEventArgs>();
            using (RepositoryWatcher watcher = RepositoryWatcher.CreateInstance("dropbox://Box/Labels"))
            {
                watcher.NotifyFilter = NotifyFilters.FileName;
                watcher.Error += (sender, e) => errors.Add(e);
                RepositoryWatcherErrorEventArgs error;

                watcher.EnableRaisingEvents = true;
                // Each enabling is expected to report an error within 20 seconds whose message
                // names the account in quotes.
                Assert.True(errors.TryTake(out error, TimeSpan.FromSeconds(20)));
                Assert.Contains("\"Box\"", error.GetException().Message);

                // After the path changes, the second error must name "Archive", which shows that
                // the watcher uses the account of its latest path.
                watcher.Path = "dropbox://Archive/Labels";
                watcher.EnableRaisingEvents = true;
                Assert.True(errors.TryTake(out error, TimeSpan.FromSeconds(20)));
                Assert.Contains("\"Archive\"", error.GetException().Message);
            }
        }

        [Fact]
        public void UnknownAccountIsRefused()
        {
            // Opening a folder throws for an unknown account, while GetCloudAccountType returns
            // Unknown instead of throwing.
            var ex = Assert.Throws<RepositoryException>(() => RepositoryFolder.FromPath("cloud://Nobody/in"));
            Assert.Contains("Nobody", ex.Message);
            Assert.Equal(StorageAccountType.Unknown, Repository.GetCloudAccountType("amazon://Nobody/in"));
        }
    }
}
