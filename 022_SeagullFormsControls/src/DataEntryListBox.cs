namespace Seagull.Forms.Controls
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Linq;
	using System.Windows.Forms;

    /// <summary>
    /// Represents a list control with which the user can select an item from a predefined list
    /// </summary>
    /// <since>10.0.0.0</since>
	public partial class DataEntryListBox : UserControl, IDataEntrySingleBinding, IDataEntryListControl, IFocusControl, IAutoSizableDataEntryControl
	{
		/// <summary>
		/// The default is true, but it reaches the inner controls only once the property is set.
		/// </summary>
		private bool _enterMoveNextControl = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataEntryListBox"/> class.
        /// </summary>
        /// <since>10.0.0.0</since>
		public DataEntryListBox()
		{
			this.InitializeComponent();

			// These names match DataEntryListItem, so SelectedValue yields the item's Value.
			this.listBox.DisplayMember = "DisplayText";
			this.listBox.ValueMember = "Value";
			// Owner drawing lets DrawItem apply the Alignment setting. The fixed item height is
			// kept in step with the font in OnFontChanged.
			this.listBox.DrawMode = DrawMode.OwnerDrawFixed;
			this.listBox.DrawItem += new DrawItemEventHandler(listBox_DrawItem);

			this.dataEntryTextBox.Visible = false;
			// This is subscribed after hiding the text box, so only later ShowEditControl toggles
			// rebuild the autocomplete list.
			this.dataEntryTextBox.VisibleChanged += new EventHandler(dataEntryTextBox_VisibleChanged);

			this.dataEntryTextBox.BoundValueChanged += new EventHandler(dataEntryTextBox_BoundValueChanged);
		}

		#region IDataEntryListControl implementation

        /// <summary>
        /// Named custom expression to be applied to control contents on validation request.
        /// </summary>
        /// <since>10.0.1.0</since>
        public ValidationSettings ValidationSettings
		{
			get
			{
				return this.dataEntryTextBox.ValidationSettings;
			}

			set
			{
				this.dataEntryTextBox.ValidationSettings = value;
			}
		}

        /// <summary>
        /// Horizontal alignment setting for data entry text within control.
        /// </summary>
        /// <since>10.0.0.0</since>
		public DataEntryControlAlignment Alignment
		{
			get
			{
				return this.dataEntryTextBox.Alignment;
			}

			set
			{
				this.dataEntryTextBox.Alignment = value;
			}
		}

        /// <summary>
        /// Indicates whether the text box is displayed above the list for user input.
        /// </summary>
        /// <since>10.0.0.0</since>
		public bool ShowEditControl
		{
			get
			{
				// Control.Visible also reads false while any parent is hidden, so this can return
				// false even after being set to true.
				return this.dataEntryTextBox.Visible;
			}

			set
			{
				this.dataEntryTextBox.Visible = value;
			}
		}

        /// <summary>
        /// Indicates whether all sub-controls should receive focus when the tab key is pressed.
        /// </summary>
        /// <since>10.0.0.0</since>
		public new bool TabStop
		{
			get
			{
				return base.TabStop;
			}

			set
			{
				base.TabStop = value;
				// Both children follow the setting, so setting it to false keeps tabbing out of
				// the whole control.
				this.listBox.TabStop = value;
				this.dataEntryTextBox.TabStop = value;
			}
		}

        /// <summary>
        /// Indicates whether data entry forms can use the enter key to move to the next control or if it is intentionally ignored.
        /// </summary>
        /// <since>10.0.0.0</since>
		public bool EnterMoveNextControl
		{
			get
			{
				return this._enterMoveNextControl;
			}

			set
			{
				this._enterMoveNextControl = value;

				// Both children get the setting because either one may hold focus.
				FocusController.EnableTreatEnterKeyAsTab(this.listBox, value);
				FocusController.EnableTreatEnterKeyAsTab(this.dataEntryTextBox, value);
			}
		}

        /// <summary>
        /// The number of vertical items displayed in the listbox at once
        /// </summary>
        /// <since>10.0.0.0 </since>
		public int NumberOfVisibleLines { get; set; }

        /// <summary>
        /// Sets the string that will be displayed in a tool-tip window that appears when the mouse cursor is over the control.
        /// </summary>
        /// <param name="toolTip">A string that indentifies the tool-tip text for the object</param>
        /// <param name="controller">A tool-tip controller object that activates the object's tool-tip</param>
        /// <since>11.0.1.0</since>
        /// <remarks>
        /// By setting this to a string value, a tool-tip window appears with the specified text when the mouse cursor is over the control. 
        /// Interaction with tool-tips is specified by passing in a tool-tip controller object.
        /// </remarks>
		public void SetToolTip(string toolTip, DataEntryToolTipController controller)
		{
			// Only the list box uses the controller. The text box keeps its own tool-tip string.
			controller.SetToolTip(this.listBox, toolTip);
			this.dataEntryTextBox.ToolTip = toolTip;
		}

        /// <summary>
        /// Provides a mechanism for controlling user input to the control with a simple mask
        /// </summary>
        /// <param name="maskType">A string representing where the simple mask will be applied to the control.</param>
        /// <since>10.0.0.0</since>
		public void SetSimpleMaskType(string maskType)
		{
			this.dataEntryTextBox.SetSimpleMaskType(maskType);
		}

        /// <summary>
        /// Provides a mechanism for controlling user input to the control with a custom mask
        /// </summary>
        /// <param name="customCharacters">A string representing where the custom mask will be applied to the control.</param>
        /// <since>10.0.0.0</since>
		public void SetCustomMaskType(string customCharacters)
		{
			this.dataEntryTextBox.SetCustomMaskType(customCharacters);
		}

        /// <summary>
        /// Provides a mechanism for controlling user input to the control with a regular expression mask
        /// </summary>
        /// <param name="mask">The regular expression mask to apply to the control</param>
        /// <param name="placeHolder">A character that should appear in the input mask</param>
        /// <param name="rightToLeft">Specify whether the masked text is displayed from right to left</param>
        /// <param name="removeLiterals">Indicates whether the static pattern characters are automatically removed from the mask</param>
        /// <since>10.0.0.0</since>
		public void SetInputMaskType(string mask, char placeHolder, bool rightToLeft, bool removeLiterals)
		{
			this.dataEntryTextBox.SetInputMaskType(mask, placeHolder, rightToLeft, removeLiterals);
		}
		#endregion

		/// <summary>This event is raised whenever the list items in the box are repainted.</summary>
		private void listBox_DrawItem(object sender, DrawItemEventArgs e)
		{
			// The background and focus rectangle are drawn even for index -1, which is passed when
			// the list is empty.
			e.DrawBackground();

			if (e.Index >= 0)
			{
				var sf = new StringFormat();
				sf.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip;

				// With DirectionRightToLeft set, Near is the right edge. So Auto and Right draw at
				// the right, and Left maps to Far to draw at the left.
				if (this.RightToLeft == RightToLeft.Yes)
				{
					var alignment = this.Alignment;
					switch (alignment)
					{
						case DataEntryControlAlignment.Auto:
							sf.Alignment = StringAlignment.Near;
							break;
						case DataEntryControlAlignment.Left:
							sf.Alignment = StringAlignment.Far;
							break;
						case DataEntryControlAlignment.Center:
							sf.Alignment = StringAlignment.Center;
							break;
						case DataEntryControlAlignment.Right:
							sf.Alignment = StringAlignment.Near;
							break;
					}

					sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
				}
				else
				{
					switch (this.Alignment)
					{
						case DataEntryControlAlignment.Auto:
							sf.Alignment = StringAlignment.Near;
							break;
						case DataEntryControlAlignment.Left:
							sf.Alignment = StringAlignment.Near;
							break;
						case DataEntryControlAlignment.Center:
							sf.Alignment = StringAlignment.Center;
							break;
						case DataEntryControlAlignment.Right:
							sf.Alignment = StringAlignment.Far;
							break;
					}
				}

				// The drawn text comes from the item's ToString, not from DisplayMember.
				var s = this.listBox.Items[e.Index].ToString();
				e.Graphics.DrawString(s, this.Font, new SolidBrush(e.ForeColor), e.Bounds, sf);
			}

			e.DrawFocusRectangle();
		}

		/// <summary>This event is raised whenever the selected index is changed.</summary>
		private void listBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Verify there is a selection
			if (this.listBox.SelectedValue != null)
			{
				((IDataEntrySingleBinding)this.dataEntryTextBox).BoundValue = (this.listBox.SelectedItem as DataEntryListItem).DisplayText;
			}

			// This is raised on every index change, including a change to no selection. In that
			// case the text box is left as it was.
			this.BoundValueChanged?.Invoke(sender, e);
		}

		/// <summary>This event is raised whenever the bound value for the data entry text box changes.</summary>
		private void dataEntryTextBox_BoundValueChanged(object sender, EventArgs e)
		{
			if (this.ShowEditControl)
			{
				var currentListItemSelected = this.listBox.SelectedItem as DataEntryListItem;
				var listItems = this.listBox.DataSource as IEnumerable<DataEntryListItem>;
				if (listItems != null)
				{
					var newSelectedListItem = listItems.FindDisplayText(((IDataEntrySingleBinding)this.dataEntryTextBox).BoundValue);
					if (newSelectedListItem != null)
					{
						// Selecting an item writes its DisplayText back into the text box, which
						// raises this handler again. The Value comparison stops that second pass
						// from reselecting.
						if (currentListItemSelected == null || currentListItemSelected.Value != newSelectedListItem.Value)
						{
							this.listBox.SelectedItem = newSelectedListItem;
						}
					}
					else
					{
						if (currentListItemSelected != null)
						{
							// When the typed text matches no item, the selection is cleared but
							// the text is kept.
							this.listBox.SelectedItem = null;
						}
					}
				}
			}
		}

		/// <summary>This event is raised whenever the editable text box is toggled on or off.</summary>
		private void dataEntryTextBox_VisibleChanged(object sender, EventArgs e)
		{
			this.UpdateAutoCompleteItems();
		}

		/// <summary>
		/// A handler for the Font Changed event. This needs to be handled so that the list view control keeps its height calculations in sync when the font is changed.
		/// </summary>
		/// <param name="e">The event arguments</param>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			this.listBox.Font = this.Font;
			// UpdateSize divides by ItemHeight, so it must follow the font height.
			this.listBox.ItemHeight = this.Font.Height;

			this.dataEntryTextBox.Font = this.Font;
			// The height is the font height plus the 3D border at the top and bottom.
			this.dataEntryTextBox.Height = this.Font.Height + SystemInformation.Border3DSize.Height * 2;
		}

        /// <summary>
        /// A handler for the Forecolor Changed event. This needs to be handled so that the list view control stays in sync with other controls.
        /// </summary>
        /// <param name="e">The event arguments</param>
		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);
			this.listBox.ForeColor = this.ForeColor;
			this.dataEntryTextBox.ForeColor = this.ForeColor;
		}

        /// <summary>
        /// A handler for the BackColorChanged Event. This needs to be handled so that the background of the list view control doesn't bleed through.
        /// </summary>
        /// <param name="e">The event arguments</param>
		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
            if (this.BackColor != Color.Transparent)
            {
                this.listBox.BackColor = this.BackColor;
                this.dataEntryTextBox.BackColor = this.BackColor;
            }
            else
            {
                // The child controls cannot take a transparent back color, so they fall back to
                // white.
                this.listBox.BackColor = Color.White;
                this.dataEntryTextBox.BackColor = Color.White;
            }
		}

        /// <summary>The bound value of the list control has been changed.</summary>
        /// <since>10.0.0.0</since>
		public event EventHandler BoundValueChanged;

        /// <summary>The bound value of the list control.</summary>
        /// <since>10.0.0.0 </since>
		public string BoundValue
		{
			get
			{
				// The selected item's Value comes first. Otherwise the typed text is matched to an
				// item by display text. If none matches, the raw text is returned, so free text
				// passes through.
				if (!string.IsNullOrEmpty((string)this.listBox.SelectedValue))
				{
					return this.listBox.SelectedValue as string;
				}

				var boundValue = ((IDataEntrySingleBinding)this.dataEntryTextBox).BoundValue;
				var listItems = this.listBox.DataSource as IEnumerable<DataEntryListItem>;
				if (listItems != null)
				{
					var listItem = listItems.FindDisplayText(boundValue);
					if (listItem != null)
					{
						return listItem.Value;
					}
				}

				return boundValue;
			}

			set
			{
				((IDataEntrySingleBinding)this.dataEntryTextBox).BoundValue = value;
				// The text box is set before the list is selected by Value. When an item matches,
				// its SelectedIndexChanged replaces the text box contents with that item's
				// DisplayText.
				this.listBox.SelectedValue = ((IDataEntrySingleBinding)this.dataEntryTextBox).BoundValue;
			}
		}

        /// <summary>
        /// Set the list items that will be displayed by the control. Items are changed by creating a set of designated list items for each of the two properties, DisplayText and Value. 
        /// </summary>
        /// <param name="items"> items in list</param>
        /// <since>10.0.0.0</since>
		void IDataEntryListControl.SetItems(IEnumerable<DataEntryListItem> items)
		{
			this.listBox.DataSource = items;
			// Binding a DataSource selects the first item, so the selection is reset to leave
			// nothing chosen.
			this.listBox.SelectedIndex = -1;

			this.UpdateAutoCompleteItems();
		}

        /// <summary>
        /// Indicates whether the arrow keys change the focus
        /// </summary>
        /// <since>10.0.0.0</since>
		public bool ChangeFocusByArrowKeys { get; set; }

        /// <summary>
        /// Indicates whether the focus changes when the maximum length is reached
        /// </summary>
        /// <since>10.0.0.0</since>
		public bool ChangeFocusAtMaxLength { get; set; }

        /// <summary>
        /// Indicates whether the focus changes after a scan
        /// </summary>
        /// <since>10.0.0.0</since>
		public bool ChangeFocusAfterScan { get; set; }

        /// <summary>
        /// Represents the focus controller for this control. This needs to either be handled as part of this object or as part of the dataEntryTextBox object depending on if the textbox is visible and on top of the list control.
        /// </summary>
        /// <since>10.0.0.0</since>
		public FocusController FocusController { get; set; }

        /// <summary>
        /// Reattaches the focus to the control
        /// </summary>
        /// <since>10.0.0.0</since>
		public void AttachFocusController()
		{
			// When the edit box is hidden, FocusController is left as it is and may be null.
			if (this.ShowEditControl)
			{
				// Attach data entry text box and use that for interaction
				this.dataEntryTextBox.AttachFocusController();
				this.FocusController = this.dataEntryTextBox.FocusController;
				// This points the shared controller back at this wrapper rather than at the inner
				// text box.
				this.FocusController.Interface = this;
			}
		}

		#region IAutoSizableDataEntryControl implementation
        /// <summary>
        /// Updates the size of the user control
        /// </summary>
        /// <since>10.0.0.0</since>
		public void UpdateSize()
		{
			// A zero line count means it is taken from the current height. The result is stored,
			// so later calls treat it as fixed and size from it.
			var userDetermined = this.NumberOfVisibleLines != 0;
			if (!userDetermined)
			{
				if (this.ShowEditControl)
				{
					this.listBox.Size = new Size(this.Size.Width, this.Size.Height - this.dataEntryTextBox.Size.Height - this.dataEntryTextBox.Margin.Bottom);
				}
				else
				{
					this.listBox.Size = this.Size;
				}

				// For example, a list height of 95 with ItemHeight 13 gives 7 lines.
				this.NumberOfVisibleLines = this.listBox.Height / this.listBox.ItemHeight;

				if (this.NumberOfVisibleLines == 0)
				{
					// If not even one line fits, one line is forced and the size is then computed
					// from it.
					this.NumberOfVisibleLines = 1;
					userDetermined = true;
				}
			}

			if (userDetermined)
			{
				// Half an extra line is added and the result truncated. For example, 13 * 7.5 =
				// 97.5 gives 97.
				this.listBox.Size = new Size(this.Size.Width, (int)(this.listBox.ItemHeight * (this.NumberOfVisibleLines + 0.5)));
			}

			// The text box's bottom margin (2 in the designer) counts toward the height only when
			// the box is shown.
			this.Height = this.ShowEditControl ?
				this.listBox.Height + this.dataEntryTextBox.Height + this.dataEntryTextBox.Margin.Bottom :
				this.listBox.Height;

			// Each width is raised to the minimum on its own; none is ever reduced.
			var minWidth = DataEntryControlUtility.GetInputControlMinimumWidth(this.listBox, true);
			if (this.listBox.Width < minWidth)
			{
				this.listBox.Width = minWidth;
			}

			if (this.dataEntryTextBox.Width < minWidth)
			{
				this.dataEntryTextBox.Width = minWidth;
			}

			if (this.Width < minWidth)
			{
				this.Width = minWidth;
			}
		}
		#endregion

        /// <summary>
        /// Assigns the list items to the auto complete source if the text box is visible
        /// </summary>
        /// <since>10.0.0.0</since>
		private void UpdateAutoCompleteItems()
		{
			// While the text box is hidden, the previous source is left in place. It is rebuilt
			// when the box becomes visible.
			if (this.dataEntryTextBox.Visible)
			{
				var listItems = this.listBox.DataSource as IEnumerable<DataEntryListItem>;
				if (listItems != null)
				{
					var list = new AutoCompleteStringCollection();
					foreach (var item in listItems)
					{
						list.Add(item.DisplayText);
					}

					// Append completes the matching display text inline as the user types.
					this.dataEntryTextBox.AutoCompleteMode = AutoCompleteMode.Append;
					this.dataEntryTextBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
					this.dataEntryTextBox.AutoCompleteCustomSource = list;
				}
			}
		}
	}
}
