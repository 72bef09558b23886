using System;
using System.Xml.Serialization;
using BarTender.Services.Integrations.Helpers;
using BarTender.Services.Integrations.Integrations;
using BarTender.Services.Integrations.Properties;
using Seagull.Framework.Controls.Design;
using Seagull.Framework.Extensions;

namespace BarTender.Services.Integrations.Actions
{
  /// <summary>
  /// Only the display name is set here. All other defaults come from IntegrationAction.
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
    }
  }
}
