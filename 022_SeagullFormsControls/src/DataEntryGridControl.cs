using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Controls;
using DevExpress.XtraGrid.Views.Base;
using Seagull.Forms.Controls.Properties;

namespace Seagull.Forms.Controls
{
	/// <summary>
	/// The record picker's grid; its default view is a DataEntryGridView.
	/// </summary>
	public class DataEntryGridControl : GridControl
	{
		protected override BaseView CreateDefaultView()
		{
			return new DataEntryGridView(this);
		}
	}

	/// <summary>
	/// The find panel of a DataEntryGridView, with a Refresh button that asks the host to reload
	/// the records while the view shows its refresh menu item.
	/// </summary>
	public class DataEntryGridFindControl : FindControl
	{
		public DataEntryGridFindControl(ColumnView view, object properties)
			: base(view, properties)
		{
			DataEntryGridView dataEntryView = view as DataEntryGridView;
			this.RefreshButton = new SimpleButton { Name = "btRefresh", Text = Resources.RefreshToolTip, Dock = DockStyle.Right, Width = 60 };
			this.RefreshButton.Visible = dataEntryView != null && dataEntryView.ShowRefreshMenuItem;
			this.RefreshButton.Click += (sender, e) => dataEntryView.Refresh();
			this.Controls.Add(this.RefreshButton);
		}

		public SimpleButton RefreshButton { get; private set; }
	}
}
