/*
 * Tests the data-entry controls, mostly on shown forms so the controls create their inner editors.
 * Inner finds an inner editor by its control name. Protected handlers such as OnValidating,
 * OnLeave and OnPaintBackground are invoked through reflection to act as focus changes and
 * painting would. Each test sets a bound value or setting and checks what the inner editor shows
 * and what comes back out.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Seagull.Data.Formatting;
using Xunit;

namespace Seagull.Forms.Controls.Tests
{
	public class DataEntryControlTests
	{
		/// <summary>The resource keys are built from the enum's name.</summary>
		private enum AlignmentEnum { Left, Center, Right }

		/// <summary>
		/// Searches every nested control. Single fails unless exactly one control has the name.
		/// </summary>
		private static T Inner<T>(Control control, string name) where T : Control
		{
			return (T)control.Controls.Find(name, true).Single();
		}

		[Fact]
		public void TextBoxFixesBoundValueAndReportsTooShortInput()
		{
			using (var form = new Form())
			{
				var box = new DataEntryTextBox();
				form.Controls.Add(box);
				form.Show();
				// With MaxLength 5 and upper case on, "abcdefg" is cut to five characters and
				// upper-cased to ABCDE.
				box.ValidationSettings = new ValidationSettings { MaxLength = 5, MinLength = 3, ConvertToUpperCase = true };

				box.BoundValue = "abcdefg";
				Assert.Equal("ABCDE", box.BoundValue);

				var editor = Inner<TextEdit>(box, "textEdit1");
				box.BoundValue = "ab";
				var e = new CancelEventArgs();
				// Runs the inner editor's validation. "ab" is shorter than MinLength 3, so
				// validation is cancelled with the required-count message, and an empty value gets
				// the must-specify message.
				typeof(Control).GetMethod("OnValidating", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(editor, new object[] { e });
				Assert.True(e.Cancel);
				Assert.Equal("Required number of characters: 3", editor.ErrorText);

				box.BoundValue = "";
				e = new CancelEventArgs();
				typeof(Control).GetMethod("OnValidating", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(editor, new object[] { e });
				Assert.Equal("You must specify a value.", editor.ErrorText);
			}
		}

		[Fact]
		public void TextBoxInputMaskIsAppliedInEditorForm()
		{
			using (var form = new Form())
			{
				var box = new DataEntryTextBox();
				form.Controls.Add(box);
				form.Show();
				// Each # in the input mask becomes 0 in the editor's simple mask, so "(###)
				// ###-####" is shown as "(000) 000-0000".
				box.ValidationSettings = new ValidationSettings
				{
					CharacterFilterMaskType = "InputMask",
					CharacterFilterInputMask = "(###) ###-####",
					CharacterFilterPlaceHolder = "_"
				};

				var editor = Inner<TextEdit>(box, "textEdit1");
				Assert.Equal(DevExpress.XtraEditors.Mask.MaskType.Simple, editor.Properties.Mask.MaskType);
				Assert.Equal("(000) 000-0000", editor.Properties.Mask.EditMask);

				// The HexadecimalOnly type replaces the mask with a hex-digit pattern.
				box.SetSimpleMaskType("HexadecimalOnly");
				Assert.Equal("[0-9A-Fa-f]*", editor.Properties.Mask.EditMask);
			}
		}

		[Fact]
		public void ComboBoxMapsValuesToDisplayTextInBothModes()
		{
			using (var form = new Form())
			{
				var items = new List<DataEntryListItem> { new DataEntryListItem("One", "1"), new DataEntryListItem("Two", "2") };
				var list = new DataEntryComboBox();
				form.Controls.Add(list);
				form.Show();
				((IDataEntryListControl)list).SetItems(items);
				// In the default style, setting value 2 reads back as 2.
				list.BoundValue = "2";
				Assert.Equal("2", list.BoundValue);

				var free = new DataEntryComboBox { DropDownStyle = ComboBoxStyle.DropDown };
				form.Controls.Add(free);
				((IDataEntryListControl)free).SetItems(items);
				// In DropDown style the box shows the display text One for value 1. Text that
				// matches no item, such as "three", is kept as the value itself.
				free.BoundValue = "1";
				Assert.Equal("One", Inner<ComboBoxEdit>(free, "comboBoxEdit").Text);
				Assert.Equal("1", free.BoundValue);
				free.BoundValue = "three";
				Assert.Equal("three", free.BoundValue);
			}
		}

		[Fact]
		public void NumberInputBoxShowsFractionsAndReadsThemBack()
		{
			using (var form = new Form())
			{
				var number = new NumberInputBox();
				form.Controls.Add(number);
				form.Show();
				// With the fraction type, 1.75 is shown as 1 3/4 and read back as 1.75. Text that
				// cannot be parsed makes IsValidNumber false.
				number.NumericSettings = new NumericTypeFormatterSettings { Type = NumericType.FractionType, Culture = CultureInfo.InvariantCulture };

				number.Value = "1.75";
				Assert.Equal("1 3/4", Inner<Control>(number, "numericSpinEdit").Text);
				Assert.Equal(1.75m, number.DecimalValue);
				Assert.True(number.IsValidNumber);

				Inner<Control>(number, "numericSpinEdit").Text = "one half";
				Assert.False(number.IsValidNumber);

				// Left empty, the box keeps no value.
				number.Value = "";
				// Leaving the box while it is empty keeps the value empty.
				typeof(Control).GetMethod("OnLeave", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(number, new object[] { System.EventArgs.Empty });
				Assert.Equal("", number.Value);
			}
		}

		[Fact]
		public void CalendarLimitIsClearedWhileAnOffsetIsSet()
		{
			// Runs with offsets of plus and minus one day. A real MinDate is kept, and MinValue
			// for both limits reads back as MinValue.
			foreach (int days in new[] { 1, -1 })
			{
				using (var calendar = new MonthCalendar { Offset = new DateTimeDelta { Days = days } })
				{
					calendar.MinDate = new System.DateTime(2020, 1, 10);
					Assert.Equal(new System.DateTime(2020, 1, 10), calendar.MinDate);
					calendar.MinDate = System.DateTime.MinValue;
					calendar.MaxDate = System.DateTime.MinValue;
					Assert.Equal(System.DateTime.MinValue, calendar.MinDate);
					Assert.Equal(System.DateTime.MinValue, calendar.MaxDate);
				}
			}
		}

		[Fact]
		public void RadioButtonGroupSelectsByBoundValue()
		{
			using (var form = new Form())
			{
				var group = new RadioButtonGroup();
				form.Controls.Add(group);
				form.Show();
				((IDataEntryListControl)group).SetItems(new[] { new DataEntryListItem("Small", "S"), new DataEntryListItem("Large", "L") });
				// L is the second item, so index 1 is selected.
				group.BoundValue = "L";
				Assert.Equal("L", group.BoundValue);
				Assert.Equal(1, group.SelectedIndex);
			}
		}

		[Fact]
		public void RadioButtonGroupFollowsTheReadingOrderOfItsForm()
		{
			// The items are set before the group joins the form. The group's ReadingOrder still
			// follows the form's RightToLeft, and selection by value is unchanged.
			foreach (var readingOrder in new[] { RightToLeft.No, RightToLeft.Yes })
			{
				using (var form = new Form { RightToLeft = readingOrder })
				{
					var group = new RadioButtonGroup();
					((IDataEntryListControl)group).SetItems(new[] { new DataEntryListItem("Small", "S"), new DataEntryListItem("Large", "L") });
					form.Controls.Add(group);
					form.Show();
					Assert.Equal(readingOrder, group.ReadingOrder);
					group.BoundValue = "L";
					Assert.Equal(1, group.SelectedIndex);
				}
			}
		}

		[Fact]
		public void TransparentLabelShowsTheFormBehindItsTransparentParent()
		{
			using (var form = new Form { BackColor = System.Drawing.Color.DarkOrange })
			{
				var panel = new Panel { BackColor = System.Drawing.Color.Transparent, Bounds = new System.Drawing.Rectangle(10, 10, 200, 100) };
				var label = new DataEntryLabel { BackColor = System.Drawing.Color.Transparent, Location = new System.Drawing.Point(20, 20), Text = "Total weight" };
				form.Controls.Add(panel);
				panel.Controls.Add(label);
				form.Show();

				using (var bitmap = new System.Drawing.Bitmap(80, 30))
				using (var g = System.Drawing.Graphics.FromImage(bitmap))
				{
					// The label's background is painted into the bitmap. Pixel (1,1) is the form's
					// orange, so the colour comes from the form through the transparent panel.
					typeof(Control).GetMethod("OnPaintBackground", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
						.Invoke(label, new object[] { new PaintEventArgs(g, label.ClientRectangle) });
					Assert.True(label.Width > 10);
					Assert.Equal(System.Drawing.Color.DarkOrange.ToArgb(), bitmap.GetPixel(1, 1).ToArgb());
				}
			}
		}

		[Fact]
		public void EnumNamesComeFromTheResources()
		{
			// AlignmentEnum is converted both ways, and the names Center and Right match their
			// values.
			var converter = new LocalizedEnumConverter(typeof(AlignmentEnum));
			Assert.Equal("Center", converter.ConvertToString(AlignmentEnum.Center));
			Assert.Equal(AlignmentEnum.Right, converter.ConvertFromString("Right"));
		}
	}
}
