using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Seagull.Librarian.Properties;

namespace Seagull.Librarian.LocationSetup
{
  /// <summary>
  /// The locations one program lets the user set up, each a setting of the manager with the
  /// strategy of its kind. Choices stay pending in the locations until committed. The locations'
  /// values, and the content of file locations, can be exported to and imported from XML files.
  /// </summary>
  public class LocationSetup
  {
    private readonly List<SetupLocation> _locations = new List<SetupLocation>();
    private readonly Dictionary<SetupLocation, ILocationStrategy> _strategies = new Dictionary<SetupLocation, ILocationStrategy>();

    public LocationSetup(string name, LocationManager manager)
    {
      Name = name;
      Manager = manager;
    }

    public string Name { get; private set; }

    public LocationManager Manager { get; private set; }

    public IEnumerable<SetupLocation> Locations
    {
      get { return _locations; }
    }

    /// <summary>
    /// Adds the application's location. A file location's default is named after it, with the
    /// extension of its kind.
    /// </summary>
    public SetupLocation AddSetupLocation(string application, string name, int settingId, string localizedName, ILocationStrategy strategy)
    {
      LocationSetting setting = Manager.GetSetting(application, name);
      FileStrategy file = strategy as FileStrategy;
      if (file != null && !setting.DefaultValue.EndsWith(file.Extension, StringComparison.OrdinalIgnoreCase))
      {
        setting.DefaultValue += file.Extension;
      }
      SetupLocation location = new SetupLocation(this, setting, settingId, localizedName, strategy);
      _locations.Add(location);
      _strategies.Add(location, strategy);
      return location;
    }

    /// <summary>
    /// Whether the location may be set to the path: a path is needed, and a file location's
    /// must have the extension of its kind.
    /// </summary>
    public bool ValidateSelection(SetupLocation location, string newLocation)
    {
      FileStrategy file = _strategies[location] as FileStrategy;
      if (string.IsNullOrWhiteSpace(newLocation) ||
        (file != null && !string.Equals(Path.GetExtension(newLocation), file.Extension, StringComparison.OrdinalIgnoreCase)))
      {
        Support.ShowMessage(Resources.invalidFileName, MessageBoxIcon.Warning);
        return false;
      }
      return true;
    }

    /// <summary>
    /// Writes the current value of every location (none for a default) to the file:
    /// &lt;Locations Name="..."&gt;&lt;Location Application="..." Name="..." Value="..." /&gt;...
    /// </summary>
    public void ExportLocations(string file)
    {
      new XDocument(new XElement("Locations", new XAttribute("Name", Name), _locations.Select(l => new XElement("Location",
        new XAttribute("Application", l.Setting.Application), new XAttribute("Name", l.Setting.Name),
        l.CurrentUserValue == null ? null : new XAttribute("Value", l.CurrentUserValue))))).Save(file);
    }

    /// <summary>
    /// Takes the values the file holds for locations of this setup as their pending choices (no
    /// value: back to the default).
    /// </summary>
    public void ImportLocations(string file)
    {
      foreach (XElement element in XDocument.Load(file).Root.Elements("Location"))
      {
        SetupLocation location = Find(element);
        if (location != null) location.SetPendingValue((string)element.Attribute("Value"));
      }
    }

    /// <summary>
    /// Writes the content of the given file locations to the file, Base64-encoded:
    /// &lt;Settings&gt;&lt;File Application="..." Name="..."&gt;...&lt;/File&gt;...; missing files are left out.
    /// </summary>
    public void ExportSettings(string file, IEnumerable<SetupLocation> locations)
    {
      new XDocument(new XElement("Settings", locations.Where(l => l.LocationType == LocationType.Files && File.Exists(l.CurrentPath))
        .Select(l => new XElement("File", new XAttribute("Application", l.Setting.Application), new XAttribute("Name", l.Setting.Name),
          Convert.ToBase64String(File.ReadAllBytes(l.CurrentPath)))))).Save(file);
    }

    /// <summary>
    /// Writes the content the file holds back to the file locations of this setup it names.
    /// </summary>
    public void ImportSettings(string file)
    {
      foreach (XElement element in XDocument.Load(file).Root.Elements("File"))
      {
        SetupLocation location = Find(element);
        if (location == null || location.LocationType != LocationType.Files) continue;
        Directory.CreateDirectory(Path.GetDirectoryName(location.CurrentPath));
        File.WriteAllBytes(location.CurrentPath, Convert.FromBase64String(element.Value));
      }
    }

    private SetupLocation Find(XElement element)
    {
      return _locations.FirstOrDefault(l => string.Equals(l.Setting.Application, (string)element.Attribute("Application"), StringComparison.OrdinalIgnoreCase) &&
        string.Equals(l.Setting.Name, (string)element.Attribute("Name"), StringComparison.OrdinalIgnoreCase));
    }
  }
}
