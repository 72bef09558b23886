/*
 * Tests the record picker and its drop-down variant against an in-memory product table. Products
 * builds a RecordSet from a DataTable reader. ShowPicker docks a picker on a shown form and gives
 * it columns, mode and records in the order the form runtime uses. Wait lets messages run so the
 * picker's delayed selection handling can happen. The tests set or type selection strings, or
 * select grid rows directly, then compare the picker's selection string with the grid's selected
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using Seagull.Data;
using Xunit;

namespace Seagull.Forms.Controls.Tests
{
	public class RecordPickerTests
	{
		internal static RecordSet Products(int count)
		{
			var table = new DataTable("Products");
			table.Columns.Add("product_id", typeof(int));
			table.Columns.Add("ProductName", typeof(string));
			for (int i = 1; i <= count; i++)
			{
				// Product ids start at 1, like the 1-based record numbers used in selection
				// strings.
				table.Rows.Add(i, "Item " + i);
			}

			return new RecordSet(table.CreateDataReader());
		}

		/// <summary>Lets the picker's selection timer (200 ms quiet period) run.</summary>
		private static void Wait(int milliseconds)
		{
			// Sleeps in 20 ms steps while pumping messages, so timers and posted work on this
			// thread can run. A plain Sleep would block them.
			var until = DateTime.Now.AddMilliseconds(milliseconds);
			while (DateTime.Now < until)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
		}

		private static GridView View(Control picker)
		{
			// Takes the first control named gridControl and casts its main view, which holds the
			// selection and focus.
			return (GridView)((DevExpress.XtraGrid.GridControl)picker.Controls.Find("gridControl", true)[0]).MainView;
		}

		/// <summary>The error the picker's error provider shows beside a control.</summary>
		private static string ErrorShownBeside(RecordPicker picker, Control control)
		{
			var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
			// Reads private fields by reflection: the picker's dxErrorProvider and its _provider
			// field. That field holds a WinForms ErrorProvider, whose GetError returns the text
			// set for the control.
			object dxProvider = typeof(RecordPicker).GetField("dxErrorProvider", flags).GetValue(picker);
			var provider = (ErrorProvider)dxProvider.GetType().GetField("_provider", flags).GetValue(dxProvider);
			return provider.GetError(control);
		}

		private static RecordPicker ShowPicker(Form form, RecordPicker.SelectionModeEnum mode, int records)
		{
			var picker = new RecordPicker { Dock = DockStyle.Fill };
			form.Controls.Add(picker);
			form.Show();
			// The form runtime hands over the saved column info (none here) before the records.
			picker.Columns = new List<RecordPickerColumnInfo>();
			picker.SelectionMode = mode;
			picker.RecordSet = Products(records);
			// Gives the records time to load before the test touches the grid.
			Wait(50);
			return picker;
		}

		[Fact]
		public void RecordSetFillsGridAndSelectionStringSelectsRows()
		{
			using (var form = new Form())
			{
				var picker = ShowPicker(form, RecordPicker.SelectionModeEnum.Extended, 10);

				Assert.Equal(10, picker.DataSource.Tables[0].Rows.Count);
				// Captions are built from the column names: product_id becomes "Product Id" and
				// ProductName becomes "Product Name".
				Assert.Equal(new[] { "Product Id", "Product Name" }, picker.GridColumns.Cast<DevExpress.XtraGrid.Columns.GridColumn>().Select(c => c.Caption));

				picker.RecordSelection = "2-4, 7";
				Assert.Equal("2-4, 7", picker.RecordSelection);
				// Record numbers are 1-based, so records 2 to 4 and 7 are data rows 1, 2, 3 and 6.
				Assert.Equal(new[] { 1, 2, 3, 6 }, View(picker).GetSelectedRows().Select(View(picker).GetDataSourceRowIndex).OrderBy(i => i));

				// A selection naming records that do not exist falls back to the first record.
				picker.RecordSelection = "12";
				// Record 12 is past the ten records. The picker switches to "1...", which runs
				// from the first record to the end and selects all ten rows.
				Assert.Equal("1...", picker.RecordSelection);
				Assert.Equal(10, View(picker).GetSelectedRows().Length);
			}
		}

		[Fact]
		public void TypedSelectionIsAppliedAfterAPauseAndBadTextIsMarked()
		{
			using (var form = new Form())
			{
				var picker = ShowPicker(form, RecordPicker.SelectionModeEnum.Extended, 10);
				int changes = 0;
				picker.RecordSelectionChanged += (s, e) => changes++;
				var text = (DevExpress.XtraEditors.TextEdit)picker.Controls.Find("textBoxRowsSelected", true)[0];

				// "3,5..." means record 3 plus records 5 onward, so 1 + 6 = 7 rows. The 400 ms
				// wait outlasts the quiet period, so the text is applied once and raises one
				// change event.
				text.Text = "3,5...";
				Wait(400);
				Assert.Equal(7, View(picker).GetSelectedRows().Length);
				Assert.Equal(1, changes);

				// Text that cannot be parsed keeps the previous seven rows and raises no event.
				// The error appears beside the text box instead.
				text.Text = "3-x";
				Wait(400);
				Assert.Equal("Unable to select", ErrorShownBeside(picker, text));
				Assert.Equal(7, View(picker).GetSelectedRows().Length);
				Assert.Equal(1, changes);
			}
		}

		[Fact]
		public void GridSelectionIsWrittenBackAsRanges()
		{
			using (var form = new Form())
			{
				var picker = ShowPicker(form, RecordPicker.SelectionModeEnum.Extended, 10);
				var view = View(picker);
				view.ClearSelection();
				// Rows 0, 1, 2 and 5 are written back as 1-based records with consecutive ones
				// merged into a range, giving "1-3,6".
				foreach (int row in new[] { 0, 1, 2, 5 })
				{
					view.SelectRow(view.GetRowHandle(row));
				}

				Wait(400);
				Assert.Equal("1-3,6", picker.RecordSelection);
			}
		}

		[Fact]
		public void SingleModeKeepsOnlyTheFirstRecord()
		{
			using (var form = new Form())
			{
				var picker = ShowPicker(form, RecordPicker.SelectionModeEnum.Single, 10);
				// Single mode keeps only the first record of the range. Record 4 is focused, which
				// is data row 3.
				picker.RecordSelection = "4-6";
				Assert.Equal("4", picker.RecordSelection);
				Assert.Equal(3, View(picker).GetDataSourceRowIndex(View(picker).FocusedRowHandle));
			}
		}

		[Fact]
		public void DropDownPickerShowsTheSelectedRecordsDisplayField()
		{
			using (var form = new Form())
			{
				var picker = new DropDownRecordPicker();
				form.Controls.Add(picker);
				form.Show();
				picker.Columns = new List<RecordPickerColumnInfo>();
				picker.RecordSet = Products(5);
				// Fields are named by table and column.
				picker.DisplayedFieldName = "Products.ProductName";

				// The drop-down picker also keeps a single record, and its editor shows that
				// record's ProductName.
				picker.RecordSelection = "3-4";
				Assert.Equal("3", picker.RecordSelection);
				Assert.Equal("Item 3", ((Control)picker.Controls.Find("gridLookUpEdit", true)[0]).Text);
			}
		}
	}
}
