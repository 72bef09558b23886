/*
 * Tests DocumentMetadataUtility's file-size, date and default-user helpers under the invariant
 * culture. The constructor records the current culture and a snapshot of the current user's
 * UserInfo registry key, then switches to the invariant culture. Dispose puts the culture back,
 * deletes the temporary document and the key, and recreates the key from the snapshot if one was
 * taken. The temporary document path is unique per test and does not exist until a test writes it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Win32;
using Xunit;

namespace Seagull.Editors.Metadata.Tests
{
    /// <summary>
    /// What the document properties panel shows of a document's file and who the user is. The
    /// panel itself is WPF and followed through the code only; nothing in the code base hosts it.
    /// </summary>
    public class DocumentMetadataUtilityTests : IDisposable
    {
        /// <summary>
        /// This key under the current user supplies the default author and company.
        /// </summary>
        private const string OfficeUserInfo = @"Software\Microsoft\Office\Common\UserInfo";
        private readonly string _file = Path.Combine(Path.GetTempPath(), "MetadataTests-" + Guid.NewGuid().ToString("N") + ".btw");
        /// <summary>
        /// Field initialisers run before the constructor body, so this holds the culture as it was
        /// before the switch to invariant.
        /// </summary>
        private readonly CultureInfo _culture = Thread.CurrentThread.CurrentCulture;
        private readonly Tuple<string, object>[] _userInfo;

        public DocumentMetadataUtilityTests()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            // Null when the key does not exist, so Dispose then leaves it absent.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(OfficeUserInfo))
                _userInfo = key == null ? null : key.GetValueNames().Select(n => Tuple.Create(n, key.GetValue(n))).ToArray();
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = _culture;
            File.Delete(_file);
            // The false argument keeps this from throwing when a test never created the key.
            Registry.CurrentUser.DeleteSubKeyTree(OfficeUserInfo, false);
            if (_userInfo != null)
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(OfficeUserInfo))
                    foreach (Tuple<string, object> value in _userInfo)
                        key.SetValue(value.Item1, value.Item2);
        }

        /// <summary>
        /// 999 bytes stay a plain number. 1999 gives 1 KB, counted in whole thousands and rounded
        /// down. 2048000 gives 2048 KB, so the unit is 1000 bytes, not 1024.
        /// </summary>
        [Fact]
        public void SizesCountWholeThousands()
        {
            Assert.Equal("999", DocumentMetadataUtility.FormatFileSize(999));
            Assert.Equal("1 KB", DocumentMetadataUtility.FormatFileSize(1999));
            Assert.Equal("2048 KB", DocumentMetadataUtility.FormatFileSize(2048000));
        }

        [Fact]
        public void TimesOfTodayAndYesterdayAreNamedSo()
        {
            // Today and yesterday at 09:05 are shown by name plus the short time. An older date
            // falls back to its full ToString in the current culture.
            DateTime today = DateTime.Today.AddHours(9).AddMinutes(5);
            Assert.Equal("Today " + today.ToShortTimeString(), DocumentMetadataUtility.FormatDateTime(today));
            Assert.Equal("Yesterday " + today.ToShortTimeString(), DocumentMetadataUtility.FormatDateTime(today.AddDays(-1)));
            DateTime older = new DateTime(2020, 3, 4, 5, 6, 7, DateTimeKind.Local);
            Assert.Equal(older.ToString(), DocumentMetadataUtility.FormatDateTime(older));
        }

        [Fact]
        public void FileFacts_AreEmptyUntilTheDocumentIsSaved()
        {
            // A file that is not yet saved, or a null path, gives empty strings rather than an
            // error.
            Assert.Equal(string.Empty, DocumentMetadataUtility.GetFileSize(_file));
            Assert.Equal(string.Empty, DocumentMetadataUtility.GetCreatedTime(_file));
            Assert.Equal(string.Empty, DocumentMetadataUtility.GetLastModifiedTime(null));

            // 4500 bytes give 4 KB. The write time is set so the expected text is known.
            File.WriteAllBytes(_file, new byte[4500]);
            File.SetLastWriteTime(_file, new DateTime(2020, 3, 4, 5, 6, 7));

            Assert.Equal("4 KB", DocumentMetadataUtility.GetFileSize(_file));
            Assert.Equal(new DateTime(2020, 3, 4, 5, 6, 7).ToString(), DocumentMetadataUtility.GetLastModifiedTime(_file));
            // The creation time is not controlled here, so only that it is shown is checked.
            Assert.NotEqual(string.Empty, DocumentMetadataUtility.GetCreatedTime(_file));
        }

        [Fact]
        public void FileFacts_FollowTheDocumentWhenItIsSavedAgain()
        {
            File.WriteAllBytes(_file, new byte[4500]);
            File.SetLastWriteTime(_file, new DateTime(2020, 3, 4, 5, 6, 7));
            Assert.Equal("4 KB", DocumentMetadataUtility.GetFileSize(_file));
            Assert.Equal(new DateTime(2020, 3, 4, 5, 6, 7).ToString(), DocumentMetadataUtility.GetLastModifiedTime(_file));

            // 7500 bytes give 7 KB, and the new time is reported, so both are read from the file
            // again on each call.
            File.WriteAllBytes(_file, new byte[7500]);
            File.SetLastWriteTime(_file, new DateTime(2021, 4, 5, 6, 7, 8));
            Assert.Equal("7 KB", DocumentMetadataUtility.GetFileSize(_file));
            Assert.Equal(new DateTime(2021, 4, 5, 6, 7, 8).ToString(), DocumentMetadataUtility.GetLastModifiedTime(_file));
        }

        [Fact]
        public void DefaultAuthorAndCompany_ComeFromTheOfficeUserInfo()
        {
            // Without that key the user's account name is taken and the directory asked in the
            // background (no directory services on Mono; followed through the code only).
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(OfficeUserInfo))
            {
                key.SetValue("UserName", "Ann Author");
                key.SetValue("Company", "");
            }

            // The defaults are read straight after the call. Here the key exists, so its values
            // are used, and an empty Company stays empty.
            DocumentMetadataUtility.RetreiveUserInfoAsync();

            Assert.Equal("Ann Author", DocumentMetadataUtility.DefaultUserName);
            Assert.Equal("", DocumentMetadataUtility.DefaultCompanyName);
        }
    }
}
