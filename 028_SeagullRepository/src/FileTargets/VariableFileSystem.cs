using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Seagull.Framework.Collections;
using Seagull.Repository.Properties;

namespace Seagull.Repository.FileTargets
{
    /// <summary>
    /// Placeholder that names a variable holding the real file system. Substitute must replace it
    /// before use, and it never matches a path or another file system.
    /// </summary>
    [Serializable]
    public class VariableFileSystem : FileSystem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VariableFileSystem"/> class.
        /// </summary>
        public VariableFileSystem()
        {
            Name = string.Empty;
        }

        /// <summary>
        /// Gets or sets the name of the folder in the root hierarchy.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        public string Name { get; set; }

        /// <summary>
        /// Returns a string representation of this folder.
        /// </summary>
        /// <returns>
        /// A System.String that represents this folder.
        /// </returns>
        public override string ToString()
        {
            return string.Format("variable://{0}", Name);
        }

        /// <summary>
        /// Makes a copy of the current destination object.
        /// </summary>
        /// <returns>
        /// A copy of the current <see cref="ItemDestination"/> object.
        /// </returns>
        public override FileSystem Clone()
        {
            // A shallow copy is enough here because this class adds only Name, and strings are
            // immutable.
            return MemberwiseClone() as VariableFileSystem;
        }

        /// <summary>
        /// Gets the repository settings associated with this file system.
        /// This value cannot be modified.
        /// </summary>
        [XmlIgnore]
        public override RepositorySettings Settings
        {
            // A placeholder has no settings until it is substituted.
            get { throw new NotImplementedException(Resources.Msg_VariableFileSystem_NotImplemented); }
        }

        /// <summary>
        /// Determines if this FileSystem has unsubstituted variables.
        /// </summary>
        [XmlIgnore]
        public override bool IsUnresolvedFileSystem
        {
            // Always true, so callers know Substitute must run before this file system is used.
            get { return true; }
        }

        /// <summary>
        /// Gets the root path of this FileSystem.
        /// </summary>
        [XmlIgnore]
        public override string RootPath
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Substitutes any internal variables.
        /// </summary>
        /// <param name="variableDictionary">The list of variables to substitute.</param>
        /// <returns>A FileSystem object that does not have unsubstituted variables.</returns>
        public override FileSystem Substitute(DynamicConcurrentDictionary variableDictionary)
        {
            // The referenced file system is substituted as well, so a variable may point at
            // another variable file system.
            var referencedFileSystem = variableDictionary[Name] as FileSystem;
            if (referencedFileSystem != null) return referencedFileSystem.Substitute(variableDictionary);
            // A missing entry or one that is not a FileSystem raises ArgumentException naming the
            // variable.
            throw new ArgumentException(string.Format(Resources.Msg_VariableFileSystem_ReferenceNotFound, Name));
        }

        /// <summary>
        /// Determines if the specified path is in this file system.
        /// </summary>
        /// <param name="path">The path to determine whether 
        /// matches this file system.</param>
        /// <returns>True if the path is compatible.</returns>
        public override bool IsCompatiblePath(string path)
        {
            // Always false, so no path is ever routed to an unresolved placeholder.
            return false;
        }

        /// <summary>
        /// Determines if two FileSystems are the same.
        /// </summary>
        /// <param name="fileSystem">The FileSystem to compare.</param>
        /// <returns>True if the FileSystems are the same.</returns>
        public override bool IsSameFileSystem(FileSystem fileSystem)
        {
            // Always false, even for another placeholder with the same Name.
            return false;
        }
    }
}
