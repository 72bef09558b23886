using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Seagull.Librarian.LocationSetup
{
  /// <summary>
  /// Location manager that keeps the user's values in a file of the user's application data:
  /// &lt;Locations&gt;&lt;Location Application="BarTender" Name="Label Formats" Value="..." /&gt;...
  /// </summary>
  public class DotNetLocationManager : LocationManager
  {
    /// <summary>
    /// Reads the user's values.
    /// </summary>
    public DotNetLocationManager()
    {
      if (!File.Exists(SettingsFile)) return;
      foreach (XElement location in XDocument.Load(SettingsFile).Root.Elements("Location"))
      {
        GetSetting((string)location.Attribute("Application"), (string)location.Attribute("Name")).UserValue = (string)location.Attribute("Value");
      }
    }

    public static string SettingsFile
    {
      get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Seagull", "Locations.xml"); }
    }

    /// <summary>
    /// Writes the values the user has set.
    /// </summary>
    public override void SaveSettings()
    {
      XElement locations = new XElement("Locations", Settings.Where(s => s.UserValue != null).Select(s => new XElement("Location",
        new XAttribute("Application", s.Application), new XAttribute("Name", s.Name), new XAttribute("Value", s.UserValue))));
      Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
      new XDocument(locations).Save(SettingsFile);
    }
  }
}
