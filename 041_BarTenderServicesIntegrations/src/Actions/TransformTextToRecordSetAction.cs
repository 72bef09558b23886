using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using BarTender.Services.Integrations.Properties;
using Seagull.Data.Core;
using Seagull.Data.Databases;
using Seagull.Framework.Controls.Design;
using Seagull.Framework.Serialization;
using Seagull.Services.Integration.Contracts;

namespace BarTender.Services.Integrations.Actions
{
  [Serializable]
  [XmlRoot("TransformTextToRecordSetAction")]
  public class TransformTextToRecordSetAction : IntegrationAction
  {
    #region -- Constructors (1) 

    /// <summary>
    /// Initializes a new instance of the <see cref="TransformTextToRecordSetAction"/> class.
    /// </summary>
    public TransformTextToRecordSetAction()
    {
      // The empty string is converted implicitly to SerializableString. It matches
      // DefaultValue(""), so it is normally left out.
      ConnectionInfo = "";
      // Starts with an empty value, not null, so a document without a Text element still gives a
      // usable target.
      Text = new DataTarget { Value = "" };

      // Default Values
      RecordSetVariableName = "EventData";
    }

    #endregion ///Constructors

    #region -- Public Properties (3) 

    [XmlElement, DefaultValue("")]
    public SerializableString ConnectionInfo { get; set; }

    [XmlElement]
    public DataTarget Text { get; set; }

    [XmlAttribute,
    DefaultValue(typeof(string), "EventData")]
    public string RecordSetVariableName { get; set; }

    #endregion ///Public Properties

    #region -- Private Methods (1) 

    /// <summary>
    /// Text is left out when it is null, or when neither its data system nor its value would be
    /// written.
    /// </summary>
    private bool ShouldSerializeText()
    {
      return Text != null && (Text.ShouldSerializeDataSystem() || Text.ShouldSerializeValue());
    }

    #endregion ///Private Methods

    #region -- Run

    /// <summary>
    /// Reads the text as the setup's text file connection reads its file (its delimiter, and the field
    /// names in the first record or not) and sets the record set variable to the records, as the XML
    /// of a record set whose table is named after that file.
    /// </summary>
    protected override void OnRun(ActionContext context, CancellationToken token)
    {
      DatabaseInterface sample = DatabaseSetupRecords.CreatePrimaryDatabaseInterface(ConnectionInfo);
      if (sample.DatabaseType != ConnectionType.Text && sample.DatabaseType != ConnectionType.SampleFileSetup)
      {
        throw new InvalidOperationException(string.Format("{0}: a {1} connection reads no text; a text file connection does.", Name, sample.DatabaseType));
      }

      string file = Path.GetTempFileName();
      try
      {
        File.WriteAllText(file, Text.ReadText(context));
        DbRecordSet records = DatabaseSetupRecords.Read(DatabaseSetupRecords.CreatePrimaryDatabaseInterface(ConnectionInfo, file), Path.GetFileName(DatabaseSetupRecords.GetDataSource(sample)));
        context.Variables[RecordSetVariableName] = records.ToXML();
      }
      finally
      {
        File.Delete(file);
      }
    }

    #endregion

    /// <summary>
    /// The variables the action sets when it runs, with those of the base.
    /// </summary>
    public override List<VariableInfo> GetOutputVariableInfoList(bool includeCustomVariables)
    {
      return VariableInfo.AddNew(base.GetOutputVariableInfoList(includeCustomVariables), RecordSetVariableName);
    }
  }
}
