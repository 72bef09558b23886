using System;
using Seagull.Repository;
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

        #region Run

        /// <summary>
        /// The data as text, as a run reads it: a file's contents (in its encoding), the name=value pairs
        /// of HTTP request variables joined as a URL query (each value URL-encoded), or the value held
        /// here. With <see cref="SubstituteVariables"/> the variable references in it are replaced by their
        /// values; a file's path always has them replaced.
        /// </summary>
        internal string ReadText(ActionContext context)
        {
            var fileDataSystem = DataSystem as FileDataSystem;
            var webUrlDataSystem = DataSystem as WebUrlDataSystem;
            string text;
            if (fileDataSystem != null)
            {
                RepositoryFile file = fileDataSystem.File.GetFile(context);
                text = fileDataSystem.Encoding == ActionTextEncoding.Binary
                    ? System.Text.Encoding.Default.GetString(file.ReadAllBytes())
                    : file.ReadAllText(fileDataSystem.Encoding.ToSystemTextEncoding());
            }
            else if (webUrlDataSystem != null)
            {
                text = string.Join("&", webUrlDataSystem.Variables.Select(pair =>
                    Uri.EscapeDataString(pair.Key) + "=" + Uri.EscapeDataString(SubstituteVariables ? context.Resolve(pair.Value ?? string.Empty) : pair.Value ?? string.Empty)));
                return text;
            }
            else
            {
                text = (string)Value ?? string.Empty;
            }

            return SubstituteVariables ? context.Resolve(text) : text;
        }

        /// <summary>
        /// The data as bytes, as a run reads it: a file's contents, the bytes held here, the bytes a
        /// variable holds when the value is a reference to it, or else the text (<see cref="ReadText"/>)
        /// in the encoding given (UTF-8 when none is).
        /// </summary>
        internal byte[] ReadBytes(ActionContext context, System.Text.Encoding encoding = null)
        {
            var fileDataSystem = DataSystem as FileDataSystem;
            if (fileDataSystem != null)
            {
                return fileDataSystem.File.GetFile(context).ReadAllBytes();
            }

            if (ValueBytes != null)
            {
                return ValueBytes;
            }

            return ReadValue(context) as byte[] ?? (encoding ?? System.Text.Encoding.UTF8).GetBytes(ReadText(context));
        }

        /// <summary>
        /// The value a run reads: when the value held here is a reference to one variable (e.g.
        /// %EventData%) with <see cref="SubstituteVariables"/>, the object that variable holds (a record
        /// set, bytes, ...); else the text (<see cref="ReadText"/>).
        /// </summary>
        internal object ReadValue(ActionContext context)
        {
            string value = Value;
            if (SubstituteVariables && DataSystem.GetType() == typeof(DataSystem) && value != null && value.Length > 2
                && value.StartsWith("%") && value.EndsWith("%") && value.IndexOf('%', 1) == value.Length - 1)
            {
                object variable = context.Variables[value.Substring(1, value.Length - 2)];
                if (variable != null)
                {
                    return variable;
                }
            }

            return ReadText(context);
        }

        #endregion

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
        /// A static method that converts an XML string to an object of the given type.
        /// </summary>
        public static T FromXML<T>(string xml) where T : new()
        {
            // Null or empty input is rejected before the serializer sees it.
            if (String.IsNullOrEmpty(xml)) {
                throw new ArgumentException("The xml string must not be empty or null.");
            }
            return Serializer.FromString<T>(xml);
        }
    }
 }
