using System.Windows.Forms;

namespace Seagull.Editors.Script
{
    /// <summary>
    /// The store of script library files (.btvbs), supplied by the host. Libraries are named by
    /// their full path; a library may live in a vault, where it is checked out before editing.
    /// </summary>
    public interface IScriptLibraryFile
    {
        bool Exists(string name);

        /// <summary>Reads a library's code; false when it cannot be read.</summary>
        bool Open(string name, out string text);

        /// <summary>Writes a library's code, creating the file when it does not exist.</summary>
        void Save(string name, string text);

        void Delete(string name);

        void Rename(string name, string newName);

        bool IsVault(string name);

        bool IsCheckedOut(string name);

        /// <summary>Checks a vault library out, asking the user first; false when it was not checked out.</summary>
        bool CheckOut(string name);

        void CheckIn(string name);

        void ShowProperties(IWin32Window owner, string name);
    }

    /// <summary>
    /// Chooses files for the editor's import and export, supplied by the host. Each method returns
    /// the chosen path, or null when the user cancels.
    /// </summary>
    public interface IFileBrowser
    {
        string ShowOpenDialog(IWin32Window owner, string title, string filter);

        string ShowSaveDialog(IWin32Window owner, string title, string filter, string fileName);
    }
}
