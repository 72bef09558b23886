/*
 * Builds the plain-text information blurb for a repository item, choosing its content by the
 * item's kind. Files handled by the Librarian get three lines of size, modified time and revision.
 * Local files get a modified date and size, but only when a FileType entry in their custom
 * properties yields a description. Folders get their creation time. Any other item, or a file
 * matching neither branch, yields an empty string.
 */
using PrintStation.DocumentLibrary.FileTypes;
using PrintStation.DocumentLibrary.Utils;
using PrintStation.Properties;
using System;
using System.Drawing.Imaging;
using System.Text;
using Seagull.Framework.Utility;
using Seagull.Librarian;
using Repo = Seagull.Repository;

namespace PrintStation
{
    public class DocumentInfomationFormatter : Repo.IDocumentInformationFormatter
    {
        public string GenerateDocumentInformation(Repo.RepositoryItem item)
        {
            StringBuilder itemBlurb = new StringBuilder();

            if (item is Repo.RepositoryFile)
            {
                var repoFile = item as Repo.RepositoryFile;
                if (repoFile != null && repoFile.FileInfo != null)
                {
                    // Librarian support is tested before local support, so a file reporting both
                    // gets the three-line Librarian form.
                    if (repoFile.FileInfo.Librarian.Supported)
                    {
                        itemBlurb.AppendLine(Resources.Control_FileSize + " " + ToHumanReadableBytes(repoFile.FileInfo.Length));
                        itemBlurb.AppendLine(Resources.Control_DateModified + " " + repoFile.FileInfo.LastWriteTime.ToString());
                        itemBlurb.AppendLine(Resources.ToolTip_Revision + " " + repoFile.FileInfo.Librarian.Revision);
                    }
                    else if (repoFile.FileInfo.Local.Supported)
                    {
                        string fileSize = string.Empty;
                        FileTypeBase fileTypeBase = null;

                        fileSize = string.Format(new FileSizeFormatProvider(), "{0:fs}", repoFile.FileInfo.Length);

                        // Without a "FileType" custom entry, fileTypeBase stays null, nothing is
                        // appended and the result is empty.
                        if (repoFile.FileInfo.Custom.ContainsKey("FileType"))
                        {
                            fileTypeBase = repoFile.FileInfo.Custom.GetPropertyValue<FileTypeBase>("FileType");
                        }

                        if (fileTypeBase != null)
                        {
                            string description = fileTypeBase.GetStringDescription(repoFile.FullName);
                            // An empty description suppresses both the date and the size; the
                            // description text itself is never appended.
                            if (!string.IsNullOrEmpty(description))
                            {
                                itemBlurb.Append(fileTypeBase.StringDateModified);
                                itemBlurb.Append(" ");

                                DateTime? lastModifiedTime = RepositoryHelper.GetLastModifiedTime(repoFile);
                                // With no last modified time, the date label and its trailing
                                // space are still written with nothing after them.
                                if (lastModifiedTime.HasValue)
                                {
                                    itemBlurb.Append(lastModifiedTime.Value.ToShortDateString());
                                }

                                if (!string.IsNullOrEmpty(fileSize))
                                {
                                    // A bare line feed is appended rather than using AppendLine,
                                    // so the output ends without a trailing newline.
                                    itemBlurb.Append("\n");
                                    itemBlurb.Append(fileTypeBase.StringFileSize);
                                    itemBlurb.Append(" ");
                                    itemBlurb.Append(fileSize);
                                }
                            }
                        }
                    }
                }
            }
            else if (item is Repo.RepositoryFolder)
            {
                var repoFolder = item as Repo.RepositoryFolder;
                // If reading the directory info throws NotSupportedException, the folder gets an
                // empty blurb.
                try
                {
                    string createdOn = string.Empty;
                    // A MinValue creation time leaves createdOn empty, so the text becomes
                    // "Created on " with nothing after it.
                    if (repoFolder.DirectoryInfo.CreationTime != DateTime.MinValue)
                    {
                        createdOn = repoFolder.DirectoryInfo.CreationTime.ToString();
                    }

                    itemBlurb.Append("Created on " + createdOn);
                }
                catch (NotSupportedException)
                {
                    // Do nothing
                }
            }

            return itemBlurb.ToString();
        }

        private static string ToHumanReadableBytes(long bytes)
        {
            // ByteSuffix is taken from resources before formatting with the "fs" format; the
            // local-file branch formats without setting it.
            FileSizeFormatProvider formatProvider = new FileSizeFormatProvider();
            formatProvider.ByteSuffix = Resources.FileSize_Bytes_Suffix;

            return string.Format(formatProvider, "{0:fs}", bytes);
        }
    }
}
