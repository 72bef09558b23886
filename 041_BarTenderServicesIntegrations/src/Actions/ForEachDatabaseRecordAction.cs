/*
 * Defines a group that runs its child actions once per database record. The records come either
 * from a DbRecordSet held in the action or from a DataTarget read at run time, and the RecordSet
 * setter accepts nothing else. The XML form adds the prefix and postfix attributes through the
 * attribute hooks, and the record source through WriteMore and ReadMore under one of two element
 * names that tell the two kinds apart. At run time RunIterations turns the source into one
 * DataTable, then calls the base RunIteration for each record after setting that record's
 * variables.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using BarTender.Services.Integrations.Properties;
using Seagull.Framework.CodeContracts;
using Seagull.Data.Core;
using Seagull.Framework.Serialization;

namespace BarTender.Services.Integrations.Actions
{
    [Serializable]
    [XmlRoot("ForEachDatabaseRecordAction")]
    public class ForEachDatabaseRecordAction : ActionGroup
    {
        /// <summary>
        /// RecordSetTag wraps a DbRecordSet's own XML; RecordSetSourceTag is the root name under
        /// which a DataTarget is serialized.
        /// </summary>
        const string RecordSetTag = "RecordSet";
        const string RecordSetSourceTag = "RecordSet.DataTarget";
        const string FieldVariableNamePrefixTag = "FieldVariableNamePrefix";
        const string FieldVariableNamePostfixTag = "FieldVariableNamePostfix";

        /// <summary>
        /// Holds either a DbRecordSet or a DataTarget, as the RecordSet setter enforces.
        /// </summary>
        [XmlElement] // Could be of any type.
        object _recordset;

        /// <summary>
        /// A new action starts with an empty DbRecordSet. The prefix and postfix stay null until
        /// they are set or read from XML, and a null value adds nothing when field variable names
        /// are built.
        /// </summary>
        public ForEachDatabaseRecordAction()
        {
            Name = Resources.DefaultValue_ForEachDatabaseRecordAction_Name;
            RecordSet = new DbRecordSet();
        }
        
        [DefaultValue("")]
        [XmlAttribute]
        public string FieldVariableNamePrefix { get; set; }

        [DefaultValue("")]
        [XmlAttribute]
        public string FieldVariableNamePostfix { get; set; }

        public object RecordSet
        {
            get { return _recordset; }

            set
            {
                // Any other value, null included, throws InvalidOperationException.
                if ((value is DbRecordSet) || (value is DataTarget))
                {
                    _recordset = value;
                    return;
                }

                throw new InvalidOperationException();
            }
        }

        protected override void WriteMore(XmlWriter writer)
        {
            var dbRecordSet = RecordSet as DbRecordSet;
            if (dbRecordSet != null)
            {
                writer.WriteStartElement(RecordSetTag);
                // WriteRaw puts the record set's XML unchanged inside the RecordSet element;
                // ReadMore reads it back with ReadInnerXml.
                writer.WriteRaw(dbRecordSet.ToXML());
                writer.WriteEndElement();
                return;
            }

            var dataTarget = RecordSet as DataTarget;
            if (dataTarget != null)
            {
                var serializer = Serializer.GetXmlSerializer(typeof(DataTarget), RecordSetSourceTag);
                var ns = new XmlSerializerNamespaces();
                // Mapping the empty prefix to the empty namespace keeps the serializer from adding
                // its default xsi and xsd namespace declarations.
                ns.Add("", "");
                serializer.Serialize(writer, RecordSet, ns);
            }
        }

        protected override bool ReadMore(XmlReader reader)
        {
            switch (reader.Name)
            {
                case RecordSetTag:
                {
                        // ReadInnerXml returns the content of RecordSet and moves the reader past
                        // its end tag.
                        string recordSetXml = reader.ReadInnerXml();
                        RecordSet = DbRecordSet.FromXML(recordSetXml);
                        return true;
                }
                case RecordSetSourceTag:
                {
                    var serializer = Serializer.GetXmlSerializer(typeof(DataTarget), RecordSetSourceTag);
                    // Deserialize consumes the whole element; the setter then checks that the
                    // result is a DataTarget or a DbRecordSet.
                    RecordSet = serializer.Deserialize(reader);
                    return true;
                }
            }
            return false;
        }

        protected override void OnSerializeReadDerivedXmlAttributes(XmlReader reader)
        {
            // Missing attributes become empty strings, which is what WriteXml leaves out.
            FieldVariableNamePrefix = reader.GetAttribute(FieldVariableNamePrefixTag) ?? string.Empty;
            FieldVariableNamePostfix = reader.GetAttribute(FieldVariableNamePostfixTag) ?? string.Empty;
        }

        protected override void OnSerializeWriteDerivedXmlAttributes(XmlWriter writer)
        {
            // Empty values are not written, so they read back as empty.
            if (!String.IsNullOrEmpty(FieldVariableNamePrefix))
            {
                writer.WriteAttributeString(FieldVariableNamePrefixTag, FieldVariableNamePrefix);
            }
            if (!String.IsNullOrEmpty(FieldVariableNamePostfix))
            {
                writer.WriteAttributeString(FieldVariableNamePostfixTag, FieldVariableNamePostfix);
            }
        }

        #region Run

        /// <summary>
        /// Runs the child actions once for each record of the record set: the one held here, or the one the
        /// data target reads (a variable holding a record set, or the XML of one). Before each run the
        /// record's fields are set as variables (their names between the prefix and the postfix), the
        /// record as CurrentRecord (a dictionary by field name), and the number of records as RecordCount.
        /// The records are read through the record set of Seagull.Data.
        /// </summary>
        protected override void RunIterations(ActionContext context, CancellationToken token)
        {
            DataTable table = GetRecords(context);
            // RecordCount is set even when there is no table, to 0, so the actions after the loop
            // see the count of the latest run.
            context.Variables[VariableNames.RecordSetRecordCount] = table == null ? 0 : table.Rows.Count;
            if (table == null)
            {
                return;
            }

            // The table is read back through a data reader so that the Seagull.Data record set
            // yields the field names and rows. Close runs in finally, so it also happens when a
            // child fails or a break ends the loop.
            var recordSet = new Seagull.Data.RecordSet(table.CreateDataReader());
            try
            {
                List<FieldName> fieldNames;
                DataTable schema = recordSet.GetSchema(out fieldNames);
                for (DataRow row = recordSet.ReadNextRow(schema, fieldNames); row != null; row = recordSet.ReadNextRow(schema, fieldNames))
                {
                    var record = new VariableDictionary();
                    for (int index = 0; index < fieldNames.Count; index++)
                    {
                        // DBNull becomes null in both the record dictionary and the field
                        // variables. Example: with prefix "DB_", no postfix and a column Qty, the
                        // variable is DB_Qty.
                        object value = row[index] is DBNull ? null : row[index];
                        record[fieldNames[index].ColumnName] = value;
                        context.Variables[FieldVariableNamePrefix + fieldNames[index].ColumnName + FieldVariableNamePostfix] = value;
                    }

                    // The field variables and CurrentRecord are overwritten for each record, and
                    // after the loop they keep the last record's values.
                    context.Variables[VariableNames.CurrentRecordSet] = record;
                    // A false result means a break; a continue or a completed pass goes on to the
                    // next record.
                    if (!RunIteration(context, token))
                    {
                        break;
                    }
                }
            }
            finally
            {
                recordSet.Close();
            }
        }

        /// <summary>
        /// A loop over the records is a loop.
        /// </summary>
        internal override bool IsLoop
        {
            get { return true; }
        }

        /// <summary>
        /// The first table of the record set; null when there is none (or the data target reads nothing).
        /// </summary>
        private DataTable GetRecords(ActionContext context)
        {
            var dataTarget = RecordSet as DataTarget;
            // A DataTarget is read on every run, so the record set can come from a variable set by
            // earlier actions.
            object records = dataTarget != null ? dataTarget.ReadValue(context) : RecordSet;
            var text = records as string;
            if (text != null)
            {
                try
                {
                    // Whitespace-only text means no records; any other text has to be record-set
                    // XML.
                    records = string.IsNullOrWhiteSpace(text) ? null : DbRecordSet.FromXML(text);
                }
                catch (XmlException)
                {
                    // The message quotes at most the first 100 characters of the text.
                    throw new InvalidOperationException(string.Format("{0}: \"{1}\" is not a record set.", Name, text.Length > 100 ? text.Substring(0, 100) + "..." : text));
                }
            }

            var dataSet = records as DataSet;
            if (dataSet != null)
            {
                // Only the first table is used; a data set with no tables gives null, so the
                // children do not run.
                return dataSet.Tables.Count > 0 ? dataSet.Tables[0] : null;
            }

            if (records == null || records is DataTable)
            {
                // Null passes through as no records.
                return (DataTable)records;
            }

            throw new InvalidOperationException(string.Format("{0}: a {1} is not a record set.", Name, records.GetType().Name));
        }

        #endregion

        /// <summary>
        /// The variables the action sets when it runs, with those of the base.
        /// </summary>
        public override List<VariableInfo> GetOutputVariableInfoList(bool includeCustomVariables)
        {
            return VariableInfo.AddNew(base.GetOutputVariableInfoList(includeCustomVariables), VariableNames.CurrentRecordSet, VariableNames.RecordSetRecordCount);
        }
    }
}
