using System;
using System.ComponentModel;
using System.Data.OleDb;
using System.Xml.Serialization;
using BarTender.Services.Integrations.Properties;
using Seagull.Framework;
using Seagull.Framework.CodeContracts;
using Seagull.Framework.Messages;
using Seagull.Framework.Serialization;

namespace BarTender.Services.Integrations.Integrations
{
    [Serializable]
    [XmlRoot("DatabaseIntegration")]
    public class DatabaseIntegration : Integration
    {
        public DatabaseIntegration()
        {
            Name = Resources.DefaultValue_DatabaseIntegration_Name;
            PollInterval = 0;
            DetectionMethod = new AllRecordsDbDetectionMethod();
        }

        [DefaultValue("")]
        [XmlElement]
        public SerializableString ConnectionInfo { get; set; }

        [DefaultValue(0)]
        [XmlAttribute]
        public int PollInterval { get; set; }

        /// <summary>
        /// The element name determines the concrete detection method. A new subclass needs its own
        /// entry here, or XmlSerializer rejects it.
        /// </summary>
        [XmlElement("DbDetectionMethod.AllRecords", typeof (AllRecordsDbDetectionMethod))]
        [XmlElement("DbDetectionMethod.FieldValueChanged", typeof (FieldValueChangeDbDetectionMethod))]
        [XmlElement("DbDetectionMethod.FieldTimestamp", typeof (FieldTimestampDbDetectionMethod))]
        [XmlElement("DbDetectionMethod.FieldIncreasing", typeof (FieldIncreasingDbDetectionMethod))]
        public DbDetectionMethod DetectionMethod { get; set; }

        public bool ShouldSerializeDetectionMethod()
        {
            // Omitted only when the method is AllRecords with CopyToTable off. On read, the
            // AllRecords instance created by the constructor then stays in place.
            var method = DetectionMethod as AllRecordsDbDetectionMethod;
            return method == null || method.CopyToTable;
        }
    }
}
