/*
 * Presents one SetupLocation as a grid row. It works out the display path, full path, status and
 * drive type on a background task and publishes them on the UI thread through change-notifying
 * properties. This runs again on activation and whenever the wrapped location's CurrentUserValue
 * changes. Selecting a path, resetting and committing are passed straight to the SetupLocation,
 * and CanSave mirrors its IsModified flag.
 */
#region

using System.ComponentModel;
using System.Threading.Tasks;
using Caliburn.Micro;
using Seagull.Framework.Utility;
using Seagull.Librarian;
using Seagull.Librarian.LocationSetup;
using Seagull.Librarian.Models;
using Seagull.Wpf.Mvvm;

#endregion

namespace Seagull.Administration.Module.FileLocations.ViewModels
{
	public class FileLocationViewModel : Screen
	{
		private readonly LocationResolution _resolution;
		private readonly AutoNotifyProperty<string> _path;
		private readonly AutoNotifyProperty<string> _actualPath;
		private readonly AutoNotifyProperty<LocationStatus> _status;
		private readonly AutoNotifyProperty<bool> _isUsingDefault;
		private readonly AutoNotifyProperty<SeagullDriveType> _driveType;

		/// <summary>
		/// A row of the location; its paths, status and drive type are filled in when it is
		/// activated and again whenever the location's user value changes.
		/// </summary>
		public FileLocationViewModel(SetupLocation setupLocation, LocationResolution resolution)
		{
			_resolution = resolution;
			_path = new AutoNotifyProperty<string>(() => Path, NotifyOfPropertyChange, false);
			_actualPath = new AutoNotifyProperty<string>(() => ActualPath, NotifyOfPropertyChange, false);
			_status = new AutoNotifyProperty<LocationStatus>(() => Status, NotifyOfPropertyChange, false);
			_isUsingDefault = new AutoNotifyProperty<bool>(() => IsUsingDefault, NotifyOfPropertyChange, false);
			_driveType = new AutoNotifyProperty<SeagullDriveType>(() => DriveType, NotifyOfPropertyChange, false);
			SetupLocation = setupLocation;
			SetupLocation.PropertyChanged += OnSetupLocationPropertyChanged;
		}

		protected override void OnActivate()
		{
			// Resolution starts before base activation, but its results arrive later on the UI
			// thread, so the properties keep their earlier values until then.
			UpdatePathAsync();
			base.OnActivate();
		}

		private void OnSetupLocationPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// The name is taken from the expression, so changes to any other SetupLocation
			// property are ignored here.
			if (e.PropertyName == PropertyUtility.GetPropertyName(() => SetupLocation.CurrentUserValue))
				UpdatePathAsync();
		}

		private void UpdatePathAsync()
		{
			// UpdatePath runs on a thread-pool task so its status and drive lookups happen off the
			// UI thread.
			Task.Factory.StartNew(UpdatePath);
		}

		private void UpdatePath()
		{
			// An empty or whitespace user value falls back to DefaultPath; for example "  "
			// resolves DefaultPath and later sets IsUsingDefault to true.
			bool isdefault = string.IsNullOrWhiteSpace(SetupLocation.CurrentUserValue);
			string path = _resolution.GetDisplayValue(isdefault ? DefaultPath : SetupLocation.CurrentUserValue);
			string actualPath = _resolution.GetFullPath(isdefault ? DefaultPath : SetupLocation.CurrentUserValue);
			// Status stays Unknown if reading SetupLocation.Status throws, because the exception
			// is swallowed and the finally block still publishes the paths and drive type.
			LocationStatus status = LocationStatus.Unknown;
			try
			{
				status = SetupLocation.Status;
			}
			catch { /*ignored*/ }
			finally
			{
				var driveType = SeagullDirectory.GetDriveType(actualPath);
				// All bound properties are set together on the UI thread, because this method runs
				// on a background task.
				Execute.OnUIThread(() =>
				                   {
					                   IsUsingDefault = isdefault;
					                   Path = path;
					                   ActualPath = actualPath;
					                   DriveType = driveType;
					                   Status = status;
				                   });
			}
		}

		public string Caption
		{
			get { return SetupLocation.LocalizedName; }
		}

		public string Path
		{
			get { return _path.Value; }
			private set { _path.Value = value; }
		}

		public string ActualPath
		{
			get { return _actualPath.Value; }
			private set { _actualPath.Value = value; }
		}

		public LocationStatus Status
		{
			get { return _status.Value; }
			private set { _status.Value = value; }
		}


		public SeagullDriveType DriveType
		{
			get { return _driveType.Value; }
			private set { _driveType.Value = value; }
		}

		public bool IsUsingDefault
		{
			get { return _isUsingDefault.Value; }
			private set { _isUsingDefault.Value = value; }
		}

		public LocationType LocationType
		{
			get { return SetupLocation.LocationType; }
		}

		public string DefaultPath
		{
			get { return SetupLocation.Setting.DefaultValue; }
		}

		public void ResetToDefault()
		{
			SetupLocation.ResetToDefault();
		}


		/// <summary>
		/// Returns what SetupLocation.Select returns; CanSave is re-announced only on true, so
		/// bindings read IsModified again after a successful selection.
		/// </summary>
		public bool SelectLocation(System.Windows.Forms.IWin32Window parent)
		{
			bool result = SetupLocation.Select(parent);
			if (result)
				NotifyOfPropertyChange(() => CanSave);
			return result;
		}

		internal SetupLocation SetupLocation { get; private set; }

		/// <summary>
		/// This reads IsModified live, so bindings only see a change when NotifyOfPropertyChange is
		/// raised for CanSave, as SelectLocation does.
		/// </summary>
		public bool CanSave
		{
			get { return SetupLocation.IsModified; }
		}

		public void Save()
		{
			SetupLocation.CommitSelection();
		}
	}
}
