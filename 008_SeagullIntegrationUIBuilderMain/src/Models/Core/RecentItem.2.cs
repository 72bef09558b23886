using System;
using System.IO;
using Caliburn.Micro;
using System.Xml.Serialization;

namespace Seagull.IntegrationUI.Builder.Main.Models.Core
{
  /// <summary>
  /// Recently Opened File model.
  /// Used to identify a workflow, and optionally, an action within the workflow.
  /// Date content is also used to order RecentItems based on MRU (Most Recently Used) order in the RecentItemsListBox control.
  /// A RecentItem may also be pinned to the RecentItemsListBox control.
  /// </summary>
  [Serializable]
  public class RecentItem : PropertyChangedBase
  {
    private bool _isPinned = false;
    private string _path = string.Empty;

    /// <summary>
    /// A parameterless constructor is required by XmlSerializer.
    /// </summary>
    public RecentItem()
    {
    }

    /// <summary>
    /// Gets the display path (the workflow filename without extension)
    /// </summary>
    /// <value>
    /// The display path.
    /// </value>
    [XmlIgnore()]
    public string DisplayPath
    {
      get
      {
        // A null or blank path gives an empty display name. Otherwise C:\Flows\Orders.xml displays
        // as Orders.
        if(string.IsNullOrWhiteSpace(this.Path))
          return string.Empty;
        else
          return System.IO.Path.GetFileNameWithoutExtension(this.Path);
      }
    }
    
    /// <summary>
    /// Gets or sets the file path.
    /// </summary>
    /// <value>
    /// The file path.
    /// </value>
    [XmlElement()]
    public string Path
    {
      get { return _path; }
      set
      {
        // Notifies on every assignment, even when the value is unchanged.
        _path = value;
        base.NotifyOfPropertyChange(() => this.Path);
      }
    }

    /// <summary>
    /// Gets or sets whether this file is pinned to the recently opened files list
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is pinned; otherwise, <c>false</c>.
    /// </value>
    [XmlElement()]
    public bool IsPinned
    {
      get { return _isPinned; }
      set
      {
        // Notifies on every assignment, even when the value is unchanged.
        _isPinned = value;
        base.NotifyOfPropertyChange(() => this.IsPinned);
      }
    }
  }
}
