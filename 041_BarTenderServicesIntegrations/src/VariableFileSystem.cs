using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace BarTender.Services.Integrations
{
    /// <summary>
    /// A file system located by variable name.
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
        /// Gets or sets the name of the file system.
        /// </summary>
        /// <value>The name of the file system.</value>
        [XmlAttribute, DefaultValue("")]
        public string Name { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return string.Format(
                "variable://{0}",
                Name);
        }
    }
}
