using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using BarTender.Services.Integrations.Helpers;
using BarTender.Services.Integrations.Integrations;
using BarTender.Services.Integrations.Properties;
using Seagull.Framework.Controls.Design;
using Seagull.Framework.Extensions;
using Seagull.Framework.IO;
using Seagull.Framework.Serialization;
using Seagull.Services.Integration.Contracts;

namespace BarTender.Services.Integrations.Actions
{
  /// <summary>
  /// Batch print action. The constructor sets every default, and most defaults match their
  /// DefaultValue attributes, so XML that leaves an attribute out gets the same value back.
  /// </summary>
  [Serializable]
  [XmlRoot("BarTenderBatchAction")]
  public class BarTenderBatchAction: PrintActionBase
  {
    #region -- Private Fields

    private XmlDocument _doc = new XmlDocument();
    #endregion

    #region -- Constructors (1) 

    /// <summary>
    /// Initializes a new instance of the <see cref="BarTenderBatchAction"/> class.
    /// </summary>
    public BarTenderBatchAction()
    {
      InitializeProperties_BarTenderBatchAction();
    }

    /// <summary>
    /// Public so a caller can put an existing instance back to its defaults.
    /// </summary>
    public void InitializeProperties_BarTenderBatchAction()
    {
      this.PrintServer = string.Empty;

      this.CloseDocumentsAfterCompletion = true;
      this.PollingSleepTime = 1000;
      this.BatchXml = new DataTarget();
      this.BatchScriptTimeout = -1;

      //Default Values
      this.Name = Resources.DefaultValue_PrintBatchAction_Name;
      // Must come after Name, because the type name is built from the resource name just assigned.
      this.TypeName = MakeActionTypeName(this.Name);

      this.IsInteractive = false;
      this.ResendFailedJobs = true;
      this.MaximumRetriesOnEngineFailure = 1;

      // Matches the DefaultValue of "Response", so an unchanged variable name is never written to
      // the XML.
      this.PrintResponseVariable = "Response";
    }

    #endregion

    #region -- Public Properties (9) 

    [XmlElement]
    public DataTarget BatchXml { get; set; }

    [XmlAttribute, DefaultValue(typeof(string), "")]
    public string PrintServer { get; set; }

    [XmlAttribute, DefaultValue(typeof(string), "Response")]
    public string PrintResponseVariable { get; set; }

    [XmlAttribute, DefaultValue(typeof(int), "-1")]
    public int BatchScriptTimeout { get; set; }

    [XmlAttribute, DefaultValue(typeof(bool), "true")]
    public bool CloseDocumentsAfterCompletion { get; set; }

    [XmlAttribute, DefaultValue(typeof(int), "1000")]
    public int PollingSleepTime { get; set; }

    [XmlAttribute, DefaultValue(typeof(bool), "false")]
    public bool IsInteractive { get; set; }

    [XmlAttribute, DefaultValue(typeof(int), "1")]
    public int MaximumRetriesOnEngineFailure { get; set; }

    [XmlAttribute, DefaultValue(typeof(bool), "true")]
    public bool ResendFailedJobs { get; set; }
    #endregion

    #region -- Run

    /// <summary>
    /// Runs the batch (its script) on the print scheduler, waiting at most the batch script timeout
    /// when it is set; the response variable tells how it ended.
    /// </summary>
    protected override void OnRun(ActionContext context, CancellationToken token)
    {
      string script = this.BatchXml.ReadText(context);
      RunOnPrintScheduler(context, this.PrintResponseVariable, this.BatchScriptTimeout, scheduler => scheduler.RunCommandScript(script));
    }

    /// <summary>
    /// The batch is run by the print scheduler of this service.
    /// </summary>
    internal override void Validate()
    {
      base.Validate();
      ValidatePrintServer(this.PrintServer);
    }

    #endregion

    /// <summary>
    /// The variables the action sets when it runs, with those of the base.
    /// </summary>
    public override List<VariableInfo> GetOutputVariableInfoList(bool includeCustomVariables)
    {
      return VariableInfo.AddNew(base.GetOutputVariableInfoList(includeCustomVariables), PrintResponseVariable);
    }
  }
}
