using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Seagull.Librarian.Properties;

namespace Seagull.Librarian.LocationSetup
{
  /// <summary>
  /// Holds the location settings of applications, each known by application and name. Values
  /// inside one of the user's special folders are kept relative to it, beginning with the
  /// folder's token, e.g. "%Documents%\BarTender\Label Formats". A setting's default is the
  /// folder (or file) of its name in the application's folder of the user's documents.
  /// </summary>
  public abstract class LocationManager
  {
    /// <summary>
    /// The special folders values may be relative to: token, folder, name shown.
    /// </summary>
    internal static readonly Tuple<string, Environment.SpecialFolder, string>[] SpecialFolders =
    {
      Tuple.Create("%Desktop%", Environment.SpecialFolder.Desktop, Resources.desktop),
      Tuple.Create("%Documents%", Environment.SpecialFolder.MyDocuments, Resources.documents),
      Tuple.Create("%Pictures%", Environment.SpecialFolder.MyPictures, Resources.pictures),
      Tuple.Create("%ProgramData%", Environment.SpecialFolder.CommonApplicationData, Resources.programData),
      Tuple.Create("%UserProfile%", Environment.SpecialFolder.UserProfile, Resources.userProfile)
    };

    private readonly Dictionary<string, LocationSetting> _settings = new Dictionary<string, LocationSetting>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Every setting held.
    /// </summary>
    protected IEnumerable<LocationSetting> Settings
    {
      get { return _settings.Values; }
    }

    /// <summary>
    /// The setting of the application's location, made with its default when new.
    /// </summary>
    public LocationSetting GetSetting(string application, string name)
    {
      string key = application + "\\" + name;
      LocationSetting setting;
      if (!_settings.TryGetValue(key, out setting))
      {
        setting = new LocationSetting(application, name, Path.Combine("%Documents%", application, name));
        _settings.Add(key, setting);
      }
      return setting;
    }

    /// <summary>
    /// The full path of the application's location: the user's value, else the default.
    /// </summary>
    public string GetLocation(string application, string name)
    {
      LocationSetting setting = GetSetting(application, name);
      return ResolveRelativePath(setting.UserValue ?? setting.DefaultValue);
    }

    /// <summary>
    /// The full path of a value: a leading token becomes its special folder.
    /// </summary>
    public string ResolveRelativePath(string value)
    {
      return Resolve(value);
    }

    /// <summary>
    /// The value to keep for a path: the innermost special folder holding it becomes its token.
    /// </summary>
    public string GetRelativePath(string path)
    {
      if (string.IsNullOrEmpty(path)) return path;
      var folders = SpecialFolders.Select(f => new { Token = f.Item1, Path = Environment.GetFolderPath(f.Item2).TrimEnd(Path.DirectorySeparatorChar) })
        .Where(f => f.Path.Length > 0).OrderByDescending(f => f.Path.Length);
      foreach (var folder in folders)
      {
        if (path.Equals(folder.Path, StringComparison.OrdinalIgnoreCase) ||
          path.StartsWith(folder.Path + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
        {
          return folder.Token + path.Substring(folder.Path.Length);
        }
      }
      return path;
    }

    /// <summary>
    /// Keeps the user's values.
    /// </summary>
    public abstract void SaveSettings();

    internal static string Resolve(string value)
    {
      Tuple<string, Environment.SpecialFolder, string> folder = Find(value);
      return folder == null ? value : Environment.GetFolderPath(folder.Item2) + value.Substring(folder.Item1.Length);
    }

    /// <summary>
    /// The special folder whose token the value begins with; null for none.
    /// </summary>
    internal static Tuple<string, Environment.SpecialFolder, string> Find(string value)
    {
      return value == null ? null : SpecialFolders.FirstOrDefault(f => value.StartsWith(f.Item1, StringComparison.OrdinalIgnoreCase));
    }
  }
}
