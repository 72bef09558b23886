using System;
using System.IO;

namespace Seagull.Librarian.Core {
    /// <summary>
    /// A subclass of EventArgs; this provides infromation for the VaultWatcher's events.
    /// </summary>
    public class VaultWatcherArgs : EventArgs
    {
        /// <summary>
        /// Set only by the constructors; OldPath on the rename subclass is the only value that can
        /// be changed later.
        /// </summary>
        private VaultItem m_vaultItem;
        private TransactionType m_transactionType;
        private string m_message;
	    private string m_path;

        /// <summary>
        /// Gets the item affected by the event.
        /// </summary>
        /// <value>The item affected by the event.</value>
        public VaultItem Item
        {
            get { return m_vaultItem; }
        }

        /// <summary>
        /// Gets the transaction type.
        /// </summary>
        /// <value>The transaction type.</value>
        public TransactionType TypeOfTransaction
        {
            get { return m_transactionType; }
        }

        /// <summary>
        /// Gets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message
        {
            get { return m_message; }
        }

        /// <summary>
        /// Gets the path.
        /// </summary>
        /// <value>The path.</value>
	    public string Path
	    {
            get { return m_path; }
	    }

        /// <summary>
        /// Constructs a new VaultWatcherArgs object.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="path">The path.</param>
        /// <param name="action">The action.</param>
        /// <param name="comment">The comment.</param>
        public VaultWatcherArgs(VaultItem item, string path, TransactionType action, string comment)
        {
            m_vaultItem = item;
            m_path = path;
            m_transactionType = action;
            // The comment is exposed as Message.
            m_message = comment;
        }

        /// <summary>
        /// Constructs a new VaultWatcherArgs object for a folder.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <param name="path">The path.</param>
        /// <param name="action">The action.</param>
        public VaultWatcherArgs(VaultItem folder, string path, TransactionType action)
        {
            // This form leaves Message null.
            m_path = path;
            m_vaultItem = folder;
            m_transactionType = action;
        }

        /// <summary>
        /// Constructs a new VaultWatcherArgs.
        /// </summary>
        /// <param name="message">The message.</param>
        public VaultWatcherArgs(string message)
        {
            // This form leaves Item and Path null and TypeOfTransaction at the enum's zero value.
            m_message = message;
        }
    }

    /// <summary>
    /// A subclass of VaultWatcherArgs; provides additional information for the VaultWatcher's fileRenamed event.
    /// </summary>
    public class VaultWatcherRenameArgs : VaultWatcherArgs {
        /// <summary>
        /// For renames, Path holds the new name and OldPath holds the previous one.
        /// </summary>
        private string m_oldPath;

        /// <summary>
        /// Gets or sets the old path.
        /// </summary>
        /// <value>The old path.</value>
        public string OldPath {
            get { return m_oldPath; }
            set { m_oldPath = value; }
        }

        /// <summary>
        /// Constructs a new VaultWatcherRenameArgs.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="newFileName">Name of the new file.</param>
        /// <param name="oldFileName">Name of the old file.</param>
        /// <param name="action">The action.</param>
        /// <param name="comment">The comment.</param>
        public VaultWatcherRenameArgs(VaultItem file, string newFileName, string oldFileName,
            TransactionType action, string comment)
            : base(file, newFileName, action, comment) {
            m_oldPath = oldFileName;
        }
    }
}
