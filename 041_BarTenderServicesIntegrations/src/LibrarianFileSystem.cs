using System;
using System.Linq;
using System.ComponentModel;
using System.Xml.Serialization;

namespace BarTender.Services.Integrations
{
  /// <summary>
  /// Serializable data object to store File System Options.
  /// </summary>
  [Serializable()]
  public class LibrarianFileSystem : FileSystem
  {
    public LibrarianFileSystem()
      : base()
    {
      // Each flag matches its DefaultValue. Only changed flags are written, and a missing
      // attribute reads back as the value set here.
      AllowUnpublishedFiles = true;
      FilterOpenAndListPermissions = true;
      FilterByPrintPermission = true;
      AllowRevisionNumberIncrement = false;
      AllowRevisionRead = false;
      AutoPurgeAfterDelete = true;
    }

    public override string ToString()
    {
      // The text is fixed and carries no account or path, so every instance renders the same
      // regardless of its flags.
      return "lib:";
    }

    /// <summary>
    /// Specifies whether files that exist in the Library but have not yet been published are allowed.
    /// </summary>
    [XmlAttribute]
    [DefaultValue(true)]
    public Boolean AllowUnpublishedFiles
    {
      get;
      set;
    }

    /// <summary>
    /// Specifies whether the AutoFileSelect dialog should filter out files that  the given credentials do not have open or list permissions to
    /// </summary>
    [XmlAttribute]
    [DefaultValue(true)]
    public Boolean FilterOpenAndListPermissions
    {
      get;
      set;
    }

    /// <summary>
    /// Specifies whether the AutoFileSelect dialog should filter out files that the given credentials do not have print permissions to
    /// </summary>
    [XmlAttribute]
    [DefaultValue(true)]
    public Boolean FilterByPrintPermission
    {
      get;
      set;
    }

    /// <summary>
    /// Should the specified label file have its revision number incremented? 
    /// </summary>
    [XmlAttribute]
    [DefaultValue(false)]
    public Boolean AllowRevisionNumberIncrement
    {
      get;
      set;
    }

    /// <summary>
    /// Denotes whether the format should be opened for editing
    /// </summary>
    [XmlAttribute]
    [DefaultValue(false)]
    public Boolean AllowRevisionRead
    {
      get;
      set;
    }

    /// <summary>
    /// When the file is deleted from the Library, should it also automatically be removed from available print files.
    /// </summary>
    [XmlAttribute]
    [DefaultValue(true)]
    public Boolean AutoPurgeAfterDelete
    {
      get;
      set;
    }
  }
}
