// Stand-in for SecureBlackbox: SSH keys and the in-memory key storage, kept as SSH.NET key files.
using System;
using System.Collections.Generic;
using Renci.SshNet;

namespace SBSSHKeyStorage
{
    /// <summary>
    /// An SSH key: a private key loaded from a file for client authentication, or the host key a
    /// server presented.
    /// </summary>
    public class TElSSHKey
    {
        internal PrivateKeyFile PrivateKey { get; private set; }

        /// <summary>
        /// Loads a private key file (OpenSSH, PuTTY or SSH.com format). Returns 0 on success and 1
        /// when the file cannot be read or its content or password is wrong.
        /// </summary>
        public int LoadPrivateKey(string fileName, string password)
        {
            try
            {
                PrivateKey = string.IsNullOrEmpty(password) ? new PrivateKeyFile(fileName) : new PrivateKeyFile(fileName, password);
                return 0;
            }
            catch (Exception)
            {
                return 1;
            }
        }
    }

    public class TElSSHMemoryKeyStorage
    {
        private readonly List<TElSSHKey> _keys = new List<TElSSHKey>();

        public int Add(TElSSHKey key)
        {
            _keys.Add(key);
            return _keys.Count - 1;
        }

        internal IList<TElSSHKey> Keys
        {
            get { return _keys; }
        }
    }
}
