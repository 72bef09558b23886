/*
 * Opens one SFTP session per operation. Run builds a client from the settings merged with the
 * path's URI, opens it, passes it to the work and closes it on return or failure. Authentication
 * is by password and keyboard, plus public key when a key file is named. Failures become
 * RepositoryException, except those already of that type and NotSupportedException. List is a
 * helper used on a client that is already open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SBSftpCommon;
using SBSimpleSftp;
using SBSSHKeyStorage;
using Seagull.Repository.Exceptions;
using Seagull.Repository.Properties;

namespace Seagull.Repository.Repositories.SFTP
{
    /// <summary>
    /// One SFTP session for a file or folder operation, logged in as the repository settings (or
    /// the path's user information) say: with the private key file when one is named, else with
    /// user name and password.
    /// </summary>
    internal sealed class SFTP_Client : IDisposable
    {
        /// <summary>
        /// Flag values combined into AuthenticationTypes. Password and keyboard are always on, and
        /// public key is added once a key file loads.
        /// </summary>
        private const int AuthTypePublicKey = 2;
        private const int AuthTypePassword = 4;
        private const int AuthTypeKeyboard = 16;

        private readonly TElSimpleSFTPClient _client = new TElSimpleSFTPClient();

        static SFTP_Client()
        {
            SFTPUtilities.ApplySecureBlackBoxLicense();
        }

        private SFTP_Client(string path, RepositorySettings settings)
        {
            // Null settings become defaults before the path's URI is merged in.
            settings = settings ?? new RepositorySettings();
            settings.MergeUriSettings(new Uri(path));
            _client.Address = settings.Connection.Server;
            // -1 marks no port, which leaves the client's own default in place.
            if (settings.Connection.Port != -1)
            {
                _client.Port = settings.Connection.Port;
            }
            _client.KeyStorage = new TElSSHMemoryKeyStorage();
            _client.OnKeyValidate += (object sender, TElSSHKey key, ref bool validate) => validate = true;
            _client.Username = settings.Authorization.UserName;
            _client.Password = settings.Authorization.Password.Value;
            _client.AuthenticationTypes = AuthTypePassword | AuthTypeKeyboard;

            if (!string.IsNullOrWhiteSpace(settings.Authorization.PublicKeyFile))
            {
                var key = new TElSSHKey();
                // The password doubles as the key file's passphrase. Any nonzero result is the
                // load error and stops construction.
                int result = key.LoadPrivateKey(settings.Authorization.PublicKeyFile, settings.Authorization.Password.Value);
                if (result != 0)
                {
                    throw new RepositoryException($"Public key file {settings.Authorization.PublicKeyFile} could not be loaded due to error {result}");
                }
                _client.KeyStorage.Add(key);
                _client.AuthenticationTypes |= AuthTypePublicKey;
            }
            else if (string.IsNullOrWhiteSpace(settings.Authorization.UserName))
            {
                // Without a key file a user name is required, so a password alone is not enough.
                throw new RepositoryException($"Could not connect to SFTP server {settings.Connection.Server}. Details Username or public key was not provided");
            }
        }

        /// <summary>
        /// Runs the work on a session opened for the path; failures of the server throw
        /// RepositoryException.
        /// </summary>
        public static T Run<T>(string path, RepositorySettings settings, Func<TElSimpleSFTPClient, T> work)
        {
            try
            {
                // The constructor runs inside the try. Its RepositoryException passes through
                // unchanged, and other setup errors, such as a malformed URI, are wrapped.
                using (var session = new SFTP_Client(path, settings))
                {
                    session._client.Open();
                    return work(session._client);
                }
            }
            catch (RepositoryException)
            {
                // Repository errors thrown by the work keep their type.
                throw;
            }
            catch (Exception ex) when (!(ex is NotSupportedException))
            {
                // NotSupportedException passes through; every other failure is wrapped with its
                // message.
                throw new RepositoryException(ex.Message, ex);
            }
        }

        public static void Run(string path, RepositorySettings settings, Action<TElSimpleSFTPClient> work)
        {
            Run<object>(path, settings, client =>
            {
                work(client);
                return null;
            });
        }

        /// <summary>
        /// The entries of the remote folder, without "." and "..".
        /// </summary>
        public static List<TElSftpFileInfo> List(TElSimpleSFTPClient client, string folderPath)
        {
            var entries = new ArrayList();
            // ListDirectory fills an untyped list, which is then cast entry by entry.
            client.ListDirectory(folderPath, entries);
            return entries.Cast<TElSftpFileInfo>().Where(e => e.Name != "." && e.Name != "..").ToList();
        }

        public void Dispose()
        {
            // Called when Run leaves its using block, on failure as well.
            _client.Close();
        }
    }
}
