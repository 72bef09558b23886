/*
 * Checks how the provider named in Provider splits settings between a shared file under the common
 * application data folder and a per-user file under the roaming application data folder. The
 * constructor keeps the text of both files and deletes them, so every test starts from defaults.
 * Dispose writes that text back, or removes a file, and its folder if empty, when none existed.
 * StationSettings declares the application- and user-scoped properties, and the tests save through
 * it, inspect the XML and read back through a second instance.
 */
using System;
using System.Configuration;
using System.IO;
using System.Xml;
using PrintStation.Support;
using Xunit;

namespace PrintStation.Tests
{
    /// <summary>
    /// The station's settings files through its settings provider: the shared file for the
    /// administrator's options, the user's file for the last session. The files of this machine
    /// are put back afterwards.
    /// </summary>
    public class SettingsTests : IDisposable
    {
        /// <summary>
        /// ApplicationSettingsBase resolves this assembly-qualified name to create the provider, so
        /// it must match the provider's type and assembly exactly.
        /// </summary>
        private const string Provider = "PrintStation.Support.ConfigSettingsProvider, PrintStation";
        /// <summary>
        /// The paths come from the running user's special folders, so the tests touch that user's
        /// real files; this is why they are saved and restored.
        /// </summary>
        private static readonly string SharedFile = SettingsFile(Environment.SpecialFolder.CommonApplicationData);
        private static readonly string UserFile = SettingsFile(Environment.SpecialFolder.ApplicationData);
        private readonly string _savedShared;
        private readonly string _savedUser;

        public SettingsTests()
        {
            _savedShared = File.Exists(SharedFile) ? File.ReadAllText(SharedFile) : null;
            _savedUser = File.Exists(UserFile) ? File.ReadAllText(UserFile) : null;
            File.Delete(SharedFile);
            File.Delete(UserFile);
        }

        public void Dispose()
        {
            Restore(SharedFile, _savedShared);
            Restore(UserFile, _savedUser);
        }

        private static string SettingsFile(Environment.SpecialFolder folder)
        {
            return Path.Combine(Environment.GetFolderPath(folder), "Seagull", "Print Station", "Settings.config");
        }

        /// <summary>
        /// A null saved text means no file existed beforehand, so the file is deleted. Its folder
        /// goes too if nothing else remains; the delete is not recursive, so parent folders stay.
        /// </summary>
        private static void Restore(string file, string saved)
        {
            if (saved == null)
            {
                File.Delete(file);
                if (Directory.GetFileSystemEntries(Path.GetDirectoryName(file)).Length == 0)
                {
                    Directory.Delete(Path.GetDirectoryName(file));
                }
            }
            else
            {
                File.WriteAllText(file, saved);
            }
        }

        [SettingsProvider(Provider)]
        private class StationSettings : ApplicationSettingsBase
        {
            /// <summary>
            /// Stored as XML, the PrintSites object turns up in the shared file as
            /// Settings/DocumentLibraries/DocumentLibrary elements. The element names therefore
            /// come from PrintSites, not from this property's name.
            /// </summary>
            [ApplicationScopedSetting]
            [SettingsSerializeAs(SettingsSerializeAs.Xml)]
            public PrintSites PublicLibraries
            {
                get { return (PrintSites)this["PublicLibraries"]; }
                set { this["PublicLibraries"] = value; }
            }

            [ApplicationScopedSetting]
            [DefaultSettingValue("")]
            public string SiteTitle
            {
                get { return (string)this["SiteTitle"]; }
                set { this["SiteTitle"] = value; }
            }

            /// <summary>
            /// This is the only user-scoped setting, so it must appear in the user's file and never
            /// in the shared one.
            /// </summary>
            [UserScopedSetting]
            [DefaultSettingValue("")]
            public string LastSitePathShown
            {
                get { return (string)this["LastSitePathShown"]; }
                set { this["LastSitePathShown"] = value; }
            }

            /// <summary>
            /// AdminPassword is application-scoped like SiteTitle, but the second test shows the
            /// provider reads it and leaves it out when writing.
            /// </summary>
            [ApplicationScopedSetting]
            [DefaultSettingValue("")]
            public string AdminPassword
            {
                get { return (string)this["AdminPassword"]; }
                set { this["AdminPassword"] = value; }
            }
        }

        [Fact]
        public void SitesAndOptionsAreSharedAndTheSessionIsTheUsers()
        {
            StationSettings settings = new StationSettings();
            // With both files deleted, the declared default, the empty string, comes back.
            Assert.Equal(string.Empty, settings.SiteTitle);
            PrintSites sites = new PrintSites();
            PrintSiteData site = new PrintSiteData { Name = "Shipping", Location = "/labels/shipping", FilterString = "*.btw", IsPublicRootFolder = false };
            site.ValidVisibleUsers.Add(new UserAccountInfo { DisplayName = "Packers", SID = "S-1-5-32-545" });
            sites.PrintSiteDataCollection.Add(site);
            settings.PublicLibraries = sites;
            settings.SiteTitle = "Dock 4";
            settings.LastSitePathShown = "/labels/shipping/pallets";
            // One Save writes both files, and each file gets only the settings of its own scope.
            settings.Save();

            XmlDocument shared = new XmlDocument();
            shared.Load(SharedFile);
            Assert.Equal("Dock 4", shared.SelectSingleNode("Settings/SiteTitle").InnerText);
            Assert.NotNull(shared.SelectSingleNode("Settings/DocumentLibraries/DocumentLibrary[@Name='Shipping']"));
            Assert.Null(shared.SelectSingleNode("Settings/LastSitePathShown"));
            Assert.Contains("/labels/shipping/pallets", File.ReadAllText(UserFile));

            // A fresh instance reads from disk, so the asserts check the round trip and not cached
            // values.
            StationSettings read = new StationSettings();
            PrintSiteData readSite = Assert.Single(read.PublicLibraries.PrintSiteDataCollection);
            // The test never sets Id, yet it must come back unchanged.
            Assert.Equal(site.Id, readSite.Id);
            Assert.Equal("*.btw", readSite.FilterString);
            Assert.False(readSite.IsPublicRootFolder);
            Assert.Equal("S-1-5-32-545", Assert.Single(readSite.ValidVisibleUsers).SID);
            Assert.Equal("/labels/shipping/pallets", read.LastSitePathShown);
        }

        [Fact]
        public void APasswordInTheSettingsFileIsReadButNeverWrittenBack()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SharedFile));
            File.WriteAllText(SharedFile, "<?xml version=\"1.0\" encoding=\"utf-8\"?><Settings><AdminPassword>secret</AdminPassword><SiteTitle>Dock 4</SiteTitle></Settings>");

            StationSettings settings = new StationSettings();
            Assert.Equal("secret", settings.AdminPassword);
            // Only a user setting changes, yet the shared file is rewritten: the title survives in
            // it while the password is dropped.
            settings.LastSitePathShown = "/labels";
            settings.Save();

            string shared = File.ReadAllText(SharedFile);
            Assert.DoesNotContain("secret", shared);
            Assert.Contains("Dock 4", shared);
        }
    }
}
