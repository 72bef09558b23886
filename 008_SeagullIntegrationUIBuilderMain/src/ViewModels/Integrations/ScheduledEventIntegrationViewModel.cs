/*
 * Exposes a scheduled integration's schedule settings to an options page and translates the page's
 * choices into the entity's ScheduleMethod, repeat and calendar fields. Every setter sends the
 * change through UndoRedoOperation.SubmitAndExecute. Its action writes the entity and raises a
 * property-change notification. Some choices have no home in the entity while another mode is
 * active: the once sub-mode, the monthly days-or-weeks choice, and the repeat interval and
 * duration while repeat is off. Private fields remember these choices so switching back restores
 * them. Getters read the entity through ScheduledEventIntegrationEntity, so the base Integration
 * must be set before any property is used.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations {

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using DevExpress.Xpf.Editors;
    using DevExpress.XtraScheduler;

    using Seagull.Framework.Undo;
    using Seagull.IntegrationUI.Builder.Main.Models.Core;
    using Seagull.IntegrationUI.Builder.Main.Properties;
    using Seagull.IntegrationUI.Builder.Main.Utilities;
    using Seagull.IntegrationUI.Builder.Main.Views.Integrations.ScheduledEventIntegration;
    using global::BarTender.Services.Integrations.Integrations;
    using global::BarTender.Services.Integrations;

    /// <summary>
    /// Provides the integration settings of a scheduled integration.
    /// </summary>
    public class ScheduledEventIntegrationViewModel : IntegrationViewModelBase {
        /// <summary>
        /// Cached typed view of the base Integration, filled and refreshed by
        /// ScheduledEventIntegrationEntity.
        /// </summary>
        private ScheduledEventIntegration _scheduledEventIntegrationEntity;

        /// <summary>
        /// Returns null while Integration is null. Otherwise it casts Integration on first use and
        /// casts it again whenever the cached reference no longer equals Integration, so a replaced
        /// Integration is picked up on the next read.
        /// </summary>
        private ScheduledEventIntegration ScheduledEventIntegrationEntity {
            get {
                if ( Integration == null ) {
                    return null;
                }
                if ( _scheduledEventIntegrationEntity == null ) {
                    _scheduledEventIntegrationEntity = Integration as ScheduledEventIntegration;
                }
                if ( !_scheduledEventIntegrationEntity.Equals( Integration ) ) {
                    _scheduledEventIntegrationEntity = Integration as ScheduledEventIntegration;
                }
                return _scheduledEventIntegrationEntity;
            }
        }

        /// <summary>
        /// Lookup tables pairing enum values with localized display names. Each is built on the
        /// first read of its property and reused afterwards.
        /// </summary>
        private Dictionary<Months, string> _monthsDictionary;
        private Dictionary<WeeksOfTheMonth, string> _weeksOfTheMonthDictionary;
        private Dictionary<WeekDays, string> _daysOfTheWeekDictionary;
        private Dictionary<TimeSpan, string> _repeatDurationDictionary;

        /// <summary>
        /// Remembers the monthly days-or-weeks choice while the schedule method is not monthly. It
        /// stays null until IsSelectMonthDays first resolves it.
        /// </summary>
        private bool? _isSelectMonthDays = null;
        /// <summary>
        /// Interval kept while repeating is off. It defaults to 5 minutes and is copied to the
        /// entity when CheckRepeatEvery is turned on.
        /// </summary>
        private TimeInterval _repeatEvery = new TimeInterval( 5, TimeUnit.Minute );
        /// <summary>
        /// Duration kept while repeating is off. It defaults to 1 hour, and the RepeatDuration
        /// getter overwrites it with the snapped entity duration whenever that is nonzero.
        /// </summary>
        private TimeSpan _repeatDuration = TimeSpan.FromHours( 1 );
        /// <summary>
        /// Remembers whether the Once page means StartImmediately or StartOnDate, so choosing Once
        /// again restores the same sub-mode.
        /// </summary>
        private bool _isStartImmediately;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScheduledEventIntegrationViewModel"/> class.
        /// </summary>
        /// <param name="integration">The scheduled integration.</param>
        [Ninject.Inject]
        public ScheduledEventIntegrationViewModel( ScheduledEventIntegration integration )
            : base( integration ) {

            // Casts to IntegrationAction to read Name, which fills the resource format string for
            // the displayed type title.
            TypeName = string.Format( Resources.IntegrationTitleName, ((IntegrationAction)integration).Name );

            AddOptionsPage( Resources.ScheduleEventIntegration_OptionsViewName_Schedule, typeof( ScheduleOptionsView ) );

            // Seeds the once sub-mode from the entity. Any method other than StartImmediately,
            // including the recurring ones, yields false.
            _isStartImmediately = ( ScheduledEventIntegrationEntity.ScheduleMethod == ScheduleMethod.StartImmediately );

            // Loads the stored interval only when both stored repeat values are nonzero. For
            // example, RepeatEvery of 10 minutes with RepeatDuration of zero counts as off, so
            // _repeatEvery keeps its 5-minute default.
            if ( CheckRepeatEvery ) {
                _repeatEvery = new TimeInterval( ScheduledEventIntegrationEntity.RepeatEvery );
            }
        }

        #region properties

        /// <summary>
        /// Gets the dictionary of month values and their names.
        /// </summary>
        public Dictionary<Months, string> MonthsDictionary {
            get {
                // Add throws on a duplicate key, so each month must appear exactly once in the
                // list below.
                if ( _monthsDictionary == null ) {
                    _monthsDictionary = new Dictionary<Months, string>();

                    _monthsDictionary.Add( Months.January, Resources.ScheduleEventIntegration_January );
                    _monthsDictionary.Add( Months.February, Resources.ScheduleEventIntegration_February );
                    _monthsDictionary.Add( Months.March, Resources.ScheduleEventIntegration_March );
                    _monthsDictionary.Add( Months.April, Resources.ScheduleEventIntegration_April );
                    _monthsDictionary.Add( Months.May, Resources.ScheduleEventIntegration_May );
                    _monthsDictionary.Add( Months.June, Resources.ScheduleEventIntegration_June );
                    _monthsDictionary.Add( Months.July, Resources.ScheduleEventIntegration_July );
                    _monthsDictionary.Add( Months.August, Resources.ScheduleEventIntegration_August );
                    _monthsDictionary.Add( Months.September, Resources.ScheduleEventIntegration_September );
                    _monthsDictionary.Add( Months.October, Resources.ScheduleEventIntegration_October );
                    _monthsDictionary.Add( Months.November, Resources.ScheduleEventIntegration_November );
                    _monthsDictionary.Add( Months.December, Resources.ScheduleEventIntegration_December );
                }

                return _monthsDictionary;
            }
        }

        /// <summary>
        /// Gets the dictionary of weeks of month values and their names.
        /// </summary>
        public Dictionary<WeeksOfTheMonth, string> WeeksOfTheMonthDictionary {
            get {
                // Built once. The lookup holds First through Sixth plus Last, seven entries in
                // all.
                if ( _weeksOfTheMonthDictionary == null ) {
                    _weeksOfTheMonthDictionary = new Dictionary<WeeksOfTheMonth, string>();

                    _weeksOfTheMonthDictionary.Add( WeeksOfTheMonth.First, Resources.ScheduleEventIntegration_FirstWeek );
                    _weeksOfTheMonthDictionary.Add( WeeksOfTheMonth.Second, Resources.ScheduleEventIntegration_SecondWeek );
                    _weeksOfTheMonthDictionary.Add( WeeksOfTheMonth.Third, Resources.ScheduleEventIntegration_ThirdWeek );
                    _weeksOfTheMonthDictionary.Add( WeeksOfTheMonth.Fourth, Resources.ScheduleEventIntegration_FourthWeek );
                    _weeksOfTheMonthDictionary.Add( WeeksOfTheMonth.Fifth, Resources.ScheduleEventIntegration_FifthWeek );
                    _weeksOfTheMonthDictionary.Add( WeeksOfTheMonth.Sixth, Resources.ScheduleEventIntegration_SixthWeek );
                    _weeksOfTheMonthDictionary.Add( WeeksOfTheMonth.Last, Resources.ScheduleEventIntegration_LastWeek );
                }

                return _weeksOfTheMonthDictionary;
            }
        }

        /// <summary>
        /// Gets the dictionary of days of the week and their names.
        /// </summary>
        public Dictionary<WeekDays, string> DaysOfTheWeekDictionary {
            get {
                // Built once with the seven weekday values, so a combined flags value of WeekDays
                // has no entry here.
                if ( _daysOfTheWeekDictionary == null ) {
                    _daysOfTheWeekDictionary = new Dictionary<WeekDays, string>();

                    _daysOfTheWeekDictionary.Add( WeekDays.Sunday, Resources.ScheduleEventIntegration_Sunday );
                    _daysOfTheWeekDictionary.Add( WeekDays.Monday, Resources.ScheduleEventIntegration_Monday );
                    _daysOfTheWeekDictionary.Add( WeekDays.Tuesday, Resources.ScheduleEventIntegration_Tuesday );
                    _daysOfTheWeekDictionary.Add( WeekDays.Wednesday, Resources.ScheduleEventIntegration_Wednesday );
                    _daysOfTheWeekDictionary.Add( WeekDays.Thursday, Resources.ScheduleEventIntegration_Thursday );
                    _daysOfTheWeekDictionary.Add( WeekDays.Friday, Resources.ScheduleEventIntegration_Friday );
                    _daysOfTheWeekDictionary.Add( WeekDays.Saturday, Resources.ScheduleEventIntegration_Saturday );
                }

                return _daysOfTheWeekDictionary;
            }
        }

        /// <summary>
        /// Gets the dictionary of repeat durations and their names.
        /// </summary>
        public Dictionary<TimeSpan, string> RepeatDurationDictionary {
            get {
                if ( _repeatDurationDictionary == null ) {
                    _repeatDurationDictionary = new Dictionary<TimeSpan, string>();

                    // TimeSpan.MaxValue is the key for an indefinite duration.
                    // GetDiscreteRepeatDuration returns MaxValue unchanged, so a stored indefinite
                    // duration still matches this key.
                    _repeatDurationDictionary.Add( TimeSpan.MaxValue, Resources.ScheduleEventIntegration_Indefinitely );
                    // These keys equal the five minute values GetDiscreteRepeatDuration snaps to
                    // (15, 30, 60, 720 and 1440). A snapped duration is therefore always one of
                    // these keys, because new TimeSpan(0, 1440, 0) equals one day.
                    _repeatDurationDictionary.Add( new TimeSpan( 0, 15, 0 ), Resources.ScheduleEventIntegration_15Minutes );
                    _repeatDurationDictionary.Add( new TimeSpan( 0, 30, 0 ), Resources.ScheduleEventIntegration_30Minutes );
                    _repeatDurationDictionary.Add( new TimeSpan( 1, 0, 0 ), Resources.ScheduleEventIntegration_1Hour );
                    _repeatDurationDictionary.Add( new TimeSpan( 12, 0, 0 ), Resources.ScheduleEventIntegration_12Hours );
                    _repeatDurationDictionary.Add( new TimeSpan( 1, 0, 0, 0 ), Resources.ScheduleEventIntegration_1Day );
                }

                return _repeatDurationDictionary;
            }
        }

        /// <summary>
        /// Gets or sets the method used to scheduled the integration.
        /// </summary>
        public ScheduleMethodPage SelectedScheduleMethodPage {
            get {
                // Folds six entity methods into four pages: both one-time methods map to Once and
                // both monthly methods map to Monthly. An unrecognized value also shows as Once.
                switch ( ScheduledEventIntegrationEntity.ScheduleMethod ) {
                    case ScheduleMethod.StartImmediately:
                    case ScheduleMethod.StartOnDate:
                        return ScheduleMethodPage.Once;
                    case ScheduleMethod.EveryDay:
                        return ScheduleMethodPage.Daily;
                    case ScheduleMethod.EveryWeek:
                        return ScheduleMethodPage.Weekly;
                    case ScheduleMethod.EveryMonthOnWeek:
                        return ScheduleMethodPage.Monthly;
                    case ScheduleMethod.EveryMonthOnDay:
                        return ScheduleMethodPage.Monthly;
                    default:
                        return ScheduleMethodPage.Once;
                }
            }
            set {
                // The current value is read through this getter and handed over with the new
                // value. The action works only on settingValue, which it turns back into a
                // concrete ScheduleMethod.
                UndoRedoOperation.SubmitAndExecute( SelectedScheduleMethodPage, value, settingValue => {
                    switch ( settingValue ) {
                        case ScheduleMethodPage.Once:
                            // Restores the remembered once sub-mode rather than always picking
                            // one, because the page alone cannot tell the two one-time methods
                            // apart.
                            ScheduledEventIntegrationEntity.ScheduleMethod = _isStartImmediately ? ScheduleMethod.StartImmediately : ScheduleMethod.StartOnDate;
                            break;
                        case ScheduleMethodPage.Daily:
                            ScheduledEventIntegrationEntity.ScheduleMethod = ScheduleMethod.EveryDay;
                            break;
                        case ScheduleMethodPage.Weekly:
                            ScheduledEventIntegrationEntity.ScheduleMethod = ScheduleMethod.EveryWeek;
                            break;
                        case ScheduleMethodPage.Monthly: {
                            // The method is not yet monthly when arriving from another page, so
                            // the getter returns the remembered choice, or true the first time.
                            // For example, after choosing weeks, then Daily, then Monthly, the
                            // method becomes EveryMonthOnWeek.
                            if ( IsSelectMonthDays ) {
                                ScheduledEventIntegrationEntity.ScheduleMethod = ScheduleMethod.EveryMonthOnDay;
                            }
                            else {
                                ScheduledEventIntegrationEntity.ScheduleMethod = ScheduleMethod.EveryMonthOnWeek;
                            }
                        }
                        break;
                    }

                    NotifyOfPropertyChange( () => SelectedScheduleMethodPage );
                } );
            }
        }

        /// <summary>
        /// Gets or sets whether to specify month days or weeks.
        /// </summary>
        public bool IsSelectMonthDays {
            // The getter also writes the cache. A monthly entity method decides the answer and is
            // remembered. Any other method falls back to the remembered value, which defaults to
            // true.
            get {
                if ( ScheduledEventIntegrationEntity.ScheduleMethod == ScheduleMethod.EveryMonthOnDay ) {
                    _isSelectMonthDays = true;
                }
                else if ( ScheduledEventIntegrationEntity.ScheduleMethod == ScheduleMethod.EveryMonthOnWeek ) {
                    _isSelectMonthDays = false;
                }
                else if ( !_isSelectMonthDays.HasValue ) {
                    _isSelectMonthDays = true;
                }

                return _isSelectMonthDays.Value;
            }
            set {
                UndoRedoOperation.SubmitAndExecute( IsSelectMonthDays, value, settingValue => {
                    // Outside the two monthly methods the change is dropped entirely, not even
                    // remembered, so the getter keeps returning the previous choice.
                    if ( ScheduledEventIntegrationEntity.ScheduleMethod != ScheduleMethod.EveryMonthOnDay &&
                        ScheduledEventIntegrationEntity.ScheduleMethod != ScheduleMethod.EveryMonthOnWeek ) {

                        return;
                    }

                    // Cached before the method is written, so the choice survives a later move to
                    // a non-monthly page.
                    _isSelectMonthDays = settingValue;

                    if ( settingValue ) {
                        ScheduledEventIntegrationEntity.ScheduleMethod = ScheduleMethod.EveryMonthOnDay;
                    }
                    else {
                        ScheduledEventIntegrationEntity.ScheduleMethod = ScheduleMethod.EveryMonthOnWeek;
                    }

                    NotifyOfPropertyChange( () => IsSelectMonthDays );
                } );
            }
        }

        /// <summary>
        /// Gets or sets the selected month days.
        /// </summary>
        public MonthDays MonthDaySelection {
            // The entity stores days of the month in its DaysOfMonth form. TimeUnitsHelp converts
            // to the MonthDays editor value on every read and back on every write.
            get { return TimeUnitsHelp.ConvertToMonthDays( ScheduledEventIntegrationEntity.DaysOfMonth ); }
            set {
                UndoRedoOperation.SubmitAndExecute( MonthDaySelection, value, settingValue => {
                    ScheduledEventIntegrationEntity.DaysOfMonth = TimeUnitsHelp.ConvertToIntegerDays( settingValue );

                    NotifyOfPropertyChange( () => MonthDaySelection );
                } );
            }
        }

        /// <summary>
        /// Gets or sets whether to rerun an integration at a specific frequency.
        /// </summary>
        public bool CheckRepeatEvery {
            get {
                // Repeating counts as on only when both stored values are nonzero. Zero in either
                // field means off, which is the pair the setter writes when turning it off.
                if ( ScheduledEventIntegrationEntity.RepeatEvery == TimeSpan.Zero )
                    return false;

                if ( ScheduledEventIntegrationEntity.RepeatDuration == TimeSpan.Zero )
                    return false;

                return true;
            }
            set {
                UndoRedoOperation.SubmitAndExecute( CheckRepeatEvery, value, settingValue => {
                    if ( settingValue ) {
                        // Turning repeat on copies the view model's interval and duration into the
                        // entity. The duration comes through the RepeatDuration getter, which
                        // returns the cached value when the stored duration is zero.
                        ScheduledEventIntegrationEntity.RepeatEvery = RepeatEvery.Value;
                        ScheduledEventIntegrationEntity.RepeatDuration = RepeatDuration;
                    }
                    else {
                        // Zeroing both fields is what marks repeat as off. The cached _repeatEvery
                        // and _repeatDuration keep their values, so turning repeat back on
                        // restores them.
                        ScheduledEventIntegrationEntity.RepeatEvery = TimeSpan.Zero;
                        ScheduledEventIntegrationEntity.RepeatDuration = TimeSpan.Zero;
                    }

                    NotifyOfPropertyChange( () => CheckRepeatEvery );
                } );
            }
        }

        /// <summary>
        /// Gets or sets the repeat period.
        /// </summary>
        public TimeInterval RepeatEvery {
            // Always returns the cached interval, not the entity field. The constructor loads the
            // stored interval only when repeat was on.
            get { return _repeatEvery; }
            set {
                UndoRedoOperation.SubmitAndExecute( RepeatEvery, value, settingValue => {
                    _repeatEvery = settingValue;

                    // While repeat is off, the new interval is only cached and reaches the entity
                    // when CheckRepeatEvery is turned on.
                    if ( CheckRepeatEvery ) {
                        ScheduledEventIntegrationEntity.RepeatEvery = _repeatEvery.Value;
                    }

                    NotifyOfPropertyChange( () => RepeatEvery );
                }, false );
            }
        }

        /// <summary>
        /// Gets or sets the duration to repeat an integration.
        /// </summary>
        public TimeSpan RepeatDuration {
            get {
                // A nonzero stored duration is snapped to the nearest listed option and cached.
                // For example, 40 minutes gives distances 25, 10, 20, 680 and 1400, so the result
                // is 30 minutes. With a zero stored duration, the last cached value is returned.
                if ( ScheduledEventIntegrationEntity.RepeatDuration != TimeSpan.Zero ) {
                    _repeatDuration = GetDiscreteRepeatDuration( ScheduledEventIntegrationEntity.RepeatDuration );
                }
                return _repeatDuration;
            }
            set {
                UndoRedoOperation.SubmitAndExecute( RepeatDuration, value, settingValue => {
                    _repeatDuration = settingValue;

                    // Like RepeatEvery, the duration is written to the entity only while repeat is
                    // on, and otherwise waits in the cache.
                    if ( CheckRepeatEvery ) {
                        ScheduledEventIntegrationEntity.RepeatDuration = _repeatDuration;
                    }

                    NotifyOfPropertyChange( () => RepeatDuration );
                }, false );
            }
        }

        /// <summary>
        /// Gets or sets which day of the week to run this integration.
        /// </summary>
        public WeekDays DaysOfWeek {
            // WeekDays and DaysOfTheWeek are converted by casting their underlying numeric values,
            // so the two enums must keep matching values for each day.
            get { return (WeekDays)ScheduledEventIntegrationEntity.DaysOfWeek; }
            set {
                UndoRedoOperation.SubmitAndExecute( DaysOfWeek, value, settingValue => {
                    ScheduledEventIntegrationEntity.DaysOfWeek = (DaysOfTheWeek)settingValue;

                    NotifyOfPropertyChange( () => DaysOfWeek );
                } );
            }
        }

        /// <summary>
        /// Gets or sets whether to start this integration immediately.
        /// </summary>
        public bool IsStartImmediately {
            get { return _isStartImmediately; }
            set {
                UndoRedoOperation.SubmitAndExecute( IsStartImmediately, value, settingValue => {
                    // The cache and the entity method are updated together, so the Once page and
                    // this flag stay consistent.
                    _isStartImmediately = settingValue;

                    // True maps to StartImmediately and false to StartOnDate.
                    ScheduledEventIntegrationEntity.ScheduleMethod = _isStartImmediately ? ScheduleMethod.StartImmediately : ScheduleMethod.StartOnDate;

                    NotifyOfPropertyChange( () => IsStartImmediately );
                }, true );
            }
        }

        /// <summary>
        /// Gets or sets the time an integration is scheduled to run.
        /// </summary>
        public DateTime StartTime {
            get { return ScheduledEventIntegrationEntity.StartTime; }
            set {
                UndoRedoOperation.SubmitAndExecute( StartTime, value, settingValue => {
                    // Written straight to the entity with no check against the current time.
                    ScheduledEventIntegrationEntity.StartTime = settingValue;

                    NotifyOfPropertyChange( () => StartTime );
                } );
            }
        }

        /// <summary>
        /// Gets or sets the number of weeks before this integration is scheduled to run again.
        /// </summary>
        public int WeeksInterval {
            get { return ScheduledEventIntegrationEntity.WeeksInterval; }
            set {
                UndoRedoOperation.SubmitAndExecute( WeeksInterval, value, settingValue => {
                    // Passed through unchanged, and this setter applies no range check.
                    ScheduledEventIntegrationEntity.WeeksInterval = settingValue;

                    NotifyOfPropertyChange( () => WeeksInterval );
                } );
            }
        }

        /// <summary>
        /// Gets or sets which months to run this integration.
        /// </summary>
        public Months MonthsOfYear {
            get { return ScheduledEventIntegrationEntity.MonthsOfYear; }
            set {
                UndoRedoOperation.SubmitAndExecute( MonthsOfYear, value, settingValue => {
                    // The value from the editor is stored as given, whichever Months value it
                    // holds.
                    ScheduledEventIntegrationEntity.MonthsOfYear = settingValue;

                    NotifyOfPropertyChange( () => MonthsOfYear );
                } );
            }
        }

        /// <summary>
        /// Gets or sets which weeks of the month to run this integration.
        /// </summary>
        public WeeksOfTheMonth WeeksOfMonth {
            get { return ScheduledEventIntegrationEntity.WeeksOfMonth; }
            set {
                UndoRedoOperation.SubmitAndExecute( WeeksOfMonth, value, settingValue => {
                    // Stored as given. Reads and writes go directly to the entity with no cached
                    // copy.
                    ScheduledEventIntegrationEntity.WeeksOfMonth = settingValue;

                    NotifyOfPropertyChange( () => WeeksOfMonth );
                } );
            }
        }

        /// <summary>
        /// Gets or sets whether to stop running this integration at duration end.
        /// </summary>
        public bool StopActionsAtDurationEnd {
            get { return ScheduledEventIntegrationEntity.StopActionsAtDurationEnd; }
            set {
                UndoRedoOperation.SubmitAndExecute( StopActionsAtDurationEnd, value, settingValue => {
                    // Stored directly on the entity whether or not repeating is currently on.
                    ScheduledEventIntegrationEntity.StopActionsAtDurationEnd = settingValue;

                    NotifyOfPropertyChange( () => StopActionsAtDurationEnd );
                } );
            }
        }

        #endregion

        /// <summary>
        /// Snaps any duration to the nearest of five options by absolute minute difference. For
        /// example, 200 minutes gives distances 185, 170, 140, 520 and 1240, so the result is 60
        /// minutes. MaxValue returns early, because as an ordinary value it would snap to 1440
        /// minutes and lose the indefinite meaning.
        /// </summary>
        private TimeSpan GetDiscreteRepeatDuration( TimeSpan analog ) {
            if ( analog == TimeSpan.MaxValue ) {
                return TimeSpan.MaxValue;
            }

            double analogMinutes = analog.TotalMinutes;
            Dictionary<int, double> analogStorage = new Dictionary<int, double>() {
                { 15, Math.Abs( analogMinutes - 15 ) },
                { 30, Math.Abs( analogMinutes - 30 ) },
                { 60, Math.Abs( analogMinutes - 60 ) },
                { 720, Math.Abs( analogMinutes - 720 ) },
                { 1440, Math.Abs( analogMinutes - 1440 ) }
            };

            // Sorting by distance and taking the first entry picks the closest option. Equal
            // distances, such as 45 minutes (15 from both 30 and 60), fall to whichever entry the
            // dictionary enumerates first.
            int analogDiscreteValue = analogStorage.OrderBy( s => s.Value ).First().Key;

            // Minutes above 59 are allowed here: the TimeSpan constructor normalizes 720 minutes
            // to 12 hours, so the result equals the matching RepeatDurationDictionary key.
            return new TimeSpan( 0, analogDiscreteValue, 0 );
        }

        /// <summary>
        /// Validates the month day selection.
        /// </summary>
        /// <param name="e">Packaged information about an attempt to validate the result of an in-place editor.
        /// This argument provides properties for the in-place editor and the user interface element being validated.</param>
        public void ValidateMultiSelect( ValidationEventArgs e ) {
            // Marks the event as handled by this method, which then sets IsValid on every path
            // below.
            e.Handled = true;

            // A null value passes the cast and is rejected next. A non-null value that is not
            // IEnumerable makes the explicit cast throw InvalidCastException.
            IEnumerable enumerable = (IEnumerable)e.Value;

            if ( enumerable == null ) {
                // A null selection is invalid, and no error text is attached in this branch.
                e.IsValid = false;
                return;
            }

            // The count only needs to tell an empty selection from a non-empty one.
            int counter = 0;
            IEnumerator enumerator = enumerable.GetEnumerator();
            while ( enumerator.MoveNext() ) {
                counter++;
            }

            // Valid by default. An empty selection is then marked invalid with the at-least-one
            // message.
            e.IsValid = true;
            if ( counter <= 0 ) {
                e.IsValid = false;
                e.ErrorContent = Resources.ScheduledEventIntegration_SelectAtLeastOne;
            }
        }

        /// <summary>
        /// Performs additional initialization after the wizard has completed.
        /// </summary>
        public override void InitializeAfterWizard() {
            // Base initialization runs first.
            base.InitializeAfterWizard();

            // After the wizard, the once sub-mode defaults to starting immediately. Only the
            // cached flag changes, and the entity's ScheduleMethod is left as it is.
            _isStartImmediately = true;
        }
    }
}
