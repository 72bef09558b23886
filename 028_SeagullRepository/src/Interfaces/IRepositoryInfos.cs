using System;
using Seagull.Repository.Repositories.Ftp;

namespace Seagull.Repository.Interfaces
{
    /// <summary>
    /// Local file details. Supported is false on items of other storages.
    /// </summary>
    public interface ILocalFile_FileInfo
    {
        bool Supported { get; }

        /// <summary>
        /// The full path of the folder that holds the file.
        /// </summary>
        string DirectoryName { get; }
    }

    public interface ILocalFile_FolderInfo
    {
        bool Supported { get; }
    }

    /// <summary>
    /// Vault file details. Supported is false on items of other storages.
    /// </summary>
    public interface ILibrarian_FileInfo
    {
        bool Supported { get; }

        int Revision { get; }

        int HeadRevision { get; }

        bool Locked { get; }

        bool IsPublished { get; }
    }

    public interface ILibrarian_FolderInfo
    {
        bool Supported { get; }
    }

    /// <summary>
    /// The details of a line of an FTP directory listing.
    /// </summary>
    public interface IFtp_FileInfo
    {
        bool Supported { get; }

        Style FtpStyle { get; }

        string Permissions { get; }

        string FileCode { get; }

        string Owner { get; }

        string Group { get; }
    }

    public interface IFtp_FolderInfo
    {
        bool Supported { get; }

        Style FtpStyle { get; }

        string Permissions { get; }

        string FileCode { get; }

        string Owner { get; }

        string Group { get; }
    }

    public interface IDropbox_FileInfo
    {
        bool Supported { get; }
    }

    public interface IDropbox_FolderInfo
    {
        bool Supported { get; }

        string AccountName { get; }
    }

    public interface IWebDav_FileInfo
    {
        bool Supported { get; }
    }

    public interface IWebDav_FolderInfo
    {
        bool Supported { get; }
    }

    public interface IAmazonS3_FileInfo
    {
        bool Supported { get; }
    }

    public interface IAmazonS3_FolderInfo
    {
        bool Supported { get; }
    }

    public interface IOneDrive_FileInfo
    {
        bool Supported { get; }
    }

    public interface IOneDrive_FolderInfo
    {
        bool Supported { get; }
    }
}
