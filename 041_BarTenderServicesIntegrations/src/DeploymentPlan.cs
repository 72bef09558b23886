/*
 * Holds a deployment plan for XML serialization: its name, the name of its deployment, an
 * identifier, a position and the list of integration deployment settings it carries, with the
 * strings empty and the list new until set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace BarTender.Services.Integrations
{
  /// <summary>
  /// Serializable deployment plan
  /// </summary>
  [Serializable()]
  [XmlRoot("DeploymentPlan")]
  public class DeploymentPlan
  {
    public DeploymentPlan()
    {
      this.InitializeProperties_DeploymentPlan();
    }

    public void InitializeProperties_DeploymentPlan()
    {
      this.Name = string.Empty;
      this.DeploymentName = string.Empty;
      this.Deployments = new List<IntegrationDeploymentSettings>();
    }

    /// <summary>
    /// With the empty default, the XML serializer leaves this element out while the name stays
    /// empty.
    /// </summary>
    [DefaultValue("")]
    [XmlElement]
    public String Name
    {
      get;
      set;
    }

    [DefaultValue("")]
    [XmlElement]
    public String DeploymentName
    {
      get;
      set;
    }

    /// <summary>
    /// The constructor leaves this as Guid.Empty; a deployment action with a non-empty value
    /// updates the existing plan instead of adding a new one.
    /// </summary>
    public Guid GUID
    {
      get;
      set;
    }

    [XmlArray("Deployments")]
    public List<IntegrationDeploymentSettings> Deployments
    {
      get;
      set;
    }

    [XmlElement]
    public Int32 PositionID
    {
      get;
      set;
    }
  }
}
