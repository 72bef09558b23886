/*
 * Lists the SetupLocations of one LocationType as FileLocationViewModel rows and runs the grid
 * commands against the user's selection. Rows are built from LocationSetup and conducted by this
 * screen, so they activate with it; they are rebuilt when the type changes or settings are
 * imported. Changes to SelectedLocations re-announce the CanChoosePath and CanResetToDefault
 * guards. Save commits only rows whose CanSave is true, and export writes the selected rows'
 * locations to an XML file chosen in a dialog.
 */
#region

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using Caliburn.Micro;
using Seagull.Administration.Module.FileLocations.Properties;
using Seagull.Framework.Utility;
using Seagull.Librarian;
using Seagull.Librarian.Core;
using Seagull.Librarian.LocationSetup;
using Seagull.Librarian.Models;

#endregion

namespace Seagull.Administration.Module.FileLocations.ViewModels
{
	public class FileLocationsViewModel : Screen
	{
		private List<FileLocationViewModel> _locations;
		private readonly LocationSetup _locationSetup;
		private readonly LocationResolution _resolution;
		private LocationType _locationType;

		public FileLocationsViewModel(LocationType locationType, LocationSetup locationSetup,
			LocationResolution resolution)
		{
			// The LocationType setter calls LoadLocations, which does nothing yet because
			// _locationSetup is still null; the explicit LoadLocations call at the end of the
			// constructor does the first load.
			LocationType = locationType;
			_locationSetup = locationSetup;
			_resolution = resolution;
			_locations = new List<FileLocationViewModel>();
			SelectedLocations = new ObservableCollection<FileLocationViewModel>();
			// Selection changes re-raise both guards, so the choose and reset commands follow the
			// selection.
			SelectedLocations.CollectionChanged += OnSelectedLocationsCollectionChanged;
			LoadLocations();
		}

		private void OnSelectedLocationsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			NotifyOfPropertyChange(() => CanChoosePath);
			NotifyOfPropertyChange(() => CanResetToDefault);
		}

		private void LoadLocations()
		{
			if (_locationSetup != null)
			{
				// Only locations of the current LocationType become rows. The query runs when
				// AddRange enumerates it, so each load creates new row view models.
				var locations = from location in _locationSetup.Locations
								where location.LocationType == LocationType
								select new FileLocationViewModel(location, _resolution);
				_locations.Clear();
				_locations.AddRange(locations);

				// ConductWith ties each row's activation to this screen, so a row resolves its
				// path when the screen activates.
				foreach (var location in _locations)
					location.ConductWith(this);
			}
		}

		public bool CanChoosePath
		{
			get { return SelectedLocations.Count == 1; }
		}

		public bool CanResetToDefault
		{
			// True if any selected row of this screen's type is not on its default. For example,
			// two selected rows with one on its default gives true.
			get { return SelectedLocations.Where(sl => sl.LocationType == LocationType && !sl.IsUsingDefault).Any(); }
		}

		public void ChoosePath()
		{
			if (SelectedLocations.Count != 1)
				return;

			var location = SelectedLocations.First();
			ChoosePathImmediate(location);
			// Clearing the selection fires CollectionChanged, which makes CanChoosePath false
			// until exactly one row is selected again.
			SelectedLocations.Clear();
		}

		public void ChoosePathImmediate(FileLocationViewModel location)
		{
			using (new ScopedSecurityContext(ScopedSecurityContext.UISuppression.Full))
			{
				// Gets the current window so when this dialog is shown, the dialog is modal to the window.
				var windowWrapper = new WindowWrapper(new WindowInteropHelper(Application.Current.MainWindow).Handle);
				location.SelectLocation(windowWrapper);
			}
		}

		public void ResetToDefault()
		{
			foreach (FileLocationViewModel location in SelectedLocations)
				location.ResetToDefault();
		}

		public LocationType LocationType
		{
			get { return _locationType; }
			set
			{
				_locationType = value;
				NotifyOfPropertyChange(() => LocationType);
				LoadLocations();
			}
		}

		public IEnumerable<FileLocationViewModel> Locations
		{
			get { return _locations; }
		}

		public string LocationCaption
		{
			get { return LocationType == LocationType.File ? Resources.ColumnHeader_File : Resources.ColumnHeader_Folder; }
		}

		public ObservableCollection<FileLocationViewModel> SelectedLocations { get; private set; }

		public void Save()
		{
			// Rows whose SetupLocation reports no modification are skipped, so only changed
			// locations are committed.
			var modifiedLocations = from FileLocationViewModel flvm in Locations
									where flvm.CanSave
									select flvm;

			foreach (FileLocationViewModel modifiedLocation in modifiedLocations)
				modifiedLocation.Save();
		}

		public bool ImportExportSettingsAllowed
		{
			get { return LocationType == LocationType.File; }
		}

		public void ExportSettings()
		{
			if (_locationSetup == null)
				return;

			var fileDialog =
				new Seagull.Librarian.FileDialog
				{
					OverwritePrompt = true,
					CheckPathExists = true,
					ShowVault = false,
					Multiselect = false,
					Filter = Resources.XmlFileFilter,
					DefaultExt = Resources.FileExt_Xml
				};

			// Only the selected rows are exported; with no selection, ExportSettings receives an
			// empty sequence.
			if (fileDialog.Save() == System.Windows.Forms.DialogResult.OK)
			{
				IEnumerable<SetupLocation> locationSettings =
					from FileLocationViewModel flvm in SelectedLocations
					select flvm.SetupLocation;

				_locationSetup.ExportSettings(fileDialog.FileName, locationSettings);
			}
			fileDialog.LoadViewSettings("XML Files");
			fileDialog.LoadPathSettings("Configuration Settings");
		}

		public void ImportSettings()
		{
			if (_locationSetup == null)
				return;

			var fileDialog =
				new Seagull.Librarian.FileDialog
				{
					CheckFileExists = true,
					CheckPathExists = true,
					ShowVault = false,
					Multiselect = false,
					Filter = Resources.XmlFileFilter,
					DefaultExt = Resources.FileExt_Xml
				};
			fileDialog.LoadViewSettings("XML Files");
			fileDialog.LoadPathSettings("Configuration Settings");
			if (fileDialog.Open() == System.Windows.Forms.DialogResult.OK)
			{
				_locationSetup.ImportSettings(fileDialog.FileName);
				// A new list is built instead of clearing the old one, so the Locations
				// notification below hands bindings a different instance.
				_locations = new List<FileLocationViewModel>();
				LoadLocations();
				NotifyOfPropertyChange(() => Locations);
				// Rows created while the screen is already active would not be activated by the
				// screen again, so they are activated here to resolve their paths.
				if (IsActive)
					foreach (var location in _locations)
						((IActivate)location).Activate();
			}
		}

		public void ExploreLocation()
		{
			if (SelectedLocations.Count != 1)
				return;

			FileLocationViewModel location = SelectedLocations.First();
			location.SetupLocation.Explore();
		}
	}
}
