using System;
using System.ComponentModel;
using System.Xml.Serialization;
using BarTender.Services.Integrations.Properties;
using Seagull.Framework;
using Seagull.Framework.Controls.Design;
using Seagull.Framework.Localization;
using Seagull.Framework.Serialization;
using Seagull.Services.Integration.Contracts;

namespace BarTender.Services.Integrations.Integrations
{
  /// <summary>
  /// Calendar-based trigger. TimeSpan values are stored through millisecond attributes because
  /// XmlSerializer cannot write TimeSpan.
  /// </summary>
  [Serializable]
  [XmlRoot("ScheduledEventIntegration")]
  public class ScheduledEventIntegration: Integration
  {
    #region -- Constructors (1) 

    /// <summary>
    /// Initializes a new instance of the <see cref="ScheduledEventIntegration"/> class.
    /// </summary>
    public ScheduledEventIntegration()
    {
      InitializeProperties_ScheduledEventIntegration();
    }

    /// <summary>
    /// Public so a caller can put an existing instance back to its defaults.
    /// DeploymentScheduleIntegration's constructor then overrides some of these values.
    /// </summary>
    public void InitializeProperties_ScheduledEventIntegration()
    {
      ScheduleMethod = ScheduleMethod.Daily;
      MonthsOfYear = Months.AllMonths;
      // Starts as an empty array, not null. XmlArray with no DefaultValue means it is always
      // written, even when empty.
      DaysOfMonth = new int[0];
      DaysOfWeek = DaysOfTheWeek.Sunday;
      WeeksOfMonth = WeeksOfTheMonth.First;
      RunOnLastDayOfMonth = false;
      // Today's date at midnight, with DateTimeKind Unspecified.
      StartTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day);
      WeeksInterval = 1;
      StopActionsAtDurationEnd = false;
      RepeatEvery = new TimeSpan();
      RepeatDuration = new TimeSpan();

      //Default Values
      Name = Resources.DefaultValue_ScheduledEventIntegration_Name;
      TypeName = MakeIntegrationTypeName(this.Name);
    }

    #endregion //Constructors (1)

    #region -- Public Properties (13) 

    [XmlAttribute,
    DefaultValue(typeof(ScheduleMethod), "Daily")]
    public ScheduleMethod ScheduleMethod { get; set; }

    [XmlAttribute, DefaultValue(Months.AllMonths)]
    public Months MonthsOfYear { get; set; }

    [XmlArray]
    public int[] DaysOfMonth { get; set; }

    [XmlAttribute,
    DefaultValue(typeof(DaysOfTheWeek), "Sunday")]
    public DaysOfTheWeek DaysOfWeek { get; set; }

    [XmlAttribute,
    DefaultValue(typeof(WeeksOfTheMonth), "First")]
    public WeeksOfTheMonth WeeksOfMonth { get; set; }

    [XmlAttribute,
    DefaultValue(typeof(bool), "false")]
    public bool RunOnLastDayOfMonth { get; set; }

    [XmlAttribute]
    public DateTime StartTime { get; set; }

    [XmlAttribute,
    DefaultValue(1)]
    public int WeeksInterval { get; set; }

    [XmlIgnore]
    public TimeSpan RepeatEvery { get; set; }

    /// <summary>
    /// Exposes RepeatEvery to the XML. For example, 90 minutes is written as 5400000.
    /// </summary>
    [XmlAttribute]
    public double RepeatEveryMilliseconds
    {
      get { return RepeatEvery.TotalMilliseconds; }
      set { RepeatEvery = TimeSpan.FromMilliseconds(value); }
    }

    [XmlIgnore]
    public TimeSpan RepeatDuration { get; set; }

    /// <summary>
    /// TimeSpan.MaxValue is written as -1. Reading any negative number gives MaxValue back, and
    /// every other value is converted from milliseconds.
    /// </summary>
    [XmlAttribute]
    public double RepeatDurationMilliseconds 
    { 
      get
      {
        if (RepeatDuration == TimeSpan.MaxValue)
          return -1;
        return RepeatDuration.TotalMilliseconds; 
      }
      set 
      {
        if (value < 0.0)
          RepeatDuration = TimeSpan.MaxValue;
        else
          RepeatDuration = TimeSpan.FromMilliseconds(value); 
      }
    }

    [XmlAttribute,
    DefaultValue(typeof(bool), "false")]
    public bool StopActionsAtDurationEnd { get; set; }
    #endregion //Public Properties (13) 

    /// <summary>
    /// A timed trigger brings no data: only the event's time and date.
    /// </summary>
    protected override string[] TriggerVariableNames
    {
      get { return new string[0]; }
    }
  } //class ScheduledEventIntegration
}
