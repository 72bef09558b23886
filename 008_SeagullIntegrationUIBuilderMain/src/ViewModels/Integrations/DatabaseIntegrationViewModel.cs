/*
 * Lets the user edit a database integration's settings: its connection, its poll interval, and how
 * new records are detected, with separate settings for each detection method. Each setter passes
 * the current and new value to UndoRedoOperation.SubmitAndExecute with a lambda that applies the
 * value. That lambda writes both a private cache field and the live integration object, then
 * raises change notifications for every property that depends on the value. The cache fields keep
 * the settings of all four detection methods, so switching DetectionMethod builds a new method
 * object from whatever was last entered for that type. The NextExpected properties and the
 * Find/Reset helpers compare the user's values with the saved property file. Where needed, they
 * query the database through DatabaseHelper on a background task behind a cancellable progress
 * window.
 */
using System;
using System.Linq;
using System.Windows;
using Seagull.Framework.Collections;
using Seagull.Framework.ComponentModel;
using Seagull.Framework.Serialization;
using Microsoft.Win32;
using Caliburn.Micro;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Core;
using BarTender.Services.Integrations.Integrations;
using Seagull.IntegrationUI.Builder.Main.Views.Integrations;
using System.Collections.ObjectModel;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.Wpf.Mvvm.Services;
using Seagull.IntegrationUI.Builder.Main.Views.Integrations.DatabaseIntegration;
using System.Threading.Tasks;
using System.Threading;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Actions;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.Data.Core;
using Seagull.Data;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations
{
	public class DatabaseIntegrationViewModel : IntegrationViewModelBase
	{
		/// <summary>
		/// The integration model being edited; every applied change is written straight into it or
		/// into its current DetectionMethod object.
		/// </summary>
		private DatabaseIntegration _databaseIntegration;
		
		/// <summary>
		/// Held as a TimeInterval for binding, while the integration itself stores the interval as
		/// an int number of milliseconds.
		/// </summary>
		private TimeInterval _pollInterval;

		/// <summary>
		/// Cached settings for each detection method. They survive while another method is active,
		/// so the DetectionMethod setter can rebuild a method object with its earlier values.
		/// </summary>
		private bool _copyToTable;
		private string _moveToTable;
		/// <summary>
		/// Lazily filled lists; null means "query the database on the next get", which is how the
		/// connection setter and the drop-down handler force a refresh.
		/// </summary>
		private ObservableCollection<string> _tables;
		private ObservableCollection<string> _fields;

		private string _increasingFieldName;
		/// <summary>
		/// Kept as text so that typed input can be checked with int.TryParse before it reaches the
		/// int DefaultLastValue.
		/// </summary>
		private string _increasingLastValue;

		private string _timestampFieldName;
		/// <summary>
		/// Starts at the current time, so the timestamp setting has a value even when the
		/// integration was loaded with another method.
		/// </summary>
		private DateTime _timestampLastValue = DateTime.Now;

		private string _valueChangedFieldName;
		private string _valueChangedValue;
		private bool _updateFieldAfterProcessing;
		private string _valueChangedNewValue;

		/// <summary>
		/// Assumed true until the connection string is checked in the constructor.
		/// </summary>
		private bool _canSupportRecordUpdate = true;

		public DatabaseIntegrationViewModel(DatabaseIntegration integration)
			: base(integration)
		{
			TypeName = string.Format(Resources.IntegrationTitleName, integration.Name);

			_databaseIntegration = integration;

			_pollInterval = new TimeInterval(_databaseIntegration.PollInterval);

			// Only the cache fields of the method currently in use are seeded. The others stay
			// null, false or the current time until the user switches to that method and edits
			// them.
			if (_databaseIntegration.DetectionMethod is AllRecordsDbDetectionMethod)
			{
				_moveToTable =
					(_databaseIntegration.DetectionMethod as AllRecordsDbDetectionMethod)
						.Table;
				_copyToTable =
					(_databaseIntegration.DetectionMethod as AllRecordsDbDetectionMethod)
						.CopyToTable;
			}
			else if (_databaseIntegration.DetectionMethod is FieldIncreasingDbDetectionMethod)
			{
				// DefaultLastValue is an int here and is cached as its decimal string.
				_increasingLastValue =
					(_databaseIntegration.DetectionMethod as FieldIncreasingDbDetectionMethod)
						.DefaultLastValue.ToString();
				_increasingFieldName =
					(_databaseIntegration.DetectionMethod as FieldIncreasingDbDetectionMethod)
						.FieldName;
			}
			else if (_databaseIntegration.DetectionMethod is FieldTimestampDbDetectionMethod)
			{
				_timestampFieldName =
					(_databaseIntegration.DetectionMethod as FieldTimestampDbDetectionMethod)
						.FieldName;
				_timestampLastValue =
					(_databaseIntegration.DetectionMethod as FieldTimestampDbDetectionMethod)
						.DefaultLastValue;
			}
			else if (_databaseIntegration.DetectionMethod is FieldValueChangeDbDetectionMethod)
			{
				_valueChangedFieldName =
					(_databaseIntegration.DetectionMethod as FieldValueChangeDbDetectionMethod)
						.FieldName;
				_valueChangedValue =
					(_databaseIntegration.DetectionMethod as FieldValueChangeDbDetectionMethod)
						.Value;
				_updateFieldAfterProcessing =
					(_databaseIntegration.DetectionMethod as FieldValueChangeDbDetectionMethod)
						.UpdateFieldAfterProcessing;
				_valueChangedNewValue =
					(_databaseIntegration.DetectionMethod as FieldValueChangeDbDetectionMethod)
						.NewValue;
			}

			// Assigned through the property rather than the field so that its setter runs. If the
			// database cannot update records, the setter switches an AllRecords or
			// FieldValueChange integration to FieldIncreasing right away.
			CanSupportRecordUpdate = DatabaseHelper.CanSupportUpdate((string)_databaseIntegration.ConnectionInfo);
			
			//Setup additional option tabs
			AddOptionsPage(Resources.DatabaseIntegration_NewRecordDetection, typeof(RecordDetectionView));
			AddOptionsPage(Resources.Integration_OptionsViewName_Data, typeof(EventDataView));
		}

		/// <summary>
		/// Sets the default poll interval of 3000 ms through the property, so the value also goes
		/// through SubmitAndExecute and into the integration's PollInterval.
		/// </summary>
		public override void InitializeAfterWizard()
		{
			base.InitializeAfterWizard();

			//Set a database polling default of 3 seconds
			PollInterval = new TimeInterval(3000);
		}

		/// <summary>
		/// The NextExpected values are read from the property file on every get. Raising their
		/// notifications on activation makes bound views pick up any change made to that file while
		/// this view was inactive.
		/// </summary>
		protected override void OnActivate()
		{
			base.OnActivate();

			//Update scrolling fields
			NotifyOfPropertyChange(() => NextExpectedFieldValue);
			NotifyOfPropertyChange(() => NextExpectedFieldTimestamp);
		}

		public string ConnectionInfo
		{
			get
			{
				return (string)_databaseIntegration.ConnectionInfo;
			}
			set
			{
				// Inside the lambda, the list caches are cleared before the field-name checks
				// below. That way Fields.Contains queries the new connection rather than the old
				// one.
				UndoRedoOperation.SubmitAndExecute(ConnectionInfo, value,
				settingValue =>
				{
					_databaseIntegration.ConnectionInfo = (SerializableString)settingValue;
					NotifyOfPropertyChange(() => ConnectionInfo);
					NotifyOfPropertyChange(() => DbType);
					NotifyOfPropertyChange(() => DbLocation);

					//Refresh field drop down list since there is a new database connection
					_fields = null;
					NotifyOfPropertyChange(() => Fields);

					//Refresh tables drop down list since there is a new database connection
					_tables = null;
					NotifyOfPropertyChange(() => Tables);

					//Determine if the DB supports record updating
					CanSupportRecordUpdate = DatabaseHelper.CanSupportUpdate(settingValue);

					NotifyOfPropertyChange(() => IsConnectionInfoValid);

					//Check if the existing field name is valid after changing to a new database source
					if (!string.IsNullOrEmpty(_increasingFieldName) && !Fields.Contains(_increasingFieldName))
					{
						FieldIncreasingFieldName = "";
					}

					if (!string.IsNullOrEmpty(_timestampFieldName) && !Fields.Contains(_timestampFieldName))
					{
						FieldTimestampFieldName = "";
					}
				});
			}
		}

		public bool IsConnectionInfoValid
		{
			get
			{
				// Recomputed from the connection string on every get; ConnectionInfo's setter
				// raises its notification.
				return DatabaseHelper.IsConnectionInfoValid(ConnectionInfo);
			}
		}

		public string DbType
		{
			get
			{
				// Derived from the connection string on each get, like DbLocation below.
				return DatabaseHelper.GetDbTypeName(ConnectionInfo);
			}
		}

		public string DbLocation
		{
			get
			{
				return DatabaseHelper.GetDataSourceName(ConnectionInfo);
			}
		}

		public TimeInterval PollInterval
		{
			get
			{
				return _pollInterval;
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(PollInterval, value,
				settingValue =>
				{
					_pollInterval = settingValue;
					// The integration is updated at the same time as the cached TimeInterval, so
					// the two always describe the same interval.
					_databaseIntegration.PollInterval = (int)_pollInterval.TimeIntervalMilliseconds;
					NotifyOfPropertyChange(() => PollInterval);
				});
			}
		}

		public Type DetectionMethod
		{
			get
			{
				// Exposes the runtime type of the integration's method object, so the view selects
				// a method by Type.
				return _databaseIntegration.DetectionMethod.GetType();
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(DetectionMethod, value,
				settingValue =>
				{
					// Each branch creates a new method object from the cache fields. A type that
					// matches none of the four leaves the integration's method unchanged, but the
					// notifications below still run.
					if (settingValue == typeof(AllRecordsDbDetectionMethod))
					{
						_databaseIntegration.DetectionMethod = new AllRecordsDbDetectionMethod
						{
							CopyToTable = _copyToTable,
							Table = _moveToTable
						};
					}
					else if (settingValue == typeof(FieldValueChangeDbDetectionMethod))
					{
						_databaseIntegration.DetectionMethod = new FieldValueChangeDbDetectionMethod
						{
							FieldName = _valueChangedFieldName,
							NewValue = _valueChangedNewValue,
							UpdateFieldAfterProcessing = _updateFieldAfterProcessing,
							Value = _valueChangedValue
						};
					}
					else if (settingValue == typeof(FieldTimestampDbDetectionMethod))
					{
						_databaseIntegration.DetectionMethod = new FieldTimestampDbDetectionMethod
							{
								FieldName = _timestampFieldName,
								DefaultLastValue = _timestampLastValue
							};
					}
					else if (settingValue == typeof(FieldIncreasingDbDetectionMethod))
					{
						_databaseIntegration.DetectionMethod = new FieldIncreasingDbDetectionMethod
						{
							FieldName = _increasingFieldName,
							DefaultLastValue = Convert.ToInt32(_increasingLastValue)
						};
					}

					// Every per-method getter returns a default when the method type does not
					// match, so all of them must be re-read after a switch.
					NotifyOfPropertyChange(() => DetectionMethod);
					NotifyOfPropertyChange(() => AllRecordsCopyToTable);
					NotifyOfPropertyChange(() => AllRecordsTable);
					NotifyOfPropertyChange(() => Tables);
					NotifyOfPropertyChange(() => FieldIncreasingFieldName);
					NotifyOfPropertyChange(() => FieldIncreasingLastValue);
					NotifyOfPropertyChange(() => NextExpectedFieldValue);
					NotifyOfPropertyChange(() => FieldTimestampFieldName);
					NotifyOfPropertyChange(() => FieldTimestampLastValue);
					NotifyOfPropertyChange(() => NextExpectedFieldTimestamp);
					NotifyOfPropertyChange(() => FieldValueChangedFieldName);
					NotifyOfPropertyChange(() => FieldValueChangedValue);
					NotifyOfPropertyChange(() => FieldValueChangedNewValue);
					NotifyOfPropertyChange(() => UpdateFieldAfterProcessing);
				});
			}
		}

		public bool AllRecordsCopyToTable
		{
			get
			{
				// Getters of this kind return "" or false whenever another detection method is
				// active, regardless of what is cached.
				if (!(_databaseIntegration.DetectionMethod is AllRecordsDbDetectionMethod))
				{
					return false;
				}

				return _copyToTable;
			}
			set
			{
				// Setters of this kind return before SubmitAndExecute when another method is
				// active, so nothing is recorded or changed.
				var allRecords = 
					_databaseIntegration.DetectionMethod as AllRecordsDbDetectionMethod;
				if (allRecords == null)
				{
					return;
				}
				UndoRedoOperation.SubmitAndExecute(AllRecordsCopyToTable, value,
				settingValue =>
				{
					_copyToTable = settingValue;

					allRecords.CopyToTable = _copyToTable;
					NotifyOfPropertyChange(() => AllRecordsCopyToTable);
					// AllRecordsTable depends on the copy flag, so its displayed value changes
					// when copying is turned on or off.
					NotifyOfPropertyChange(() => AllRecordsTable);
				});
			}
		}
		
		public string AllRecordsTable
		{
			get
			{
				// Shows "" while copying is off, even though _moveToTable still holds the last
				// table name.
				if (!AllRecordsCopyToTable ||
					!(_databaseIntegration.DetectionMethod is AllRecordsDbDetectionMethod))
				{
					return "";
				}

				return _moveToTable;
			}
			set
			{
				var allRecords =
					_databaseIntegration.DetectionMethod as AllRecordsDbDetectionMethod;
				if (allRecords == null)
				{
					return;
				}
				UndoRedoOperation.SubmitAndExecute(AllRecordsTable, value,
				settingValue =>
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
					// Runs only on the first get after _tables was cleared.
					_tables = DatabaseHelper.GetTableList(ConnectionInfo, true);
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
					// Built from the connection string alone; the list is what ConnectionInfo's
					// setter uses to validate cached field names.
					_fields = DatabaseHelper.GetTableFieldList(ConnectionInfo);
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
				var increasingDetectionMethod =
					_databaseIntegration.DetectionMethod as FieldIncreasingDbDetectionMethod;
				if (increasingDetectionMethod == null)
				{
					return;
				}
				UndoRedoOperation.SubmitAndExecute(FieldIncreasingFieldName, value,
				settingValue =>
				{
					_increasingFieldName = settingValue;

					// Written through the base DetectionMethod's FieldName, which here is the same
					// object as increasingDetectionMethod.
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
				var increasingDetectionMethod =
					_databaseIntegration.DetectionMethod as FieldIncreasingDbDetectionMethod;
				if (increasingDetectionMethod == null)
				{
					return;
				}

				int parsedLastValue;
				// A null value passes and later converts to 0. Non-integer text such as "12a" is
				// rejected, and the notification makes the binding re-read the old value, so the
				// box reverts.
				if (value != null && !int.TryParse(value, out parsedLastValue))
				{
					NotifyOfPropertyChange(() => FieldIncreasingLastValue);
					return;
				}

				//Reset property file if integration was just modified
				if (!string.IsNullOrEmpty(_increasingFieldName) &&
					increasingDetectionMethod.FieldName == _increasingFieldName &&
					value != _increasingLastValue)
				{
					_databaseIntegration.DeletePropertyFile("");
				}

				UndoRedoOperation.SubmitAndExecute(FieldIncreasingLastValue, value,
				settingValue =>
				{
					//Update a new default value
					_increasingLastValue = settingValue;
					increasingDetectionMethod.DefaultLastValue = Convert.ToInt32(_increasingLastValue);

					NotifyOfPropertyChange(() => FieldIncreasingLastValue);
					NotifyOfPropertyChange(() => NextExpectedFieldValue);
				});
			}
		}

		/// <summary>
		/// Reads the saved file on every get. If that file uses the increasing method with the same
		/// field name, its value wins. For example, a saved file with field "Id" at 57 and user
		/// field "Id" gives "57"; otherwise the user's own last value is returned.
		/// </summary>
		public string NextExpectedFieldValue
		{
			get
			{
				//Get the last saved active version of the integration
				var activeSettings = 
					_databaseIntegration.ReadPropertiesFromFile<DatabaseIntegration>();

				//Return the lastest default field value read from the property file
				if (activeSettings != null &&
					activeSettings.DetectionMethod is FieldIncreasingDbDetectionMethod &&
					activeSettings.DetectionMethod.FieldName == FieldIncreasingFieldName)
				{
					var increasingActive =
						activeSettings.DetectionMethod as FieldIncreasingDbDetectionMethod;

					return increasingActive.DefaultLastValue.ToString();
				}
				//Or if property file does not exist return current user last field value
				else
				{
					return FieldIncreasingLastValue;
				}
			}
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
				var timestampDetectionMethod =
					_databaseIntegration.DetectionMethod as FieldTimestampDbDetectionMethod;
				if (timestampDetectionMethod == null)
				{
					return;
				}
				UndoRedoOperation.SubmitAndExecute(FieldTimestampFieldName, value,
				settingValue =>
				{
					_timestampFieldName = settingValue;

					timestampDetectionMethod.FieldName = _timestampFieldName;

					NotifyOfPropertyChange(() => FieldTimestampFieldName);
				});
			}
		}

		/// <summary>
		/// Pattern used both to show and to store timestamps as text, with millisecond precision;
		/// the T is copied as a literal separator.
		/// </summary>
		public string TimestampFormat
		{
			get
			{
				return "yyyy-MM-ddTHH:mm:ss.fff";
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

				return _timestampLastValue.ToString(TimestampFormat);
			}
			set
			{
				var timestampDetectionMethod =
					_databaseIntegration.DetectionMethod as FieldTimestampDbDetectionMethod;
				if (timestampDetectionMethod == null)
				{
					return;
				}

				//Reset property file if integration was just modified
				if (!string.IsNullOrEmpty(_timestampFieldName) &&
					timestampDetectionMethod.FieldName == _timestampFieldName &&
					_timestampLastValue != Convert.ToDateTime(value))
				{
					_databaseIntegration.DeletePropertyFile("");
				}

				UndoRedoOperation.SubmitAndExecute(FieldTimestampLastValue, value,
				settingValue =>
				{
					//Update a new default value
					_timestampLastValue = Convert.ToDateTime(settingValue);
					// The parsed DateTime, not the text, is stored on the method object.
					timestampDetectionMethod.DefaultLastValue = _timestampLastValue;					

					NotifyOfPropertyChange(() => FieldTimestampLastValue);
					NotifyOfPropertyChange(() => NextExpectedFieldTimestamp);
				});
			}
		}

		/// <summary>
		/// Same rule as NextExpectedFieldValue: the saved file's timestamp is used when it uses the
		/// timestamp method with the same field name, otherwise the user's value.
		/// </summary>
		public string NextExpectedFieldTimestamp
		{
			get
			{
				var activeSettings =
					_databaseIntegration.ReadPropertiesFromFile<DatabaseIntegration>();

				//Return the default field value read from the property file
				if (activeSettings != null &&
					activeSettings.DetectionMethod is FieldTimestampDbDetectionMethod &&
					activeSettings.DetectionMethod.FieldName == FieldTimestampFieldName)
				{
					var timestampActive =
						activeSettings.DetectionMethod as FieldTimestampDbDetectionMethod;

					return timestampActive.DefaultLastValue.ToString(TimestampFormat);
				}
				//Or return the user specified timestamp value
				else
				{
					return FieldTimestampLastValue;
				}
			}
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
				var valueChangeDetectionMethod =
					_databaseIntegration.DetectionMethod as FieldValueChangeDbDetectionMethod;
				if (valueChangeDetectionMethod == null)
				{
					return;
				}
				UndoRedoOperation.SubmitAndExecute(FieldValueChangedFieldName, value,
				settingValue =>
				{
					_valueChangedFieldName = settingValue;

					// Value-change settings are applied only while that method is active;
					// otherwise the setter returned early.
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
				var valueChangeDetectionMethod = 
					_databaseIntegration.DetectionMethod as FieldValueChangeDbDetectionMethod;
				if (valueChangeDetectionMethod == null)
				{
					return;
				}
				UndoRedoOperation.SubmitAndExecute(FieldValueChangedValue, value,
				settingValue =>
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
				var valueChangeDetectionMethod =
					_databaseIntegration.DetectionMethod as FieldValueChangeDbDetectionMethod;
				if (valueChangeDetectionMethod == null)
				{
					return;
				}
				UndoRedoOperation.SubmitAndExecute(UpdateFieldAfterProcessing, value,
				settingValue =>
				{
					_updateFieldAfterProcessing = settingValue;

					valueChangeDetectionMethod.UpdateFieldAfterProcessing = _updateFieldAfterProcessing;

					NotifyOfPropertyChange(() => UpdateFieldAfterProcessing);
					// FieldValueChangedNewValue shows "" while this flag is off, so it must be
					// re-read whenever the flag changes.
					NotifyOfPropertyChange(() => FieldValueChangedNewValue);
				});
			}
		}

		public string FieldValueChangedNewValue
		{
			get
			{	
				//Only return a new value if the field is updated after processing
				if (!UpdateFieldAfterProcessing || 
					!(_databaseIntegration.DetectionMethod is FieldValueChangeDbDetectionMethod))
				{
					return "";
				}

				return _valueChangedNewValue;
			}
			set
			{		
				var valueChangeDetectionMethod =
					_databaseIntegration.DetectionMethod as FieldValueChangeDbDetectionMethod;
				if (valueChangeDetectionMethod == null)
				{
					return;
				}		
				UndoRedoOperation.SubmitAndExecute(FieldValueChangedNewValue, value,
				settingValue =>
				{
					_valueChangedNewValue = settingValue;

					valueChangeDetectionMethod.NewValue = _valueChangedNewValue;

					NotifyOfPropertyChange(() => FieldValueChangedNewValue);
				});
			}
		}
		
		/// <summary>
		/// Not routed through SubmitAndExecute. The detection-method change it can trigger goes
		/// through DetectionMethod's setter and so through SubmitAndExecute.
		/// </summary>
		public bool CanSupportRecordUpdate
		{
			get
			{
				return _canSupportRecordUpdate;
			}
			set
			{
				_canSupportRecordUpdate = value;

				NotifyOfPropertyChange(() => CanSupportRecordUpdate);
				NotifyOfPropertyChange(() => UpdateFieldAfterProcessing);
				NotifyOfPropertyChange(() => FieldValueChangedNewValue);

				//If the database does not support record updating then force detection method to be
				//FieldIncreasingDbDetectionMethod if AllRecords or FieldValueChange are currently selected
				if (!_canSupportRecordUpdate)
				{
					if (DetectionMethod == typeof(AllRecordsDbDetectionMethod) ||
						DetectionMethod == typeof(FieldValueChangeDbDetectionMethod))
					{
						DetectionMethod = typeof(FieldIncreasingDbDetectionMethod);
					}
				}
			}
		}

		public void ShowDatabaseSetupWizard()
		{
			// The wizard edits a local copy passed by ref; the property only changes after the
			// checks below pass.
			var connectionInfo = ConnectionInfo;
			if (DatabaseHelper.ShowDatabaseSetupWizard(ref connectionInfo, ConnectionType.Internal))
			{
				if (!DatabaseHelper.IsMultipleRecordSets(connectionInfo))
				{
					// The comparison ignores case, so a connection string that differs only in
					// letter case is not treated as a change and the last values are kept.
					if (string.Compare(ConnectionInfo, connectionInfo, true) != 0)
					{
						ConnectionInfo = connectionInfo;

						//Reset the automatically estimated last values
						FieldIncreasingValueResetLastValue();
						// Both resets run after the new connection is set, so they compare the
						// saved file against the field names left after ConnectionInfo's
						// validation.
						FieldTimeStampResetLastValue();
					}
				}
				else
				{
					// Connections with multiple record sets are refused with a warning, and the
					// existing connection is kept.
					var notification = IoC.Get<INotification>();
					notification.Notify(
						Resources.MultipleDatabaseError, 
						Resources.Error,
						NotificationResultOption.Ok,
						NotificationImage.Warning);
				}
			}

			//Brings main window back into focus
			Application.Current.MainWindow.Focus();
		}

		/// <summary>
		/// Prefers the saved property file. It blanks _increasingFieldName while copying the saved
		/// value back, so the setter's reset test (non-empty name) fails and the file is not
		/// deleted. Otherwise it asks the database for the field's last value and adds one.
		/// </summary>
		public void FieldIncreasingValueFindLastValue()
		{
			Wpf.BusyCursor.Wait();

			//Get the last saved active version of the integration
			var activeSettings =
				_databaseIntegration.ReadPropertiesFromFile<DatabaseIntegration>();

			//Return the lastest default field value read from the property file
			if (activeSettings != null &&
				activeSettings.DetectionMethod is FieldIncreasingDbDetectionMethod &&
				activeSettings.DetectionMethod.FieldName == FieldIncreasingFieldName)
			{
				var increasingActive =
					activeSettings.DetectionMethod as FieldIncreasingDbDetectionMethod;

				//Get the pending next value that will be used
				string savedFieldName = _increasingFieldName;
				_increasingFieldName = string.Empty;

				FieldIncreasingLastValue = increasingActive.DefaultLastValue.ToString();
				
				_increasingFieldName = savedFieldName;				
			}
			//Or find the last value in the database and estimate the next logical value
			else if (!string.IsNullOrEmpty(FieldIncreasingFieldName))
			{
				Func<CancellationToken, string> findLastFieldFunction = 
					cancelToken => DatabaseHelper.GetLastFieldValue(ConnectionInfo, 
					FieldIncreasingFieldName, cancelToken);

				var lastFieldValue = FindLastFieldValueWithProgressBar(findLastFieldFunction);

				int lastFieldValueInt = 0;
				// A result that is not an integer, including the "" returned on cancel or failure,
				// leaves the last value unchanged. For example, a database value of "41" gives
				// "42".
				if (int.TryParse(lastFieldValue, out lastFieldValueInt))
				{
					FieldIncreasingLastValue = (lastFieldValueInt + 1).ToString();
				}
			}					
		}

		/// <summary>
		/// Deletes the saved file only when it belongs to the current increasing field, then sets
		/// the value to "0".
		/// </summary>
		public void FieldIncreasingValueResetLastValue()
		{
			Wpf.BusyCursor.Wait();

			var activeSettings =
				_databaseIntegration.ReadPropertiesFromFile<DatabaseIntegration>();

			if (activeSettings != null &&
				activeSettings.DetectionMethod is FieldIncreasingDbDetectionMethod &&
				activeSettings.DetectionMethod.FieldName == FieldIncreasingFieldName)
			{
				activeSettings.DeletePropertyFile("");
			}

			//Set last value to zero to force estimation on next start
			FieldIncreasingLastValue = "0";
		}

		/// <summary>
		/// Timestamp version of FieldIncreasingValueFindLastValue. It uses the same temporary
		/// blanking of _timestampFieldName to keep the property file while copying its value.
		/// </summary>
		public void FieldTimeStampFindLastValue()
		{
			//Get the last saved active version of the integration
			var activeSettings =
				_databaseIntegration.ReadPropertiesFromFile<DatabaseIntegration>();

			//Return the lastest default field value read from the property file
			if (activeSettings != null &&
				activeSettings.DetectionMethod is FieldTimestampDbDetectionMethod &&
				activeSettings.DetectionMethod.FieldName == FieldTimestampFieldName)
			{
				var timestampActive =
					activeSettings.DetectionMethod as FieldTimestampDbDetectionMethod;

				//Get the pending next value that will be used
				string savedFieldName = _timestampFieldName;
				_timestampFieldName = string.Empty;

				FieldTimestampLastValue = timestampActive.DefaultLastValue.ToString(TimestampFormat);

				_timestampFieldName = savedFieldName;
			}
			//Or find the last value in the database and estimate the next logical value
			else if (!string.IsNullOrEmpty(FieldTimestampFieldName))
			{
				Func<CancellationToken, string> findLastFieldFunction =
					cancelToken => DatabaseHelper.GetLastFieldValue(ConnectionInfo,
					FieldTimestampFieldName, cancelToken);

				var lastFieldValue = FindLastFieldValueWithProgressBar(findLastFieldFunction);

				DateTime lastFieldValueDate;
				if (DateTime.TryParse(lastFieldValue, out lastFieldValueDate))
				{
					// One millisecond is added to the last database value, so 10:15:30.120 becomes
					// 10:15:30.121 in TimestampFormat.
					FieldTimestampLastValue = lastFieldValueDate.AddMilliseconds(1).ToString(TimestampFormat);
				}
			}
		}

		/// <summary>
		/// Removes a saved file that matches the current timestamp field, then restarts from the
		/// current time.
		/// </summary>
		public void FieldTimeStampResetLastValue()
		{
			var activeSettings =
				_databaseIntegration.ReadPropertiesFromFile<DatabaseIntegration>();

			if (activeSettings != null &&
				activeSettings.DetectionMethod is FieldTimestampDbDetectionMethod &&
				activeSettings.DetectionMethod.FieldName == FieldTimestampFieldName)
			{
				activeSettings.DeletePropertyFile("");
			}

			//Set the last value to the current date and time
			FieldTimestampLastValue = DateTime.Now.ToString(TimestampFormat);
		}
		
		/// <summary>
		/// Clearing the cache makes each opening of the drop-down re-query the table list.
		/// </summary>
		public void OnTablesDropDownOpened()
		{
			_tables = null;
			NotifyOfPropertyChange(() => Tables);
		}

		/// <summary>
		/// The lookup starts on a background task before the dialog is shown. The dialog's cancel
		/// callback signals the token, and the lookup must honour it to stop early. The result is
		/// read only when ShowDialog returns true; any exception is swallowed and "" is returned,
		/// which callers treat as "no value found".
		/// </summary>
		private string FindLastFieldValueWithProgressBar(Func<CancellationToken, string> findLastFieldFunction)
		{
			using (var cancelSource = new CancellationTokenSource())
			{
				try
				{
					//Bring up a window with a progress bar and let user cancel the operation
					var progressWindow = new ProgressWindowViewModel
					{
						Title = Resources.DatabaseIntegration_FindLastFieldValue_Title,
						Message = Resources.DatabaseIntegration_FindLastFieldValue_Message,

						RunningTask = Task.Factory.StartNew(
							() => 
							findLastFieldFunction.Invoke(cancelSource.Token))
					};

					if (progressWindow.ShowDialog(() => cancelSource.Cancel()))
					{
						progressWindow.RunningTask.Wait();

						return ((Task<string>)progressWindow.RunningTask).Result;
					}
				}
				catch
				{
				}
			}

			return string.Empty;
		}
	}
}
