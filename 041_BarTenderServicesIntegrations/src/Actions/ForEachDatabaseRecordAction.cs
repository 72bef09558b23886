using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using BarTender.Services.Integrations.Properties;
using Seagull.Framework.CodeContracts;
using Seagull.Framework.Serialization;

namespace BarTender.Services.Integrations.Actions
{
    /// <summary>
    /// An action group whose record source is either a DbRecordSet or a DataTarget. Each kind is
    /// stored under its own element name.
    /// </summary>
    [Serializable]
    [XmlRoot("ForEachDatabaseRecordAction")]
    public class ForEachDatabaseRecordAction : ActionGroup
    {
        const string RecordSetTag = "RecordSet";
        const string RecordSetSourceTag = "RecordSet.DataTarget";
        const string FieldVariableNamePrefixTag = "FieldVariableNamePrefix";
        const string FieldVariableNamePostfixTag = "FieldVariableNamePostfix";

        [XmlElement] // Could be of any type.
        object _recordset;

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

            // Only the two source types are accepted. Anything else, including null, throws
            // InvalidOperationException.
            set
            {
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
                // DbRecordSet supplies its own XML, which is inserted raw inside the RecordSet
                // element.
                writer.WriteRaw(dbRecordSet.ToXML());
                writer.WriteEndElement();
                return;
            }

            var dataTarget = RecordSet as DataTarget;
            if (dataTarget != null)
            {
                var serializer = Serializer.GetXmlSerializer(typeof(DataTarget), RecordSetSourceTag);
                var ns = new XmlSerializerNamespaces();
                // An empty prefix mapping stops XmlSerializer from adding xsi and xsd namespace
                // declarations.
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
                        // ReadInnerXml consumes the whole element and returns its content,
                        // matching the raw write. Returning true stops ReadXml from skipping the
                        // element.
                        string recordSetXml = reader.ReadInnerXml();
                        RecordSet = DbRecordSet.FromXML(recordSetXml);
                        return true;
                }
                case RecordSetSourceTag:
                {
                    var serializer = Serializer.GetXmlSerializer(typeof(DataTarget), RecordSetSourceTag);
                    RecordSet = serializer.Deserialize(reader);
                    return true;
                }
            }
            return false;
        }

        protected override void OnSerializeReadDerivedXmlAttributes(XmlReader reader)
        {
            // Missing attributes become empty strings, which matches the write side leaving empty
            // values out.
            FieldVariableNamePrefix = reader.GetAttribute(FieldVariableNamePrefixTag) ?? string.Empty;
            FieldVariableNamePostfix = reader.GetAttribute(FieldVariableNamePostfixTag) ?? string.Empty;
        }

        protected override void OnSerializeWriteDerivedXmlAttributes(XmlWriter writer)
        {
            if (!String.IsNullOrEmpty(FieldVariableNamePrefix))
            {
                writer.WriteAttributeString(FieldVariableNamePrefixTag, FieldVariableNamePrefix);
            }
            if (!String.IsNullOrEmpty(FieldVariableNamePostfix))
            {
                writer.WriteAttributeString(FieldVariableNamePostfixTag, FieldVariableNamePostfix);
            }
        }

        /// <summary>
        /// The variables the action sets when it runs, with those of the base.
        /// </summary>
        public override List<VariableInfo> GetOutputVariableInfoList(bool includeCustomVariables)
        {
            return VariableInfo.AddNew(base.GetOutputVariableInfoList(includeCustomVariables), VariableNames.CurrentRecordSet, VariableNames.RecordSetRecordCount);
        }
    }
}
