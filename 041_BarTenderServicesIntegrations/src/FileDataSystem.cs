using System;
using System.Text;
using System.ComponentModel;
using System.Xml.Serialization;

namespace BarTender.Services.Integrations
{
    /// <summary>
    /// This is the complex type that holds data in a <see cref="DataSystem"/> in a file structure.
    /// </summary>
    [Serializable]
    public class FileDataSystem : DataSystem
    {
        /// <summary>
        /// Default constructor that allows us to initialize data
        /// </summary>
        public FileDataSystem()
        {
            this.File = new FileTarget();
            // UnicodeUTF8 must match the DefaultValue on Encoding. The serializer omits a value
            // equal to the default, and a reader then gets this constructor value.
            this.Encoding = ActionTextEncoding.UnicodeUTF8;
        }

        /// <summary>
        /// Constructor that allows us to initialize data
        /// </summary>
        /// <param name="path"></param>
        /// <param name="encoding"></param>
        public FileDataSystem(string path, ActionTextEncoding encoding = ActionTextEncoding.UnicodeUTF8)
        {
            // The path is stored unchecked, null included.
            this.File = new FileTarget { Path = path, };
            this.Encoding = encoding;
        }

        /// <summary>
        /// A <see cref="FileSystem"/> type that defines the file for the DataTarget.
        /// </summary>
        [XmlElement]
        public FileTarget File
        {
            get;
            set;
        }

        [XmlAttribute()]
        [DefaultValue(ActionTextEncoding.UnicodeUTF8)]
        public ActionTextEncoding Encoding
        {
            get;
            set;
        }
    }
}
