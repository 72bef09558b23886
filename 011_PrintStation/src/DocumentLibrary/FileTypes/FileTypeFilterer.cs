using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Seagull.Repository;

namespace PrintStation.DocumentLibrary.FileTypes
{
    /// <summary>
    /// The filter of a site: it takes every folder and the files whose name passes the first-pass
    /// filter and whose extension belongs to an added file type, and records the matching type as
    /// the item's "FileType" custom property.
    /// </summary>
    public class FileTypeFilterer : IRepositoryFilter
    {
        private readonly List<FileTypeBase> _fileTypes = new List<FileTypeBase>();
        private string _firstPassFilterString;
        private Regex[] _firstPass = new Regex[0];

        /// <summary>
        /// Wildcard patterns (* and ?) separated by semicolons, matched against the file name
        /// ignoring case, e.g. "Shipping*;*.btw". Empty takes every file.
        /// </summary>
        public string FirstPassFilterString
        {
            get { return _firstPassFilterString; }
            set
            {
                _firstPassFilterString = value;
                _firstPass = (value ?? string.Empty).Split(';')
                    .Select(p => p.Trim())
                    .Where(p => p.Length > 0)
                    .Select(p => new Regex("^" + Regex.Escape(p).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase))
                    .ToArray();
            }
        }

        /// <summary>
        /// Adds a type; a directory type is the type of every folder, any other type that of the
        /// files with its extension.
        /// </summary>
        public void AddFileType(FileTypeBase fileType)
        {
            _fileTypes.Add(fileType);
        }

        public bool IsMatch(RepositoryItem item)
        {
            RepositoryFolder folder = item as RepositoryFolder;
            if (folder != null)
            {
                FileTypeBase folderType = _fileTypes.FirstOrDefault(t => t.IsDirectory);
                if (folderType == null)
                {
                    return false;
                }

                folder.DirectoryInfo.Custom["FileType"] = folderType;
                return true;
            }

            RepositoryFile file = item as RepositoryFile;
            if (file == null || file.FileInfo == null)
            {
                return false;
            }

            if (_firstPass.Length > 0 && !_firstPass.Any(p => p.IsMatch(file.Name)))
            {
                return false;
            }

            string extension = System.IO.Path.GetExtension(file.Name).TrimStart('.');
            FileTypeBase fileType = _fileTypes.FirstOrDefault(t => !t.IsDirectory && string.Equals(t.Extension, extension, StringComparison.OrdinalIgnoreCase));
            if (fileType == null)
            {
                return false;
            }

            file.FileInfo.Custom["FileType"] = fileType;
            return true;
        }
    }
}
