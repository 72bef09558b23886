/*
 * Lets a user edit a TimeInterval as a number plus a unit, keeping the bindable TimeInterval
 * property and a private SelectorData in step. The inner value and unit controls bind to
 * SelectorData, and its PropertyChanged handler builds a new TimeInterval whenever the pair
 * differs from the current one. A TimeInterval set from outside flows back into SelectorData
 * through the property-changed callback. Both directions compare before they write, so one edit
 * makes a single round trip instead of looping.
 */
namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
  using System;
  using System.Windows;
  using System.ComponentModel;

  using Seagull.IntegrationUI.Builder.Main.Models.Core;
  using Caliburn.Micro;

  /// <summary>
  /// Interaction logic for TimeIntervalSelector.xaml
  /// </summary>
  public partial class TimeIntervalSelector : DevExpress.Xpf.LayoutControl.LayoutGroup
  {
    /// <summary>
    /// Binds two-way by default; the change callback copies each new non-null TimeInterval into
    /// SelectorData, and a null value leaves SelectorData as it was.
    /// </summary>
    public static readonly DependencyProperty TimeIntervalProperty =
      DependencyProperty.Register("TimeInterval", typeof(TimeInterval), typeof(TimeIntervalSelector),
        new FrameworkPropertyMetadata(null, OnTimeIntervalPropertyChanged) { BindsTwoWayByDefault = true });

    public static readonly DependencyProperty SpinEditMaskProperty =
      DependencyProperty.Register("ValueSpinMask", typeof(string), typeof(TimeIntervalSelector),
        new FrameworkPropertyMetadata("#########0"));

    public static readonly DependencyProperty SpinEditMinValueProperty =
      DependencyProperty.Register("SpinEditMinValue", typeof(decimal?), typeof(TimeIntervalSelector),
        new FrameworkPropertyMetadata(0M));

    public static readonly DependencyProperty SpinEditWidthProperty =
      DependencyProperty.Register("SpinEditWidth", typeof(double), typeof(TimeIntervalSelector),
        new FrameworkPropertyMetadata(50.0));

    /// <summary>
    /// Created once per selector and used as the DataContext of both inner controls.
    /// </summary>
    private readonly SelectorData _selectorData = new SelectorData();

    /// <summary>
    /// Initializes a new instance of the <see cref="TimeIntervalSelector" /> class.
    /// </summary>
    public TimeIntervalSelector()
    {
      this.InitializeComponent();
      this._selectorData.PropertyChanged += this.SelectorDataChanged;

      // The inner controls bind to SelectorData rather than to this control, so their edits reach
      // TimeInterval only through SelectorDataChanged.
      this.ValueControl.DataContext = this._selectorData;
      this.UnitControl.DataContext = this._selectorData;
    }

    /// <summary>
    /// Gets or sets the time interval.
    /// </summary>
    /// <value>The time interval.</value>
    public TimeInterval TimeInterval
    {
      get { return (TimeInterval)this.GetValue(TimeIntervalProperty); }
      set { this.SetValue(TimeIntervalProperty, value); }
    }

    /// <summary>
    /// Gets or sets the mask for the spin edit.
    /// </summary>
    /// <value>The mask.</value>
    public string SpinEditMask
    {
      get { return (string)this.GetValue(SpinEditMaskProperty); }
      set { this.SetValue(SpinEditMaskProperty, value); }
    }

    /// <summary>
    /// Gets or sets the min value for the spin edit.
    /// </summary>
    /// <value>The min value.</value>
    public decimal? SpinEditMinValue
    {
      get { return (decimal?)this.GetValue(SpinEditMinValueProperty); }
      set { this.SetValue(SpinEditMinValueProperty, value); }
    }

    /// <summary>
    /// Gets or sets the width of the spin edit.
    /// </summary>
    /// <value>The width of the spin edit.</value>
    public double SpinEditWidth
    {
      get { return (double)this.GetValue(SpinEditWidthProperty); }
      set { this.SetValue(SpinEditWidthProperty, value); }
    }

    private void SelectorDataChanged(object sender, PropertyChangedEventArgs e)
    {
      // Skips the update when the interval already matches, which is the case when the change came
      // from the TimeInterval property; otherwise the bound object would be replaced by an equal
      // copy.
      if (this.TimeInterval != null && this.TimeInterval.TimeIntervalValue == this._selectorData.TimeIntervalValue
          && this.TimeInterval.TimeIntervalUnit == this._selectorData.TimeIntervalUnit)
      {
        return;
      }

      // Assigns a new instance rather than changing the current one, so the property value itself
      // is replaced.
      this.TimeInterval =
        new TimeInterval(this._selectorData.TimeIntervalValue, this._selectorData.TimeIntervalUnit);
    }

    private static void OnTimeIntervalPropertyChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
    {
      // Ignores null and values of other types, leaving SelectorData unchanged.
      if (!(depObj is TimeIntervalSelector) || !(e.NewValue is TimeInterval))
      {
        return;
      }

      var selector = depObj as TimeIntervalSelector;
      selector._selectorData.SetFromTimeInterval(e.NewValue as TimeInterval);
    }

    private class SelectorData : PropertyChangedBase
    {
      private int _timeIntervalValue;
      private Utilities.TimeUnit _timeIntervalUnit;

      public SelectorData()
      {
        this.TimeIntervalValue = 0;
        this.TimeIntervalUnit = Utilities.TimeUnit.Millisecond;
      }

      /// <summary>
      /// Largest value that still fits in an int count of milliseconds for the current unit; for
      /// example Second gives 2147483647 / 1000 = 2147483, and an unlisted unit falls back to
      /// int.MaxValue.
      /// </summary>
      public int MaxTimeIntervalValue
      {
        get
        {
          switch (this.TimeIntervalUnit)
          {
            case Utilities.TimeUnit.Millisecond:
              return int.MaxValue;
            case Utilities.TimeUnit.Second:
              return int.MaxValue / 1000;
            case Utilities.TimeUnit.Minute:
              return int.MaxValue / 60000;
            case Utilities.TimeUnit.Hour:
              return int.MaxValue / 3600000;
            default:
              return int.MaxValue;
          }
        }
      }

      public int TimeIntervalValue
      {
        get
        {
          return this._timeIntervalValue;
        }

        set
        {
          // Clamps instead of rejecting: with unit Hour, entering 1000 stores 2147483647 / 3600000
          // = 596.
          value = Math.Min(this.MaxTimeIntervalValue, value);
          // An unchanged value raises no notification, which ends the update cycle.
          if (this._timeIntervalValue == value)
          {
            return;
          }

          this._timeIntervalValue = value;
          this.NotifyOfPropertyChange(() => this.TimeIntervalValue);
        }
      }

      public Utilities.TimeUnit TimeIntervalUnit
      {
        get
        {
          return this._timeIntervalUnit;
        }

        set
        {
          if (this._timeIntervalUnit == value)
          {
            return;
          }

          // Lets TimeInterval.ChangeTimeIntervalUnit decide the value for the new unit, then
          // stores unit and value together through SetFromTimeInterval.
          var timeInterval = new TimeInterval(this.TimeIntervalValue, this.TimeIntervalUnit);
          timeInterval.ChangeTimeIntervalUnit(value);
          this.SetFromTimeInterval(timeInterval);
        }
      }

      /// <summary>
      /// Writes the fields directly, bypassing the clamping setter, and notifies only after both
      /// fields are stored, so a listener never reads a new unit paired with the old value.
      /// </summary>
      public void SetFromTimeInterval(TimeInterval timeInterval)
      {
        bool timeIntervalUnitChanged = false;
        if (this._timeIntervalUnit != timeInterval.TimeIntervalUnit)
        {
          this._timeIntervalUnit = timeInterval.TimeIntervalUnit;
          timeIntervalUnitChanged = true;
        }

        bool timeIntervalValueChanged = false;
        if (this._timeIntervalValue != timeInterval.TimeIntervalValue)
        {
          this._timeIntervalValue = timeInterval.TimeIntervalValue;
          timeIntervalValueChanged = true;
        }

        if (timeIntervalUnitChanged)
        {
          this.NotifyOfPropertyChange(() => this.TimeIntervalUnit);
          // MaxTimeIntervalValue depends on the unit, so the controls bound to it need this notice
          // too.
          this.NotifyOfPropertyChange(() => this.MaxTimeIntervalValue);
        }

        if (timeIntervalValueChanged)
        {
          this.NotifyOfPropertyChange(() => this.TimeIntervalValue);
        }
      }
    }
  }
}
