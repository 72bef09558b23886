using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PrintStation.Support
{
  /// <summary>
  /// A list of document libraries to search;
  /// </summary>
  /// <remarks>
  /// We use XML serialization to read and write this information to/from the repositories.xml file;
  /// This subclass represents the value assigned to the DocumentLibraries element in that file;
  /// </remarks>
  [Serializable]
  [XmlRoot(ElementName = "DocumentLibraries")]
  public class PrintSites
  {
    /// <summary>
    /// XmlSerializer needs this parameterless constructor. Defaults are an empty list, index 0, and
    /// Zoom 0.
    /// </summary>
    public PrintSites()
    {
      PrintSiteDataCollection = new List<PrintSiteData>();

      LastSelectedIndex = 0;
    }

    /// <summary>
    /// Entries are written as repeated DocumentLibrary elements directly under the root, with no
    /// wrapper element.
    /// </summary>
    [XmlElement("DocumentLibrary")]
    public List<PrintSiteData> PrintSiteDataCollection { get; set; }

    [XmlAttribute("LastSelectedIndex")]
    public int LastSelectedIndex { get; set; }

    [XmlAttribute]
    public double Zoom { get; set; }
  }
}
