/*
 * Backs the options page for a scheduled event integration, exposing its schedule settings as
 * bindable properties and holding a few UI-only choices the entity does not store directly. Every
 * public setter passes the current value, the new value and a private Set method to
 * UndoRedoOperation.SubmitAndExecute; each Set method writes to the ScheduledEventIntegration and
 * then calls NotifyOfPropertyChange. The entity's ScheduleMethod is the shared state that
 * SelectedScheduleMethodPage, IsSelectMonthDays and IsStartImmediately all read or rewrite. Repeat
 * interval and duration are cached in fields so a choice survives while repetition is off, and
 * values read from the entity are snapped to the nearest preset in the lookup dictionaries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using DevExpress.XtraScheduler;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations.Integrations;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.Views.Integrations.ScheduledEventIntegration;
using DevExpress.Xpf.Editors;
using Ninject;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations
{
    public class ScheduledEventIntegrationViewModel : IntegrationViewModelBase
    {
        #region "Constructor"

        /// <summary>
        /// Default <see cref="ScheduledEventIntegrationViewModel"/> constructor.
        /// </summary>
        /// <param name="integration">
        /// The <see cref="ScheduledEventIntegration"/> associated with this integration.
        /// </param>
        [Inject]
        public ScheduledEventIntegrationViewModel( ScheduledEventIntegration integration )
            : base( integration )
        {
            TypeName = string.Format( Resources.IntegrationTitleName, integration.Name );

            // Registers the schedule options view as a page of this integration, titled from
            // resources.
            AddOptionsPage( Resources.ScheduleEventIntegration_OptionsViewName_Schedule, typeof( ScheduleOptionsView ) );

            // Taken from the entity before any edit: only ScheduleMethod.Once counts as starting
            // immediately, so AfterIntegration and every recurring method start this flag as
            // false.
            _isStartImmediately = ScheduledEventIntegrationEntity.ScheduleMethod == ScheduleMethod.Once;
        }

        #endregion

        #region "Fields"

        /// <summary>
        /// Cached cast of the base Integration; read it only through
        /// ScheduledEventIntegrationEntity, which refreshes it when Integration changes.
        /// </summary>
        private ScheduledEventIntegration _scheduledEventIntegrationEntity;

        private Dictionary<Months, string> _monthsDictionary;

        private Dictionary<WeeksOfTheMonth, string> _weeksOfTheMonthDictionary;

        private Dictionary<WeekDays, string> _daysOfTheWeekDictionary;

        private Dictionary<TimeSpan, string> _repeatEveryDictionary;

        private Dictionary<TimeSpan, string> _repeatDurationDictionary;

        /// <summary>
        /// Remembered monthly sub-choice, true for by day of month and false for by week of month.
        /// It stays null until IsSelectMonthDays is first read and keeps its value while another
        /// page is selected, so returning to Monthly restores the same sub-choice.
        /// </summary>
        private bool? _isSelectMonthDays = null;

        /// <summary>
        /// Picks ScheduleMethod.Once or AfterIntegration whenever the Once page is applied; the
        /// entity holds this only through that choice of method.
        /// </summary>
        private bool _isStartImmediately;

        /// <summary>
        /// Interval shown while the entity's RepeatEvery is zero; it must be a key of
        /// RepeatEveryDictionary.
        /// </summary>
        private TimeSpan _repeatEvery = TimeSpan.FromMinutes( 5 );

        /// <summary>
        /// Duration shown while the entity's RepeatDuration is zero; it must be a key of
        /// RepeatDurationDictionary.
        /// </summary>
        private TimeSpan _repeatDuration = TimeSpan.FromHours( 1 );

        #endregion

        #region "Properties"

        private ScheduledEventIntegration ScheduledEventIntegrationEntity
        {
            get
            {
                // With no integration there is nothing to cast, so callers receive null.
                if( Integration == null )
                {
                    return null;
                }

                if( _scheduledEventIntegrationEntity == null )
                {
                    _scheduledEventIntegrationEntity = Integration as ScheduledEventIntegration;
                } // end if

                // If the base Integration has been replaced since the cast was cached, the cache
                // is rebuilt so every property follows the current integration.
                if( !_scheduledEventIntegrationEntity.Equals(Integration))
                {
                    _scheduledEventIntegrationEntity = Integration as ScheduledEventIntegration;
                } // end if

                return _scheduledEventIntegrationEntity;
            }
        }

        public Dictionary<Months, string> MonthsDictionary
        {
            get
            {
                // Built on first read and reused afterwards; each entry pairs an enum value with
                // its localized label.
                if( _monthsDictionary == null )
                {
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
                } // end if

                return _monthsDictionary;
            }
        }

        public Dictionary<WeeksOfTheMonth, string> WeeksOfTheMonthDictionary
        {
            get
            {
                if( _weeksOfTheMonthDictionary == null )
                {
                    _weeksOfTheMonthDictionary = new Dictionary<WeeksOfTheMonth, string>();
                    _weeksOfTheMonthDictionary.Add( WeeksOfTheMonth.FirstWeek, Resources.ScheduleEventIntegration_FirstWeek );
                    _weeksOfTheMonthDictionary.Add( WeeksOfTheMonth.SecondWeek, Resources.ScheduleEventIntegration_SecondWeek );
                    _weeksOfTheMonthDictionary.Add( WeeksOfTheMonth.ThirdWeek, Resources.ScheduleEventIntegration_ThirdWeek );
                    _weeksOfTheMonthDictionary.Add( WeeksOfTheMonth.FourthWeek, Resources.ScheduleEventIntegration_FourthWeek );
                    _weeksOfTheMonthDictionary.Add( WeeksOfTheMonth.FifthWeek, Resources.ScheduleEventIntegration_FifthWeek );
                    _weeksOfTheMonthDictionary.Add( WeeksOfTheMonth.SixthWeek, Resources.ScheduleEventIntegration_SixthWeek );
                    _weeksOfTheMonthDictionary.Add( WeeksOfTheMonth.LastWeek, Resources.ScheduleEventIntegration_LastWeek );
                } // end if

                return _weeksOfTheMonthDictionary;
            }
        }

        public Dictionary<WeekDays, string> DaysOfTheWeekDictionary
        {
            get
            {
                if( _daysOfTheWeekDictionary == null )
                {
                    _daysOfTheWeekDictionary = new Dictionary<WeekDays, string>();
                    _daysOfTheWeekDictionary.Add( WeekDays.Sunday, Resources.ScheduleEventIntegration_Sunday );
                    _daysOfTheWeekDictionary.Add( WeekDays.Monday, Resources.ScheduleEventIntegration_Monday );
                    _daysOfTheWeekDictionary.Add( WeekDays.Tuesday, Resources.ScheduleEventIntegration_Tuesday );
                    _daysOfTheWeekDictionary.Add( WeekDays.Wednesday, Resources.ScheduleEventIntegration_Wednesday );
                    _daysOfTheWeekDictionary.Add( WeekDays.Thursday, Resources.ScheduleEventIntegration_Thursday );
                    _daysOfTheWeekDictionary.Add( WeekDays.Friday, Resources.ScheduleEventIntegration_Friday );
                    _daysOfTheWeekDictionary.Add( WeekDays.Saturday, Resources.ScheduleEventIntegration_Saturday );
                } // end if

                return _daysOfTheWeekDictionary;
            }
        }

        /// <summary>
        /// The keys must equal the presets in GetDiscreteRepeatEvery, because RepeatEvery snaps
        /// saved values to those minutes; a key here without a matching preset could never come
        /// back from the entity.
        /// </summary>
        public Dictionary<TimeSpan, string> RepeatEveryDictionary
        {
            get
            {
                if( _repeatEveryDictionary == null )
                {
                    _repeatEveryDictionary = new Dictionary<TimeSpan, string>();
                    _repeatEveryDictionary.Add( TimeSpan.FromMinutes( 5 ), Resources.ScheduleEventIntegration_5Minutes );
                    _repeatEveryDictionary.Add( TimeSpan.FromMinutes( 10 ), Resources.ScheduleEventIntegration_10Minutes );
                    _repeatEveryDictionary.Add( TimeSpan.FromMinutes( 15 ), Resources.ScheduleEventIntegration_15Minutes );
                    _repeatEveryDictionary.Add( TimeSpan.FromMinutes( 30 ), Resources.ScheduleEventIntegration_30Minutes );
                    _repeatEveryDictionary.Add( TimeSpan.FromHours( 1 ), Resources.ScheduleEventIntegration_1Hour );
                } // end if

                return _repeatEveryDictionary;
            }
        }

        /// <summary>
        /// The keys must match GetDiscreteRepeatDuration's presets plus TimeSpan.MaxValue, which is
        /// the entry for running indefinitely.
        /// </summary>
        public Dictionary<TimeSpan, string> RepeatDurationDictionary
        {
            get
            {
                if( _repeatDurationDictionary == null )
                {
                    _repeatDurationDictionary = new Dictionary<TimeSpan, string>();
                    _repeatDurationDictionary.Add( TimeSpan.MaxValue, Resources.ScheduleEventIntegration_Indefinitely );
                    _repeatDurationDictionary.Add( TimeSpan.FromMinutes( 15 ), Resources.ScheduleEventIntegration_15Minutes );
                    _repeatDurationDictionary.Add( TimeSpan.FromMinutes( 30 ), Resources.ScheduleEventIntegration_30Minutes );
                    _repeatDurationDictionary.Add( TimeSpan.FromHours( 1 ), Resources.ScheduleEventIntegration_1Hour );
                    _repeatDurationDictionary.Add( TimeSpan.FromHours( 12 ), Resources.ScheduleEventIntegration_12Hours );
                    _repeatDurationDictionary.Add( TimeSpan.FromDays( 1 ), Resources.ScheduleEventIntegration_1Day );
                } // end if

                return _repeatDurationDictionary;
            }
        }

        public ScheduleMethodPage SelectedScheduleMethodPage
        {
            get
            {
                // Six schedule methods collapse onto four pages: Once and AfterIntegration share
                // the Once page and the two monthly methods share Monthly; any other value falls
                // back to Once.
                switch( ScheduledEventIntegrationEntity.ScheduleMethod)
                {
                    case ScheduleMethod.Once:
                    case ScheduleMethod.AfterIntegration:
                        return ScheduleMethodPage.Once;

                    case ScheduleMethod.Daily:
                        return ScheduleMethodPage.Daily;

                    case ScheduleMethod.Weekly:
                        return ScheduleMethodPage.Weekly;
                        
                    case ScheduleMethod.MonthlyByDay:
                    case ScheduleMethod.MonthlyByWeek:
                        return ScheduleMethodPage.Monthly;

                    default:
                        return ScheduleMethodPage.Once;
                } // end switch
            } // end get
            
            set
            {
                // The setter takes the page as its new value; SetSelectedScheduleMethodPage turns
                // it back into a concrete ScheduleMethod.
                UndoRedoOperation.SubmitAndExecute( SelectedScheduleMethodPage, value, SetSelectedScheduleMethodPage, true, true );
            } // end set
        } // end property

        public bool IsSelectMonthDays
        {
            get
            {
                // A monthly method on the entity decides the answer and is also remembered in the
                // field; for any other method the last remembered answer stands, and true is used
                // when none exists yet.
                if( ScheduledEventIntegrationEntity.ScheduleMethod == ScheduleMethod.MonthlyByDay )
                {
                    _isSelectMonthDays = true;
                } // end if
                else if( ScheduledEventIntegrationEntity.ScheduleMethod == ScheduleMethod.MonthlyByWeek )
                {
                    _isSelectMonthDays = false;
                } // end else if
                else if( _isSelectMonthDays == null )
                {
                    _isSelectMonthDays = true;
                } // end else if

                // Converts the nullable field to a plain bool; by this point the field has been
                // set on every path except a non-null remembered value, which is returned as is.
                return _isSelectMonthDays==true;
            }

            set
            {
                UndoRedoOperation.SubmitAndExecute( IsSelectMonthDays, value, SetIsSelectMonthDays );
            }
        }

        public MonthDays MonthDaySelection
        {
            get
            {
                return TimeUnitsHelp.ConvertToMonthDays( ScheduledEventIntegrationEntity.DaysOfMonth );
            }

            set
            {
                UndoRedoOperation.SubmitAndExecute( MonthDaySelection, value, SetMonthDaySelection );
            }
        }

        /// <summary>
        /// Gets or sets the check repeat every.
        /// </summary>
        /// <value>
        /// The check repeat every.
        /// </value>
        public bool CheckRepeatEvery
        {
            get
            {
                // Repetition counts as on only when both the interval and the duration on the
                // entity are non-zero; a zero in either means off.
                if (ScheduledEventIntegrationEntity.RepeatEvery == TimeSpan.Zero)
                {
                    return false;
                }

                if (ScheduledEventIntegrationEntity.RepeatDuration == TimeSpan.Zero)
                {
                    return false;
                }

                return true;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute( CheckRepeatEvery, value, SetCheckRepeatEvery );
            } // end set
        }

        /// <summary>
        /// Gets or sets the repeat every.
        /// </summary>
        /// <value>
        /// The repeat every.
        /// </value>
        public TimeSpan RepeatEvery
        {
            get
            {
                // A saved non-zero interval is snapped to the nearest preset and cached, e.g. 20
                // minutes becomes 15; while the entity holds zero the cached value, 5 minutes by
                // default, is returned so the last choice is kept.
                if (ScheduledEventIntegrationEntity.RepeatEvery != TimeSpan.Zero)
                {
                    _repeatEvery = GetDiscreteRepeatEvery(ScheduledEventIntegrationEntity.RepeatEvery);
                }
                return _repeatEvery;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute( RepeatEvery, value, SetRepeatEvery, submitAndExecute:false  );
            } // end set
        } // end property

        /// <summary>
        /// Gets or sets the repeat duration.
        /// </summary>
        /// <value>
        /// The repeat duration.
        /// </value>
        public TimeSpan RepeatDuration
        {
            get
            {
                // Same pattern as RepeatEvery: a non-zero saved duration is snapped and cached,
                // otherwise the cached value, one hour by default, is returned.
                if (ScheduledEventIntegrationEntity.RepeatDuration != TimeSpan.Zero)
                {
                    _repeatDuration = GetDiscreteRepeatDuration(ScheduledEventIntegrationEntity.RepeatDuration);
                }
                return _repeatDuration;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute( RepeatDuration, value, SetRepeatDuration, submitAndExecute: false );
            } // end set
        } // end property

        /// <summary>
        /// Gets or sets the days of week.
        /// </summary>
        /// <value>
        /// The days of week.
        /// </value>
        public WeekDays DaysOfWeek
        {
            get
            {
                return ScheduledEventIntegrationEntity.DaysOfWeek;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute( DaysOfWeek, value, SetDaysOfWeek );
            } // end set
        } // end property

        /// <summary>
        /// Gets or sets a value indicating whether this instance is start immediately.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is start immediately; otherwise, <c>false</c>.
        /// </value>
        public bool IsStartImmediately
        {
            get
            {
                return _isStartImmediately;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute( IsStartImmediately, value, SetIsStartImmediately );
            } // end set
        } // end property

        public DateTime StartTime
        {
            get
            {
                return ScheduledEventIntegrationEntity.StartTime;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute( StartTime, value, SetStartTime );
            } // end set
        } // end property

        public int WeeksInterval
        {
            get
            {
                return ScheduledEventIntegrationEntity.WeeksInterval;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute( WeeksInterval, value, SetWeeksInterval );
            } // end set
        } // end property

        public Months MonthsOfYear
        {
            get
            {
                return ScheduledEventIntegrationEntity.MonthsOfYear;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute( MonthsOfYear, value, SetMonthsOfYear );
            } // end set
        } // end property

        public WeeksOfTheMonth WeeksOfMonth
        {
            get
            {
                return ScheduledEventIntegrationEntity.WeeksOfMonth;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute( WeeksOfMonth, value, SetWeeksOfMonth );
            } // end set
        } // end property

        public bool StopActionsAtDurationEnd
        {
            get
            {
                return ScheduledEventIntegrationEntity.StopActionsAtDurationEnd;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute( StopActionsAtDurationEnd, value, SetStopActionsAtDurationEnd );
            } // end set
        } // end property

        #endregion

        #region "Helper Methods"

        /// <summary>
        /// Returns the discrete repeat interval that is closest to analog.
        /// </summary>
        private TimeSpan GetDiscreteRepeatEvery( TimeSpan analog )
        {
            // Each preset's distance is its absolute gap in minutes from the input; the smallest
            // distance wins.
            double analogInMinutes = analog.TotalMinutes;

            Dictionary<int, double> distanceFromPerfectRepeat = new Dictionary<int, double> 
            {
                {5 , Math.Abs(analogInMinutes - 5)},
                {10 , Math.Abs(analogInMinutes - 10)},
                {15 , Math.Abs(analogInMinutes - 15)},
                {30 , Math.Abs(analogInMinutes - 30)},
                {60 , Math.Abs(analogInMinutes - 60)},
            };

            // Example: 20 minutes gives distances 15, 10, 5, 10 and 40, so 15 is chosen. OrderBy
            // is stable, so a tie such as 7.5 minutes goes to whichever preset enumerates first.
            var minutes = distanceFromPerfectRepeat.OrderBy( s => s.Value ).First().Key;
            return TimeSpan.FromMinutes(minutes);
        } // end method

        /// <summary>
        /// Returns the discrete repeat duration that is closest to analog.
        /// </summary>
        private TimeSpan GetDiscreteRepeatDuration( TimeSpan analog )
        {
            // TimeSpan.MaxValue is checked before measuring because its TotalMinutes is so large
            // that 1440 would be the nearest preset, turning the indefinite duration into one day.
            if (analog == TimeSpan.MaxValue)
            {
                return TimeSpan.MaxValue;
            } // end if

            double analogInMinutes = analog.TotalMinutes;

            Dictionary<int, double> distanceFromPerfectRepeat = new Dictionary<int, double> 
            {
                {15 , Math.Abs(analogInMinutes - 15)},
                {30 , Math.Abs(analogInMinutes - 30)},
                {60 , Math.Abs(analogInMinutes - 60)},
                {720 , Math.Abs(analogInMinutes - 720)},
                {1440 , Math.Abs(analogInMinutes - 1440)},
            };

            // Example: 3 hours is 180 minutes, giving distances 165, 150, 120, 540 and 1260, so
            // the result is 60 minutes.
            var minutes = distanceFromPerfectRepeat.OrderBy( s => s.Value ).First().Key;
            return TimeSpan.FromMinutes(minutes);
        } // end method

        public void ValidateMultiSelect( ValidationEventArgs e )
        {
            // Marks the event handled on every path before IsValid is decided.
            e.Handled = true;

            var checkedItems = (IEnumerable)e.Value;
            // A null value fails validation without setting any ErrorContent.
            if( checkedItems == null )
            {
                e.IsValid = false;
            } // end if
            else
            {
                int numberOfCheckedItems = 0;

                // The items are only counted through a plain IEnumerable, so the type of the value
                // does not matter as long as it enumerates.
                foreach (var item in checkedItems)
                {
                    numberOfCheckedItems++;
                } // end foreach

                e.IsValid = true;
                // An empty selection fails with the "select at least one" resource as its error
                // text; one or more items pass.
                if( numberOfCheckedItems <= 0 )
                {
                    e.IsValid = false;
                    e.ErrorContent = Resources.ScheduledEventIntegration_SelectAtLeastOne;
                } // end if
            } // end else
        }
            
        public override void InitializeAfterWizard()
        {
            base.InitializeAfterWizard();

            // Only the field is reset after the base call; the entity's ScheduleMethod is not
            // changed here and no property change is raised, so the flag takes effect when the
            // Once page or IsStartImmediately is next set.
            _isStartImmediately = true;
        } // end method

        #endregion

        #region "Setter Methods"

        private void SetSelectedScheduleMethodPage( ScheduleMethodPage settingValue )
        {
            // A page value outside the four cases leaves ScheduleMethod unchanged but still raises
            // the change notification below.
            switch( settingValue )
            {
                case ScheduleMethodPage.Once:
                    // The Once page stores Once or AfterIntegration according to the remembered
                    // start-immediately flag.
                    ScheduledEventIntegrationEntity.ScheduleMethod = _isStartImmediately ? ScheduleMethod.Once : ScheduleMethod.AfterIntegration;
                    break;

                case ScheduleMethodPage.Daily:
                    ScheduledEventIntegrationEntity.ScheduleMethod = ScheduleMethod.Daily;
                    break;

                case ScheduleMethodPage.Weekly:
                    ScheduledEventIntegrationEntity.ScheduleMethod = ScheduleMethod.Weekly;
                    break;

                case ScheduleMethodPage.Monthly:
                    // For a non-monthly current method IsSelectMonthDays returns the remembered
                    // sub-choice, so Monthly comes back as by day or by week as last chosen.
                    if( IsSelectMonthDays )
                    {
                        ScheduledEventIntegrationEntity.ScheduleMethod = ScheduleMethod.MonthlyByDay;
                    } // end if
                    else
                    {
                        ScheduledEventIntegrationEntity.ScheduleMethod = ScheduleMethod.MonthlyByWeek;
                    } // end else
                    break;
            } // end switch

            NotifyOfPropertyChange( () => SelectedScheduleMethodPage );
        } // end method

        private void SetIsSelectMonthDays( bool settingValue )
        {
            // The sub-choice is ignored unless a monthly method is active; in that case neither
            // the field nor the entity changes and no notification is raised.
            if( ScheduledEventIntegrationEntity.ScheduleMethod != ScheduleMethod.MonthlyByDay &&
                ScheduledEventIntegrationEntity.ScheduleMethod != ScheduleMethod.MonthlyByWeek )
            {
                return;
            } // end if

            // Stored before rewriting the method so the getter and the field agree afterwards.
            _isSelectMonthDays = settingValue;

            if( settingValue )
            {
                ScheduledEventIntegrationEntity.ScheduleMethod = ScheduleMethod.MonthlyByDay;
            } // end if
            else
            {
                ScheduledEventIntegrationEntity.ScheduleMethod = ScheduleMethod.MonthlyByWeek;
            } // end else

            NotifyOfPropertyChange( () => IsSelectMonthDays );
        } // end method

        private void SetMonthDaySelection( MonthDays settingValue )
        {
            // The MonthDays selection from the view is converted by TimeUnitsHelp into the form
            // the entity keeps in DaysOfMonth.
            ScheduledEventIntegrationEntity.DaysOfMonth = TimeUnitsHelp.ConvertToIntegerDays( settingValue );
            NotifyOfPropertyChange( () => MonthDaySelection );
        }

        private void SetCheckRepeatEvery( bool settingValue )
        {
            // Turning repetition on copies the cached interval and duration from the RepeatEvery
            // and RepeatDuration getters into the entity; turning it off writes zero to both,
            // which is what makes CheckRepeatEvery report false.
            if (settingValue)
            {
                ScheduledEventIntegrationEntity.RepeatEvery = RepeatEvery;
                ScheduledEventIntegrationEntity.RepeatDuration = RepeatDuration;
            }
            else
            {
                ScheduledEventIntegrationEntity.RepeatEvery = TimeSpan.Zero;
                ScheduledEventIntegrationEntity.RepeatDuration = TimeSpan.Zero;
            }
            NotifyOfPropertyChange(() => CheckRepeatEvery);
        }

        private void SetRepeatEvery( TimeSpan settingValue )
        {
            _repeatEvery = settingValue;
            // The cache is always updated, but the entity receives the interval only while
            // repetition is on; otherwise it waits in the field until SetCheckRepeatEvery copies
            // it across.
            if (CheckRepeatEvery)
            {
                ScheduledEventIntegrationEntity.RepeatEvery = _repeatEvery;
            }
            NotifyOfPropertyChange( () => RepeatEvery );
        }

        private void SetRepeatDuration( TimeSpan settingValue )
        {
            _repeatDuration = settingValue;
            // Same rule as SetRepeatEvery: the cached duration reaches the entity only while both
            // repeat values are non-zero.
            if (CheckRepeatEvery)
            {
                ScheduledEventIntegrationEntity.RepeatDuration = _repeatDuration;
            }
            NotifyOfPropertyChange( () => RepeatDuration );
        }

        /// <summary>
        /// This and the setters below write the value straight to the entity and then raise the
        /// change for their property, with no further rules.
        /// </summary>
        private void SetDaysOfWeek( WeekDays settingValue )
        {
            ScheduledEventIntegrationEntity.DaysOfWeek = settingValue;
            NotifyOfPropertyChange( () => DaysOfWeek );
        }

        private void SetIsStartImmediately( bool settingValue )
        {
            _isStartImmediately = settingValue;
             
            // Rewrites ScheduleMethod to Once or AfterIntegration whatever method was current
            // before, so this setter also moves the selected page to Once.
            ScheduledEventIntegrationEntity.ScheduleMethod = _isStartImmediately ? ScheduleMethod.Once : ScheduleMethod.AfterIntegration;
            NotifyOfPropertyChange( () => IsStartImmediately );
        }

        private void SetStartTime(DateTime settingValue )
        {
            ScheduledEventIntegrationEntity.StartTime = settingValue;
            NotifyOfPropertyChange( () => StartTime );
        }
        
        private void SetWeeksInterval( int settingValue )
        {
            ScheduledEventIntegrationEntity.WeeksInterval = settingValue;
            NotifyOfPropertyChange( () => WeeksInterval );
        }

        private void SetMonthsOfYear( Months settingValue )
        {
            ScheduledEventIntegrationEntity.MonthsOfYear = settingValue;
            NotifyOfPropertyChange( () => MonthsOfYear );
        }

        private void SetWeeksOfMonth( WeeksOfTheMonth settingValue )
        {
            ScheduledEventIntegrationEntity.WeeksOfMonth = settingValue;
            NotifyOfPropertyChange( () => WeeksOfMonth );
        }

        /// <summary>
        /// Writes the flag to the entity as given, whether or not repetition is on, then notifies.
        /// </summary>
        private void SetStopActionsAtDurationEnd( bool settingValue )
        {
            ScheduledEventIntegrationEntity.StopActionsAtDurationEnd = settingValue;
            NotifyOfPropertyChange( () => StopActionsAtDurationEnd );
        }

        #endregion
    }
}
