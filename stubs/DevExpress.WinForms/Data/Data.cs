// Stand-in for DevExpress WinForms: data-layer enums and the selection change event.
using System;
using System.ComponentModel;

namespace DevExpress.Data
{
	/// <summary>
	/// Enums and event arguments only, with no behavior of their own.
	/// </summary>
	public enum ColumnSortOrder { None, Ascending, Descending }

	public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }

	public class SelectionChangedEventArgs : EventArgs
	{
		public SelectionChangedEventArgs(CollectionChangeAction action, int controllerRow)
		{
			Action = action;
			ControllerRow = controllerRow;
		}

		public CollectionChangeAction Action { get; private set; }
		public int ControllerRow { get; private set; }
	}

	public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}
