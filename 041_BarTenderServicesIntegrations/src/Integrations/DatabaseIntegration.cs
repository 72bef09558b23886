using System;
using System.ComponentModel;
using System.Data.OleDb;
using System.IO;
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

        /// <summary>
        /// Deletes the property file in which the running integration keeps its settings as they stand
        /// (such as the last field value it has read), so that it starts again from the settings of the
        /// file; nothing happens when there is none.
        /// </summary>
        /// <param name="folder">The folder of the property files; empty for the default one.</param>
        public void DeletePropertyFile(string folder)
        {
            string path = GetPropertyFilePath(folder);
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// The integration as its property file holds it; null when there is no property file.
        /// </summary>
        /// <param name="folder">The folder of the property files; empty for the default one.</param>
        public T ReadPropertiesFromFile<T>(string folder = "") where T : class
        {
            string path = GetPropertyFilePath(folder);
            return File.Exists(path) ? Serializer.FromString<T>(File.ReadAllText(path)) : null;
        }

        /// <summary>
        /// The property file of the integration: named by its ID, in the folder, or in the common
        /// application data folder of this library when the folder is empty.
        /// </summary>
        internal string GetPropertyFilePath(string folder)
        {
            if (string.IsNullOrEmpty(folder))
            {
                folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), typeof(DatabaseIntegration).Assembly.GetName().Name);
            }

            return Path.Combine(folder, GUID + ".xml");
        }

        public bool ShouldSerializeDetectionMethod()
        {
            // Omitted only when the method is AllRecords with CopyToTable off. On read, the
            // AllRecords instance created by the constructor then stays in place.
            var method = DetectionMethod as AllRecordsDbDetectionMethod;
            return method == null || method.CopyToTable;
        }

        /// <summary>
        /// The records found (the event data), their count, the current record and the connection string.
        /// </summary>
        protected override string[] TriggerVariableNames
        {
            get
            {
                return new[]
                {
                    VariableNames.EventData,
                    VariableNames.RecordSetRecordCount,
                    VariableNames.CurrentRecordSet,
                    VariableNames.DatabaseConnectionString,
                };
            }
        }
    }
}
