using System;
using System.Threading;
using System.Xml.Serialization;
using BarTender.Services.Integrations.Helpers;
using BarTender.Services.Integrations.Integrations;
using BarTender.Services.Integrations.Properties;
using Seagull.Framework.Controls.Design;
using Seagull.Framework.Extensions;

namespace BarTender.Services.Integrations.Actions
{
  /// <summary>
  /// Only the display name and the type name derived from it are set here. All other defaults
  /// come from IntegrationAction.
  /// </summary>
  [Serializable]
  [XmlRoot("SetVariablesAction")]
  public class SetVariablesAction: IntegrationAction
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="SetVariablesAction"/> class.
    /// </summary>
    public SetVariablesAction()
    {
      Name = Resources.DefaultValue_SetVariablesAction_Name;
      TypeName = MakeActionTypeName(Name);
    }

    /// <summary>
    /// Sets each of the action's variables in the context; variable references in text values are
    /// replaced by the values they name.
    /// </summary>
    protected override void OnRun(ActionContext context, CancellationToken token)
    {
      foreach (var variable in Private_VariableDictionary.Dictionary)
      {
        string text = variable.Value as string;
        context.Variables[variable.Key] = text != null ? context.Resolve(text) : variable.Value;
      }
    }
  }
}
