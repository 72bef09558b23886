/*
 * An Equals case condition that holds one right operand, which defaults to "1". It matches a value
 * whose comparison with that operand returns zero, after variable references in the operand are
 * resolved from the context.
 */
using System;
using System.Xml.Serialization;
using BarTender.Services.Integrations.Helpers;
using BarTender.Services.Integrations.Properties;
using Seagull.Framework.Controls.Design;

namespace BarTender.Services.Integrations.Actions
{
  [Serializable]
  [XmlRoot("CaseActionConditionEquals")]
  public class CaseActionConditionEquals : CaseActionCondition
  {
    #region [ Constructors ]

    public CaseActionConditionEquals()
    {
       Value = "1";
    }

    public CaseActionConditionEquals(string rightOperand)
    {
      Value = rightOperand;
    }

    #endregion

    #region [ Public Properties ]

    [XmlAttribute]
    public string Value { get; set; }

    [XmlIgnore]
    public override CaseActionConditionType ConditionType
    {
      get { return CaseActionConditionType.Equals; }
    }

    public override System.Collections.Generic.IEnumerable<string> GetOperands()
    {
      return new[] { Value };
    }

    /// <summary>
    /// The value equals the operand.
    /// </summary>
    internal override bool IsMatch(object value, ActionContext context)
    {
      // The operand is resolved on each call, so a variable referenced in Value is read at match
      // time rather than stored.
      return CompareWithOperand(value, context.Resolve(Value)) == 0;
    }

    #endregion

  }
}
