/*
 * Holds one entry of a document browser. Name, preview image, stretch, comment, information text
 * and the folder flag are WPF dependency properties so views can bind to them. The tooltip flags,
 * the underlying Data object and the site data are plain auto-properties. HasChanged compares an
 * item with its earlier version. File entries differ by full path or last write time, folder
 * entries by full path, and any difference in the three tooltip flags also counts as a change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using PrintStation.Controls.CustomToolTip;
using PrintStation.Controls.LabelBrowser.Core;
using PrintStation.DocumentLibrary;

namespace PrintStation.UI.Controls
{
  /// <summary>
  /// Represents an item in the browser list.
  /// </summary>
  /// <remarks>This class exposes some dependency properties to make data binding easier.</remarks>
  public class DocumentBrowserItem : DependencyObject, IBrowserItem, ICustomToolTipData
  {
    /// <summary>Initializes a new instance of <see cref="DocumentBrowserItem"/> class.</summary>
    public DocumentBrowserItem(string name)
    {
      this.Name = name;
    }

    #region Dependency Properties

    /// <summary>
    /// Each property is registered once for the type under the name of its CLR wrapper, with
    /// defaults of an empty string for the text properties, null for Image, Stretch.None and false
    /// for IsFolder.
    /// </summary>
    public static readonly DependencyProperty NameProperty = DependencyProperty.Register(
        "Name", typeof(string), typeof(DocumentBrowserItem), new UIPropertyMetadata(""));

    public static readonly DependencyProperty ImageProperty = DependencyProperty.Register(
        "Image", typeof(BitmapSource), typeof(DocumentBrowserItem), new UIPropertyMetadata(null));

    public static readonly DependencyProperty ImageStretchProperty = DependencyProperty.Register(
        "ImageStretch", typeof(Stretch), typeof(DocumentBrowserItem), new UIPropertyMetadata(Stretch.None));

    public static readonly DependencyProperty CommentProperty = DependencyProperty.Register(
        "Comment", typeof(string), typeof(DocumentBrowserItem), new UIPropertyMetadata(""));

    public static readonly DependencyProperty DocumentInformationProperty = DependencyProperty.Register(
        "DocumentInformation", typeof(string), typeof(DocumentBrowserItem), new UIPropertyMetadata(""));

    // This dependency property indicates the labelbrowseritem is a folder or document.
    public static readonly DependencyProperty IsFolderProperty = DependencyProperty.Register(
        "IsFolder", typeof(bool), typeof(DocumentBrowserItem), new UIPropertyMetadata(false));

    #endregion

    #region IBrowserItem Members

    /// <summary>Gets or sets the label's name.</summary>
    public string Name
    {
      get { return (string)GetValue(NameProperty); }
      set { SetValue(NameProperty, value); }
    }

    #endregion

    /// <summary>Gets/sets the item's comment.</summary>
    public string Comment
    {
      get { return (string)GetValue(CommentProperty); }
      set { SetValue(CommentProperty, value); }
    }

    public string DocumentInformation
    {
      get { return (string)GetValue(DocumentInformationProperty); }
      set { SetValue(DocumentInformationProperty, value); }
    }

    /// <summary>Retrieves true if the item has a comment, false otherwise.</summary>
    public bool HasComment
    {
      // This is computed from Comment on every read and raises no change notification of its own
      // when Comment changes.
      get { return !(string.IsNullOrEmpty(this.Comment)); }
    }

    /// <summary>Gets/Sets the bitmap to preview in the browser.</summary>
    public BitmapSource Image
    {
      get { return (BitmapSource)GetValue(ImageProperty); }
      set
      {
        SetValue(ImageProperty, value);
        InvalidateProperty(ImageProperty);
      }
    }

    /// <summary>Gets/sets the image stretch option.</summary>
    public Stretch ImageStretch
    {
      get { return (Stretch)GetValue(ImageStretchProperty); }
      set { SetValue(ImageStretchProperty, value); }
    }

    /// <summary>Gets or sets if this item is a folder or document.</summary>
    public bool IsFolder
    {
      get { return (bool)GetValue(IsFolderProperty); }
      set { SetValue(IsFolderProperty, value); }
    }

    /// <summary>
    /// These flags and the properties below are plain auto-properties, so bindings are not told
    /// when they change; HasChanged compares the three flags directly.
    /// </summary>
    public bool ShowToolTip { get; set; }

    public bool ShowCommentInToolTip { get; set; }

    public bool ShowInfoInToolTip { get; set; }

    /// <summary>
    /// HasChanged and the sorters expect a RepositoryFile or RepositoryFolder here; other objects
    /// or null are treated as changed or sorted last.
    /// </summary>
    public object Data { get; set; }

    public SiteData SiteData { get; set; }

    #region IBrowserItem Members

    /// <summary>
    /// Returns true whenever it cannot show the two versions are equal. That covers a null old
    /// item, null Data on either side, an old item that is not a DocumentBrowserItem, and any
    /// exception.
    /// </summary>
    public bool HasChanged(IBrowserItem oldVersion)
    {
      try
      {
        if (oldVersion == null)
        {
          return true;
        }

        if (oldVersion.Data == null)
        {
          return true;
        }

        if (this.Data == null)
        {
          return true;
        }

        // The default of true makes any pair that is not file-and-file or folder-and-folder, such
        // as a file replaced by a folder, count as changed.
        bool returnValue = true;

        if (oldVersion.Data is Seagull.Repository.RepositoryFile && this.Data is Seagull.Repository.RepositoryFile)
        {
          Seagull.Repository.RepositoryFile oldFile = oldVersion.Data as Seagull.Repository.RepositoryFile;
          Seagull.Repository.RepositoryFile newFile = this.Data as Seagull.Repository.RepositoryFile;

          // Paths that differ only in letter case compare equal under the current culture, so the
          // file counts as changed only when its last write time also differs.
          returnValue = !oldFile.FullName.Equals(newFile.FullName, StringComparison.CurrentCultureIgnoreCase);
          returnValue = returnValue || !oldFile.FileInfo.LastWriteTime.Equals(newFile.FileInfo.LastWriteTime);
        }
        else if (oldVersion.Data is Seagull.Repository.RepositoryFolder && this.Data is Seagull.Repository.RepositoryFolder)
        {
          Seagull.Repository.RepositoryFolder oldFolder = oldVersion.Data as Seagull.Repository.RepositoryFolder;
          Seagull.Repository.RepositoryFolder newFolder = this.Data as Seagull.Repository.RepositoryFolder;

          returnValue = !oldFolder.FullName.Equals(newFolder.FullName, StringComparison.CurrentCultureIgnoreCase);
        }

        // The tooltip flags are compared even after the Data comparison, so a difference in any of
        // them alone reports a change.
        Controls.DocumentBrowserItem oldItem = oldVersion as Controls.DocumentBrowserItem;
        
        if(oldItem == null)
        {
          return true;
        }
        
        if(ShowInfoInToolTip != oldItem.ShowInfoInToolTip)
        {
          return true;
        }

        if(ShowToolTip != oldItem.ShowToolTip)
        {
          return true;
        }

        if(ShowCommentInToolTip != oldItem.ShowCommentInToolTip)
        {
          return true;
        }

        return returnValue;
      }
      catch
      {
        // Exceptions, for example from a file whose FileInfo is null, are treated as a change.
        return true;
      }
    }

    #endregion

    #region ICustomToolTipData Members

    public ResourceDictionary CustomToolTipResourceDictionary 
    { 
      get;
      set;
    }

    #endregion
  }
}
