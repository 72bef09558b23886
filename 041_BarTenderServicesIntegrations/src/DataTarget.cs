using System;
using System.IO;
using System.Linq;
using Seagull.Framework;
using Seagull.Framework.Serialization;
using System.ComponentModel;
using System.Xml.Serialization;

namespace BarTender.Services.Integrations
{
    /// <summary>
    /// This is the complex type that holds the command data in a BarTender Integration action. The data in this
    /// class comes from a static string, the output of an external system, or a variable processed by BarTender.
    /// </summary>
    [Serializable]
    public class DataTarget
    {
        /// <summary>
        /// Default constructor that allows us to initialize data
        /// </summary>
        public DataTarget()
        {
            this.SubstituteVariables = true;
            // Value and ValueBytes read and write through DataSystem, so it must never be null. A
            // new target starts with a plain DataSystem holding an empty Value.
            this.DataSystem = new DataSystem() { Value = String.Empty };
        }

        public virtual string ToXML()
        {
            return Serializer.ToString(this);
        }
        
        [XmlElement]
        [DefaultValue(null)]
        public virtual byte[] ValueBytes
        {
            get
            {
                return this.DataSystem.ValueBytes;
            }
            set
            {
                this.DataSystem.ValueBytes = value;
            }
        }

        [XmlElement]
        public virtual SerializableString Value
        {
            get
            {
                return this.DataSystem.Value;
            }
            set
            {
                this.DataSystem.Value = value;
            }
        }
        
        [XmlAttribute]
        [DefaultValue(true)]
        public bool SubstituteVariables
        {
            get;
            set;
        }

        /// <summary>
        /// The element name decides the concrete type on read, so each DataSystem subclass that can
        /// be assigned here needs its own XmlElement entry.
        /// </summary>
        [XmlElement("DataSystem.WebUrl", Type = typeof(WebUrlDataSystem))]
        [XmlElement("DataSystem", Type = typeof(DataSystem))]
        [XmlElement("DataSystem.File", Type = typeof(FileDataSystem))]
        public DataSystem DataSystem
        {
            get;
            set;
        }

        /// <summary>
        /// For a file data system the content lives in the DataSystem.File element, so Value is
        /// left out. A null or empty Value is also left out.
        /// </summary>
        public bool ShouldSerializeValue()
        {
            return !(DataSystem is FileDataSystem) && !String.IsNullOrEmpty(Value);
        }

        public bool ShouldSerializeValueBytes()
        {
            return !(DataSystem is FileDataSystem) && ValueBytes != null;
        }

        /// <summary>
        /// A plain DataSystem is never written as its own element. Its content travels only through
        /// Value and ValueBytes.
        /// </summary>
        public bool ShouldSerializeDataSystem()
        {
            return DataSystem is FileDataSystem || DataSystem is WebUrlDataSystem;
        }

        /// <summary>
        /// Gets whether the data is text: a file read with a text encoding, or a value that is not held
        /// as raw bytes.
        /// </summary>
        [XmlIgnore]
        public bool IsText
        {
            get
            {
                var fileDataSystem = DataSystem as FileDataSystem;
                return fileDataSystem != null ? fileDataSystem.Encoding != ActionTextEncoding.Binary : ValueBytes == null;
            }
        }

        /// <summary>
        /// A target holding the value (text, typically a variable such as %EventData%).
        /// </summary>
        public static DataTarget CreateDataTarget(string value)
        {
            return new DataTarget { Value = value };
        }

        /// <summary>
        /// A target that reads its data from a file (a local file with no path yet).
        /// </summary>
        public static DataTarget CreateFileDataTarget()
        {
            return new DataTarget { DataSystem = new FileDataSystem() };
        }

        /// <summary>
        /// Gets whether the data can be read as text when an action runs: a value held in the target, or
        /// a file of the local file system (not a web page, nor a file of another file system).
        /// </summary>
        [XmlIgnore]
        internal bool IsReadable
        {
            get
            {
                var fileDataSystem = DataSystem as FileDataSystem;
                return DataSystem.GetType() == typeof(DataSystem) || (fileDataSystem != null && fileDataSystem.File.FileSystem is LocalFileSystem);
            }
        }

        /// <summary>
        /// Reads the data as text: the content of the file (its path may refer to variables), read with
        /// the file's encoding, or else the value, with the variables it refers to replaced by their
        /// values when SubstituteVariables is set.
        /// </summary>
        internal string ReadText(ActionContext context)
        {
            var fileDataSystem = DataSystem as FileDataSystem;
            if (fileDataSystem != null)
            {
                return File.ReadAllText(context.Resolve(fileDataSystem.File.Path), fileDataSystem.Encoding.ToSystemTextEncoding());
            }

            string text = Value;
            return SubstituteVariables ? context.Resolve(text) : text;
        }

        /// <summary>
        /// A static method that converts an XML string to an object of the given type.
        /// </summary>
        public static T FromXML<T>(string xml) where T : new()
        {
            // Null or empty input is rejected before the serializer sees it.
            if (String.IsNullOrEmpty(xml)) {
                throw new ArgumentException("The xml string must not be empty or null.");
            }
            return (T)Serializer.FromString<T>(xml);
        }
    }
 }
