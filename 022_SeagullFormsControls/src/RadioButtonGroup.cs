/*
 * Makes a bindable group of radio buttons, one for each item in Items. Two flow panels hold the
 * buttons: one laid out left to right and one right to left. ReadingOrder picks the visible panel,
 * and Populate rebuilds its buttons while emptying the other panel. Selection, values and sizing
 * always read the visible panel's buttons by position, so button i stands for Items[i]. BoundValue
 * maps the checked button to its item's Value and raises BoundValueChanged when a button becomes
 * checked. Padding, orientation and border settings feed RecalculatePadding and the size methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace Seagull.Forms.Controls
{
   public partial class RadioButtonGroup : UserControl, IDataEntrySingleBinding, IDataEntryListControl, ITransparentControl, IAutoSizableDataEntryControl
   {
      /// <summary>
      /// The flow panels are created after the designer setup and before any items are added.
      /// Populate must run before buttons exist.
      /// </summary>
      public RadioButtonGroup()
      {
         InitializeComponent();
         InitializeFlowPanels();
      }

      public int HorizontalPadding
      {
         get
         {
            return _horizontalPadding;
         }
         set
         {
            _horizontalPadding = value;
            // Only the visible panel is updated here, and the hidden panel gets the padding when
            // PopulateControls fills it.
            RecalculatePadding(VisiblePanel);
         }
      }

      public int VerticalPadding
      {
         get
         {
            return _verticalPadding;
         }
         set
         {
            _verticalPadding = value;
            RecalculatePadding(VisiblePanel);
         }
      }

      public Orientation Orientation
      {
         get
         {
            return _orientation;
         }
         // Both panels get the new direction, so switching ReadingOrder later keeps the same
         // layout.
         set
         {
            _orientation = value;
            switch( _orientation )
            {
               case Orientation.Vertical:
                  _flowPanelLTR.FlowDirection = FlowDirection.TopDown;
                  _flowPanelRTL.FlowDirection = FlowDirection.TopDown;
                  break;
               case Orientation.Horizontal:
                  _flowPanelLTR.FlowDirection = FlowDirection.LeftToRight;
                  _flowPanelRTL.FlowDirection = FlowDirection.LeftToRight;
                  break;
               default:
                  break;
            }
         }
      }

      public new bool TabStop
      {
         get
         {
            return base.TabStop;
         }

         set
         {
            base.TabStop = value;
            // Without a checked button, the first button carries the tab stop so the group can
            // still be reached with Tab.
            if( VisiblePanel.Controls.Count > 0 && this.SelectedIndex < 0 )
            {
               VisiblePanel.Controls[0].TabStop = value;
            }
         }
      }

      public BorderStyle BorderStyle
      {
         get
         {
            return _borderStyle;
         }
         set
         {
            _borderStyle = value;
         }
      }

      public bool EnterMoveNextControl
      {
         get
         {
            return _enterMoveNextControl;
         }
         set
         {
            _enterMoveNextControl = value;
         }
      }

      public RightToLeft ReadingOrder
      {
         get
         {
            // An inherited order follows the parent, and with no parent it stays Inherit, which
            // selects the left-to-right panel.
            if( _readingOrder == RightToLeft.Inherit && this.Parent != null )
            {
               return this.Parent.RightToLeft;
            }
            return _readingOrder;
         }
         set
         {
            // The buttons are rebuilt in the other panel, so the selection is saved by index and
            // restored afterwards.
            int oldIndex = this.SelectedIndex;
            _readingOrder = value;
            Populate();
            if( oldIndex >= 0 )
            {
               this.SelectedIndex = oldIndex;
            }
         }
      }

      public string ToolTip
      {
         get
         {
            return _toolTipText;
         }
         set
         {
            _toolTipText = value;
         }
      }

      public RadioButtonGroupItemCollection Items
      {
         get
         {
            return _items;
         }
      }

      public int SelectedIndex
      {
         get
         {
            // The position of the first checked button in the visible panel is the index, and -1
            // means none is checked.
            int index = 0;
            foreach( RadioButton panelControl in VisiblePanel.Controls )
            {
               if( panelControl.Checked )
               {
                  return index;
               }
               index++;
            }

            return -1;
         }
         set
         {
            // Each button other than the one at value is unchecked, so an out-of-range value such
            // as -1 clears the selection. If the group is a tab stop, the first button then keeps
            // the tab stop.
            if( VisiblePanel.Controls.Count > 0 )
            {
               bool noneChecked = true;
               for( int i = 0; i < VisiblePanel.Controls.Count; ++i )
               {
                  RadioButton rb = (RadioButton)VisiblePanel.Controls[i];
                  if( i == value )
                  {
                     rb.Checked = true;
                     noneChecked = false;
                  }
                  else
                  {
                     rb.Checked = false;
                  }
               }
               if( noneChecked && TabStop )
               {
                  VisiblePanel.Controls[0].TabStop = true;
               }
            }
         }
      }

      public string SelectedValue
      {
         get
         {
            int selectedIndex = SelectedIndex;
            // The index is checked against Items because the buttons and the item collection are
            // separate lists.
            if( selectedIndex < 0 || selectedIndex >= Items.Count )
            {
               return null;
            }

            return this.Items[SelectedIndex].Value;
         }
         set
         {
            // The comparison is by string equality. When no item matches, index ends at the button
            // count, and so every button is unchecked.
            int index = 0;
            for( ; index < VisiblePanel.Controls.Count; index++ )
            {
               _ = VisiblePanel.Controls[index];
               if( this.Items[index].Value == value )
               {
                  break;
               }
            }

            this.SelectedIndex = index;
         }
      }

      public IntPtr HWndToNotify
      {
         get
         {
            return _HWndToNotify;
         }
         set
         {
            _HWndToNotify = value;
         }
      }

      public void Populate()
      {
         // The visible panel is filled before the other is emptied and its buttons disposed. With
         // AutoSize, the panel shrinks to its buttons and the control's client area takes that
         // size.
         VisiblePanel.Visible = true;
         HiddenPanel.Visible = false;

         PopulateControls(VisiblePanel);

         RemoveControls(HiddenPanel);

         if (this.AutoSize)
         {
            VisiblePanel.AutoSize = true;
            VisiblePanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            VisiblePanel.Dock = DockStyle.None;
            this.ClientSize = VisiblePanel.Size;
         }
      }

      public Size GetSizeOfRadioButton( int radioButtonIndex )
      {
         return VisiblePanel.Controls[radioButtonIndex].Size;
      }

      public Point GetPositionOfRadioButton( int radioButtonIndex )
      {
         return VisiblePanel.Controls[radioButtonIndex].Location;
      }

      /// <summary>
      /// This hides the base method and gives a Graphics for the first button, or null when there
      /// are no buttons, so text can be measured in the buttons' context.
      /// </summary>
      public new Graphics CreateGraphics()
      {
         if( VisiblePanel.Controls.Count == 0 )
         {
            return null;
         }

         return VisiblePanel.Controls[0].CreateGraphics();
      }

      public void InvalidateAll()
      {
         foreach( Control radioButton in VisiblePanel.Controls )
         {
            radioButton.Invalidate();
         }
      }

      #region IDataEntrySingleBinding Members

      public event EventHandler BoundValueChanged;
      public string BoundValue
      {
         get
         {
            // When no button is checked, the value last assigned is returned, so a bound value
            // that matches no item still comes back as assigned.
            string value = SelectedValue;
            if( value != null )
            {
               return value;
            }
            return _initialValue;
         }
         set
         {
            SelectedValue = value;
            _initialValue = value;
         }
      }

      #endregion

      #region IDataEntryListControl Members

      void IDataEntryListControl.SetItems(IEnumerable<DataEntryListItem> items)
      {
         // These items are added after any already in the collection, and then the buttons are
         // rebuilt.
         foreach( DataEntryListItem item in items )
         {
            RadioButtonGroupItem groupItem = new RadioButtonGroupItem();
            groupItem.Name = item.DisplayText;
            groupItem.Value = item.Value;

            _items.Add(groupItem);
         }

         Populate();
      }

      #endregion

      public void UpdateSize()
      {
         // An AutoSize group was already sized by Populate, so it is left alone here.
         if (this.AutoSize)
         {
            return;
         }

         Size clientSize = this.ClientSize;

         // The client area is only ever enlarged, here to at least the panel's preferred size.
         Size requiredSize = VisiblePanel.GetPreferredSize(VisiblePanel.Size);
         if( clientSize.Width < requiredSize.Width )
         {
            clientSize.Width = requiredSize.Width;
         }

         if( clientSize.Height < requiredSize.Height )
         {
            clientSize.Height = requiredSize.Height;
         }

         // The layout is measured both ways by swapping FlowDirection, and then the original
         // direction is put back. The height difference split over the gaps gives one row step.
         // For example, three 20-pixel buttons differ by 40, giving a step of 20. A height below
         // the horizontal height plus one step counts as a single row and needs the horizontal
         // width, while a taller one needs the vertical width.
         if( _items.Count > 1 )
         {
            FlowDirection flowDirection = VisiblePanel.FlowDirection;

            VisiblePanel.FlowDirection = FlowDirection.LeftToRight;
            Size sizeHorizontal = VisiblePanel.PreferredSize;
            VisiblePanel.FlowDirection = FlowDirection.TopDown;
            Size sizeVertical = VisiblePanel.PreferredSize;
            VisiblePanel.FlowDirection = flowDirection;

            int yDelta = sizeVertical.Height - sizeHorizontal.Height;
            int verticalPadding = yDelta / (_items.Count - 1);
            if( clientSize.Height < sizeHorizontal.Height + verticalPadding )
            {
               if( clientSize.Width < sizeHorizontal.Width )
               {
                  clientSize.Width = sizeHorizontal.Width;
               }
            }
            else
            {
               if( clientSize.Width < sizeVertical.Width )
               {
                  clientSize.Width = sizeVertical.Width;
               }
            }
         }

         this.ClientSize = clientSize;
      }

      /// <summary>
      /// An inherited reading order follows the parent, so the buttons move to the panel that
      /// now shows.
      /// </summary>
      protected override void OnRightToLeftChanged(EventArgs e)
      {
         base.OnRightToLeftChanged(e);
         if( _readingOrder == RightToLeft.Inherit )
         {
            // Assigning Inherit again runs the ReadingOrder setter, which repopulates the correct
            // panel and keeps the selected index.
            this.ReadingOrder = RightToLeft.Inherit;
         }
      }

      protected override void OnPaintBackground(PaintEventArgs e)
      {
         if( this.BackColor == Color.Transparent )
         {
            DataEntryControlUtility.PaintFormBackground(this, e);

            DataEntryControlUtility.DrawSiblingsOnBackground(this, e.Graphics);
         }
         else
         {
            base.OnPaintBackground(e);
         }

         // The border is drawn over the painted background, across the whole client rectangle.
         if( BorderStyle == BorderStyle.FixedSingle )
         {
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, Color.Black, ButtonBorderStyle.Solid);
         }
         else if( BorderStyle == BorderStyle.Fixed3D )
         {
            ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.Sunken);
         }
      }

      public override Size GetPreferredSize( Size proposedSize )
      {
         // Each button's natural size is summed along the flow direction, with the largest taken
         // across it. Panel padding is then added, and with a border the control's non-client
         // thickness as well.
         Size preferredSize = new Size(0, 0);

         if( this.Orientation == Orientation.Horizontal )
         {
            foreach( Control control in VisiblePanel.Controls )
            {
               Size buttonSize = control.GetPreferredSize(new Size(1, 1));
               preferredSize.Height = Math.Max(preferredSize.Height, buttonSize.Height);
               preferredSize.Width += buttonSize.Width;
            }
         }
         else
         {
            foreach( Control control in VisiblePanel.Controls )
            {
               Size buttonSize = control.GetPreferredSize(new Size(1, 1));
               preferredSize.Width = Math.Max(preferredSize.Width, buttonSize.Width);
               preferredSize.Height += buttonSize.Height;
            }
         }

         preferredSize.Width = preferredSize.Width + VisiblePanel.Padding.Horizontal;
         preferredSize.Height = preferredSize.Height + VisiblePanel.Padding.Vertical;

         if( BorderStyle != BorderStyle.None )
         {
            preferredSize = preferredSize + this.Size - this.ClientSize;
         }

         return preferredSize;
      }

      #region private methods and properties

      /// <summary>
      /// The value last assigned through BoundValue, and an empty string until then.
      /// </summary>
      private string _initialValue = string.Empty;

      private Orientation _orientation = Orientation.Vertical;
      private RightToLeft _readingOrder = RightToLeft.Inherit;
      private string _toolTipText = string.Empty;
      private RadioButtonGroupItemCollection _items = new RadioButtonGroupItemCollection();
      private IntPtr _HWndToNotify = IntPtr.Zero;

      private void InitializeFlowPanels()
      {
         this.SuspendLayout();

         // Both panels fill the control. Only the one chosen by ReadingOrder is made visible by
         // Populate.
         _flowPanelLTR = new TransparentFlowLayoutPanel();
         _flowPanelLTR.Dock = DockStyle.Fill;
         _flowPanelLTR.RightToLeft = RightToLeft.No;

         _flowPanelRTL = new TransparentFlowLayoutPanel();
         _flowPanelRTL.Dock = DockStyle.Fill;
         _flowPanelRTL.RightToLeft = RightToLeft.Yes;

         this.Controls.Add(_flowPanelLTR);
         this.Controls.Add(_flowPanelRTL);

         this.ResumeLayout();
      }

      private FlowLayoutPanel VisiblePanel
      {
         get
         {
            if( this.ReadingOrder == RightToLeft.Yes )
            {
               return _flowPanelRTL;
            }
            else
            {
               return _flowPanelLTR;
            }
         }
      }

      private FlowLayoutPanel HiddenPanel
      {
         get
         {
            if( this.ReadingOrder == RightToLeft.Yes )
            {
               return _flowPanelLTR;
            }
            else
            {
               return _flowPanelRTL;
            }
         }
      }

      private void RemoveControls( FlowLayoutPanel panel )
      {
         // The first control is removed and disposed on each pass until the panel is empty, so
         // replaced buttons release their handles.
         while( panel.Controls.Count > 0 )
         {
            Control control = panel.Controls[0];
            panel.Controls.RemoveAt(0);
            control.Dispose();
         }
      }

      private void PopulateControls( FlowLayoutPanel panel )
      {
         DataEntryToolTipController dataEntryToolTipController = null;

         // All buttons are built first and swapped in with one AddRange while layout is suspended,
         // so the panel lays out once.
         RadioButton[] radioButtons = new RadioButton[Items.Count];
         int radioButtonIndex = 0;
         foreach( RadioButtonGroupItem item in Items )
         {
            RadioButton radioButton = new RadioButton();
            radioButton.Text = item.Name;
            radioButton.Visible = true;
            radioButton.AutoSize = true;
            radioButton.Padding = new Padding(0);
            radioButton.Margin = new Padding(0);
            // Each button takes its panel's direction, so glyph and text follow the reading order.
            radioButton.RightToLeft = panel.RightToLeft;
            radioButton.UseMnemonic = true;
            radioButton.CheckedChanged += new EventHandler(radioButton_CheckedChanged);
            radioButton.PreviewKeyDown += new PreviewKeyDownEventHandler(radioButton_PreviewKeyDown);
            radioButton.KeyDown += new KeyEventHandler(radioButton_KeyDown);

            // A single tooltip controller is created on the first button and shared by all of
            // them. None is created when the tooltip text is empty.
            if( !String.IsNullOrEmpty(_toolTipText) )
            {
               if( dataEntryToolTipController == null )
               {
                  dataEntryToolTipController = new DataEntryToolTipController();
               }
               dataEntryToolTipController.SetToolTip(radioButton, _toolTipText);
            }

            radioButtons[radioButtonIndex++] = radioButton;
         }

         panel.SuspendLayout();

         RemoveControls(panel);
         panel.Controls.AddRange(radioButtons);

         RecalculatePadding(panel);

         panel.ResumeLayout();

         // show controls last for zindex in controls collection among other components
         foreach( RadioButton rb in panel.Controls )
         {
            rb.Show();
         }
      }

      #region radiobutton event handlers

      void radioButton_PreviewKeyDown( object sender, PreviewKeyDownEventArgs e )
      {
         // Marking Enter as an input key lets it reach KeyDown on the button, instead of being
         // handled as a dialog key.
         if( this._enterMoveNextControl && e.KeyCode == Keys.Return && (e.Modifiers == Keys.None) )
         {
            e.IsInputKey = true;
         }
      }

      void radioButton_KeyDown( object sender, KeyEventArgs e )
      {
         if( this._enterMoveNextControl && e.KeyCode == Keys.Return && (e.Modifiers == Keys.None) )
         {
            e.Handled = true;
            e.SuppressKeyPress = true;
            // Focus moves forward from the whole group to the next tab-stop control, including
            // nested ones, and wraps at the end.
            FindForm().SelectNextControl(this, true, true, true, true);
         }
      }

      void radioButton_CheckedChanged( object sender, EventArgs e )
      {
         try
         {
            System.Windows.Forms.RadioButton pnl = sender as System.Windows.Forms.RadioButton;
            // Only the button that becomes checked raises the event, so unchecking the previously
            // checked button does not raise it a second time.
            if( pnl.Checked )
            {
               if( BoundValueChanged != null )
               {
                  BoundValueChanged(sender, e);
               }
            }
         }
         catch
         {
         }
      }

      #endregion radiobutton event handlers

      /// <summary>
      /// Each button gets left and top padding, and the panel adds the same amounts on its right
      /// and bottom plus 3 on every side when bordered. For example, HorizontalPadding 4 and
      /// VerticalPadding 2 with a border give panel padding of 3, 3, 7 and 5.
      /// </summary>
      private void RecalculatePadding( FlowLayoutPanel panel )
      {
         foreach( Control control in panel.Controls )
         {
            control.Padding = new Padding(this.HorizontalPadding, this.VerticalPadding, 0, 0);
         }

         int borderSize = this.BorderStyle == BorderStyle.None ? 0 : 3;
         panel.Padding = new Padding(borderSize, borderSize, borderSize + this.HorizontalPadding, borderSize + this.VerticalPadding);
      }

      #endregion
   }

   public partial class RadioButtonGroup
   {
      /// <summary> 
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary>
      /// Both panels stay children of the control, and VisiblePanel and HiddenPanel choose between
      /// them by ReadingOrder.
      /// </summary>
      private System.Windows.Forms.FlowLayoutPanel _flowPanelLTR;
      private System.Windows.Forms.FlowLayoutPanel _flowPanelRTL;
      private int _horizontalPadding;
      private int _verticalPadding;
      /// <summary>
      /// The default is None, so RecalculatePadding adds no border space until this is changed.
      /// </summary>
      private System.Windows.Forms.BorderStyle _borderStyle;
      private bool _enterMoveNextControl;
      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Component Designer generated code

      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.SuspendLayout();
         // 
         // RadioButtonGroup
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Name = "RadioButtonGroup";
         this.ResumeLayout(false);

      }

      #endregion
   }
}
