/*
 * Round-trips every section of the security settings through SecurityModel. A model on a file that
 * does not exist starts disabled with no rights; it is filled in and saved, and a second model on
 * the same file must read every value back. Because the storage method is SharedFile with FileName
 * pointing at a second file, Save also writes that file, whose XML the test then checks. Each test
 * instance works in its own GUID-named temporary folder, which Dispose removes with its contents.
 */
using System;
using System.IO;
using System.Xml;
using Seagull.Security;
using Xunit;

namespace Seagull.Administration.Common.Tests
{
    public class SecurityModelTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public SecurityModelTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void SavedSettingsReadBackAndAreCopiedToTheSharedFile()
        {
            var file = Path.Combine(_folder, "SecuritySettings.xml");
            var shared = Path.Combine(_folder, "Shared.xml");

            // The file is not created yet, and the model still opens with default values.
            var model = new SecurityModel(file);
            Assert.False(model.IsSecurityEnabled);
            Assert.Empty(model.UserRights);

            model.IsSecurityEnabled = true;
            model.AllowLoginOverride = true;
            model.StorageMethod = SecurityStorageElement.MethodOption.SharedFile;
            model.ErrorHandlingMethod = SecurityStorageElement.ErrorHandlingOption.UseCachedPermissions;
            model.FileName = shared;
            // Allow and Deny are indexed by application, and they read back as unsigned values,
            // hence the u suffix in the asserts.
            var right = new UserRightElement("Admins", "LAB", "Administrators", "S-1-5-32-544", AccountType.Group);
            right.Allow[SecurityApplication.Security] = 0x7FFE;
            right.Deny[SecurityApplication.Security] = 0x1;
            // UserRights is keyed by SID, and the read-back right is looked up by the same SID.
            model.UserRights.Add(right.SID, right);
            // The date is given in UTC and compared after ToUniversalTime, so the check holds
            // whatever DateTimeKind the read date has.
            var key = new EncryptionKeyElement { EncryptionKeyName = "Key 1", CreationDate = new DateTime(2020, 5, 1, 8, 0, 0, DateTimeKind.Utc) };
            model.EncryptionKeys.Add(key);
            model.ActiveKey = key;
            model.EncryptDocuments = true;
            model.LoggingRights.Add(SecurityApplication.PrintStation, new ApplicationActionElement(SecurityApplication.PrintStation));
            model.Save();

            var read = new SecurityModel(file);
            Assert.True(read.IsSecurityEnabled);
            Assert.True(read.AllowLoginOverride);
            Assert.Equal(SecurityStorageElement.MethodOption.SharedFile, read.StorageMethod);
            Assert.Equal(SecurityStorageElement.ErrorHandlingOption.UseCachedPermissions, read.ErrorHandlingMethod);
            Assert.Equal(shared, read.FileName);
            var readRight = read.UserRights["S-1-5-32-544"];
            Assert.Equal(AccountType.Group, readRight.AccountType);
            Assert.Equal(0x7FFEu, readRight.Allow[SecurityApplication.Security]);
            Assert.Equal(0x1u, readRight.Deny[SecurityApplication.Security]);
            Assert.Equal("Key 1", read.ActiveKey.EncryptionKeyName);
            Assert.Equal(key.CreationDate, read.ActiveKey.CreationDate.ToUniversalTime());
            Assert.True(read.EncryptDocuments);
            Assert.True(read.LoggingRights.ContainsKey(SecurityApplication.PrintStation));
            // No digital signature rights were set, so they read back empty.
            Assert.Empty(read.DigitalSignatureRights);

            // The shared file holds the same settings, in the form the security manager reads.
            var document = new XmlDocument();
            document.Load(shared);
            // The shared file writes the flag as the text True, the method SharedFile as Shared,
            // and the Allow mask as hex with no prefix, so 0x7FFE becomes 7FFE.
            Assert.Equal("True", document.DocumentElement.GetAttribute("Enabled"));
            Assert.Equal("Shared", document.DocumentElement["SecurityStorage"].GetAttribute("Method"));
            Assert.Equal("7FFE", ((XmlElement)document.DocumentElement["UserRights"]["Group"].FirstChild).GetAttribute("Allow"));
        }
    }
}
