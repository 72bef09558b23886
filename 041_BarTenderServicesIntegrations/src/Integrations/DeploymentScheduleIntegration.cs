/*
 * A scheduled integration whose own DeploymentScheduleMethod drives the base ScheduleMethod
 * through its setter, and whose validation rejects publication-triggered deployment. The
 * constructor sets a default first day of the month, a name and a type name. The two GUIDs are
 * only stored and serialized.
 */
using System;
using System.Xml.Serialization;
using BarTender.Services.Integrations.Properties;
using Seagull.Framework.Controls.Design;
using Seagull.Framework.Serialization;
using Seagull.Services.Integration.Contracts;
using Seagull.Framework.Localization;

namespace BarTender.Services.Integrations.Integrations
{
  [Serializable]
  [XmlRoot("DeploymentScheduleIntegration")]
  public class DeploymentScheduleIntegration : ScheduledEventIntegration
  {
    #region -- Constructors (1) 

    /// <summary>
    /// Initializes a new instance of the <see cref="DeploymentScheduleIntegration"/> class.
    /// </summary>
    public DeploymentScheduleIntegration()
    {
      InitializeProperties_DeploymentScheduleIntegration();
    }

    public void InitializeProperties_DeploymentScheduleIntegration()
    {
      // Day 1 replaces the base's empty day list, so a Monthly schedule has a day to run on.
      this.DaysOfMonth = new[] { 1 };

      //Default Values
      Name = Resources.DefaultValue_DeploymentAction_Name;
      TypeName = MakeIntegrationTypeName(this.Name);
    }

    #endregion //Constructors (1)

    #region -- Public Properties (3) 

    [XmlElement]
    public Guid ScheduledDeploymentGUID { get; set; }

    [XmlElement]
    public Guid DeploymentFileGUID { get; set; }

    /// <summary>
    /// A backing field; writes go through the setter, which keeps ScheduleMethod in step.
    /// </summary>
    DeploymentScheduleMethod _deploymentScheduleMethod;
    [XmlElement]
    public DeploymentScheduleMethod DeploymentScheduleMethod
    {
      get
      {
        return _deploymentScheduleMethod;
      }
      set
      {
        _deploymentScheduleMethod = value;
        // Each deployment method picks the matching base method. Any other value, including
        // WhenPublishedInLibrarian, falls to Daily, and Validate then rejects that one case.
        switch (value)
        {
          case DeploymentScheduleMethod.Immediately:
            ScheduleMethod = ScheduleMethod.Immediately;
            break;
          case DeploymentScheduleMethod.OnSpecifiedDate:
            ScheduleMethod = ScheduleMethod.OneTime;
            break;
          case DeploymentScheduleMethod.OnSpecifiedDayOfWeek:
            ScheduleMethod = ScheduleMethod.Weekly;
            break;
          case DeploymentScheduleMethod.OnSpecifiedDayOfMonth:
            ScheduleMethod = ScheduleMethod.Monthly;
            break;
          case DeploymentScheduleMethod.OnSpecifiedWeekDayOfMonth:
            ScheduleMethod = ScheduleMethod.MonthlyDayOfWeek;
            break;
          default:
            ScheduleMethod = ScheduleMethod.Daily;
            break;
        }
      }
    }
    #endregion //Public Properties (3) 

    /// <summary>
    /// A deployment when a file is published in the library waits for the library, which this service
    /// does not watch.
    /// </summary>
    internal override void Validate()
    {
      base.Validate();
      // Runs after the base checks, so their errors come first.
      if (DeploymentScheduleMethod == DeploymentScheduleMethod.WhenPublishedInLibrarian)
      {
        throw NotSupported(DeploymentScheduleMethod.ToString());
      }
    }
  } //class DeploymentScheduleIntegration
}
