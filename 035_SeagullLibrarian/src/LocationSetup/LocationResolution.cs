using System;

namespace Seagull.Librarian.LocationSetup
{
  /// <summary>
  /// Turns location values into what the user sees: the full path, or the value with its
  /// special folder named.
  /// </summary>
  public class LocationResolution
  {
    /// <summary>
    /// The value with a leading token replaced by the name of its special folder, e.g.
    /// "Documents\BarTender\Label Formats".
    /// </summary>
    public string GetDisplayValue(string value)
    {
      Tuple<string, Environment.SpecialFolder, string> folder = LocationManager.Find(value);
      return folder == null ? value : folder.Item3 + value.Substring(folder.Item1.Length);
    }

    /// <summary>
    /// The full path of the value.
    /// </summary>
    public string GetFullPath(string value)
    {
      return LocationManager.Resolve(value);
    }
  }
}
