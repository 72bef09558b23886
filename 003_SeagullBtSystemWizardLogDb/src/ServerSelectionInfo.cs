using System;

namespace Seagull.BtSystem.Wizard.LogDb
{
    /// <summary>
    /// A database server and how to log in to it, as the server page keeps it per server and the
    /// most recently used list keeps it in the registry. Two entries are equal when their server
    /// names are, in any case.
    /// </summary>
    internal class ServerSelectionInfo
    {
        /// <summary>
        /// Separates the fields of the registry text: name, authentication, user.
        /// </summary>
        private const char cnSeparator = '|';

        public string Name { get; set; }
        public ESqlAuthenticationType Authentication { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// The Windows account shown for Windows authentication.
        /// </summary>
        public string WindowsUser { get; set; }

        public ServerSelectionInfo()
        {
            Clear();
        }

        /// <summary>
        /// Empties every field but WindowsUser and selects Windows authentication.
        /// </summary>
        public void Clear()
        {
            Name = string.Empty;
            Authentication = ESqlAuthenticationType.Windows;
            User = string.Empty;
            Password = string.Empty;
        }

        public void CopyFrom(ServerSelectionInfo other)
        {
            Name = other.Name;
            Authentication = other.Authentication;
            User = other.User;
            Password = other.Password;
            WindowsUser = other.WindowsUser;
        }

        public override bool Equals(object obj)
        {
            ServerSelectionInfo other = obj as ServerSelectionInfo;
            return other != null && string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return (Name ?? string.Empty).ToUpperInvariant().GetHashCode();
        }

        /// <summary>
        /// The registry text "name|authentication|user". The password is not kept.
        /// </summary>
        public override string ToString()
        {
            return string.Join(cnSeparator.ToString(), Name, (int)Authentication, User);
        }

        /// <summary>
        /// Reads the registry text of ToString. Returns false, changing nothing, for text without
        /// a server name or with an unknown authentication.
        /// </summary>
        public bool FromString(string text)
        {
            string[] fields = (text ?? string.Empty).Split(cnSeparator);
            int authentication;
            if (fields.Length != 3 || string.IsNullOrWhiteSpace(fields[0]) ||
                !int.TryParse(fields[1], out authentication) ||
                !Enum.IsDefined(typeof(ESqlAuthenticationType), authentication))
            {
                return false;
            }

            Name = fields[0];
            Authentication = (ESqlAuthenticationType)authentication;
            User = fields[2];
            Password = string.Empty;
            return true;
        }
    }
}
