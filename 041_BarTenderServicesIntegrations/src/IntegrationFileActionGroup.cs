/*
 * An action group bound to an integration file that accepts only Integration instances as
 * children. The file reference is kept out of XML serialization.
 */
using System;
using System.Xml.Serialization;
using BarTender.Services.Integrations.Properties;
using Seagull.Framework;
using Seagull.Framework.Localization;
using Seagull.Framework.Serialization;

namespace BarTender.Services.Integrations
{
  [Serializable]
  public class IntegrationFileActionGroup: ActionGroup
  {
    [XmlIgnore]
    public IntegrationFile IntegrationFile { get; set; }

    /// <summary>
    /// A file's action group holds integrations only.
    /// </summary>
    public override bool CanAcceptNewChild(IntegrationAction action)
    {
      return action is Integration;
    }
  }
}
