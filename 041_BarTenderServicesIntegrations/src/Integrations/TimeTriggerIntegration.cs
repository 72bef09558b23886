using System;
using System.Threading;
using System.Xml.Serialization;
using Seagull.Framework.Controls.Design;
using BarTender.Services.Integrations.Properties;
using Seagull.Framework.Localization;
using Seagull.Framework.Serialization;
using Seagull.Services.Integration.Contracts;

namespace BarTender.Services.Integrations.Integrations
{
  [Serializable]
  [XmlRoot("TimeTriggerIntegration")]
  public class TimeTriggerIntegration: Integration
  {
    #region -- Constructors (1) 

    /// <summary>
    /// Initializes a new instance of the <see cref="TimeTriggerIntegration"/> class.
    /// </summary>
    public TimeTriggerIntegration()
    {
      // Resets both intervals to their defaults. Neither has a DefaultValue, so both are always
      // written.
      InitializeProperties_TimeTriggerIntegration();
    }

    public void InitializeProperties_TimeTriggerIntegration()
    {
      IntervalMilliseconds = 1000;
      IntervalCount = 1;

      //Default Values
      Name = Resources.DefaultValue_ScheduledEventIntegration_Name;
      TypeName = MakeIntegrationTypeName(this.Name);
    }

    #endregion //Constructors (1)

    #region -- Public Properties (2) 

    /// <summary>
    /// For example, 1000 with an IntervalCount of 1 are the starting values.
    /// </summary>
    [XmlAttribute]
    public int IntervalMilliseconds { get; set; }

    [XmlAttribute]
    public int IntervalCount { get; set; }
    #endregion //Public Properties (2) 

    #region -- Run

    /// <summary>
    /// Each event comes one interval after the previous one, the first one interval after the start; the
    /// interval is IntervalCount times IntervalMilliseconds.
    /// </summary>
    protected override bool WaitForEvent(ActionContext context, int eventCount, CancellationToken token)
    {
      token.WaitHandle.WaitOne((int)Math.Min(int.MaxValue, Math.Max(0L, (long)IntervalMilliseconds * IntervalCount)));
      token.ThrowIfCancellationRequested();
      return true;
    }

    #endregion

    /// <summary>
    /// A timed trigger brings no data: only the event's time and date.
    /// </summary>
    protected override string[] TriggerVariableNames
    {
      get { return new string[0]; }
    }
  } //class TimeTriggerIntegration
}
