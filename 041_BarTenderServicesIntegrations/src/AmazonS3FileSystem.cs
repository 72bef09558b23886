using System;

namespace BarTender.Services.Integrations
{
  /// <summary>
  /// Encapsulates file system combinations for the Amazon S3 storage option
  /// </summary>
  [Serializable()]
  public class AmazonS3FileSystem : AccountNamedFileSystem
  {
    public AmazonS3FileSystem()
      : base()
    {
    }

    public override string ToString()
    {
      return "amazon://" + this.AccountName;
    }
  }
}
