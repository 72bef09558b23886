using System.Windows.Forms;
using Seagull.Librarian.Properties;

namespace Seagull.Librarian
{
    /// <summary>
    /// Asks before a file is saved over a file the vault holds.
    /// </summary>
    public static class VaultOverwritePrompt
    {
        public enum VaultDialogResults
        {
            /// <summary>Nobody was asked.</summary>
            None,
            OverwriteFile,
            Cancel
        }

        /// <summary>
        /// Asks whether the vault file is overwritten with the file being saved.
        /// </summary>
        public static VaultDialogResults Show(IWin32Window owner, string vaultPath, string fileName)
        {
            string message = string.Format(Resources.vaultOverwritePrompt, vaultPath, fileName);
            return MessageBox.Show(owner, message, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes
                ? VaultDialogResults.OverwriteFile
                : VaultDialogResults.Cancel;
        }
    }
}
