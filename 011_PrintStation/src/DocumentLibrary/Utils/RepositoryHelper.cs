using System;
using System.Drawing;
using System.Drawing.Imaging;
using PrintStation.Library.Graphics;
using Seagull.Repository;
using System.Windows.Media.Imaging;
using PrintStation.DocumentLibrary.FileTypes;

namespace PrintStation.DocumentLibrary.Utils
{
  public class RepositoryHelper
  {
    /// <summary>
    /// Returns the last write time in UTC. Returns null for null or non-file items, and for files
    /// without FileInfo.
    /// </summary>
    public static DateTime? GetLastModifiedTime(RepositoryItem item)
    {
      DateTime? result = null;
      if ((item != null)
        && (item is RepositoryFile))
      {
        var file = item as RepositoryFile;
        if (file.FileInfo != null)
        {
          result = file.FileInfo.LastWriteTime.ToUniversalTime();
        }
      }

      return result;
    }

    /// <summary>
    /// We need to convert the System.Drawing.Image object into RGBA image
    /// </summary>
    public static BitmapImage GetRepositoryFilePreviewImage(RepositoryFile file)
    {
      return RepositoryHelper.GetRepositoryFilePreviewImage(file, Point.Empty);
    }

    /// <summary>
    /// We need to convert the System.Drawing.Image object into RGBA image
    /// </summary>
    /// <param name="transparentColorLocation">We need to make this color transparent</param>
    public static BitmapImage GetRepositoryFilePreviewImage(RepositoryFile file, Point transparentColorLocation)
    {
      // A null file gives null, but a file without a preview throws.
      if (file == null)
      {
        return null;
      }

      // Get the preview image;

      var previewImage = file.GetPreview();

      if (previewImage == null)
      {
        throw new NullReferenceException();
      }

      using (var bitmap = new Bitmap(previewImage))
      {
        try
        {
          if (bitmap != null)
          {
            // Point.Empty is (0,0), so the pixel at the top-left corner can never be picked as the
            // sample location. That location always means the fixed gray.
            System.Drawing.Color transparentColor = (transparentColorLocation.IsEmpty)
              ? System.Drawing.Color.FromArgb(112, 112, 112) // this is the default gray as used in WPF;
              : bitmap.GetPixel(transparentColorLocation.X, transparentColorLocation.Y);

            // Every pixel of exactly this color becomes transparent, not only the ones connected
            // to the sampled point.
            bitmap.MakeTransparent(transparentColor);

            var imageSource = ImageHelper.GetBitmapImage(bitmap, ImageFormat.Png);

            // When the user saves the settings in BarTender preview image, .btw returns with a preview image which would be huge;
            // Hence we force a downsample;

            if ((file.FileInfo != null)
              && file.FileInfo.Custom.ContainsKey("FileType"))
            {
              // NOTE; Currently FileType can be BarTenderTemplate or BarTender Library Document = PreviewImage comes from document.btw;
              FileTypeBase fileType = file.FileInfo.Custom.GetPropertyValue<FileTypeBase>("FileType");

              if (fileType != null)
              {
                // The same decode size is applied to both width and height.
                imageSource.DecodePixelWidth = fileType.ImageDecodeSize;
                imageSource.DecodePixelHeight = fileType.ImageDecodeSize;
              }
            }

            return imageSource;
          }
        }
        catch (Exception)
        {
        }

        // Reached when encoding or the file-type lookup throws. The caller gets null rather than
        // an exception.
        return null;
      }
    }
  }
}
