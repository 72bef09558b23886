using System.Windows.Forms;

namespace Seagull.Librarian.LocationSetup
{
  /// <summary>
  /// Whether a location is a folder or a file.
  /// </summary>
  public enum LocationType
  {
    Folders,
    Files,
    // The name the file list uses.
    File = Files
  }

  /// <summary>
  /// What is found at a location's path.
  /// </summary>
  public enum LocationStatus
  {
    Unknown,
    Exists,
    NotFound,
    Inaccessible,
    // The names some value converters use.
    LocationExists = Exists,
    LocationNotFound = NotFound,
    LocationInaccessible = Inaccessible
  }

  /// <summary>
  /// How the locations of one kind are chosen, checked, filled and shown.
  /// </summary>
  public interface ILocationStrategy
  {
    LocationType LocationType { get; }

    LocationStatus Status(string path);

    /// <summary>
    /// Lets the user choose a location, starting at the current one; false when cancelled.
    /// </summary>
    bool SelectLocation(string currentPath, IWin32Window parent, out string newLocation);

    /// <summary>
    /// Copies what is at the current location to the new one; false when that failed.
    /// </summary>
    bool Copy(string currentPath, IWin32Window parent, string newLocation);

    /// <summary>
    /// Moves what is at the current location to the new one; false when that failed.
    /// </summary>
    bool Move(string currentPath, IWin32Window parent, string newLocation);

    bool Exists(string path);

    /// <summary>
    /// Shows the location's folder in the file browser of the desktop.
    /// </summary>
    void Explore(string path);

    /// <summary>
    /// Makes sure the location exists; false when it cannot be made.
    /// </summary>
    bool Create(string path);
  }
}
