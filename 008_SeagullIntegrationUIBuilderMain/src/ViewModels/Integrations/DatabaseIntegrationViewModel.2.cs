/*
 * Edits the settings of a database integration: its connection, poll interval, and which method
 * detects new records along with that method's options. Each detection method's options are kept
 * in private fields, so switching methods builds a fresh method object from the remembered values
 * and earlier input survives switching back. Most setters go through
 * UndoRedoOperation.SubmitAndExecute, whose lambda updates both the field and the live integration
 * and then raises change notifications. Getters return empty or false while another detection
 * method is active. Table and field lists load lazily through DatabaseHelper, and the find and
 * reset commands read a stored property file or query the database on a background task behind a
 * cancellable progress dialog.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using Seagull.Data.Core;
using Seagull.Framework.Serialization;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Integrations;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.Views.Integrations.DatabaseIntegration;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Actions;
using System.Collections.ObjectModel;
using Seagull.Wpf;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations
{
    public class DatabaseIntegrationViewModel : IntegrationViewModelBase
    {
        #region Private Fields

        private DatabaseIntegration _databaseIntegration;
        /// <summary>
        /// Holds the poll interval as a TimeInterval for binding; the integration keeps the same
        /// value in milliseconds, and the PollInterval setter updates both.
        /// </summary>
        private TimeInterval _pollInterval;
        /// <summary>
        /// Starts at construction time, so switching to timestamp detection from another method
        /// gives a starting value of "now" rather than DateTime.MinValue.
        /// </summary>
        private DateTime _timestampLastValue = DateTime.Now;
        /// <summary>
        /// The all-records options are remembered here even while another method is active, so the
        /// DetectionMethod setter can rebuild that method from them.
        /// </summary>
        private bool _copyToTable;
        private string _moveToTable;
        /// <summary>
        /// Lazy cache for the Tables getter; null means "reload from the connection on next read".
        /// </summary>
        private ObservableCollection<string> _tables;
        /// <summary>
        /// Lazy cache for the Fields getter. ConnectionInfo sets it to null so the list is read
        /// again from the new connection.
        /// </summary>
        private ObservableCollection<string> _fields;
        private string _increasingFieldName;
        /// <summary>
        /// Kept as text for the edit box. The detection method stores the parsed integer; null
        /// converts to 0.
        /// </summary>
        private string _increasingLastValue;
        private string _timestampFieldName;
        private string _valueChangedFieldName;
        private string _valueChangedValue;
        private bool _updateFieldAfterProcessing;
        private string _valueChangedNewValue;
        /// <summary>
        /// Starts true, but the constructor immediately replaces it with the result for the current
        /// connection.
        /// </summary>
        private bool _canSupportRecordUpdate = true;

        #endregion

        #region Constructors

        public DatabaseIntegrationViewModel(DatabaseIntegration integration)
            : base(integration)
        {
            TypeName = string.Format(Resources.IntegrationTitleName, integration.Name);

            _databaseIntegration = integration;
            _pollInterval = new TimeInterval(_databaseIntegration.PollInterval);

            // Only the options of the active method are read; the other methods' fields keep their
            // defaults (null strings, false, DateTime.Now) until the user fills them in.
            if (_databaseIntegration.DetectionMethod is AllRecordsDbDetectionMethod)
            {
                _moveToTable = (_databaseIntegration.DetectionMethod as AllRecordsDbDetectionMethod).Table;
                _copyToTable = (_databaseIntegration.DetectionMethod as AllRecordsDbDetectionMethod).CopyToTable;
            }
            else if (_databaseIntegration.DetectionMethod is FieldIncreasingDbDetectionMethod)
            {
                // The stored integer is turned into text to match the string field the edit box
                // binds to.
                _increasingLastValue = (_databaseIntegration.DetectionMethod as FieldIncreasingDbDetectionMethod).DefaultLastValue.ToString();
                _increasingFieldName =
                    (_databaseIntegration.DetectionMethod as FieldIncreasingDbDetectionMethod).FieldName;
            }
            else if (_databaseIntegration.DetectionMethod is FieldTimestampDbDetectionMethod)
            {
                _timestampFieldName = (_databaseIntegration.DetectionMethod as FieldTimestampDbDetectionMethod).FieldName;
                _timestampLastValue = (_databaseIntegration.DetectionMethod as FieldTimestampDbDetectionMethod).DefaultLastValue;
            }
            else if (_databaseIntegration.DetectionMethod is FieldValueChangeDbDetectionMethod)
            {
                _valueChangedFieldName = (_databaseIntegration.DetectionMethod as FieldValueChangeDbDetectionMethod).FieldName;
                _valueChangedValue = (_databaseIntegration.DetectionMethod as FieldValueChangeDbDetectionMethod).Value;
                _updateFieldAfterProcessing = (_databaseIntegration.DetectionMethod as FieldValueChangeDbDetectionMethod).UpdateFieldAfterProcessing;
                _valueChangedNewValue = (_databaseIntegration.DetectionMethod as FieldValueChangeDbDetectionMethod).NewValue;
            }

            // Goes through the property setter rather than the field, so when the connection
            // cannot support updates the constructor may already switch an all-records integration
            // to field-increasing detection, or clear UpdateFieldAfterProcessing for value-change
            // detection.
            CanSupportRecordUpdate = DatabaseHelper.CanSupportUpdate((string)_databaseIntegration.ConnectionInfo);

            // Registers the option pages shown for this integration; the view types are passed so
            // the base class can create them.
            AddOptionsPage(Resources.DatabaseIntegration_NewRecordDetection, typeof(RecordDetectionView));
            AddOptionsPage(Resources.Integration_OptionsViewName_Data, typeof(EventDataView));
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// After the base wizard setup, the poll interval is set through the undoable setter to
        /// 3000 ms, which the setter also writes to the integration in milliseconds.
        /// </summary>
        public override void InitializeAfterWizard()
        {
            base.InitializeAfterWizard();
            PollInterval = new TimeInterval(3000);
        }

        public string ConnectionInfo
        {
            // The integration stores the connection as a SerializableString; it is cast to string
            // here and cast back in the setter.
            get { return (string)_databaseIntegration.ConnectionInfo; }
            set
            {
                // The lambda parameter is the value being applied, despite its name. The order
                // matters: the connection is stored first, both caches are cleared, update support
                // is re-evaluated, and only then is Fields read, so the Contains checks run
                // against the new connection's fields.
                UndoRedoOperation.SubmitAndExecute(ConnectionInfo, value, oldValue =>
                {
                    _databaseIntegration.ConnectionInfo = (SerializableString)oldValue;
                    NotifyOfPropertyChange(() => ConnectionInfo);
                    NotifyOfPropertyChange(() => DbType);
                    NotifyOfPropertyChange(() => DbLocation);

                    // Clearing the cache here is what makes the Fields read in the checks below
                    // query the new connection instead of returning the old list.
                    _fields = null;
                    NotifyOfPropertyChange(() => Fields);

                    _tables = null;
                    NotifyOfPropertyChange(() => Tables);

                    // Can switch the detection method or turn off UpdateFieldAfterProcessing when
                    // the new database cannot be updated.
                    CanSupportRecordUpdate = DatabaseHelper.CanSupportUpdate(oldValue);

                    // re-validate the configuration
                    NotifyOfPropertyChange(() => IsConnectionInfoValid);

                    //we need to reset the fields that have previously been configured
                    //if the field is no longer available.
                    if (!string.IsNullOrEmpty(_increasingFieldName) && !(Fields.Contains(_increasingFieldName)))
                    {
                        // This setter does nothing unless field-increasing detection is active.
                        // For example, with timestamp detection active, a stale increasing field
                        // name stays in _increasingFieldName.
                        this.FieldIncreasingFieldName = "";
                    }
                    // A configured timestamp field that the new connection no longer lists is
                    // blanked the same way; this also only takes effect while timestamp detection
                    // is active.
                    if (!string.IsNullOrEmpty(_timestampFieldName) && !(Fields.Contains(_timestampFieldName)))
                    {
                        this.FieldTimestampFieldName = "";
                    }

                });
            }
        }


        public bool IsConnectionInfoValid
        {
            // Recomputed from the connection string on every read; the ConnectionInfo setter
            // raises its change notification so bindings re-query it.
            get { return DatabaseHelper.IsConnectionInfoValid(this.ConnectionInfo); }
        }

        public string DbType
        {
            get
            {
                // Derived from the connection string, so it has no backing field and is refreshed
                // by the notification in the ConnectionInfo setter.
                return DatabaseHelper.GetDbTypeName(this.ConnectionInfo);
            }
        }

        public string DbLocation
        {
            get
            {
                return DatabaseHelper.GetDataSourceName(this.ConnectionInfo);
            }
        }

        public TimeInterval PollInterval
        {
            get { return _pollInterval; }
            set
            {
                // Both the view-model copy and the integration's millisecond value are written
                // inside the lambda, so the two cannot drift apart when the value is applied.
                UndoRedoOperation.SubmitAndExecute(PollInterval, value, settingValue =>
                {
                    _pollInterval = settingValue;
                    _databaseIntegration.PollInterval = _pollInterval.TimeIntervalMilliseconds;

                    NotifyOfPropertyChange(() => PollInterval);
                });
            }
        }


        /// <summary>
        /// Exposes the active method's runtime type so the view can select among the four kinds;
        /// setting a Type replaces the integration's method object.
        /// </summary>
        public Type DetectionMethod
        {
            get
            {
                return _databaseIntegration.DetectionMethod.GetType();
            }
            set
            {
                // Each branch builds a new method object from the remembered fields. A Type that
                // matches none of the four leaves the current method in place, but all
                // notifications below still fire.
                UndoRedoOperation.SubmitAndExecute(DetectionMethod, value, settingValue =>
                {
                    if (settingValue == typeof(AllRecordsDbDetectionMethod))
                    {
                        _databaseIntegration.DetectionMethod = new AllRecordsDbDetectionMethod()
                        {
                            CopyToTable = _copyToTable,
                            Table = _moveToTable
                        };
                    }
                    else if (settingValue == typeof(FieldValueChangeDbDetectionMethod))
                    {
                        _databaseIntegration.DetectionMethod = new FieldValueChangeDbDetectionMethod()
                        {
                            FieldName = _valueChangedFieldName,
                            NewValue = _valueChangedNewValue,
                            UpdateFieldAfterProcessing = _updateFieldAfterProcessing,
                            Value = _valueChangedValue
                        };
                    }
                    else if (settingValue == typeof(FieldTimestampDbDetectionMethod))
                    {
                        _databaseIntegration.DetectionMethod = new FieldTimestampDbDetectionMethod()
                        {
                            FieldName = _timestampFieldName,
                            DefaultLastValue = _timestampLastValue
                        };
                    }
                    else if (settingValue == typeof(FieldIncreasingDbDetectionMethod))
                    {
                        _databaseIntegration.DetectionMethod = new FieldIncreasingDbDetectionMethod()
                        {
                            FieldName = _increasingFieldName,
                            DefaultLastValue = Convert.ToInt32(_increasingLastValue)
                        };
                    }

                    // Every per-method property is notified because each getter's result depends
                    // on which method is now active, not only on its own field.
                    NotifyOfPropertyChange(() => DetectionMethod);
                    NotifyOfPropertyChange(() => AllRecordsCopyToTable);
                    NotifyOfPropertyChange(() => AllRecordsTable);
                    NotifyOfPropertyChange(() => Tables);
                    NotifyOfPropertyChange(()=>FieldIncreasingFieldName);
                    NotifyOfPropertyChange(()=>FieldIncreasingLastValue);
                    NotifyOfPropertyChange(()=>FieldTimestampFieldName);
                    NotifyOfPropertyChange(()=>FieldTimestampLastValue);
                    NotifyOfPropertyChange(()=>FieldValueChangedFieldName);
                    NotifyOfPropertyChange(()=>FieldValueChangedValue);
                    NotifyOfPropertyChange(()=>FieldValueChangedNewValue);
                    NotifyOfPropertyChange(()=>UpdateFieldAfterProcessing);
                });
            }
        }

        public bool AllRecordsCopyToTable
        {
            get
            {
                // While another method is active this reports false, even if _copyToTable is still
                // true from earlier input.
                if (!(_databaseIntegration.DetectionMethod is AllRecordsDbDetectionMethod))
                {
                    return false;
                }

                return _copyToTable;
            }
            set
            {
                // The lambda below writes to this captured instance, not to whatever method object
                // is current when the lambda runs.
                AllRecordsDbDetectionMethod allRecords = _databaseIntegration.DetectionMethod as AllRecordsDbDetectionMethod;
                if (allRecords == null)
                {
                    return;
                }

                UndoRedoOperation.SubmitAndExecute(AllRecordsCopyToTable, value, settingValue =>
                {
                    _copyToTable = settingValue;
                    allRecords.CopyToTable = _copyToTable;

                    NotifyOfPropertyChange(() => AllRecordsCopyToTable);

                    // AllRecordsTable depends on this flag, so it must be re-read when copying is
                    // toggled.
                    NotifyOfPropertyChange(() => AllRecordsTable);
                });
            }
        }

        public string AllRecordsTable
        {
            get
            {
                // While copying is off the table name is hidden from the view, but it stays in
                // _moveToTable and comes back when copying is turned on again.
                if (!AllRecordsCopyToTable)
                {
                    return "";
                }
                if (!(_databaseIntegration.DetectionMethod is AllRecordsDbDetectionMethod))
                {
                    return "";
                }
                return _moveToTable;
            }
            set
            {
                AllRecordsDbDetectionMethod allRecords = _databaseIntegration.DetectionMethod as AllRecordsDbDetectionMethod;
                if (allRecords == null)
                {
                    return;
                }

                UndoRedoOperation.SubmitAndExecute(AllRecordsTable, value, settingValue =>
                {
                    _moveToTable = settingValue;
                    allRecords.Table = _moveToTable;

                    NotifyOfPropertyChange(() => AllRecordsTable);
                });
            }
        }

        public ObservableCollection<string> Tables
        {
            get
            {
                if (_tables == null)
                {
                    // Loaded once from the current connection and reused until the connection
                    // changes or the drop-down is reopened.
                    _tables = DatabaseHelper.GetTableList(this.ConnectionInfo, true);
                }
                return _tables;
            }
        }

        public ObservableCollection<string> Fields
        {
            get
            {
                if (_fields == null)
                {
                    // Field names come from the connection info alone; ConnectionInfo also reads
                    // this list to check whether configured field names still exist.
                    _fields = DatabaseHelper.GetTableFieldList(this.ConnectionInfo);
                }
                return _fields;
            }
        }

        public string FieldIncreasingFieldName
        {
            get
            {
                if (!(_databaseIntegration.DetectionMethod is FieldIncreasingDbDetectionMethod))
                {
                    return "";
                }
                return _increasingFieldName;
            }
            set
            {
                // The setter only acts while field-increasing detection is active; otherwise the
                // assignment is silently dropped.
                FieldIncreasingDbDetectionMethod method = _databaseIntegration.DetectionMethod as FieldIncreasingDbDetectionMethod;
                if (method == null)
                {
                    return;
                }

                UndoRedoOperation.SubmitAndExecute(FieldIncreasingFieldName, value, settingValue =>
                {
                    _increasingFieldName = settingValue;
                    // Writes through the integration's current DetectionMethod instead of the
                    // captured method, so the lambda targets whatever method is active when it
                    // runs.
                    _databaseIntegration.DetectionMethod.FieldName = _increasingFieldName;

                    NotifyOfPropertyChange(() => FieldIncreasingFieldName);
                });
            }
        }

        public string FieldIncreasingLastValue
        {
            get
            {
                if (!(_databaseIntegration.DetectionMethod is FieldIncreasingDbDetectionMethod))
                {
                    return "";
                }
                return _increasingLastValue;
            }
            set
            {
                // This validation happens before anything is submitted, so only parseable text or
                // null ever reaches the lambda.
                FieldIncreasingDbDetectionMethod increasingDetectionMethod = _databaseIntegration.DetectionMethod as FieldIncreasingDbDetectionMethod;
                if (increasingDetectionMethod == null)
                {
                    return;
                }

                int parsedLastValue;
                // Null is let through and later becomes 0. Text such as "12a" fails TryParse, and
                // the notification makes the binding read back the stored value so the box
                // reverts.
                if (value != null && !int.TryParse(value, out parsedLastValue))
                {
                    NotifyOfPropertyChange(() => FieldIncreasingLastValue);
                    return;
                }

                // The stored property file is deleted only when a field is configured, the method
                // uses that same field, and the value really differs. This step runs outside the
                // submitted lambda, so it is not part of what SubmitAndExecute applies.
                if (!string.IsNullOrEmpty(_increasingFieldName) && increasingDetectionMethod.FieldName == _increasingFieldName && value != _increasingLastValue)
                {
                    //We have changed the last value, let's delete the existing property file
                    _databaseIntegration.DeletePropertyFile();
                }

                UndoRedoOperation.SubmitAndExecute(FieldIncreasingLastValue, value, settingValue =>
                {
                    _increasingLastValue = settingValue;
                    // The string is kept for display and the parsed integer goes to the detection
                    // method; text that does not parse is rejected before it is submitted.
                    increasingDetectionMethod.DefaultLastValue = Convert.ToInt32(_increasingLastValue);
                    NotifyOfPropertyChange(() => FieldIncreasingLastValue);
                });
            }
        }

        /// <summary>
        /// A last value saved in the property file for the same field takes priority. Only when
        /// none exists is the database queried for the field's current last value.
        /// </summary>
        public void FieldIncreasingValueFindLastValue()
        {
            Wpf.BusyCursor.Wait();

            DatabaseIntegration prefDatabaseIntegration = _databaseIntegration.ReadPropertiesFromFile<DatabaseIntegration>();
            if (prefDatabaseIntegration != null)
            {
                if (prefDatabaseIntegration.DetectionMethod is FieldIncreasingDbDetectionMethod)
                {
                    // The stored file counts only if it was written for field-increasing detection
                    // on the field currently selected.
                    if (prefDatabaseIntegration.DetectionMethod.FieldName == this.FieldIncreasingFieldName)
                    {
                        FieldIncreasingDbDetectionMethod method = prefDatabaseIntegration.DetectionMethod as FieldIncreasingDbDetectionMethod;

                        //get the last value, but we don't want to clear the preference file
                        string holdValue = _increasingFieldName;
                        // Blanking the field name makes the first condition of the deletion check
                        // in the FieldIncreasingLastValue setter false, so copying the stored
                        // value does not delete the file it came from. The name is restored right
                        // after.
                        _increasingFieldName = string.Empty;

                        this.FieldIncreasingLastValue = method.DefaultLastValue.ToString();

                        _increasingFieldName = holdValue;
                        return;
                    }
                }
            }

            // The getter returns "" unless field-increasing detection is active, so the query is
            // skipped for other methods or when no field is chosen.
            if (!string.IsNullOrEmpty(this.FieldIncreasingFieldName))
            {
                Func<CancellationToken, string> getLastValue = (cancelToken) =>
                    {
                        return DatabaseHelper.GetLastFieldValue(this.ConnectionInfo,
                            this.FieldIncreasingFieldName, cancelToken);
                    };

                // Returns an empty string on cancel or failure, and the parse check below then
                // leaves the current last value unchanged.
                string lastReadValue = FindLastFieldValueWithProgressBar(getLastValue);

                int lastValue = 0;
                // Only integer text is accepted; a non-numeric database value is ignored rather
                // than passed to the setter.
                if (int.TryParse(lastReadValue, out lastValue))
                {
                    this.FieldIncreasingLastValue = lastReadValue;
                }
            }
        }

        public void FieldIncreasingValueResetLastValue()
        {
            Wpf.BusyCursor.Wait();

            //we need to find the preference file (to delete it)
            DatabaseIntegration prefDatabaseIntegration = _databaseIntegration.ReadPropertiesFromFile<DatabaseIntegration>();
            if (prefDatabaseIntegration != null)
            {
                if (prefDatabaseIntegration.DetectionMethod is FieldIncreasingDbDetectionMethod)
                {
                    // The stored file is deleted only when it belongs to field-increasing
                    // detection on the currently selected field.
                    if (prefDatabaseIntegration.DetectionMethod.FieldName == this.FieldIncreasingFieldName)
                    {
                        prefDatabaseIntegration.DeletePropertyFile();
                    }
                }
            }

            // Goes through the setter, so it is a no-op unless field-increasing detection is
            // active. It may also delete the integration's own property file when the old value
            // was not "0".
            this.FieldIncreasingLastValue = "0";
        }


        public string FieldTimestampFieldName
        {
            get
            {
                if (!(_databaseIntegration.DetectionMethod is FieldTimestampDbDetectionMethod))
                {
                    return "";
                }
                return _timestampFieldName;
            }
            set
            {
                // The setter only acts while timestamp detection is active.
                FieldTimestampDbDetectionMethod timestampDetectionMethod = _databaseIntegration.DetectionMethod as FieldTimestampDbDetectionMethod;
                if (timestampDetectionMethod == null)
                {
                    return;
                }

                UndoRedoOperation.SubmitAndExecute(FieldTimestampFieldName, value, settingValue =>
                {
                    _timestampFieldName = settingValue;
                    timestampDetectionMethod.FieldName = _timestampFieldName;

                    NotifyOfPropertyChange(() => FieldTimestampFieldName);
                });
            }
        }

        public string FieldTimestampLastValue
        {
            get
            {
                if (!(_databaseIntegration.DetectionMethod is FieldTimestampDbDetectionMethod))
                {
                    return "";
                }
                // Formats with milliseconds in a sortable pattern that Convert.ToDateTime in the
                // setter can read back.
                return _timestampLastValue.ToString("yyyy-MM-ddTHH:mm:ss.fff");
            }
            set
            {
                // Changes are ignored while another detection method is active, the same as for
                // the other per-method setters.
                FieldTimestampDbDetectionMethod timestampDetectionMethod = _databaseIntegration.DetectionMethod as FieldTimestampDbDetectionMethod;
                if (timestampDetectionMethod == null)
                {
                    return;
                }

                // Mirrors the field-increasing case: the property file is deleted when the
                // configured field matches and the new timestamp differs from the current one.
                if ((!string.IsNullOrEmpty(_timestampFieldName) &
                        timestampDetectionMethod.FieldName == _timestampFieldName &&
                        _timestampLastValue != Convert.ToDateTime(value)))
                {
                    //We have changed the last value, let's delete the existing property file
                    _databaseIntegration.DeletePropertyFile();
                }

                UndoRedoOperation.SubmitAndExecute(FieldTimestampLastValue, value, settingValue =>
                {
                    if (timestampDetectionMethod != null)
                    {
                        // The text is converted to a DateTime here; the field then holds the
                        // parsed value, and the getter shows it in the fixed display format.
                        _timestampLastValue = Convert.ToDateTime(settingValue);
                        timestampDetectionMethod.DefaultLastValue = _timestampLastValue;
                        NotifyOfPropertyChange(() => FieldTimestampLastValue);
                    }
                });

            }
        }

        /// <summary>
        /// Follows the same order as FieldIncreasingValueFindLastValue: a matching property file
        /// wins, otherwise the database is queried behind the progress dialog.
        /// </summary>
        public void FieldTimeStampFindLastValue()
        {
            DatabaseIntegration prefDatabaseIntegration = _databaseIntegration.ReadPropertiesFromFile<DatabaseIntegration>();
            if (prefDatabaseIntegration != null)
            {
                if (prefDatabaseIntegration.DetectionMethod is FieldTimestampDbDetectionMethod)
                {
                    if (prefDatabaseIntegration.DetectionMethod.FieldName == this.FieldTimestampFieldName)
                    {
                        FieldTimestampDbDetectionMethod method = prefDatabaseIntegration.DetectionMethod as FieldTimestampDbDetectionMethod;

                        //get the last value, but we don't want to clear the preference file
                        string holdValue = _timestampFieldName;
                        // Blanking the field name makes the first condition of the deletion check
                        // false, so copying the stored timestamp does not delete the property
                        // file. The name is restored afterwards.
                        _timestampFieldName = string.Empty;

                        this.FieldTimestampLastValue = method.DefaultLastValue.ToString("yyyy-MM-ddTHH:mm:ss.fff");

                        _timestampFieldName = holdValue;
                        return;
                    }
                }

            }

            // Skipped when timestamp detection is inactive, because the getter then returns "", or
            // when no field is chosen.
            if (!string.IsNullOrEmpty(this.FieldTimestampFieldName))
            {
                Func<CancellationToken, string> getLastValue = (cancelToken) =>
                {
                    return DatabaseHelper.GetLastFieldValue(this.ConnectionInfo,
                        this.FieldTimestampFieldName, cancelToken);
                };

                string lastReadValue = FindLastFieldValueWithProgressBar(getLastValue);

                DateTime lastValue;
                // Only text that parses as a date is accepted. The raw database text is passed to
                // the setter, which converts it again with Convert.ToDateTime.
                if (DateTime.TryParse(lastReadValue, out lastValue))
                {
                    this.FieldTimestampLastValue = lastReadValue;
                }
            }
        }

        public void FieldTimeStampResetLastValue()
        {
            DatabaseIntegration prefDatabaseIntegration = _databaseIntegration.ReadPropertiesFromFile<DatabaseIntegration>();
            if (prefDatabaseIntegration != null)
            {
                if (prefDatabaseIntegration.DetectionMethod is FieldTimestampDbDetectionMethod)
                {
                    // As in the field-increasing reset, only a property file for timestamp
                    // detection on the current field is deleted.
                    if (prefDatabaseIntegration.DetectionMethod.FieldName == this.FieldTimestampFieldName)
                    {
                        prefDatabaseIntegration.DeletePropertyFile();
                    }
                }

            }

            // Resets the starting point to the current time; the setter ignores this unless
            // timestamp detection is active.
            this.FieldTimestampLastValue = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fff");
        }

        public string FieldValueChangedFieldName
        {
            get
            {
                if (!(_databaseIntegration.DetectionMethod is FieldValueChangeDbDetectionMethod))
                {
                    return "";
                }
                return _valueChangedFieldName;
            }
            set
            {
                // Changes are ignored while another detection method is active.
                FieldValueChangeDbDetectionMethod valueChangeDetectionMethod = _databaseIntegration.DetectionMethod as FieldValueChangeDbDetectionMethod;
                if (valueChangeDetectionMethod == null)
                {
                    return;
                }

                UndoRedoOperation.SubmitAndExecute(FieldValueChangedFieldName, value, settingValue =>
                {
                    _valueChangedFieldName = settingValue;
                    valueChangeDetectionMethod.FieldName = _valueChangedFieldName;
                    NotifyOfPropertyChange(() => FieldValueChangedFieldName);
                });

            }
        }

        public string FieldValueChangedValue
        {
            get
            {
                if (!(_databaseIntegration.DetectionMethod is FieldValueChangeDbDetectionMethod))
                {
                    return "";
                }
                return _valueChangedValue;
            }
            set
            {
                // The comparison value is stored both in the field and on the live detection
                // method, and only while value-change detection is active.
                FieldValueChangeDbDetectionMethod valueChangeDetectionMethod = _databaseIntegration.DetectionMethod as FieldValueChangeDbDetectionMethod;
                if (valueChangeDetectionMethod == null)
                {
                    return;
                }

                UndoRedoOperation.SubmitAndExecute(FieldValueChangedValue, value, settingValue =>
                {
                    _valueChangedValue = settingValue;
                    valueChangeDetectionMethod.Value = _valueChangedValue;

                    NotifyOfPropertyChange(() => FieldValueChangedValue);
                });
            }
        }

        public bool UpdateFieldAfterProcessing
        {
            get
            {
                if (!(_databaseIntegration.DetectionMethod is FieldValueChangeDbDetectionMethod))
                {
                    return false;
                }
                return _updateFieldAfterProcessing;
            }
            set
            {
                // Has no effect while another method is active, so the flag remembered for
                // value-change detection is left as it was.
                FieldValueChangeDbDetectionMethod valueChangeDetectionMethod = _databaseIntegration.DetectionMethod as FieldValueChangeDbDetectionMethod;
                if (valueChangeDetectionMethod == null)
                {
                    return;
                }

                UndoRedoOperation.SubmitAndExecute(UpdateFieldAfterProcessing, value, settingValue =>
                {
                    _updateFieldAfterProcessing = settingValue;
                    valueChangeDetectionMethod.UpdateFieldAfterProcessing = _updateFieldAfterProcessing;

                    NotifyOfPropertyChange(() => UpdateFieldAfterProcessing);
                    // FieldValueChangedNewValue is shown only while this flag is set, so it must
                    // be re-read when the flag changes.
                    NotifyOfPropertyChange(() => FieldValueChangedNewValue);
                });
            }
        }

        public string FieldValueChangedNewValue
        {
            get
            {
                // Empty unless value-change detection is active and the field is updated after
                // processing; the remembered new value stays in the field meanwhile.
                if (!(this.UpdateFieldAfterProcessing &&
                    _databaseIntegration.DetectionMethod is FieldValueChangeDbDetectionMethod))
                {
                    return "";
                }
                return _valueChangedNewValue;
            }
            set
            {
                // The new value can be stored while UpdateFieldAfterProcessing is off; it is kept
                // but the getter hides it until the flag is set.
                FieldValueChangeDbDetectionMethod valueChangeDetectionMethod = _databaseIntegration.DetectionMethod as FieldValueChangeDbDetectionMethod;
                if (valueChangeDetectionMethod == null)
                {
                    return;
                }

                UndoRedoOperation.SubmitAndExecute(FieldValueChangedNewValue, value, settingValue =>
                {
                    _valueChangedNewValue = settingValue;
                    valueChangeDetectionMethod.NewValue = _valueChangedNewValue;
                    NotifyOfPropertyChange(() => FieldValueChangedNewValue);
                });

            }
        }

        public bool CanSupportRecordUpdate
        {
            get { return _canSupportRecordUpdate; }
            // This setter is not undoable. When updates are not supported it moves away from
            // options that need to write to the database, through the undoable DetectionMethod and
            // UpdateFieldAfterProcessing setters.
            set
            {
                _canSupportRecordUpdate = value;
                NotifyOfPropertyChange(() => CanSupportRecordUpdate);
                NotifyOfPropertyChange(() => UpdateFieldAfterProcessing);
                NotifyOfPropertyChange(() => FieldValueChangedNewValue);
                if (!_canSupportRecordUpdate)
                {
                    if (DetectionMethod == typeof(AllRecordsDbDetectionMethod))
                    {
                        // All-records detection is replaced by field-increasing detection, built
                        // from the remembered increasing options; a null last value becomes 0.
                        DetectionMethod = typeof(FieldIncreasingDbDetectionMethod);
                    }
                    else if (DetectionMethod == typeof(FieldValueChangeDbDetectionMethod))
                    {
                        if (UpdateFieldAfterProcessing)
                        {
                            // Value-change detection is kept, but writing a new value after
                            // processing is turned off.
                            UpdateFieldAfterProcessing = false;
                        }
                    }
                }
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Opens the quick start wizard to allow the user to configure the
        /// connection information for a database.
        /// </summary>
        public void ShowDatabaseSetupWizard()
        {
            // A local copy is passed by reference so the wizard can return an edited connection
            // string without touching the property directly.
            string connectionString = ConnectionInfo;

            if (DatabaseHelper.ShowDatabaseSetupWizard(ref connectionString, ConnectionType.SingleRecordSet))
            {
                // A connection with multiple record sets is rejected with an error message, and
                // the existing connection is left unchanged.
                if (DatabaseHelper.IsMultipleRecordSets(connectionString))
                {
                    var notification = IoC.Get<Wpf.Mvvm.Services.INotification>();
                    notification.Notify(Resources.MultipleDatabaseError, Resources.Error,
                        Wpf.Mvvm.Services.NotificationResultOption.Ok,
                        Wpf.Mvvm.Services.NotificationImage.Error);
                }
                else
                {
                    // The comparison ignores case, so a result that differs only in letter case
                    // does not count as a change and does not reset the stored last values.
                    if (string.Compare(ConnectionInfo, connectionString, true) != 0)
                    {
                        ConnectionInfo = connectionString;
                        // Both resets run after a real connection change, but each only takes
                        // effect when its detection method is active; the matching property file
                        // is deleted first.
                        FieldIncreasingValueResetLastValue();
                        FieldTimeStampResetLastValue();
                    }
                }
            }
            // Runs whether or not the wizard was accepted, returning focus to the main window
            // after the dialog closes.
            Application.Current.MainWindow.Focus();
        }

        #endregion

        #region Private Helper Methods

        /// <summary>
        /// Clearing the cache on every drop-down open makes the list re-read the database, so
        /// tables added since the last read appear.
        /// </summary>
        public void OnTablesDropDownOpened()
        {
            _tables = null;
            NotifyOfPropertyChange(() => Tables); //refresh the tables
        }

        /// <summary>
        /// Runs the query on a background task while a progress dialog is shown. Returns the result
        /// only when the dialog reports completion; a cancel, an exception, or an incomplete dialog
        /// gives String.Empty.
        /// </summary>
        private string FindLastFieldValueWithProgressBar(Func<CancellationToken, string> findLastFieldFunction)
        {
            try
            {
                using (CancellationTokenSource cancelSource = new CancellationTokenSource())
                {
                    ProgressWindowViewModel viewModel = new ProgressWindowViewModel()
                    {
                        Title = Resources.DatabaseIntegration_FindLastFieldValue_Title,
                        Message = Resources.DatabaseIntegration_FindLastFieldValue_Message,
                    };

                    // StartNew with a string-returning delegate produces a Task<string>, which is
                    // what the cast below relies on.
                    viewModel.RunningTask = Task.Factory.StartNew(() =>
                    {
                        return findLastFieldFunction(cancelSource.Token);
                    });

                    // The callback passed to the dialog cancels the token, which the query
                    // receives and can observe to stop early.
                    bool complete = viewModel.ShowDialog(() =>
                    {
                        cancelSource.Cancel();
                    });

                    if (complete)
                    {
                        // If the task faulted, Wait throws an AggregateException, which the catch
                        // below absorbs so the caller just sees an empty string.
                        viewModel.RunningTask.Wait();
                        return (viewModel.RunningTask as Task<String>).Result;
                    }
                }
            }
            catch
            {
                // ignored
            }

            // Callers treat this empty string as "no value found" because it fails their int or
            // DateTime parse.
            return String.Empty;
        }



        #endregion
    }
}
