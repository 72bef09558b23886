namespace Seagull.Administration.Common
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using Caliburn.Micro;
    using Seagull.Security;

    /// <summary>
    /// The security settings as the console's security pages edit them: read from the settings
    /// file of this computer when created, written back by <see cref="Save"/> (and copied to the
    /// shared settings file when the settings are shared).
    /// </summary>
    public class SecurityModel : PropertyChangedBase
    {
        private readonly string _fileName;

        private bool _isSecurityEnabled;
        private bool _allowLoginOverride;
        private SecurityStorageElement.MethodOption _storageMethod;
        private SecurityStorageElement.ErrorHandlingOption _errorHandlingMethod;
        private string _sharedFileName;
        private bool _encryptDocuments;
        private EncryptionKeyElement _activeKey;

        /// <summary>
        /// Initializes a new instance of the SecurityModel class from the settings file of this
        /// computer.
        /// </summary>
        public SecurityModel()
            : this(SecurityManager.LocalSecurityFile)
        {
        }

        /// <summary>
        /// Initializes a new instance of the SecurityModel class from a settings file; a missing
        /// file gives the settings of a computer where security is not set up.
        /// </summary>
        internal SecurityModel(string fileName)
        {
            _fileName = fileName;
            UserRights = new Dictionary<string, UserRightElement>();
            // The names and formats are those SecurityManager reads.
            var settings = File.Exists(_fileName) ? SecuritySettings.Load(_fileName) : new SecuritySettings();
            _isSecurityEnabled = settings.Enabled;
            _storageMethod = settings.Storage.Method;
            _errorHandlingMethod = settings.Storage.ErrorHandling;
            _sharedFileName = settings.Storage.FileName;
            _allowLoginOverride = settings.AllowLoginOverride;
            foreach (var right in settings.UserRights)
            {
                UserRights[right.SID] = right;
            }

            _encryptDocuments = settings.EncryptDocuments;
            EncryptionKeys = settings.EncryptionKeys;
            _activeKey = EncryptionKeys.FirstOrDefault(k => k.EncryptionKeyName == settings.ActiveKeyName);
            LoggingRights = settings.LoggingRights;
            DigitalSignatureRights = settings.DigitalSignatureRights;
        }

        public bool IsSecurityEnabled
        {
            get { return _isSecurityEnabled; }
            set { _isSecurityEnabled = value; NotifyOfPropertyChange(() => IsSecurityEnabled); }
        }

        public bool AllowLoginOverride
        {
            get { return _allowLoginOverride; }
            set { _allowLoginOverride = value; NotifyOfPropertyChange(() => AllowLoginOverride); }
        }

        public SecurityStorageElement.MethodOption StorageMethod
        {
            get { return _storageMethod; }
            set { _storageMethod = value; NotifyOfPropertyChange(() => StorageMethod); }
        }

        public SecurityStorageElement.ErrorHandlingOption ErrorHandlingMethod
        {
            get { return _errorHandlingMethod; }
            set { _errorHandlingMethod = value; NotifyOfPropertyChange(() => ErrorHandlingMethod); }
        }

        /// <summary>
        /// Gets or sets the shared settings file, used when the settings are shared.
        /// </summary>
        public string FileName
        {
            get { return _sharedFileName; }
            set { _sharedFileName = value; NotifyOfPropertyChange(() => FileName); }
        }

        public bool EncryptDocuments
        {
            get { return _encryptDocuments; }
            set { _encryptDocuments = value; NotifyOfPropertyChange(() => EncryptDocuments); }
        }

        /// <summary>
        /// Gets or sets the key documents are encrypted with; null for none.
        /// </summary>
        public EncryptionKeyElement ActiveKey
        {
            get { return _activeKey; }
            set { _activeKey = value; NotifyOfPropertyChange(() => ActiveKey); }
        }

        public IList<EncryptionKeyElement> EncryptionKeys { get; private set; }

        /// <summary>
        /// Gets the rights of each account or group, by SID.
        /// </summary>
        public IDictionary<string, UserRightElement> UserRights { get; private set; }

        /// <summary>
        /// Gets the applications whose actions are logged.
        /// </summary>
        public IDictionary<SecurityApplication, ApplicationActionElement> LoggingRights { get; private set; }

        /// <summary>
        /// Gets the applications whose actions need an electronic signature.
        /// </summary>
        public IDictionary<SecurityApplication, ApplicationActionElement> DigitalSignatureRights { get; private set; }

        /// <summary>
        /// Writes the settings to the settings file of this computer, and to the shared file when
        /// the settings are shared.
        /// </summary>
        public void Save()
        {
            var document = new XmlDocument();
            var root = Add(document, "Security", "Enabled", IsSecurityEnabled.ToString());
            var storage = Add(root, "SecurityStorage",
                              "Method", StorageMethod == SecurityStorageElement.MethodOption.SharedFile ? "Shared" : StorageMethod == SecurityStorageElement.MethodOption.Database ? "Database" : "Local");
            storage.SetAttribute("ErrorHandling", ErrorHandlingMethod == SecurityStorageElement.ErrorHandlingOption.UseCachedPermissions ? "Cache" : "Deny");
            storage.SetAttribute("FileName", FileName ?? string.Empty);
            Add(root, "SecurityOptions", "AllowLoginOverride", AllowLoginOverride.ToString());

            var rights = Add(root, "UserRights");
            foreach (var right in UserRights.Values)
            {
                var account = Add(rights, right.AccountType.ToString(), "Name", right.Name ?? string.Empty);
                account.SetAttribute("Domain", right.Domain ?? string.Empty);
                account.SetAttribute("Caption", right.Caption ?? string.Empty);
                account.SetAttribute("SID", right.SID ?? string.Empty);
                foreach (var application in right.Allow.Keys.Union(right.Deny.Keys))
                {
                    uint allow, deny;
                    right.Allow.TryGetValue(application, out allow);
                    right.Deny.TryGetValue(application, out deny);
                    var applicationRights = Add(account, "ApplicationRights", "Application", ((uint)application).ToString(CultureInfo.InvariantCulture));
                    applicationRights.SetAttribute("Allow", allow.ToString("X", CultureInfo.InvariantCulture));
                    applicationRights.SetAttribute("Deny", deny.ToString("X", CultureInfo.InvariantCulture));
                }
            }

            var keys = Add(root, "EncryptionKeys", "Active", ActiveKey == null ? string.Empty : ActiveKey.EncryptionKeyName);
            keys.SetAttribute("EncryptDocuments", EncryptDocuments.ToString());
            foreach (var key in EncryptionKeys)
            {
                Add(keys, "EncryptionKey", "Name", key.EncryptionKeyName)
                    .SetAttribute("Created", key.CreationDate.ToString("o", CultureInfo.InvariantCulture));
            }

            SaveApplications(Add(root, "Logging"), LoggingRights.Values);
            SaveApplications(Add(root, "ElectronicSignatures"), DigitalSignatureRights.Values);

            Directory.CreateDirectory(Path.GetDirectoryName(_fileName));
            document.Save(_fileName);
            if (StorageMethod == SecurityStorageElement.MethodOption.SharedFile && !string.IsNullOrWhiteSpace(FileName) && !SecurityManager.IsLocalSecurityFile(FileName))
            {
                document.Save(FileName);
            }
        }

        private static void SaveApplications(XmlElement element, IEnumerable<ApplicationActionElement> applications)
        {
            foreach (var application in applications)
            {
                Add(element, "ApplicationActions", "Application", ((uint)application.Application).ToString(CultureInfo.InvariantCulture))
                    .SetAttribute("Actions", application.Actions.ToString("X", CultureInfo.InvariantCulture));
            }
        }

        private static XmlElement Add(XmlNode parent, string name, string attribute = null, string value = null)
        {
            var document = parent as XmlDocument ?? parent.OwnerDocument;
            var element = document.CreateElement(name);
            if (attribute != null)
            {
                element.SetAttribute(attribute, value);
            }

            parent.AppendChild(element);
            return element;
        }
    }
}
