/*
 * Code-behind for a location grid that keeps caption column widths aligned across grids of
 * different location types. On load it fits the columns, fixes the caption column, lets the path
 * column resize, and then publishes its caption width through the event aggregator. Each view
 * handles those messages and widens its own caption column when a grid of another type reports a
 * wider one.
 */
namespace Seagull.Administration.Module.FileLocations.Views
{
	using System;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using Caliburn.Micro;
	using DevExpress.Xpf.Grid;
	using Seagull.Administration.Module.FileLocations.Messages;
	using Seagull.Librarian.LocationSetup;
	
	
	/// <summary>
	/// FileLocationsView
	/// </summary>
	public partial class FileLocationsView : System.Windows.Controls.UserControl, IHandle<CaptionColumnWidthChangeMessage> {
		
		private const string _pathColumn = "PathColumn";
		
		private const string _captionColumn = "CaptionColumn";
		
		private readonly IEventAggregator _eventAggregator;

		public FileLocationsView(IEventAggregator eventAggregator)
		{
			InitializeComponent();
			_eventAggregator = eventAggregator;
			_eventAggregator.Subscribe(this);
		}
		
		public void Handle(CaptionColumnWidthChangeMessage message)
		{
			GridColumn captionColumn;
			// Messages from a grid of the same LocationType, including this view's own, are
			// ignored, and the column only grows: 150 replaces 120, but 100 leaves 120 unchanged.
			if (TryGetCaptionColumn(out captionColumn)
			    && message.LocationType != LocationType
			    && message.CaptionColumnWidth > captionColumn.ActualWidth)
			{
				captionColumn.Width = message.CaptionColumnWidth;
			}
		}
		
		private LocationType LocationType {
			get {
				// The grid's Tag must hold a LocationType, or this cast throws.
				return (LocationType)LocationGrid.Tag;
			}
		}
		
		private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
		{
			// These three settings are applied upon load because the view must be completely constructed before calling them.

			var view = LocationGrid.View as TableView;
			if (view != null) view.BestFitColumns();

			GridColumn tempColumn;
			if (TryGetPathColumn(out tempColumn))
			{
				tempColumn.AllowResizing = DevExpress.Utils.DefaultBoolean.True;
				tempColumn.FixedWidth = false;
			}

			if (TryGetCaptionColumn(out tempColumn))
			{
				tempColumn.AllowResizing = DevExpress.Utils.DefaultBoolean.False;
				tempColumn.FixedWidth = true;
			}

			if (view != null) view.AutoWidth = true;

			// The published width is the caption column's width after fitting, which other views
			// compare against their own caption columns.
			if (TryGetCaptionColumn(out tempColumn))
				_eventAggregator.Publish(new CaptionColumnWidthChangeMessage(LocationType, tempColumn.ActualWidth));
		}

		private bool TryGetCaptionColumn(out GridColumn col)
		{
			var column = from c in LocationGrid.Columns where c.Name == _captionColumn select c;
			col = column.First();
			return col != null;
		}

		private bool TryGetPathColumn(out GridColumn col)
		{
			var column = from c in LocationGrid.Columns where c.Name == _pathColumn select c;
			col = column.First();
			return col != null;
		}
	}
}
