using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using BarTender.Services.Integrations.Properties;
using Seagull.Framework;
using Seagull.Framework.CodeContracts;
using Seagull.Framework.Messages;
using Seagull.Data.Databases;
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

        #region Run

        /// <summary>
        /// The new records of the last poll not yet handed to an event, and how many that poll found.
        /// </summary>
        [NonSerialized]
        private Queue<DataRow> _pendingRecords;

        [NonSerialized]
        private int _pollRecordCount;

        /// <summary>
        /// The value of the detection field from which a record is new (increasing or timestamp
        /// detection); null until the first poll has estimated it.
        /// </summary>
        [NonSerialized]
        private IComparable _nextValue;

        /// <summary>
        /// Each event is one new record, taken in the order of the detection field (increasing or
        /// timestamp detection) or of the database. The database is polled every PollInterval until it
        /// has new records: every record (all records), the records whose field has the value (field
        /// value change), or those whose field is at or above the next expected value (increasing or
        /// timestamp). That value starts from the property file of the running integration when it
        /// holds the same method and field, else from DefaultLastValue; when that is unset (0, or no
        /// time), the first poll takes the one after the last record's, so only records added later are
        /// new. After each record it is the one after the record's, and is kept in the property file.
        /// </summary>
        protected override bool WaitForEvent(ActionContext context, int eventCount, CancellationToken token)
        {
            if (eventCount == 0)
            {
                _pendingRecords = new Queue<DataRow>();
                _nextValue = ReadLastValue();
            }

            DatabaseInterface database = DatabaseSetupRecords.CreatePrimaryDatabaseInterface(ConnectionInfo);
            while (_pendingRecords.Count == 0)
            {
                List<DataRow> records = ReadNewRecords(database);
                _pollRecordCount = records.Count;
                records.ForEach(_pendingRecords.Enqueue);
                if (_pendingRecords.Count == 0)
                {
                    token.WaitHandle.WaitOne(Math.Max(0, PollInterval));
                    token.ThrowIfCancellationRequested();
                }
            }

            DataRow record = _pendingRecords.Dequeue();
            var recordSet = new DbRecordSet();
            recordSet.Tables.Add(record.Table.Clone());
            recordSet.Tables[0].ImportRow(record);
            context.Variables[VariableNames.EventData] = recordSet.ToXML();
            context.Variables[VariableNames.CurrentRecordSet] = recordSet.ToXML();
            context.Variables[VariableNames.RecordSetRecordCount] = _pollRecordCount;
            context.Variables[VariableNames.DatabaseConnectionString] = database.ConnectionString;

            if (_nextValue != null)
            {
                _nextValue = GetValueAfter(ConvertFieldValue(record[GetDetectionColumn(record.Table)]));
                WriteLastValue();
            }

            return true;
        }

        /// <summary>
        /// The records of the database that are new, as the detection method says.
        /// </summary>
        private List<DataRow> ReadNewRecords(DatabaseInterface database)
        {
            DataTable table = DatabaseSetupRecords.Read(database).Tables[0];
            List<DataRow> records = table.Rows.Cast<DataRow>().ToList();
            if (DetectionMethod.GetType() == typeof(AllRecordsDbDetectionMethod))
            {
                return records;
            }

            DataColumn column = GetDetectionColumn(table);
            records = records.Where(record => !(record[column] is DBNull)).ToList();
            var valueChange = DetectionMethod as FieldValueChangeDbDetectionMethod;
            if (valueChange != null)
            {
                return records.Where(record => string.Equals(Convert.ToString(record[column], CultureInfo.InvariantCulture), valueChange.Value)).ToList();
            }

            if (_nextValue == null)
            {
                _nextValue = records.Count == 0
                    ? GetValueAfter(DetectionMethod is FieldTimestampDbDetectionMethod ? (IComparable)DateTime.MinValue : long.MinValue)
                    : GetValueAfter(records.Max(record => ConvertFieldValue(record[column])));
                WriteLastValue();
                return new List<DataRow>();
            }

            return records.Where(record => ConvertFieldValue(record[column]).CompareTo(_nextValue) >= 0).OrderBy(record => ConvertFieldValue(record[column])).ToList();
        }

        /// <summary>
        /// The column of the detection field (its name with or without its table).
        /// </summary>
        private DataColumn GetDetectionColumn(DataTable table)
        {
            string fieldName = DetectionMethod.FieldName ?? string.Empty;
            DataColumn column = table.Columns.Cast<DataColumn>().FirstOrDefault(candidate =>
                string.Equals(candidate.ColumnName, fieldName, StringComparison.OrdinalIgnoreCase) || fieldName.EndsWith("." + candidate.ColumnName, StringComparison.OrdinalIgnoreCase));
            if (column == null)
            {
                throw new InvalidOperationException(string.Format("{0}: the records have no field {1}.", Name, fieldName));
            }

            return column;
        }

        private IComparable ConvertFieldValue(object value)
        {
            return DetectionMethod is FieldTimestampDbDetectionMethod
                ? (IComparable)Convert.ToDateTime(value, CultureInfo.InvariantCulture)
                : Convert.ToInt64(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The next value of the detection field: one more, or a millisecond later.
        /// </summary>
        private static IComparable GetValueAfter(IComparable value)
        {
            return value is DateTime ? (IComparable)((DateTime)value).AddMilliseconds(1) : (long)value + 1;
        }

        /// <summary>
        /// The next expected value of increasing or timestamp detection, from the property file or the
        /// settings; null when it is to be estimated, and for the other methods.
        /// </summary>
        private IComparable ReadLastValue()
        {
            var saved = ReadPropertiesFromFile<DatabaseIntegration>();
            DbDetectionMethod method = saved != null && saved.DetectionMethod.GetType() == DetectionMethod.GetType() && saved.DetectionMethod.FieldName == DetectionMethod.FieldName
                ? saved.DetectionMethod
                : DetectionMethod;
            var increasing = method as FieldIncreasingDbDetectionMethod;
            var timestamp = method as FieldTimestampDbDetectionMethod;
            if (increasing != null && increasing.DefaultLastValue != 0)
            {
                return (long)increasing.DefaultLastValue;
            }

            if (timestamp != null && timestamp.DefaultLastValue != new DateTime())
            {
                return timestamp.DefaultLastValue;
            }

            return null;
        }

        /// <summary>
        /// Keeps the next expected value in the property file: the integration with that value as its
        /// detection method's last value.
        /// </summary>
        private void WriteLastValue()
        {
            var properties = (DatabaseIntegration)Clone();
            var increasing = properties.DetectionMethod as FieldIncreasingDbDetectionMethod;
            var timestamp = properties.DetectionMethod as FieldTimestampDbDetectionMethod;
            if (increasing != null)
            {
                increasing.DefaultLastValue = (int)(long)_nextValue;
            }
            else if (timestamp != null)
            {
                timestamp.DefaultLastValue = (DateTime)_nextValue;
            }

            string path = GetPropertyFilePath(string.Empty);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, Serializer.ToString(properties));
        }

        /// <summary>
        /// This service neither copies records to another table nor updates the detection field.
        /// </summary>
        internal override void Validate()
        {
            base.Validate();
            var allRecords = DetectionMethod as AllRecordsDbDetectionMethod;
            var valueChange = DetectionMethod as FieldValueChangeDbDetectionMethod;
            if ((allRecords != null && allRecords.CopyToTable) || (valueChange != null && valueChange.UpdateFieldAfterProcessing))
            {
                throw NotSupported(allRecords != null ? "CopyToTable" : "UpdateFieldAfterProcessing");
            }
        }

        #endregion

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
