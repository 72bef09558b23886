using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Seagull.Librarian.Properties;

namespace Seagull.Librarian.LocationSetup
{
  /// <summary>
  /// Locations that are folders, chosen in a folder browser that offers the vault when the
  /// location may lie there. Copying and moving take the content of local folders along.
  /// </summary>
  public class FolderStrategy : ILocationStrategy
  {
    private readonly string _caption;
    private readonly bool _allowVault;

    public FolderStrategy(string caption, bool allowVault)
    {
      _caption = caption;
      _allowVault = allowVault;
    }

    public LocationType LocationType
    {
      get { return LocationType.Folders; }
    }

    public LocationStatus Status(string path)
    {
      if (!SeagullDirectory.Exists(path)) return LocationStatus.NotFound;
      try
      {
        if (!IsVault(path)) Directory.GetFileSystemEntries(path);
        return LocationStatus.Exists;
      }
      catch (UnauthorizedAccessException)
      {
        return LocationStatus.Inaccessible;
      }
    }

    public bool SelectLocation(string currentPath, IWin32Window parent, out string newLocation)
    {
      using (FolderBrowser browser = new FolderBrowser { StartingFolder = currentPath, ShowVault = _allowVault, Title = _caption })
      {
        bool chosen = browser.Run(false, parent) == DialogResult.OK;
        newLocation = chosen ? browser.SelectedPath : null;
        return chosen;
      }
    }

    public bool Copy(string currentPath, IWin32Window parent, string newLocation)
    {
      return Transfer(currentPath, newLocation, false);
    }

    public bool Move(string currentPath, IWin32Window parent, string newLocation)
    {
      return Transfer(currentPath, newLocation, true);
    }

    public bool Exists(string path)
    {
      return SeagullDirectory.Exists(path);
    }

    public void Explore(string path)
    {
      OpenFolder(path);
    }

    /// <summary>
    /// Makes a local folder with the folders above it; a vault folder must exist already.
    /// </summary>
    public bool Create(string path)
    {
      if (IsVault(path)) return SeagullDirectory.Exists(path);
      try
      {
        Directory.CreateDirectory(path);
        return true;
      }
      catch (Exception exception)
      {
        Support.HandleException(exception);
        return false;
      }
    }

    /// <summary>
    /// Copies the files and subfolders of a local folder into the new one, then deletes the old
    /// folder when moving. A missing folder or a vault folder has nothing to take along; a folder
    /// cannot go into itself.
    /// </summary>
    private static bool Transfer(string from, string to, bool move)
    {
      if (IsVault(from) || IsVault(to) || !Directory.Exists(from)) return true;
      string source = Path.GetFullPath(from).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
      if ((Path.GetFullPath(to).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar).StartsWith(source, StringComparison.OrdinalIgnoreCase))
      {
        Support.ShowMessage(Resources.directoryNameExists, MessageBoxIcon.Warning);
        return false;
      }
      try
      {
        Directory.CreateDirectory(to);
        foreach (string folder in Directory.GetDirectories(source, "*", SearchOption.AllDirectories))
        {
          Directory.CreateDirectory(Path.Combine(to, folder.Substring(source.Length)));
        }
        foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
        {
          File.Copy(file, Path.Combine(to, file.Substring(source.Length)), true);
        }
        if (move) Directory.Delete(source, true);
        return true;
      }
      catch (Exception exception)
      {
        Support.HandleException(exception);
        return false;
      }
    }

    internal static bool IsVault(string path)
    {
      return RepositoryClientSupport.GetPathType(path) == RepositoryClientSupport.PathType.Vault;
    }

    /// <summary>
    /// Opens an existing local folder in the desktop's file browser.
    /// </summary>
    internal static void OpenFolder(string folder)
    {
      if (!IsVault(folder) && Directory.Exists(folder))
      {
        Process.Start(new ProcessStartInfo(folder) { UseShellExecute = true });
      }
    }
  }
}
