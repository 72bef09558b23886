/*
 * Provides two comparers that order browser items for display. CompareByName puts folders before
 * files and orders each group by comparing repository names with NaturalStringComparer.
 * CompareByType also puts folders first, but orders files by their FileType SortOrder, falling
 * back to names on a tie or when neither file has a type. In both, null items and items without
 * Data sort after the others.
 */
using System.Windows;
using System.Collections.Generic;
using PrintStation.Controls.LabelBrowser.Core;
using PrintStation.DocumentLibrary.FileTypes;
using Seagull.Framework.Utility;
using Seagull.Repository;

namespace PrintStation.UI.Controls
{
  #region class DocumentBrowserSorter

  public class DocumentBrowserSorter
  {
    #region class CompareByName

    public class CompareByName : IComparer<IBrowserItem>
    {

      #region IComparer Members

      public int Compare(IBrowserItem obj1, IBrowserItem obj2)
      {
        // An item that is not a DocumentBrowserItem becomes null through the cast and so sorts
        // after every real item.
        return Compare(obj1 as DocumentBrowserItem, obj2 as DocumentBrowserItem);
      }

      private int Compare(DocumentBrowserItem obj1, DocumentBrowserItem obj2)
      {
        // Null items sort last, and two nulls are equal.
        if (obj1 == null && obj2 == null) { return 0; }
        if (obj1 == null) { return 1; }
        if (obj2 == null) { return -1; }

        // A new comparer is created on each comparison.
        NaturalStringComparer nsc = new NaturalStringComparer();

        // An item with null Data sorts after one with Data, and two such items are equal.
        if (obj1.Data != null)
        {
          if (obj2.Data != null)
          {
            // Data that is neither a folder nor a file falls through to the final return 0, so it
            // counts as equal to anything it meets.
            if (obj1.Data is RepositoryFolder)
            {
              if (obj2.Data is RepositoryFolder)
              {
                return nsc.Compare((obj1.Data as RepositoryFolder).Name, (obj2.Data as RepositoryFolder).Name);
              }
              if (obj2.Data is RepositoryFile)
              {
                // Folder is sorted first
                return -1;
              }
            }
            else if (obj1.Data is RepositoryFile)
            {
              if (obj2.Data is RepositoryFile)
              {
                return nsc.Compare((obj1.Data as RepositoryFile).Name, (obj2.Data as RepositoryFile).Name);
              }
              if (obj2.Data is RepositoryFolder)
              {
                // File is sorted after
                return 1;
              }
            }
          }
          else
          {
            // Top is sorted first
            return -1;
          }
        }
        else
        {
          if (obj2.Data != null)
          {
            return 1;
          }
          return 0;
        }

        // This is reached only when one Data object is neither a RepositoryFolder nor a
        // RepositoryFile.
        return 0;
      }

      #endregion

    }

    #endregion

    #region class CompareByType

    public class CompareByType : IComparer<IBrowserItem>
    {

      #region IComparer Members

      public int Compare(IBrowserItem obj1, IBrowserItem obj2)
      {
        // These checks repeat in the private overload, which also catches items that the cast
        // turns into null.
        if (obj1 == null && obj2 == null) { return 0; }
        if (obj1 == null) { return 1; }
        if (obj2 == null) { return -1; }

        return Compare(obj1 as DocumentBrowserItem, obj2 as DocumentBrowserItem);
      }

      private int Compare(DocumentBrowserItem obj1, DocumentBrowserItem obj2)
      {
        if (obj1 == null && obj2 == null) { return 0; }
        if (obj1 == null) { return 1; }
        if (obj2 == null) { return -1; }

        if (obj1.Data == null && obj2.Data == null) { return 0; }
        if (obj1.Data == null) { return 1; }
        if (obj2.Data == null) { return -1; }

        // Folder pairs and file pairs without usable types are ordered by delegating to the name
        // comparer.
        CompareByName cbn = new CompareByName();

        if (obj1.Data is RepositoryFolder)
        {
          if (obj2.Data is RepositoryFolder)
          {
            return cbn.Compare(obj1, obj2);
          }
          else
          {
            // Folder first
            return -1;
          }
        }
        else if (obj1.Data is RepositoryFile)
        {
          if(obj2.Data is RepositoryFile)
          {
            RepositoryFile file1 = obj1.Data as RepositoryFile;
            RepositoryFile file2 = obj2.Data as RepositoryFile;

            // A file's type is read only when FileInfo exists and its Custom data contains a
            // FileType entry; otherwise it counts as untyped.
            FileTypeBase ft1 = (file1.FileInfo != null && file1.FileInfo.Custom.ContainsKey("FileType")) ? file1.FileInfo.Custom.GetPropertyValue<FileTypeBase>("FileType") : null;
            FileTypeBase ft2 = (file2.FileInfo != null && file2.FileInfo.Custom.ContainsKey("FileType")) ? file2.FileInfo.Custom.GetPropertyValue<FileTypeBase>("FileType") : null;

            // When neither file carries a FileType, only the names are compared. A file without one
            // sorts after a file with one.
            if (ft1 == null && ft2 == null)
            {
              return cbn.Compare(obj1, obj2);
            }
            if (ft1 == null) { return 1; }
            if (ft2 == null) { return -1; }

            // Lower SortOrder comes first; for example, SortOrder 1 against 3 returns -1, and
            // equal values fall back to names.
            if (ft1.SortOrder < ft2.SortOrder)
            {
              return -1;
            }
            else if (ft1.SortOrder > ft2.SortOrder)
            {
              return 1;
            }
            else
            {
              return cbn.Compare(obj1, obj2);
            }
          }
          else if (obj2.Data is RepositoryFolder)
          {
            // File second
            return 1;
          }
        }
        // This is reached when a file meets Data that is neither a file nor a folder, or when
        // obj1's Data is neither; such pairs count as equal.
        return 0;
      }

      #endregion

    }

    #endregion
  }

  #endregion
}
