using System;
using Seagull.Framework;
using Seagull.Framework.Serialization;
using System.Xml.Serialization;

namespace BarTender.Services.Integrations
{
    /// <summary>
    /// Call back when actions complete. This is the type used to convey the data.
    /// </summary>
    [Serializable]
    [XmlRoot("PrintMessage")]
    public class PrintMessage
    {
        /// <summary>
        /// Message string of this event
        /// </summary>
        [XmlElement]
        public string Text
        {
            get;
            set;
        }
        
        /// <summary>
        /// An identifier, which can be any one of the <see cref="PrintMessageID"/> values.
        /// </summary>
        [XmlAttribute]
        public int ID
        {
            // Stored as an int, so any value round-trips, including ones with no PrintMessageID
            // counterpart.
            get;
            set;
        }        

        /// <summary>
        /// Denotes the severity of this event
        /// Can be any one of the <see cref="PrintMessageSeverity"/> values.
        /// </summary>
        [XmlAttribute]
        public PrintMessageSeverity Severity
        {
            get;
            set;
        }

        /// <summary>
        /// A string that denotes the category of this event.
        /// </summary>
        [XmlAttribute]
        public string Category
        {
            get;
            set;
        }

        public override string ToString()
        {
            // Returns null when Text was never set.
            return Text;
        }
    }
}
