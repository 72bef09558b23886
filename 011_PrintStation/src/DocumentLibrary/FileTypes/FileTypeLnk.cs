using System;
using System.Linq;
using System.Windows.Media.Imaging;
using Seagull.IO;

namespace PrintStation.DocumentLibrary.FileTypes
{
    /// <summary>
    /// Shortcuts to documents of the target types: a shortcut looks like its target and sorts with
    /// it, and its comment and image are read from the target. ParseFullName gives the target path.
    /// </summary>
    public class FileTypeLnk : FileTypeBase
    {
        private readonly FileTypeBase[] _targetTypes;

        public FileTypeLnk(FileTypeBase[] targetTypes)
        {
            _targetTypes = targetTypes;
            this.Extension = "lnk";
            this.DefaultImage = targetTypes.Length > 0 ? targetTypes[0].DefaultImage : null;
        }

        /// <summary>
        /// The sort order of the first target type.
        /// </summary>
        public override int SortOrder
        {
            get { return _targetTypes.Length > 0 ? _targetTypes[0].SortOrder : int.MaxValue; }
        }

        /// <summary>
        /// The path the shortcut points to.
        /// </summary>
        public override string ParseFullName(string fullPath)
        {
            return SystemShortCut.GetRealFilePath(fullPath);
        }

        public override BitmapSource CreateImage(string fullPath, out bool usingDefaultImage, out Exception e)
        {
            string target = ParseFullName(fullPath);
            FileTypeBase targetType = TargetType(target);
            if (targetType == null)
            {
                usingDefaultImage = true;
                e = null;
                return this.DefaultImage;
            }
            return targetType.CreateImage(target, out usingDefaultImage, out e);
        }

        public override string CreateComment(string fullPath, out Exception e)
        {
            string target = ParseFullName(fullPath);
            FileTypeBase targetType = TargetType(target);
            if (targetType == null)
            {
                return base.CreateComment(fullPath, out e);
            }
            return targetType.CreateComment(target, out e);
        }

        /// <summary>
        /// The target type of the file's extension, or null.
        /// </summary>
        private FileTypeBase TargetType(string target)
        {
            string extension = System.IO.Path.GetExtension(target ?? string.Empty).TrimStart('.');
            return _targetTypes.FirstOrDefault(t => string.Equals(t.Extension, extension, StringComparison.OrdinalIgnoreCase));
        }
    }
}
