using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml.Xsl;
using BarTender.Services.Integrations.Properties;
using Seagull.Framework.Controls.Design;
using Seagull.Framework.Extensions;
using Seagull.Framework.Serialization;
using Convert=System.Convert;

namespace BarTender.Services.Integrations.Actions
{
  /// <summary>
  /// The XML root name "XslTransformAction" is part of the stored format. Changing it breaks
  /// existing documents.
  /// </summary>
  [Serializable]
  [XmlRoot("XslTransformAction")]
  public class XslTransformAction : IntegrationAction
  {
    #region -- Constructors (1) 

    public XslTransformAction()
    {
      InitializeProperties_XslTransformAction();
    }

    public void InitializeProperties_XslTransformAction()
    {
      // Both data targets start non-null, because the ShouldSerialize methods below dereference
      // them.
      TransformType = XslTransformType.Custom;
      Source = new DataTarget();
      XSL = new DataTarget();

      // Default Values
      Name = Resources.DefaultValue_XSLStyleSheetAction_Name;
      TypeName = MakeActionTypeName(this.Name);
      // Must match the DefaultValue "EventData" so an unchanged name is left out of the XML.
      TransformOutputVariable = "EventData";
    }

    #endregion // Constructors (1)

    #region -- Public Properties (4) 

    [XmlElement]
    public DataTarget Source { get; set; }

    [XmlElement]
    public DataTarget XSL { get; set; }

    [XmlAttribute,
     DefaultValue(typeof(XslTransformType), "Custom")]
    public XslTransformType TransformType { get; set; }

    [XmlAttribute,
     DefaultValue(typeof(string), "EventData")]
    public string TransformOutputVariable { get; set; }
    #endregion // Public Properties (4)

    #region -- Public Methods (2) 

    /// <summary>
    /// Source is omitted when none of its data system, value or bytes would be written. On read,
    /// the constructor's empty DataTarget stays in place.
    /// </summary>
    public bool ShouldSerializeSource()
    {
      return Source.ShouldSerializeDataSystem() || Source.ShouldSerializeValue() || Source.ShouldSerializeValueBytes();
    }

    public bool ShouldSerializeXSL()
    {
      return XSL.ShouldSerializeDataSystem() || XSL.ShouldSerializeValue() || XSL.ShouldSerializeValueBytes();
    }
    #endregion // Public Methods (2)

    #region -- Run

    /// <summary>
    /// Transforms the source XML with the style sheet and sets the output variable to the result.
    /// </summary>
    protected override void OnRun(ActionContext context, CancellationToken token)
    {
      // Both are read whole first, so that XML that is not well formed is reported as such.
      var transform = new XslCompiledTransform();
      transform.Load(new XPathDocument(new StringReader(XSL.ReadText(context))));
      var source = new XPathDocument(new StringReader(Source.ReadText(context)));
      using (var output = new StringWriter())
      {
        transform.Transform(source, null, output);
        context.Variables[TransformOutputVariable] = output.ToString();
      }
    }

    /// <summary>
    /// Only custom style sheets are run (the predefined ones are not in this library).
    /// </summary>
    internal override void Validate()
    {
      base.Validate();
      if (TransformType != XslTransformType.Custom)
      {
        throw NotSupported(TransformType.ToString());
      }
    }

    #endregion

    /// <summary>
    /// The variables the action sets when it runs, with those of the base.
    /// </summary>
    public override List<VariableInfo> GetOutputVariableInfoList(bool includeCustomVariables)
    {
      return VariableInfo.AddNew(base.GetOutputVariableInfoList(includeCustomVariables), TransformOutputVariable);
    }
  } //class XslTransformAction
}
