namespace Seagull.Librarian
{
  /// <summary>
  /// The kind of drive a location is on; Librarian is a path into the document vault.
  /// </summary>
  public enum SeagullDriveType
  {
    UnknownType,
    NoRootDirectory,
    Removable,
    Fixed,
    Network,
    CDRom,
    Ram,
    Librarian
  }
}
