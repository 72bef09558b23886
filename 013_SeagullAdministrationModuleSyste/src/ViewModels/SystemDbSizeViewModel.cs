/*
 * Dialog model for the database size listing. Categories starts empty and this class never fills
 * it. ShowDialog shows the dialog modally without a taskbar button, and Close ends it with a true
 * result.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Caliburn.Micro;
using Seagull.Administration.Module.SystemDb.Properties;

namespace Seagull.Administration.Module.SystemDb.ViewModels
{
	/// <summary>
	/// Dialog listing the space the parts of the system database use, grouped by category.
	/// </summary>
	public class SystemDbSizeViewModel : Screen
	{
		private readonly IWindowManager _windowManager;

		public SystemDbSizeViewModel(IWindowManager windowManager)
		{
			_windowManager = windowManager;
			Categories = new ObservableCollection<SystemDbSizeCategory>();
			DisplayName = Resources.SystemDbSizeViewModel_DisplayName;
		}

		public ObservableCollection<SystemDbSizeCategory> Categories { get; private set; }

		public bool? ShowDialog()
		{
			return _windowManager.ShowDialog(this, null, new Dictionary<string, object> { { "ShowInTaskbar", false } });
		}

		public void Close()
		{
			TryClose(true);
		}
	}
}
