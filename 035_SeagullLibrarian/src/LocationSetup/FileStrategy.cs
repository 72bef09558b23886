using System;
using System.IO;
using System.Windows.Forms;

namespace Seagull.Librarian.LocationSetup
{
  /// <summary>
  /// Locations that are local files of one kind (a type name and an extension), chosen in a
  /// file dialog. A missing file is made with the kind's default content, or empty.
  /// </summary>
  public class FileStrategy : ILocationStrategy
  {
    private readonly string _caption;
    private readonly string _fileType;
    private readonly byte[] _defaultContent;

    public FileStrategy(string caption, string fileType, string extension, byte[] defaultContent = null)
    {
      _caption = caption;
      _fileType = fileType;
      Extension = extension;
      _defaultContent = defaultContent;
    }

    /// <summary>
    /// The extension of the kind, with its dot (".xml").
    /// </summary>
    public string Extension { get; private set; }

    public LocationType LocationType
    {
      get { return LocationType.Files; }
    }

    public LocationStatus Status(string path)
    {
      if (!File.Exists(path)) return LocationStatus.NotFound;
      try
      {
        using (File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
        {
        }
        return LocationStatus.Exists;
      }
      catch (UnauthorizedAccessException)
      {
        return LocationStatus.Inaccessible;
      }
    }

    public bool SelectLocation(string currentPath, IWin32Window parent, out string newLocation)
    {
      using (FileDialog dialog = new FileDialog { Title = _caption, Filter = _fileType + " (*" + Extension + ")|*" + Extension, DefaultExt = Extension, FileName = currentPath, OverwritePrompt = false })
      {
        bool chosen = dialog.Run(true, parent) == DialogResult.OK;
        newLocation = chosen ? dialog.FileName : null;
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
      return File.Exists(path);
    }

    public void Explore(string path)
    {
      FolderStrategy.OpenFolder(Path.GetDirectoryName(path));
    }

    public bool Create(string path)
    {
      if (File.Exists(path)) return true;
      try
      {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, _defaultContent ?? new byte[0]);
        return true;
      }
      catch (Exception exception)
      {
        Support.HandleException(exception);
        return false;
      }
    }

    /// <summary>
    /// Copies the file over any file at the new path, then deletes the old one when moving; a
    /// missing file has nothing to take along.
    /// </summary>
    private static bool Transfer(string from, string to, bool move)
    {
      if (!File.Exists(from)) return true;
      try
      {
        Directory.CreateDirectory(Path.GetDirectoryName(to));
        File.Copy(from, to, true);
        if (move) File.Delete(from);
        return true;
      }
      catch (Exception exception)
      {
        Support.HandleException(exception);
        return false;
      }
    }
  }
}
