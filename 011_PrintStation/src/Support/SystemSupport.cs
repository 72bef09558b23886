using System;
using System.IO;

namespace PrintStation.Support
{
    public static class SystemSupport
    {
        /// <summary>
        /// True when the document file can be written back: it exists as a file and is not
        /// read-only. A path that is not a file (e.g. a library path) cannot be.
        /// </summary>
        public static bool CanSave(string fileName)
        {
            try
            {
                return (File.GetAttributes(fileName) & (FileAttributes.ReadOnly | FileAttributes.Directory)) == 0;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
            {
                return false;
            }
        }
    }
}
