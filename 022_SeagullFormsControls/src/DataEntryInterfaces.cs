using System;
using System.Collections.Generic;
using Seagull.Data;

namespace Seagull.Forms.Controls
{
	/// <summary>
	/// A data entry control bound to one named data source; its value is the source's value.
	/// </summary>
	public interface IDataEntrySingleBinding
	{
		string BoundValue { get; set; }
	}

	/// <summary>
	/// A data entry control that offers a list of values.
	/// </summary>
	public interface IDataEntryListControl
	{
		void SetItems(IEnumerable<DataEntryListItem> items);
	}

	/// <summary>
	/// A data entry control that fits its size to its content.
	/// </summary>
	public interface IAutoSizableDataEntryControl
	{
		void UpdateSize();
	}

	/// <summary>
	/// A data entry control that can show the form's background through a transparent back
	/// colour.
	/// </summary>
	public interface ITransparentControl
	{
	}

	/// <summary>
	/// A data entry control whose focus moves on by arrow keys, at maximum length or after a scan;
	/// a FocusController carries out the moves.
	/// </summary>
	public interface IFocusControl
	{
		bool ChangeFocusByArrowKeys { get; set; }

		bool ChangeFocusAtMaxLength { get; set; }

		bool ChangeFocusAfterScan { get; set; }

		FocusController FocusController { get; set; }

		void AttachFocusController();
	}

	/// <summary>
	/// A control that keeps its grid layout in the registry.
	/// </summary>
	public interface IPersistentViewControl
	{
		void SaveLayoutToRegistry(string regPath);

		void RestoreLayoutFromRegistry(string regPath);
	}

	/// <summary>
	/// A control that picks records of a record set; the selection is a record selection string.
	/// </summary>
	public interface IRecordPicker
	{
		event EventHandler RecordSelectionChanged;

		bool InDesignMode { get; set; }

		int PrintCopies { get; set; }

		RecordSet RecordSet { get; set; }

		string RecordSelection { get; set; }

		void FireSelectionChangedEvent();

		void Clear();

		void CloseRecordSet();

		void LoadView();

		void SaveView();
	}

	/// <summary>
	/// Horizontal alignment of a data entry control's content. Auto leaves it to the control;
	/// Default follows the reading order.
	/// </summary>
	public enum DataEntryControlAlignment
	{
		Auto,
		Default,
		Left,
		Center,
		Right
	}

	/// <summary>
	/// What a data entry form button does.
	/// </summary>
	public enum DataEntryButtonType
	{
		None,
		OK,
		Cancel
	}

	/// <summary>
	/// Where a slider shows the value it is set to.
	/// </summary>
	public enum LinkedDisplayControlLocation
	{
		None,
		Left,
		Right,
		Above,
		Below
	}
}
