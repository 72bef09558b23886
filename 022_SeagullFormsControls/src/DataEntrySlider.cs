/*
 * Wraps a TrackBar with an optional numeric readout, which is either a read-only Label or an
 * editable NumericUpDown placed left, right, above or below the bar. Property setters forward to
 * the track bar and then call UpdateDisplayControl or UpdateLayout, which work out the bounds of
 * the bar and the readout from the control's size, tick style and display settings. Values move
 * both ways: scrolling copies the bar value into the readout and raises BoundValueChanged, and
 * editing the up/down box clamps the number, pushes it into the bar and raises the same event.
 * BoundValue exposes the value as text, with culture conversion when NumericSettings is set, and
 * UpdateSize shrinks or grows the control to fit its children.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Seagull.Framework;
using Seagull.Data.Formatting;

namespace Seagull.Forms.Controls
{
  public partial class DataEntrySlider : UserControl, IDataEntrySingleBinding, IAutoSizableDataEntryControl, ITransparentControl
  {
    #region properties

    /// <summary>
    /// When null, BoundValue reads and writes in the current culture; when set, its Culture is used
    /// both to format the getter's result and to parse the setter's input.
    /// </summary>
    public NumericTypeFormatterSettings NumericSettings { get; set; }

    /// <summary>
    /// The child currently showing the value: the edit box, the label, or null when DisplayLocation
    /// is None. Only UpdateDisplayControl assigns it, and UpdateLayout and UpdateSize dereference
    /// it whenever a display location is set.
    /// </summary>
    private Control _activeDisplayControl = null;

    /// <summary>
    /// Read by ProcessDialogKey; when true, Enter moves focus onward instead of reaching the base
    /// key handling.
    /// </summary>
    private bool _enterMoveNextControl = false;
    public bool EnterMoveNextControl
    {
      get { return _enterMoveNextControl;  }
      set { _enterMoveNextControl = value; }
    }

    /// <summary>
    /// Orientation decides which axis gets SliderThickness, so the layout is recomputed.
    /// </summary>
    public Orientation Orientation
    {
      get { return _trackBar.Orientation; }
      set
      {
        _trackBar.Orientation = value;
        UpdateLayout();
      }
    }

    /// <summary>
    /// Also applied to the edit box so both children share one range. Layout is rerun because
    /// RequiredDisplayWidth measures the Minimum text.
    /// </summary>
    public int Minimum
    {
      get { return _trackBar.Minimum; }
      set
      {
        _trackBar.Minimum = value;
        _displayEditBox.Minimum = value;
        UpdateLayout();
      }
    }

    /// <summary>
    /// Mirrors Minimum; the Maximum text is the other string measured for the display width.
    /// </summary>
    public int Maximum
    {
      get { return _trackBar.Maximum; }
      set
      {
        _trackBar.Maximum = value;
        _displayEditBox.Maximum = value;
        UpdateLayout();
      }
    }

    /// <summary>
    /// Writes straight to the track bar, which throws when the value is outside Minimum..Maximum;
    /// BoundValue clamps before it gets here. This setter refreshes the readout but raises no
    /// BoundValueChanged itself.
    /// </summary>
    public int Value
    {
      get { return _trackBar.Value; }
      set
      {
        _trackBar.Value = value;
        UpdateDisplayControlValue();
      }
    }

    public int LargeChange
    {
      get { return _trackBar.LargeChange; }
      set { _trackBar.LargeChange = value; }
    }

    public int SmallChange
    {
      get { return _trackBar.SmallChange; }
      set { _trackBar.SmallChange = value; }
    }

    /// <summary>
    /// Tick style changes SliderThickness, so the bar and readout are repositioned.
    /// </summary>
    public TickStyle TickStyle
    {
      get { return _trackBar.TickStyle; }
      set
      {
        _trackBar.TickStyle = value;
        UpdateLayout();
      }
    }

    public int TickFrequency
    {
      get { return _trackBar.TickFrequency; }
      set { _trackBar.TickFrequency = value; }
    }

    private bool _displayEditable = false;
    /// <summary>
    /// Switching this swaps which child is the active display and which child holds the tab stop,
    /// so the full UpdateDisplayControl pass is needed, not just a relayout.
    /// </summary>
    public bool DisplayEditable
    {
      get { return _displayEditable; }
      set
      {
        _displayEditable = value;
        UpdateDisplayControl();
      }
    }

    /// <summary>
    /// With None no readout is shown and the track bar takes the whole control, centred on its
    /// thickness axis.
    /// </summary>
    private LinkedDisplayControlLocation _displayLocation = LinkedDisplayControlLocation.None;
    public LinkedDisplayControlLocation DisplayLocation
    {
      get { return _displayLocation; }
      set
      {
        _displayLocation = value;
        UpdateDisplayControl();
      }
    }

    /// <summary>
    /// Used only when AutoDisplayWidth is false; otherwise the width is measured from text.
    /// </summary>
    private int _displayWidth = 60;
    public int DisplayWidth
    {
      get { return _displayWidth; }
      set
      {
        _displayWidth = value;
        UpdateLayout();
      }
    }

    private bool _autoDisplayWidth = true;
    public bool AutoDisplayWidth
    {
      get { return _autoDisplayWidth; }
      set
      {
        _autoDisplayWidth = value;
        UpdateLayout();
      }
    }

    /// <summary>
    /// Gap in pixels between bar and readout. It is also what SliderThickness returns for a tick
    /// style it does not list.
    /// </summary>
    private int _displayPadding = 0;
    public int DisplayPadding
    {
      get { return _displayPadding; }
      set
      {
        _displayPadding = value;
        UpdateLayout();
      }
    }
    #endregion

    #region derived properties
    /// <summary>
    /// Fixed bar thickness in pixels per tick style: the height in horizontal orientation and the
    /// width in vertical. With ticks on both sides it is 42, so a horizontal bar is 42 pixels tall
    /// whatever the control's height.
    /// </summary>
    protected int SliderThickness
    {
      get
      {
        switch (TickStyle)
        {
          case TickStyle.None:      return 27;
          case TickStyle.TopLeft:   return 33;
          case TickStyle.BottomRight: return 33;
          case TickStyle.Both:        return 42;
          default: return _displayPadding;
        }
      }
    }

    /// <summary>
    /// Applied in UpdateLayout either to the readout, when the bar is thicker than it, or negated
    /// to the bar itself. It only matters for a horizontal bar with the readout beside it; every
    /// other case gives 0.
    /// </summary>
    protected int SliderDisplayVerticalAdjustment
    {
      get
      {
        if (Orientation == Orientation.Horizontal)
        {
          if (DisplayLocation==LinkedDisplayControlLocation.Left || DisplayLocation==LinkedDisplayControlLocation.Right)
          {
						// Notes about the SliderDisplayVerticalAdjustment values.
						// These values were found by trial. Leave them alone.
            switch (TickStyle)
            {
              case TickStyle.None:        return -3;
              case TickStyle.BottomRight: return -6;
              case TickStyle.TopLeft:     return   4;
              case TickStyle.Both:        return  -1;
            }
          }
        }
        return 0;
      }
    }

    /// <summary>
    /// Counterpart of the vertical adjustment for a vertical bar with the readout above or below
    /// it.
    /// </summary>
    protected int SliderDisplayHorizontalAdjustment
    {
      get
      {
        if (Orientation == Orientation.Vertical)
        {
          if (DisplayLocation==LinkedDisplayControlLocation.Above || DisplayLocation==LinkedDisplayControlLocation.Below)
          {
            // Notes about the SliderDisplayHorizontalAdjustment values.
            // These values were found by trial. Leave them alone.
            switch (TickStyle)
            {
              case TickStyle.None:        return -4;
              case TickStyle.BottomRight: return -7;
              case TickStyle.TopLeft:     return  3;
              case TickStyle.Both:        return  0;
            }
          }
        }
        return 0;
      }
    }

    /// <summary>
    /// Takes the wider of the Minimum and Maximum strings in the current Font, so with Minimum -100
    /// and Maximum 50 the width of "-100" wins. Twenty pixels are added for the spin buttons when
    /// editable.
    /// </summary>
    protected int RequiredDisplayWidth
    {
      get
      {
        int Width = 0;

        if (AutoDisplayWidth)
        {
          Width = Math.Max(Width, TextRenderer.MeasureText(Minimum.ToString(), Font).Width);
          Width = Math.Max(Width, TextRenderer.MeasureText(Maximum.ToString(), Font).Width);

          // take the up/down buttons into account if the display is editable
          if (DisplayEditable) 
          {
            Width += 20;
          }
        }
        else Width = _displayWidth;

        return Width;
      }
    }

    /// <summary>
    /// The edit box keeps its own height. The label uses the measured height of one line of text in
    /// the current Font.
    /// </summary>
    protected int RequiredDisplayHeight
    {
      get
      {
        if (DisplayEditable)
        {
          return _displayEditBox.Height;
        }
        else return TextRenderer.MeasureText(Minimum.ToString(), Font).Height;
      }
    }
    #endregion

    #region Constructor
    /// <summary>
    /// After the designer creates the three children, this applies the default None location: both
    /// readouts hidden, tab stop on the bar, bar laid out.
    /// </summary>
    public DataEntrySlider()
    {
      InitializeComponent();

      NumericSettings = null;

      UpdateDisplayControl();
    }
    #endregion

    #region layout

    /// <summary>
    /// Must run whenever DisplayLocation or DisplayEditable changes, because UpdateLayout relies on
    /// _activeDisplayControl matching the location. It picks the active child, copies the font,
    /// colour and enabled state into it, then refreshes the text, tab stops and layout in that
    /// order.
    /// </summary>
    private void UpdateDisplayControl()
    {
      // update visibility
      switch (DisplayLocation)
      {
        case LinkedDisplayControlLocation.None: // no display required
        {
          _displayLabel.Visible = false;
          _displayEditBox.Visible = false;
          _activeDisplayControl = null;
        }
        break;

        case LinkedDisplayControlLocation.Left:
        case LinkedDisplayControlLocation.Right:
        case LinkedDisplayControlLocation.Above:
        case LinkedDisplayControlLocation.Below:
        // Any location not listed above is treated like a visible readout.
        default:
        {
          if (DisplayEditable)
          {
            _displayLabel.Visible = false;
            _displayEditBox.Visible = true;
            _activeDisplayControl = _displayEditBox;
          }
          else
          {
            _displayLabel.Visible = true;
            _displayEditBox.Visible = false;
            _activeDisplayControl = _displayLabel;
          }
        }
        break;
      }

      // update font, colours
      if (_activeDisplayControl != null)
      {
        // Only the active child receives these; the inactive one picks them up when a later switch
        // makes it active.
        this._activeDisplayControl.Font = this.Font;
        this._activeDisplayControl.Enabled = this.Enabled;
        this._activeDisplayControl.ForeColor = this.ForeColor;
      }

      UpdateDisplayControlValue();
      UpdateTabStop();

      UpdateLayout();
    }

    /// <summary>
    /// Builds Target for the bar and DisplayTarget for the readout. Example: a horizontal bar with
    /// no ticks in a 200x100 control, readout Right 25x13, padding 0. The bar becomes 27 high at Y
    /// 36; Adjust is 25, so the bar width drops to 175 and the readout sits at X 175, Y 43. The -3
    /// nudge then moves it to Y 40.
    /// </summary>
    private void UpdateLayout()
    {
      // entire size is the track bar
      Rectangle Target = new Rectangle(0, 0, this.Width, this.Height);
      // The bar gets its fixed thickness and is centred on the other axis, (100-27)/2 = 36 in the
      // example above.
      if (Orientation == Orientation.Horizontal)
      {
        Target.Height = SliderThickness;
        Target.Y = (Height-Target.Height) / 2;
      }
      else
      {
        Target.Width = SliderThickness;
        Target.X = (Width-Target.Width) / 2;
      }

      // prepare for displays
      Rectangle DisplayTarget = new Rectangle(0,0,0,0);

      // if display exists, we need to make adjustments
      if (DisplayLocation != LinkedDisplayControlLocation.None)
      {
        // DisplayTarget starts at the origin with the required size; all later steps only offset
        // it.
        DisplayTarget.Height = RequiredDisplayHeight;
        DisplayTarget.Width = RequiredDisplayWidth;

        // if display is not editable, adjust position if on left or right
        if (!DisplayEditable)
        {
          switch (DisplayLocation)
          {
            case LinkedDisplayControlLocation.Above: 
            case LinkedDisplayControlLocation.Below: 
            {
              // mid-point
              DisplayTarget.Offset((RequiredDisplayWidth-DisplayTarget.Width)/2, 0);
            }
            break;

            case LinkedDisplayControlLocation.Left:
            case LinkedDisplayControlLocation.Right:
            {
              // mid left/right depending on layout
              if (RightToLeft == RightToLeft.Yes)
              {
                DisplayTarget.Offset(RequiredDisplayWidth-DisplayTarget.Width, 0);
              }
            }
            break;
          }
        }

        // Adjust is the room the readout takes along the stacking direction: its height plus
        // padding for Above or Below, and its width plus padding for Left or Right.
        int Adjust = 0;
        switch (DisplayLocation)
        {
          case LinkedDisplayControlLocation.Above: 
          case LinkedDisplayControlLocation.Below: 
          {
            Adjust = DisplayTarget.Height + DisplayPadding;
          }
          break;

          case LinkedDisplayControlLocation.Left:
          case LinkedDisplayControlLocation.Right:
          {
            Adjust = RequiredDisplayWidth + DisplayPadding;
          }
          break;
        }
        
        // adjust the track bar position to allow for display and offset the display here
        if (Orientation == Orientation.Horizontal)
        {
          // For Above or Below, the centred bar shifts by half of Adjust so the bar and readout
          // stay centred together; an Adjust of 20 moves the bar down 10 for Above. For Left or
          // Right, the bar loses Adjust of width, and for Left it also moves right by that amount.
          switch (DisplayLocation)
          {
            case LinkedDisplayControlLocation.Above: 
            { 
              Target.Offset(0, Adjust/2);  
            }
            break;

            case LinkedDisplayControlLocation.Below: 
            { 
              Target.Offset(0, -(Adjust/2));  
            }
            break;

            case LinkedDisplayControlLocation.Left:  
            {
              Target.Width -= Adjust;
              Target.Offset(Adjust, 0);
            }
            break;
            
            case LinkedDisplayControlLocation.Right: 
            {
              Target.Width -= Adjust;
            }
            break;
          }
        }
        else
        {
          // Same scheme with the axes swapped: Above or Below cut the bar's height, while Left or
          // Right shift it by half of Adjust.
          switch (DisplayLocation)
          {
            case LinkedDisplayControlLocation.Above: 
            { 
              Target.Height -= Adjust;
              Target.Offset(0, Adjust);
            }
            break;
            
            case LinkedDisplayControlLocation.Below: 
            { 
              Target.Height -= Adjust;
            }
            break;

            case LinkedDisplayControlLocation.Left:  
            {
              Target.Offset(Adjust/2, 0);  
            }
            break;

            case LinkedDisplayControlLocation.Right: 
            { 
              Target.Offset(-(Adjust/2), 0);  
            }
            break;
          }
        }
        
        // position the display control
        switch (DisplayLocation)
        {
          // The readout is centred across the control's width, with its top Adjust above the bar,
          // which leaves exactly the padding between them.
          case LinkedDisplayControlLocation.Above: 
          {
            DisplayTarget.Offset((Width-RequiredDisplayWidth)/2, Target.Top-Adjust); 
          }
          break;
          
          case LinkedDisplayControlLocation.Below: 
          {
            DisplayTarget.Offset((Width-RequiredDisplayWidth)/2, Target.Bottom + DisplayPadding); 
          }
          break;

          case LinkedDisplayControlLocation.Left:  
          {
            // To the left of the bar, padding included, and centred in the control's height.
            DisplayTarget.Offset(Target.Left-Adjust, (Height-DisplayTarget.Height)/2); 
          }
          break;

          case LinkedDisplayControlLocation.Right: 
          { 
            DisplayTarget.Offset(Target.Right + DisplayPadding, (Height-DisplayTarget.Height)/2); 
          }
          break;
        }

        // When the bar is taller than the readout, the readout takes the nudge. If that pushes its
        // top above the control, both rectangles move down by the overshoot so the readout stays
        // visible. Otherwise the bar moves the opposite way.
        if (Orientation == Orientation.Horizontal)
        {
          if (Target.Height > DisplayTarget.Height)
          {
            DisplayTarget.Offset(0, SliderDisplayVerticalAdjustment);
            if (DisplayTarget.Top < 0)
            {
              int AdjustUp = Math.Abs(DisplayTarget.Top);
              Target.Offset(0, AdjustUp);
              DisplayTarget.Offset(0, AdjustUp);
            }
          }
          else
          {
            Target.Offset(0, -SliderDisplayVerticalAdjustment);
          }
        }
        else
        {
          if (Target.Width > DisplayTarget.Width)
          {
            DisplayTarget.Offset(SliderDisplayHorizontalAdjustment, 0);
          }
          else
          {
            Target.Offset(-SliderDisplayHorizontalAdjustment, 0);
          }
        }
      }

      // set bounds if required
      if (DisplayLocation!=LinkedDisplayControlLocation.None)
      {
        // Bounds are assigned only when they differ. Resizing the label fires
        // _displayLabel_SizeChanged, which calls UpdateLayout again, and this check makes that
        // nested pass assign nothing.
        if (_activeDisplayControl.Bounds != DisplayTarget)
        {
          _activeDisplayControl.Bounds = DisplayTarget;
        }
      }

      if (_trackBar.Bounds != Target)
      {
        _trackBar.Bounds = Target;
      }

      // Aligns the label text toward the bar: right-aligned when on the left, left-aligned when on
      // the right, centred above or below.
      switch (DisplayLocation)
      {
        case LinkedDisplayControlLocation.Above: { _displayLabel.TextAlign = ContentAlignment.MiddleCenter; } break;
        case LinkedDisplayControlLocation.Below: { _displayLabel.TextAlign = ContentAlignment.MiddleCenter; } break;
        case LinkedDisplayControlLocation.Left:  { _displayLabel.TextAlign = ContentAlignment.MiddleRight; } break;
        case LinkedDisplayControlLocation.Right: { _displayLabel.TextAlign = ContentAlignment.MiddleLeft;  } break;
      }
    }

    /// <summary>
    /// Writes the bar value as plain integer text, and only when it differs, so an unchanged value
    /// triggers no text change handling.
    /// </summary>
    private void UpdateDisplayControlValue()
    {
      // update value on linked control if set
      if (_activeDisplayControl != null)
      {
        string Text = _trackBar.Value.ToString();
        if (_activeDisplayControl.Text != Text)
        {
          _activeDisplayControl.Text = Text;
        }
      }
    }

    /// <summary>
    /// Exactly one child carries the control's own TabStop: the edit box when it is shown and
    /// editable, otherwise the track bar. The label never takes part.
    /// </summary>
    private void UpdateTabStop()
    {
      if (DisplayLocation != LinkedDisplayControlLocation.None && DisplayEditable)
      {
        _trackBar.TabStop = false;
        _displayEditBox.TabStop = TabStop;
      }
      else
      {
        _trackBar.TabStop = TabStop;
        _displayEditBox.TabStop = false;
      }
    }

    /// <summary>
    /// Applies to the bar and to whichever readout is active at call time. controller must be
    /// non-null.
    /// </summary>
    public void SetToolTip(string toolTip, DataEntryToolTipController controller)
    {
      controller.SetToolTip(_trackBar, toolTip);
      if (_activeDisplayControl != null)
      {
        controller.SetToolTip(_activeDisplayControl, toolTip);
      }
    }
    #endregion

    #region utility methods
    /// <summary>
    /// Parses as decimal in currentCulture and reformats in newCulture, so "1.5" read as en-US
    /// comes back as "1,5" for de-DE. The input is returned unchanged when both arguments are the
    /// same CultureInfo object or it is null or empty. Text that fails to parse yields an empty
    /// string.
    /// </summary>
    private string ConvertValueCulture(string value, System.Globalization.CultureInfo currentCulture, System.Globalization.CultureInfo newCulture)
    {
      if (currentCulture == newCulture) return value;

      if (string.IsNullOrEmpty(value)) return value;

      decimal NewValue;

      try
      {
        NewValue = decimal.Parse(value, currentCulture);
      }
      catch
      {
        return "";
      }

      string Returned = NewValue.ToString(newCulture);

      return Returned;
    }
    #endregion

    #region events
    // ------------------------------------------------------------------------------

    protected override void OnPaintBackground(PaintEventArgs e) // required for transparency*
    {
      if (BackColor == Color.Transparent)
      {
        DataEntryControlUtility.PaintFormBackground(this, e); // required for transparency - if transparent*
      }
      else
      {
        base.OnPaintBackground(e);
      }
    }

    /// <summary>
    /// Returning true marks Enter as handled. The focus search goes forward, uses tab stops only,
    /// includes nested controls and wraps around.
    /// </summary>
    protected override bool ProcessDialogKey(Keys keyData)
    {
      if (_enterMoveNextControl && keyData == Keys.Enter)
      {
        this.FindForm().SelectNextControl(this, true, true, true, true);

        return true;
      }

      return base.ProcessDialogKey(keyData);
    }

    /// <summary>
    /// Readout size and position depend on the measured text, so a font change is copied into the
    /// active child and followed by a relayout.
    /// </summary>
    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);

      if (_activeDisplayControl != null)
      {
        _activeDisplayControl.Font = this.Font;
        UpdateLayout();
      }
    }

    protected override void OnForeColorChanged(EventArgs e)
    {
      base.OnForeColorChanged(e);

      if (_activeDisplayControl != null)
      {
        _activeDisplayControl.ForeColor = this.ForeColor;
        UpdateLayout();
      }
    }

    /// <summary>
    /// All three children follow Enabled, including the hidden one, so a later switch of display
    /// needs no extra step.
    /// </summary>
    protected override void OnEnabledChanged(EventArgs e)
    {
      base.OnEnabledChanged(e);

      _trackBar.Enabled = Enabled;
      _displayLabel.Enabled = Enabled;
      _displayEditBox.Enabled = Enabled;
    }

    /// <summary>
    /// Re-splits the tab stop between the bar and the edit box after the control's own TabStop
    /// changes.
    /// </summary>
    protected override void OnTabStopChanged(EventArgs e)
    {
      base.OnTabStopChanged (e);

      UpdateTabStop();
    }

    /// <summary>
    /// Any resize of the whole control redistributes space between the bar and the readout.
    /// </summary>
    private void DataEntrySlider_SizeChanged(object sender, EventArgs e)
    {
      UpdateLayout();
    }

    private void _displayLabel_SizeChanged(object sender, EventArgs e)
    {
      UpdateLayout();
    }

    /// <summary>
    /// Fires only for user movement of the bar. The readout is refreshed first, then the event is
    /// raised with the track bar as sender.
    /// </summary>
    private void _trackBar_Scroll(object sender, EventArgs e)
    {
      UpdateDisplayControlValue();

      if (this.BoundValueChanged != null)
      {
        this.BoundValueChanged(sender, e);
      }
    }

    /// <summary>
    /// The cast truncates toward zero. The value is clamped to the bar's range, and the event is
    /// raised, with the edit box as sender, only when the bar value actually changes.
    /// </summary>
    private void _displayTextBox_ValueChanged(object sender, EventArgs e)
    {
      int Value = (int)_displayEditBox.Value;

      // clamp the value to the min/max range
      if (Value < Minimum)
      {
        Value = Minimum;
      }
      if (Value > Maximum)
      {
        Value = Maximum;
      }

      if (_trackBar.Value != Value)
      {
        _trackBar.Value = Value;

        if (this.BoundValueChanged != null)
        {
          this.BoundValueChanged(sender, e);
        }
      }
    }
    #endregion

    #region IDataEntrySingleBinding Members

    // ------------------------------------------------------------------------------
    public event EventHandler BoundValueChanged;

    /// <summary>
    /// Integer text of Value. When NumericSettings is set it is reformatted from the thread's
    /// current culture into NumericSettings.Culture.
    /// </summary>
    public string BoundValue
    {
      get
      {
        string Returned = Value.ToString();

        if (NumericSettings == null)
        {
          return Returned;
        }
        else return ConvertValueCulture(Returned,
          System.Threading.Thread.CurrentThread.CurrentCulture,
          NumericSettings.Culture);
      }
      // Null or empty input becomes 0 clamped into range, so with Minimum 10 and Maximum 50 it
      // gives 10. Otherwise the text is parsed with NumberStyles.Any, truncated toward zero ("7.9"
      // gives 7) and clamped. Text that fails to parse leaves Value unchanged.
      set
      {
        if (string.IsNullOrEmpty(value))
        {
          Value = Math.Max(Minimum, Math.Min(Maximum, 0));
          return;
        }

        System.Globalization.CultureInfo UseCulture =
          (NumericSettings == null)
          ? System.Globalization.CultureInfo.CurrentCulture : NumericSettings.Culture;

        double Number = 0;

        if (double.TryParse(value, System.Globalization.NumberStyles.Any, UseCulture, out Number))
        {
          int Parsed = (int)Number;
          Value = Math.Max(Minimum, Math.Min(Maximum, Parsed));
        }
      }
    }

    #endregion

    #region IAutoSizableDataEntryControl Members

    /// <summary>
    /// Along the bar's axis the control is only ever grown; across it the size is set exactly.
    /// Example: a horizontal bar with ticks on both sides (42), readout Right 30 wide and 13 high,
    /// padding 4. Height becomes max(42, 13) = 42, and Width grows to 76 only if it is smaller.
    /// </summary>
    public void UpdateSize()
    {
      ///
      /// attempt to size this control to fit its children without any empty space
      /// we are manually setting ...Width/..Height only if required for auto sizing
      /// this function is intended to be called from usercontrols that encapsulate
      /// this control and want to resize appropriately at the required size
      /// 
      int TrackbarThickness = SliderThickness;
      // The readout's width, used in both orientations, because a vertical bar with the readout
      // above or below needs at least that much width.
      int DisplayThickness = RequiredDisplayWidth;

      /// track bar orientated horizontally
      if (Orientation == Orientation.Horizontal)
      {
        int WantHeight = TrackbarThickness;
        int WantWidth = TrackbarThickness;

        /// if display is not above/below, use the height of the 
        /// active display control
        switch (DisplayLocation)
        {
          case LinkedDisplayControlLocation.Above:
          case LinkedDisplayControlLocation.Below:
          { 
            WantHeight += DisplayPadding + _activeDisplayControl.Height;
            WantWidth = Math.Max(WantWidth, DisplayThickness);
          } break;  

          case LinkedDisplayControlLocation.Left:
          case LinkedDisplayControlLocation.Right:
          {
            WantHeight = Math.Max(WantHeight, _activeDisplayControl.Height);
            WantWidth += DisplayPadding + DisplayThickness;
          } break;
        }

        Height = WantHeight;
        if (Width < WantWidth)
        {
          Width = WantWidth;
        }
      }
      else
      {
        int WantWidth = TrackbarThickness;
        int WantHeight = TrackbarThickness;

        switch (DisplayLocation)
        {
          case LinkedDisplayControlLocation.Above:
          case LinkedDisplayControlLocation.Below:
          { 
            WantWidth = Math.Max(WantWidth, DisplayThickness);
            WantHeight += DisplayPadding + _activeDisplayControl.Height;
          } break;
            
          case LinkedDisplayControlLocation.Left:
          case LinkedDisplayControlLocation.Right:
          {
            // The vertical side-by-side case asks for one extra pixel of width beyond bar, padding
            // and readout.
            WantWidth += DisplayPadding + DisplayThickness + 1;
            WantHeight = Math.Max(WantHeight, _activeDisplayControl.Height);
          } break;
        }

        Width = WantWidth;
        if (Height < WantHeight)
        {
          Height = WantHeight;
        }
      }

      // Resizing may already have triggered SizeChanged, but layout is rerun explicitly in case
      // neither dimension changed.
      UpdateLayout();
    }

    #endregion
  }
}
