// Stand-in for SecureBlackbox: the simple SFTP client and its file entries, handed on to SSH.NET.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Renci.SshNet;
using Renci.SshNet.Sftp;
using SBSftpCommon;
using SBSSHKeyStorage;

namespace SBSftpCommon
{
    /// <summary>
    /// The attributes of a remote entry. IncludedAttributes tells which of them the server sent:
    /// SizeAttribute and MTimeAttribute are the bits of Size and MTime.
    /// </summary>
    public class TElSftpFileAttributes
    {
        internal const int SizeAttribute = 1;
        internal const int MTimeAttribute = 128;

        public int IncludedAttributes { get; internal set; }

        public long Size { get; internal set; }

        public DateTime MTime { get; internal set; }

        public bool Directory { get; internal set; }

        public bool IsAttributeIncluded(int attribute)
        {
            return (IncludedAttributes & attribute) == attribute;
        }
    }

    public class TElSftpFileInfo
    {
        public TElSftpFileInfo()
        {
            Attributes = new TElSftpFileAttributes();
        }

        public string Name { get; internal set; }

        public TElSftpFileAttributes Attributes { get; private set; }
    }
}

namespace SBSimpleSftp
{
    public delegate void TSSHKeyValidateEvent(object Sender, TElSSHKey ServerKey, ref bool Validate);

    /// <summary>
    /// A blocking SFTP client. AuthenticationTypes is a set of bits: 2 public key (the keys of
    /// KeyStorage), 4 password, 16 keyboard-interactive (answered with Password). The server's key
    /// is trusted only when an OnKeyValidate handler sets Validate.
    /// </summary>
    public class TElSimpleSFTPClient
    {
        private const int AuthPublicKey = 2;
        private const int AuthPassword = 4;
        private const int AuthKeyboard = 16;

        private readonly object _sync = new object();
        private SftpClient _client;

        public TElSimpleSFTPClient()
        {
            Port = 22;
        }

        public string Address { get; set; }

        public int Port { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public int AuthenticationTypes { get; set; }

        public TElSSHMemoryKeyStorage KeyStorage { get; set; }

        /// <summary>
        /// True serializes calls from several threads on this client.
        /// </summary>
        public bool ThreadSafe { get; set; }

        public event TSSHKeyValidateEvent OnKeyValidate;

        public bool Active
        {
            get { return _client != null && _client.IsConnected; }
        }

        public void Open()
        {
            Run(() =>
            {
                var methods = new List<AuthenticationMethod>();
                if ((AuthenticationTypes & AuthPublicKey) != 0 && KeyStorage != null)
                {
                    IPrivateKeySource[] keys = KeyStorage.Keys.Where(k => k.PrivateKey != null).Select(k => (IPrivateKeySource)k.PrivateKey).ToArray();
                    if (keys.Length > 0)
                        methods.Add(new PrivateKeyAuthenticationMethod(Username, keys));
                }
                if ((AuthenticationTypes & AuthPassword) != 0)
                    methods.Add(new PasswordAuthenticationMethod(Username, Password ?? string.Empty));
                if ((AuthenticationTypes & AuthKeyboard) != 0)
                {
                    var keyboard = new KeyboardInteractiveAuthenticationMethod(Username);
                    keyboard.AuthenticationPrompt += (sender, e) =>
                    {
                        foreach (var prompt in e.Prompts)
                            prompt.Response = Password ?? string.Empty;
                    };
                    methods.Add(keyboard);
                }

                var client = new SftpClient(new ConnectionInfo(Address, Port, Username, methods.ToArray()));
                client.HostKeyReceived += (sender, e) =>
                {
                    bool validate = false;
                    TSSHKeyValidateEvent handler = OnKeyValidate;
                    if (handler != null)
                        handler(this, new TElSSHKey(), ref validate);
                    e.CanTrust = validate;
                };
                try
                {
                    client.Connect();
                }
                catch
                {
                    client.Dispose();
                    throw;
                }

                Close();
                _client = client;
            });
        }

        public void Close()
        {
            Run(() =>
            {
                if (_client != null)
                {
                    _client.Dispose();
                    _client = null;
                }
            });
        }

        /// <summary>
        /// Adds a TElSftpFileInfo to list for every entry of the remote directory, "." and ".."
        /// included.
        /// </summary>
        public void ListDirectory(string path, ArrayList list)
        {
            ListDirectory(path, list, null, false, true, true);
        }

        /// <summary>
        /// Lists the entries of the remote directory: files whose names match mask ('*' and '?'
        /// wildcards, every file when the mask is empty) when includeFiles, and every directory
        /// when includeDirectories.
        /// </summary>
        public void ListDirectory(string path, ArrayList list, string mask, bool caseSensitive, bool includeFiles, bool includeDirectories)
        {
            Regex pattern = string.IsNullOrEmpty(mask) ? null :
                new Regex("^" + Regex.Escape(mask).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", caseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase);

            Run(() =>
            {
                if (!Active)
                    throw new InvalidOperationException("The SFTP connection is not open.");

                foreach (ISftpFile entry in _client.ListDirectory(path))
                {
                    bool wanted = entry.IsDirectory ? includeDirectories : includeFiles && (pattern == null || pattern.IsMatch(entry.Name));
                    if (!wanted)
                        continue;

                    var info = new TElSftpFileInfo { Name = entry.Name };
                    info.Attributes.Directory = entry.IsDirectory;
                    info.Attributes.Size = entry.Length;
                    info.Attributes.MTime = entry.LastWriteTimeUtc;
                    info.Attributes.IncludedAttributes = TElSftpFileAttributes.SizeAttribute | TElSftpFileAttributes.MTimeAttribute;
                    list.Add(info);
                }
            });
        }

        /// <summary>
        /// Writes the remote file's content to the stream.
        /// </summary>
        public void DownloadStream(string remotePath, System.IO.Stream destination)
        {
            Run(() => Client.DownloadFile(remotePath, destination));
        }

        /// <summary>
        /// Replaces the remote file's content with what is left of the stream.
        /// </summary>
        public void UploadStream(System.IO.Stream source, string remotePath)
        {
            Run(() => Client.UploadFile(source, remotePath, true));
        }

        public void RemoveFile(string remotePath)
        {
            Run(() => Client.DeleteFile(remotePath));
        }

        public void MakeDirectory(string remotePath)
        {
            Run(() => Client.CreateDirectory(remotePath));
        }

        public void RemoveDirectory(string remotePath)
        {
            Run(() => Client.DeleteDirectory(remotePath));
        }

        public void RenameFile(string oldPath, string newPath)
        {
            Run(() => Client.RenameFile(oldPath, newPath));
        }

        /// <summary>
        /// True when a file or directory is at the remote path.
        /// </summary>
        public bool FileExists(string remotePath)
        {
            bool exists = false;
            Run(() => exists = Client.Exists(remotePath));
            return exists;
        }

        private SftpClient Client
        {
            get
            {
                if (!Active)
                    throw new InvalidOperationException("The SFTP connection is not open.");
                return _client;
            }
        }

        private void Run(Action action)
        {
            if (!ThreadSafe)
            {
                action();
                return;
            }

            lock (_sync)
            {
                action();
            }
        }
    }
}
