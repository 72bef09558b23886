namespace Seagull.Forms.Controls
{
	using DevExpress.Utils;
	using DevExpress.XtraEditors.Repository;
	using DevExpress.XtraGrid.Columns;
	using DevExpress.XtraGrid.Menu;
	using DevExpress.XtraGrid.Views.Grid;
	using Seagull.Data;
	using Seagull.Data.Core;
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Linq;

    /// <summary>
    /// Represents assistance functions for the RecordPickerDialog
    /// </summary>
    /// <since>Next</since>
	public static class RecordPickerHelper
	{
		#region Public Constants

        /// <summary>
        /// The registry location of the settings for these controls
        /// </summary>
        /// <since>Next</since>
		public const string RegistryLocation = "HKEY_CURRENT_USER\\SOFTWARE\\Seagull Scientific\\BarTender\\Forms\\Controls";
		#endregion

		#region Public Static Functions

        /// <summary>
        /// Applies a list of column info properties to the grid view of the dialog box
        /// </summary>
        /// <param name="columnProperties">the column properties to apply to the grid view</param>
        /// <param name="gridView">the grid view object in which to apply the column information</param>
        /// <since>Next</since>
		public static void ApplyColumnPropertiesToGridView(IEnumerable<RecordPickerColumnInfo> columnProperties, GridView gridView)
		{
			// Clear all the columns first and if nothing exists no columns should appear
			gridView.Columns.Clear();
			// Columns are cleared before this check, so null or empty input leaves the grid with
			// no columns. Count() enumerates the input once more.
			if (columnProperties == null || columnProperties.Count() == 0)
			{
				return;
			}

			bool needsMemoEdit = false;
			var columnsToAutoSize = new List<GridColumn>();
			foreach (var property in columnProperties)
			{
				// Add a column for this data
				var column = gridView.Columns.Add();

				column.Caption = property.DisplayName;
				column.FieldName = property.FieldName;
				// Name and FieldName hold the same string, so the sort and group lookups by field
				// name find the column.
				column.Name = property.FieldName;
				column.OptionsColumn.AllowEdit = false;
				column.Visible = property.Visible;

				// Set the width if needed, or set it to be resized later if auto is specified
				if (property.Width > 0)
				{
					column.Width = property.Width;
				}
				else
				{   // Auto width
					// Any width of zero or less means auto width.
					columnsToAutoSize.Add(column);
				}

				// Set foreground color if needed
				if (property.ForegroundColor != Color.Empty)
				{
					column.AppearanceCell.ForeColor = property.ForegroundColor;
					// HighPriority lets the column's colors override view-level appearance.
					column.AppearanceCell.Options.HighPriority = true;
				}

				// Set background color if needed
				if (property.BackgroundColor != Color.Empty)
				{
					column.AppearanceCell.BackColor = property.BackgroundColor;
					column.AppearanceCell.Options.HighPriority = true;
				}

				// Get the font style
				var fontStyle = column.AppearanceCell.Font.Style;

				// Set the bold and italic properties if needed
				if (property.Bold)
				{
					fontStyle = fontStyle | FontStyle.Bold;
				}

				if (property.Italic)
				{
					fontStyle = fontStyle | FontStyle.Italic;
				}

				// If the font style changed, record and apply the new style
				if (fontStyle != column.AppearanceCell.Font.Style)
				{
					// Bold and italic are only ever added to the current style, never removed. A
					// new Font is made only when the style actually changes.
					var font = new Font(column.AppearanceCell.Font, fontStyle);
					column.AppearanceCell.Font = font;
				}

				// Apply column font size delta
				column.AppearanceCell.FontSizeDelta = property.FontSizeDelta;

				// Set wrap if needed using TextOptions
				if (property.Wrap)
				{
					column.AppearanceCell.TextOptions.WordWrap = WordWrap.Wrap;
				}
				else
				{
					column.AppearanceCell.TextOptions.WordWrap = WordWrap.NoWrap;
				}

				// Set cell alignment
				switch (property.Alignment)
				{
					case RecordPickerColumnInfo.AlignmentEnum.Left:
						// Left maps to Default rather than Near. Enum values not listed keep the
						// current alignment.
						column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Default;
						column.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Default;
						break;
					case RecordPickerColumnInfo.AlignmentEnum.Right:
						column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
						column.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Far;
						break;
					case RecordPickerColumnInfo.AlignmentEnum.Center:
						column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
						column.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
						break;
				}

				// Set cell vertical alignment
				switch (property.VerticalAlignment)
				{
					case RecordPickerColumnInfo.VerticalAlignmentEnum.Top:
						column.AppearanceCell.TextOptions.VAlignment = VertAlignment.Top;
						break;
					case RecordPickerColumnInfo.VerticalAlignmentEnum.Bottom:
						column.AppearanceCell.TextOptions.VAlignment = VertAlignment.Bottom;
						break;
					case RecordPickerColumnInfo.VerticalAlignmentEnum.Center:
						column.AppearanceCell.TextOptions.VAlignment = VertAlignment.Center;
						break;
				}

				// Set horizontal scrolling style
				switch (property.HorizontalScrolling)
				{
					case RecordPickerColumnInfo.HorizontalScrollingEnum.Default:
						column.Fixed = FixedStyle.None;
						break;
					case RecordPickerColumnInfo.HorizontalScrollingEnum.FixedOnLeft:
						column.Fixed = FixedStyle.Left;
						break;
					case RecordPickerColumnInfo.HorizontalScrollingEnum.FixedOnRight:
						column.Fixed = FixedStyle.Right;
						break;
				}

				// Use a memo editor for multiline cells
				if (property.Wrap || property.FontSizeDelta > 0)
				{
					// Wrapped or enlarged text needs multiline cells. If any column uses a memo
					// editor, row auto height is turned on for the whole view.
					column.ColumnEdit = new RepositoryItemMemoEdit();
					needsMemoEdit = true;
				}
			}

			// Update the grid view to take multiline cells into account if necessary
			gridView.OptionsView.RowAutoHeight = needsMemoEdit;
			// Best fit measures at most 1000 rows.
			gridView.OptionsView.BestFitMaxRowCount = 1000;

			// Apply best fit to the columns which were marked with auto
			// This is done after all other updates because it is the most light weight when there are no records
			foreach (var column in columnsToAutoSize)
			{
				column.BestFit();
			}
		}

        /// <summary>
        /// Applies the Sort By to the grid view
        /// </summary>
        /// <param name="sortByColumn">column by which to sort</param>
        /// <param name="gridView">the grid view object</param>
        /// <since>Next</since>
		public static void ApplySortByColumnToGridView(string sortByColumn, GridView gridView)
		{
			// Attempt to find the sort by column name in the grid view
			if (!string.IsNullOrEmpty(sortByColumn))
			{
				GridColumn column = gridView.Columns[sortByColumn];
				if (column != null)
				{
					// SortIndex 0 makes this the primary sort. A name that is empty or not found
					// is ignored.
					column.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
					column.SortIndex = 0;
				}
			}
		}

        /// <summary>
        /// Applied all Group By operations to the specified grid view of the dialog box
        /// </summary>
        /// <param name="groupByColumn">column name of the column to group by</param>
        /// <param name="gridView">the grid view in which the grouping needs to occur</param>
        /// <since>Next</since>
		public static void ApplyGroupByColumnToGridView(string groupByColumn, GridView gridView)
		{
			// Attempt to find the group by column name in the grid view
			if (!string.IsNullOrEmpty(groupByColumn))
			{
				GridColumn column = gridView.Columns[groupByColumn];
				if (column != null)
				{
					// A name that is empty or not found leaves the grouping unchanged.
					column.Group();
				}
			}
		}

        /// <summary>
        /// Retrieves the information of a column by the field name
        /// </summary>
        /// <param name="columns">the collection of RecordPickerColumnInfo columns</param>
        /// <param name="fieldName">field name to look for</param>
        /// <since>Next</since>
		public static RecordPickerColumnInfo FindColumnInfoByFieldName(List<RecordPickerColumnInfo> columns, string fieldName)
		{
			return FindColumnInfoByFieldName(columns, fieldName, null);
		}

        /// <summary>
        /// Retrieves the information of a column by the field name
        /// </summary>
        /// <param name="columns">the collection of RecordPickerColumnInfo columns</param>
        /// <param name="fieldName">field name to look for</param>
        /// <param name="excludedColumn">a column to skip during the search</param>
        /// <since>Next</since>
		public static RecordPickerColumnInfo FindColumnInfoByFieldName(List<RecordPickerColumnInfo> columns, string fieldName, RecordPickerColumnInfo excludedColumn)
		{
			if (columns == null)
			{
				return null;
			}

			foreach (var column in columns)
			{
				// The excluded column is skipped by reference. Field names are compared exactly
				// and case-sensitively, and the first match wins.
				if (column != excludedColumn && column.FieldName == fieldName)
				{
					return column;
				}
			}

			// It doesn't exist, return null
			return null;
		}

        /// <summary>
        /// Adds the new columns in the grid view for the fields in the recordset which do not have a corresponding RecordPickerColumnInfo
        /// </summary>
        /// <param name="columns">collection of RecordPickerColumnInfo</param>
        /// <param name="recordSet">recordset from where fields are taken</param>
        /// <since>Next</since>
		public static void AddColumnsForNewFields(List<RecordPickerColumnInfo> columns, RecordSet recordSet)
		{
			if (columns == null || recordSet == null)
			{
				return;
			}

			// Existing column infos are kept as they are. Fields without one are appended at the
			// end in record-set order, including reblend fields.
			var fieldNames = recordSet.GetFieldNames(RecordSet.GetFieldOption.IncludeReblendFields);
			foreach (var fieldName in fieldNames)
			{
				var column = FindColumnInfoByFieldName(columns, fieldName.ToString());
				if (column == null)
				{
					column = new RecordPickerColumnInfo();
					// The caption is built from ColumnName while FieldName comes from ToString(),
					// so the two can differ.
					column.DisplayName = BeautifyFieldName(fieldName.ColumnName);
					column.FieldName = fieldName.ToString();

					columns.Add(column);
				}
			}
		}

        /// <summary>
        /// Performs a simple beautification of the field string
        /// </summary>
        /// <param name="fieldName">field name to be beautified</param>
        /// <since>Next</since>
        public static string BeautifyFieldName(string fieldName)
		{
			// Examples: "ship_date" gives "Ship Date" and "orderID" gives "Order ID". Digits pass
			// through unchanged. An empty string returns empty, and null throws.
			var dest = new List<char>();
			for (int i = 0; i < fieldName.Length; ++i)
			{
				char origCharacter = fieldName[i];
				if (char.IsLower(origCharacter))
				{
					// If the first character in this sequence is lowercase or if the last character in the list is a space, capitalize it
					if (i == 0 || dest.LastOrDefault() == ' ')
					{
						dest.Add(char.ToUpper(fieldName[i]));
						continue;
					}
				}
				else if (origCharacter == '_')
				{
					dest.Add(' ');
					continue;
				}
				else if (char.IsUpper(origCharacter))
				{
					// Adjacent capital letters belong to the same name (e.g., PO Number)
					// Otherwise, insert a space before the capital
					if (i > 0 && char.IsLower(dest.LastOrDefault()))
					{
						// A space goes only between a lowercase letter and an uppercase one, so
						// runs of capitals stay together.
						dest.Add(' ');
					}
				}

				dest.Add(origCharacter);
			}

			return new String(dest.ToArray());
		}

        /// <summary>
        /// Displays the rigth click menu in the grid view
        /// </summary>
        /// <remarks> Menu opens on right click of mouse on the grid view control. It displays Edit columns option which opens up another dialog box (ColumnPicker dialog box).
        /// The dalog box has optiosn for viewing the column options for each grid view column and also  provides option for setting their properties</remarks>
        /// <param name="gridView">gridView on which the right click occurs</param>
        /// <param name="columnHit">the column on which right click occurs</param>
        /// <param name="location">position where the menu click occurs</param>
        /// <since>Next</since>
        public static void ShowGridViewColumnMenu(GridView gridView, GridColumn columnHit, Point location)
		{
			// A new menu is built on every call; none is kept between calls.
			GridViewColumnMenu menu = new GridViewColumnMenu(gridView);

			menu.Init(columnHit);
			menu.Show(location);
		}

		/// <summary>
		/// Displays the grid view column menu for a data entry grid view
		/// </summary>
		/// <param name="gridView">gridView on which the right click occurs</param>
		/// <param name="columnHit">the column on which right click occurs</param>
		/// <param name="location">position where the menu click occurs</param>
		/// <remarks> Menu opens on right click of mouse on the grid view control. It displays Edit columns option which opens up another dialog box (ColumnPicker dialog box).
		/// The dalog box has optiosn for viewing the column options for each grid view column and also  provides option for setting their properties</remarks>
		/// <since>Next</since>
		public static void ShowDataEntryGridViewColumnMenu(DataEntryGridView gridView, GridColumn columnHit, Point location)
		{
			var menu = new DataEntryGridViewColumnMenu(gridView);
			menu.Init(columnHit);
			menu.Show(location);
		}
		#endregion
	}
}
