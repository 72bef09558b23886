/*
 * Edits a TimeInterval dependency property through an inner SelectorData object that the value and
 * unit controls bind to. A new TimeInterval is copied into SelectorData, and any SelectorData
 * change is written back as a new TimeInterval, with an equality check ending the round trip.
 * TimeUnitSet supplies the allowed units as dictionary entries whose keys are OR-ed into a flag
 * mask. Whenever the interval or the set changes, the current unit is moved to an allowed one.
 */
using System;
using System.Linq;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

using Caliburn.Micro;

using Seagull.Framework;
using Seagull.Framework.Logging;
using Seagull.Framework.Exceptions;

using Seagull.IntegrationUI.Builder.Main.ViewModels;
using Seagull.IntegrationUI.Builder.Main.Models.Services;
using Seagull.IntegrationUI.Builder.Main.Utilities;

using Ninject;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    public partial class TimeIntervalSelector : DevExpress.Xpf.LayoutControl.LayoutGroup
    {
        /// <summary>
        /// While this is None, ValidateTimeIntervalUnit changes nothing. The TimeUnitSet default
        /// comes from metadata and raises no change callback, so the mask stays None until
        /// TimeUnitSet is assigned.
        /// </summary>
        private Utilities.TimeUnit _enabledTimeUnitTypes = Utilities.TimeUnit.None;

		public TimeIntervalSelector ()
		{
			// InitializeComponent must run first because it creates ValueControl and UnitControl.
			// _selectorData already exists from its field initializer, and the subscription sends
			// every edit in those controls to SelectorDataChanged.
			InitializeComponent ();
			_selectorData.PropertyChanged += SelectorDataChanged;
			ValueControl.DataContext = _selectorData;
			UnitControl.DataContext = _selectorData;
		}

        public System.Collections.ArrayList TimeUnitSet
        {
            get
            {
                return GetValue(TimeUnitSetProperty) as System.Collections.ArrayList;
            }
            set
            {
                SetValue(TimeUnitSetProperty, value);
            }
        }

        public Models.Core.TimeInterval TimeInterval
        {
            get
            {
                return (Models.Core.TimeInterval)GetValue(TimeIntervalProperty);
            }
            set
            {
                SetValue(TimeIntervalProperty, value);
            }
        }

        public string SpinEditMask
        {
            get
            {
                return (string)GetValue(SpinEditMaskProperty);
            }
            set
            {
                SetValue(SpinEditMaskProperty, value);
            }
        }

        public decimal? SpinEditMinValue
        {
            get
            {
                return (decimal?)GetValue(SpinEditMinValueProperty);
            }
            set
            {
                SetValue(SpinEditMinValueProperty, value);
            }
        }

        public double SpinEditWidth
        {
            get
            {
                return (double)GetValue(SpinEditWidthProperty);
            }
            set
            {
                SetValue(SpinEditWidthProperty, value);
            }
        }

        private static void OnTimeUnitSetPropertyChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            var timeIntervalSelector = depObj as TimeIntervalSelector;
            if (timeIntervalSelector != null)
            {
                // A null set keeps the previous flag mask instead of clearing it.
                if (timeIntervalSelector.TimeUnitSet == null)
                    return;

                timeIntervalSelector._enabledTimeUnitTypes = Utilities.TimeUnit.None;

                // Each item must be a DictionaryEntry whose Key casts to TimeUnit, or the loop
                // throws InvalidCastException; for example, keys Second and Minute give the mask
                // Second|Minute.
                foreach (System.Collections.DictionaryEntry de in timeIntervalSelector.TimeUnitSet)
                {
                    timeIntervalSelector._enabledTimeUnitTypes |= (Utilities.TimeUnit)de.Key;
                }

                // A current unit outside the new mask is converted to an allowed one. That raises
                // PropertyChanged and so writes a new TimeInterval back through
                // SelectorDataChanged.
                timeIntervalSelector._selectorData.ValidateTimeIntervalUnit(timeIntervalSelector._enabledTimeUnitTypes);
            }
        }

        private void SelectorDataChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // After OnTimeIntervalPropertyChanged copies TimeInterval into _selectorData, the
            // fields already match, so no equal new instance is pushed back through the two-way
            // binding. A null TimeInterval is always replaced.
            if (TimeInterval != null && TimeInterval.TimeIntervalValue == _selectorData.TimeIntervalValue && TimeInterval.TimeIntervalUnit == _selectorData.TimeIntervalUnit)
                return;

            TimeInterval = new Models.Core.TimeInterval(_selectorData.TimeIntervalValue, _selectorData.TimeIntervalUnit, false);
        }

        private static void OnTimeIntervalPropertyChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            // A null or non-TimeInterval new value is ignored, so the editors keep showing the
            // last interval.
            if (!(depObj is TimeIntervalSelector &&
                  e.NewValue is Models.Core.TimeInterval))
                return;
            
            var timeIntervalSelector = depObj as TimeIntervalSelector;

            timeIntervalSelector._selectorData.SetFromTimeInterval(e.NewValue as Models.Core.TimeInterval);

            // This runs after the copy so that an incoming unit which is not allowed gets
            // converted. The result goes out as a new TimeInterval and re-enters here once, where
            // the matching fields and the now-allowed unit end the cycle.
            timeIntervalSelector._selectorData.ValidateTimeIntervalUnit(timeIntervalSelector._enabledTimeUnitTypes);
        }

        /// <summary>
        /// View-side copy of the interval; every property change it raises is handled by
        /// SelectorDataChanged.
        /// </summary>
        private class SelectorData : PropertyChangedBase
        {
            private long _timeIntervalValue;
            private Utilities.TimeUnit _timeIntervalUnit;

            public SelectorData()
            {
                // Both assignments go through the setters before any handler is attached, so
                // setting up the initial state pushes nothing to TimeInterval.
                TimeIntervalValue = 0;
                TimeIntervalUnit = Utilities.TimeUnit.Millisecond;
            }

            public long MaxTimeIntervalValue
            {
                get
                {
                    // The cap is long.MaxValue divided by the unit's size in milliseconds, so the
                    // value times that size cannot overflow a long. For example, Second gives
                    // 9223372036854775807 / 1000 = 9223372036854775, and Day divides by 86400000.
                    // Other units get no cap.
                    switch (TimeIntervalUnit)
                    {
                        case Utilities.TimeUnit.Millisecond:
                            return long.MaxValue;

                        case Utilities.TimeUnit.Second:
                            return long.MaxValue / 1000;

                        case Utilities.TimeUnit.Minute:
                            return long.MaxValue / 1000 / 60;

                        case Utilities.TimeUnit.Hour:
                            return long.MaxValue / 1000 / 60 / 60;

                        case Utilities.TimeUnit.Day:
                            return long.MaxValue / 1000 / 60 / 60 / 24;

                        default:
                            return long.MaxValue;
                    }
                }
            }

            public long TimeIntervalValue
            {
                get
                {
                    return _timeIntervalValue;
                }
                set
                {
                    // Values above the cap are clamped before the comparison, so 10^16 seconds is
                    // stored as 9223372036854775. Negative values pass through unchanged.
                    value = Math.Min(MaxTimeIntervalValue, value);
                    if (_timeIntervalValue != value)
                    {
                        _timeIntervalValue = value;
                        NotifyOfPropertyChange(() => TimeIntervalValue);
                    }
                }
            }

            public Utilities.TimeUnit TimeIntervalUnit
            {
                get
                {
                    return _timeIntervalUnit;
                }
                set
                {
                    if (_timeIntervalUnit != value)
                    {
                        // Builds an interval from the current value and the old unit and lets
                        // TimeInterval.ChangeTimeIntervalUnit produce the value for the new unit.
                        // SetFromTimeInterval then stores unit and value together.
                        var timeInterval = new Models.Core.TimeInterval(TimeIntervalValue, TimeIntervalUnit, false);
                        timeInterval.ChangeTimeIntervalUnit(value);

                        SetFromTimeInterval(timeInterval);
                    }
                }
            }

            public void SetFromTimeInterval(Models.Core.TimeInterval timeInterval)
            {
                // Both fields are written before any notification is raised, because each
                // notification reaches SelectorDataChanged, which builds a TimeInterval from both
                // fields. Notifying between the writes would push the new unit paired with the old
                // value.
                bool unitChanged = false;
                if (_timeIntervalUnit != timeInterval.TimeIntervalUnit)
                {
                    _timeIntervalUnit = timeInterval.TimeIntervalUnit;
                    unitChanged = true;
                }

                bool valueChanged = false;
                if (_timeIntervalValue != timeInterval.TimeIntervalValue)
                {
                    _timeIntervalValue = timeInterval.TimeIntervalValue;
                    valueChanged = true;
                }

                if (unitChanged)
                {
                    NotifyOfPropertyChange(() => TimeIntervalUnit);
                    // MaxTimeIntervalValue depends on the unit, so bindings that read the cap are
                    // told to refresh.
                    NotifyOfPropertyChange(() => MaxTimeIntervalValue);
                }

                if (valueChanged)
                {
                    NotifyOfPropertyChange(() => TimeIntervalValue);
                }
            }

            /// <summary>
            /// Does nothing if the current unit is allowed or no unit is allowed. Otherwise the
            /// result is the first allowed unit in enum value order, and the value is converted
            /// once to it.
            /// </summary>
            public void ValidateTimeIntervalUnit(Utilities.TimeUnit enableTimeUnitTypes)
            {
                if (!enableTimeUnitTypes.HasFlag(TimeIntervalUnit))
                {
                    foreach (Utilities.TimeUnit unit in Enum.GetValues(typeof(Utilities.TimeUnit)))
                    {
                        // None is skipped because HasFlag(None) is true for every mask; for the
                        // same reason, a current unit of None is left alone.
                        if (unit != Utilities.TimeUnit.None && 
                            enableTimeUnitTypes.HasFlag(unit))
                        {
                            TimeIntervalUnit = unit;
                            break;
                        }
                    }
                }
            }
        }

        private SelectorData _selectorData = new SelectorData();

        /// <summary>
        /// Two-way by default, so an outer binding receives each interval built in
        /// SelectorDataChanged without setting a Mode.
        /// </summary>
        public static readonly DependencyProperty TimeIntervalProperty =
            DependencyProperty.Register ("TimeInterval", typeof (Models.Core.TimeInterval), typeof (TimeIntervalSelector),
                                         new FrameworkPropertyMetadata (null, OnTimeIntervalPropertyChanged)
                                             {
                                                 BindsTwoWayByDefault = true
                                             });

        public static readonly DependencyProperty SpinEditMaskProperty = DependencyProperty.Register("ValueSpinMask", typeof(string),
                                                                                                     typeof(TimeIntervalSelector),
                                                                                                     new FrameworkPropertyMetadata("#########0"));

        public static readonly DependencyProperty SpinEditMinValueProperty = DependencyProperty.Register("SpinEditMinValue", typeof(decimal?),
                                                                                                          typeof(TimeIntervalSelector),
                                                                                                          new FrameworkPropertyMetadata(0M));

        /// <summary>
        /// The default must be the double 50.0, because WPF rejects a default whose type differs
        /// from the registered one.
        /// </summary>
        public static readonly DependencyProperty SpinEditWidthProperty = DependencyProperty.Register("SpinEditWidth", typeof(double),
                                                                                                      typeof(TimeIntervalSelector),
                                                                                                      new FrameworkPropertyMetadata(50.0));

        /// <summary>
        /// The default list is looked up in application resources when the class is first
        /// initialized. Application.Current must exist and hold EnumToStringMap_TimeUnit by then,
        /// or the lookup throws. A resource that is not an ArrayList gives a null default.
        /// </summary>
        private static readonly DependencyProperty TimeUnitSetProperty = DependencyProperty.Register("TimeUnitSet", typeof(System.Collections.ArrayList),
                                                                                                     typeof(TimeIntervalSelector),
                                                                                                     new PropertyMetadata(System.Windows.Application.Current.FindResource("EnumToStringMap_TimeUnit") as System.Collections.ArrayList,
                                                                                                                          new PropertyChangedCallback(TimeIntervalSelector.OnTimeUnitSetPropertyChanged)));

	}
}
