using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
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

    #region -- Run

    /// <summary>
    /// How far ahead the schedule is searched for its next time.
    /// </summary>
    private const int SearchDays = 3660;

    /// <summary>
    /// The start of the run (the time of an Immediately schedule) and the time of the last event.
    /// </summary>
    [NonSerialized]
    private DateTime _runStart;

    [NonSerialized]
    private DateTime _lastEventTime;

    /// <summary>
    /// Each event comes at the next time the schedule names after the last event, and not before now
    /// (times missed while the actions ran are skipped). There is no more event when the schedule
    /// names no further time.
    /// </summary>
    protected override bool WaitForEvent(ActionContext context, int eventCount, CancellationToken token)
    {
      DateTime now = DateTime.Now;
      if (eventCount == 0)
      {
        _runStart = now;
      }

      DateTime? next = GetNextEventTime(eventCount == 0 || _lastEventTime < now ? now : _lastEventTime.AddTicks(1));
      if (next == null)
      {
        return false;
      }

      for (TimeSpan remaining = next.Value - DateTime.Now; remaining > TimeSpan.Zero; remaining = next.Value - DateTime.Now)
      {
        token.WaitHandle.WaitOne(remaining < TimeSpan.FromMinutes(1) ? remaining : TimeSpan.FromMinutes(1));
        token.ThrowIfCancellationRequested();
      }

      _lastEventTime = next.Value;
      return true;
    }

    /// <summary>
    /// The first time at or after <paramref name="from"/> that the schedule names: a start time of the
    /// schedule, or a repeat of one (every RepeatEvery, for RepeatDuration after it, or for ever when
    /// the duration is the maximum); null when there is none (within ten years).
    /// </summary>
    internal DateTime? GetNextEventTime(DateTime from)
    {
      DateTime? next = null;
      foreach (DateTime start in GetStartTimes(from))
      {
        if (next != null && start > next)
        {
          break;
        }

        DateTime? time = start;
        if (start < from)
        {
          time = null;
          if (RepeatEvery > TimeSpan.Zero && RepeatDuration > TimeSpan.Zero)
          {
            DateTime repeat = start.AddTicks((from - start).Ticks + RepeatEvery.Ticks - 1 - ((from - start).Ticks + RepeatEvery.Ticks - 1) % RepeatEvery.Ticks);
            if (RepeatDuration == TimeSpan.MaxValue || repeat - start < RepeatDuration)
            {
              time = repeat;
            }
          }
        }

        if (time != null && (next == null || time < next))
        {
          next = time;
        }
      }

      return next;
    }

    /// <summary>
    /// The start times of the schedule, in order, from the first whose repeats may reach
    /// <paramref name="from"/>: the start of the run (Immediately), StartTime (OneTime), or the time of
    /// day of StartTime on each day from its date that the method names: every day (Daily), the days
    /// of the week in every WeeksInterval-th week (Weekly), the days of the month or its last day
    /// (Monthly), or the days of the week in the weeks of the month (MonthlyDayOfWeek), in the months
    /// of the year.
    /// </summary>
    private IEnumerable<DateTime> GetStartTimes(DateTime from)
    {
      switch (ScheduleMethod)
      {
        case ScheduleMethod.Immediately:
          yield return _runStart;
          yield break;
        case ScheduleMethod.OneTime:
          yield return StartTime;
          yield break;
      }

      DateTime firstDay = StartTime.Date;
      if (RepeatDuration != TimeSpan.MaxValue && from.Date.AddDays(-1) - RepeatDuration > firstDay)
      {
        firstDay = (from.Date.AddDays(-1) - RepeatDuration).Date;
      }

      List<int> daysOfWeek = DaysOfWeek.ToNumberList();
      List<int> months = MonthsOfYear.ToNumberList();
      DateTime firstWeek = StartTime.Date.AddDays(-(int)StartTime.DayOfWeek);
      for (DateTime day = firstDay; day <= from.Date.AddDays(SearchDays); day = day.AddDays(1))
      {
        int daysInMonth = DateTime.DaysInMonth(day.Year, day.Month);
        bool included;
        switch (ScheduleMethod)
        {
          case ScheduleMethod.Weekly:
            included = daysOfWeek.Contains((int)day.DayOfWeek) && (day - firstWeek).Days / 7 % Math.Max(1, WeeksInterval) == 0;
            break;
          case ScheduleMethod.Monthly:
            included = months.Contains(day.Month) && (DaysOfMonth.Contains(day.Day) || (RunOnLastDayOfMonth && day.Day == daysInMonth));
            break;
          case ScheduleMethod.MonthlyDayOfWeek:
            included = months.Contains(day.Month) && daysOfWeek.Contains((int)day.DayOfWeek) &&
              WeeksOfMonth.ToNumberList((daysInMonth - (day.Day - 1) % 7 - 1) / 7 + 1).Contains((day.Day - 1) / 7 + 1);
            break;
          default:
            included = true;
            break;
        }

        if (included)
        {
          yield return day + StartTime.TimeOfDay;
        }
      }
    }

    /// <summary>
    /// Actions are not stopped at the end of a repeat duration by this service.
    /// </summary>
    internal override void Validate()
    {
      base.Validate();
      if (StopActionsAtDurationEnd)
      {
        throw NotSupported("StopActionsAtDurationEnd");
      }
    }

    #endregion

    /// <summary>
    /// A timed trigger brings no data: only the event's time and date.
    /// </summary>
    protected override string[] TriggerVariableNames
    {
      get { return new string[0]; }
    }
  } //class ScheduledEventIntegration
}
