/*
 * Wraps two DevExpress editors, a numeric spin edit and a calculator edit, and shows only one at a
 * time according to ButtonMode; _activeControl points at the visible one. Most getters read from
 * the active editor, while setters write to both so that switching Mode keeps appearance and the
 * last assigned value. Values go in and out as strings in the culture of NumericSettings, or as
 * decimals; fraction-type settings turn the spin edit into a text field that is parsed and
 * formatted with NumericTypeFormatter. Spin arrows and plus/minus presses run through DoIncrement,
 * which reads the current number, steps it by the increment, clamps it to the range and writes it
 * back. Each editor value change notifies the stored window handle and raises BoundValueChanged,
 * and leaving the control clamps the value again.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using System.Threading;


using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Seagull.Framework.Utility;
using Seagull.Data.Formatting;
using Seagull.Forms.Controls;

using DevExpress.XtraEditors.Mask;
namespace Seagull.Forms.Controls
{
  public partial class NumberInputBox : UserControl, IDataEntrySingleBinding, IFocusControl, IAutoSizableDataEntryControl
  {
    #region ButtonMode
    /// <summary>
    /// Mode values are applied by SetActiveControl: Calculator shows calcEdit, every other value
    /// shows numericSpinEdit with a different button set.
    /// </summary>
    public enum ButtonMode
    {
      None,
      VerticalArrows,
      HorizontalArrows,
      PlusMinus,
      Calculator
    }
    #endregion

    #region Private Fields

    /// <summary>
    /// Starts as VerticalArrows, but SetActiveControl is not run by the constructor, so the
    /// designer's button layout stays until Mode or NumericSettings is assigned.
    /// </summary>
    private ButtonMode _mode;
    /// <summary>
    /// Null until InitializeComponent has finished, which is why the Font getter checks it.
    /// </summary>
    private TextEdit _activeControl;
    /// <summary>
    /// Step added or subtracted per spin; for percentage types it is divided by 100 first.
    /// </summary>
    private decimal _increment;
    /// <summary>
    /// Together with _maxValue this defaults to the full decimal range, so nothing is clamped until
    /// MinValue or MaxValue is set.
    /// </summary>
    private decimal _minValue;
    private decimal _maxValue;
    private NumericTypeFormatterSettings _numericSettings;
    /// <summary>
    /// Passed with _HWndToNotify to DataEntryControlUtility.OnControlValueChanged on every editor
    /// value change.
    /// </summary>
    private int _controlID;
    private IntPtr _HWndToNotify;

    #endregion

    #region Constructors

    /// <summary>
    /// Default constructor
    /// </summary>
    public NumberInputBox()
      : base()
    {
      _mode = ButtonMode.VerticalArrows;
      _increment = 0.10M;
      _minValue = decimal.MinValue;
      _maxValue = decimal.MaxValue;
      _controlID = -1;
      _HWndToNotify = IntPtr.Zero;

      CultureSupport.UpdateCurrentUICulture();

      // Creates both editors, so _activeControl can only be assigned after this call.
      InitializeComponent();

      //
      // Initialize to default active control
      //
      _activeControl = this.numericSpinEdit;
    }
    #endregion

    #region Public Properties
    public NumericTypeFormatterSettings NumericSettings
    {
      get
      {
        return _numericSettings;
      }
      set
      {
        // A null value counts as neither fraction nor percentage, so both editors fall back to the
        // Numeric mask.
        _numericSettings = value;
        SetActiveControl();

        if ( IsFractionType( _numericSettings ) )
        {
          // Only the spin edit switches to a RegEx mask and the method returns early, leaving
          // calcEdit's mask type as it was.
          numericSpinEdit.Properties.Mask.MaskType = MaskType.RegEx;
          
          return;
        }

        calcEdit.Properties.Mask.MaskType = MaskType.Numeric;
        numericSpinEdit.Properties.Mask.MaskType = MaskType.Numeric;

      }

    }
    public override RightToLeft RightToLeft
    {
      get
      {
        return base.RightToLeft;
      }
      set
      {
        base.RightToLeft = value;
        try
        {
          // Yes puts the calculator button and every spin edit button on the left side; any other
          // value puts them on the right.
          calcEdit.Properties.Buttons[0].IsLeft             = ( value == RightToLeft.Yes );
          numericSpinEdit.SetButtonAlignment(( value == RightToLeft.Yes ));
        }
        catch( Exception )
        {
          //
          // Some RTL setting won't have the Properties object yet, so 
          // this will fail.  That's safe to ignore.
          //
        }
      }
    }
    public DataEntryControlAlignment Alignment
    {
      get 
      { 
        // Reads from numericSpinEdit whatever the Mode, since both editors always receive the same
        // alignment.
        return DataEntryControlUtility.AlignmentFromDX( numericSpinEdit.Properties.Appearance.TextOptions.HAlignment, RightToLeft );
      }
      set
      {
        // The mapping uses RightToLeft at the moment of assignment; changing RightToLeft later
        // does not recompute the stored HAlignment.
        HorzAlignment h = DataEntryControlUtility.AlignmentToDX( value, RightToLeft );
        calcEdit.Properties.Appearance.TextOptions.HAlignment     = h;
        numericSpinEdit.Properties.Appearance.TextOptions.HAlignment = h;
      }
    }
    public bool IsValidNumber
    {
      get
      {
        try
        {
          // Non-fraction types are always reported valid because their Numeric mask governs input.
          if( !IsFractionType( NumericSettings ) )
          {
            return true;
          }

          string text   = NumericTypeFormatter.ParseFraction(_activeControl.Text);
          // A parse result of "0" for text that is not literally "0" is taken as unparsable input;
          // any exception also yields false.
          if( text == "0" && _activeControl.Text != "0" )
          {
            return false;
          }

          return true;

        }
        catch( Exception )
        {
        }
        return false;
      }
    }
    public string Value
    {
      get
      {
        try
        {
          string strValue = string.Empty;
          // Fraction text, or a plain string EditValue, is read from the displayed text; otherwise
          // EditValue holds a number whose ToString uses the current thread culture, hence the
          // conversion below starts from that culture.
          if (IsFractionType(NumericSettings) || (_activeControl.EditValue is string) )
          {
            strValue = NumericTypeFormatter.ParseFraction(_activeControl.Text);
          }
          else if( _activeControl.EditValue != null )
          {
            //
            // The edit value should always be a number
            //
            strValue = _activeControl.EditValue.ToString();
          }

          //
          // This allows us to return a string when they don't want any input entered
          // in the NumberInputBox for this data entry record
          //
          if( string.IsNullOrEmpty( strValue ) )
          {
            return string.Empty;
          }

          //
          // Check if we need to convert values from the source culture to the current
          // UI culture.
          //
          if( NumericSettings != null )
          {
            // For example, with a German current culture and an invariant settings culture, "12,5"
            // comes back as "12.5".
            return ConvertValueCulture( strValue, Thread.CurrentThread.CurrentCulture, NumericSettings.Culture );
          }
          return strValue;
        }
        catch( Exception )
        {
        }
        return string.Empty;
      }
      set
      {
        //
        // This allows us to assign any string value to the control to
        // show a null instead of a 0.  This is assuming that there will 
        // never be a case where you don't want show a 0.
        //
        if( string.IsNullOrEmpty( value ) )
        {
          // Both editors are cleared so an empty value shows as blank instead of 0.
          calcEdit.EditValue = null;
          numericSpinEdit.EditValue = null;
          return;
        }

        //
        // Try to convert the string to a number
        //
        decimal numVal;
        try
        {
          if( IsFractionType( NumericSettings ) )
          {
            value           = NumericTypeFormatter.ParseFraction( value );
          }
          // Parsing uses NumberStyles.Any in the settings culture; any parse failure clears both
          // editors.
          numVal            = decimal.Parse( value,System.Globalization.NumberStyles.Any, NumericSettings.Culture );
        }
        catch
        {
          //
          // Anything that comes here is bad input, so clear the edit
          // control
          //
          calcEdit.EditValue = null;
          numericSpinEdit.EditValue = null;
          return;
        }

        //
        // Verify it's within the range specified when this control was
        // first setup.  Force it down into the range if needed.
        //
        numVal              = ValidateRange( numVal, _minValue, _maxValue );

        // Non-fraction values go to both editors as decimals; with min 0 and max 10, an input of
        // "15" is stored as 10.
        if( !IsFractionType( NumericSettings ) )
        {
          calcEdit.EditValue  = numVal;
          numericSpinEdit.EditValue = numVal;
          return;
        }
        NumericTypeFormatter formatter  = new NumericTypeFormatter();
        formatter.Settings              = NumericSettings;
        // Fractions are written as text to the spin edit only, so calcEdit keeps its earlier
        // value.
        numericSpinEdit.Text            = formatter.FormatFraction( numVal );
      }
    }
    public decimal DecimalValue
    {
      get
      {
        decimal numVal;
        // Every failure or empty editor gives 0, so a result of 0 cannot be told apart from no
        // input.
        if (IsFractionType(NumericSettings) || (_activeControl.EditValue is string) )
        {
          //
          // We must have a string of the form 1/2 (or something wacko).  
          // Try parsing the fraction from the control's displayed text 
          // (EditValue would just be a generic string type).
          //
          try
          {
            // decimal.Parse without a format provider reads the parsed fraction in the current
            // thread culture.
            numVal = decimal.Parse( NumericTypeFormatter.ParseFraction( _activeControl.Text ) );
          }
          catch (Exception )
          {
            numVal = 0.0M;
          }
        }
        else if( _activeControl.EditValue != null )
        {
          try
          {
            // An unboxing cast only succeeds for a boxed decimal; any other boxed numeric type
            // throws and yields 0.
            numVal = (decimal)_activeControl.EditValue;
          }
          catch (Exception )
          {
            numVal = 0.0M;
          }
        }
        else
        {
          return 0.0M;
        }

        return numVal;
      }
      set
      {
        //
        // Verify it's within the range specified when this control was
        // first setup.  Force it down into the range if needed.
        //
        decimal numVal  = ValidateRange( value, _minValue, _maxValue );

        if( !IsFractionType( NumericSettings ) )
        {
          calcEdit.EditValue = numVal;
          numericSpinEdit.EditValue = numVal;
          return;
        }
        NumericTypeFormatter formatter = new NumericTypeFormatter();
        formatter.Settings             = NumericSettings;
        numericSpinEdit.Text           = formatter.FormatFraction( numVal );
      }
    }
    public ButtonMode Mode
    {
      get
      {
        return _mode;
      }
      set
      {
        // User edits typed into one editor are not copied to the other, so switching Mode shows
        // the other editor's last assigned value.
        _mode = value;
        SetActiveControl();
      }
    }
    public bool ReadOnly
    {
      get
      {
        // Also consulted by both spin handlers, so a read-only control never steps.
        return _activeControl.Properties.ReadOnly;
      }
      set
      {
        calcEdit.Properties.ReadOnly = value;
        numericSpinEdit.Properties.ReadOnly  = value;
      }
    }
    public int MaxLength
    {
      set
      {
        calcEdit.Properties.MaxLength = value;
        numericSpinEdit.Properties.MaxLength = value;
      }
    }
    public decimal MinValue
    {
      set
      {
        // Stored only; the current value is not re-clamped until the next assignment, spin or
        // Leave.
        _minValue   = value;
        
      }
    }
    public decimal MaxValue
    {
      set
      {
        _maxValue = value;
      }
    }
    public double Increment
    {
      set
      {
        // Casting a double outside the decimal range, or NaN, throws OverflowException here.
        _increment = (decimal)value;
      }
    }
    public override Color BackColor
    {
      get
      {
        // Color, font, tooltip and similar properties follow one pattern: read from the active
        // editor, write to both.
        return _activeControl.BackColor;
      }
      set
      {
        calcEdit.BackColor = value;
        numericSpinEdit.BackColor = value;
      }
    }
    public override Color ForeColor
    {
      get
      {
        return _activeControl.ForeColor;
      }
      set
      {
        calcEdit.ForeColor = value;
        numericSpinEdit.ForeColor = value;
      }
    }
    public override Font Font
    {
      get
      {
        // Mono scales a container control on ResumeLayout, while InitializeComponent runs and
        // before _activeControl is set.
        return _activeControl == null ? base.Font : _activeControl.Font;
      }
      set
      {
        calcEdit.Font = value;
        numericSpinEdit.Font = value;
      }
    }
    public override string Text
    {
      get
      {
        // Returns a single space rather than an empty string when the active editor is empty.
        return ( string.IsNullOrEmpty( _activeControl.Text ) ) ? " " : _activeControl.Text;
      }
    }
    public bool TabStop
    {
      get
      {
        return base.TabStop;
      }
      set
      {
        // Applied to this container and both editors so tab order behaves the same in every Mode.
        base.TabStop  = value;
        calcEdit.TabStop = value;
        numericSpinEdit.TabStop  = value;
      }
    }
    public bool EnterMoveNextControl
    {
      get
      {
        return _activeControl.EnterMoveNextControl;
      }
      set
      {
        calcEdit.EnterMoveNextControl = value;
        numericSpinEdit.EnterMoveNextControl = value;
      }
    }
    public string ToolTip
    {
      get
      {
        return _activeControl.ToolTip;
      }
      set
      {
        calcEdit.ToolTip = value;
        numericSpinEdit.ToolTip = value;
      }
    }
    public bool ContainsFocus
    {
      get
      {
        return _activeControl.ContainsFocus;
      }
    }
    public string Mask
    {
      get
      {
        return _activeControl.Properties.Mask.EditMask;
      }
      set
      {
        // For fraction types the spin edit's mask type is RegEx, so the same string is interpreted
        // as a regular expression there but as a numeric mask in calcEdit.
        calcEdit.Properties.Mask.EditMask = value;
        numericSpinEdit.Properties.Mask.EditMask = value;
      }
    }
    public bool AllowNullInput
    {
      set
      {
        calcEdit.Properties.AllowNullInput = ( value ) ? DefaultBoolean.True : DefaultBoolean.False;
        numericSpinEdit.Properties.AllowNullInput = (value) ? DefaultBoolean.True : DefaultBoolean.False;
      }
    }

    #endregion

    #region IMFDataEntryControl Implementation

    public int ControlID
    {
      get
      {
        return _controlID;
      }
      set
      {
        _controlID = value;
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

    #endregion

    #region Single Binding Support

    /// <summary>
    /// Raised from either editor's change handler with the inner editor as sender, not this
    /// control.
    /// </summary>
    public event EventHandler BoundValueChanged;

    public string BoundValue
    {
      // Goes through Value, so culture conversion, fraction parsing and range clamping all apply
      // to bound data.
      get { return Value;  }
      set { Value = value; }
    }

    #endregion

    #region Focus Control Implementation

    public bool ChangeFocusByArrowKeys
    {
      get;
      set;
    }

    public bool ChangeFocusAtMaxLength
    {
      get;
      set;
    }

    public bool ChangeFocusAfterScan
    {
      get;
      set;
    }

    public FocusController FocusController
    {
      get;
      set;
    }

    public void AttachFocusController()
    {
      // Receives the editor that is active at the time of the call, so Mode should be set before
      // attaching.
      FocusController = new FocusController(this, _activeControl);

      // Allow the element to receive vertical arrow key events if it's
      // the Calculator.
      if (this.Mode != ButtonMode.Calculator )
      {
        FocusController.AllowVerticalArrows = false;
      }
    }
    #endregion

    #region Sizing Implentation

    public void UpdateSize()
    {
      // Height follows the active editor; width is only ever raised to the minimum, never reduced.
      this.Height = _activeControl.Height;

      int minWidth = DataEntryControlUtility.GetInputControlMinimumWidth(this, true);
      if (this.Width < minWidth)
      {
        this.Width = minWidth;
      }
    }

    #endregion

    #region Private Methods
    private bool IsFractionType( NumericTypeFormatterSettings settings )
    {
      if( settings == null ) 
      {
        return false;
      }
      return ( settings.Type == NumericType.FractionType );
    }
    private bool IsPercentageType( NumericTypeFormatterSettings settings )
    {
      if( settings == null ) 
      {
        return false;
      }
      return ( settings.Type == NumericType.PercentageType );
    }
    /// <summary>
    /// Clamps v into [min, max]: with min 0 and max 10, -3 gives 0, 12 gives 10, 5 gives 5; because
    /// min is checked first, a value below min returns min even when min exceeds max.
    /// </summary>
    private decimal ValidateRange( decimal v, decimal min, decimal max )
    {
      if( v < min )
      {
        return min;
      }
      if( v > max )
      {
        return max;
      }
      return v;
    }
    private string ConvertValueCulture( string value, CultureInfo currentCulture, CultureInfo newCulture )
    {
      // CultureInfo has no equality operator, so this is a reference comparison and distinct
      // instances of the same culture still convert.
      if( currentCulture == newCulture ) 
      {
        return value;
      }

      if( string.IsNullOrEmpty( value ) )
      {
        return value;
      }

      decimal currencyVal;
      try
      {
         // Uses the default number style, so group separators are accepted; "1.234,5" in de-DE
         // becomes "1234.5" in en-US, while a parse failure gives an empty string.
         currencyVal = decimal.Parse( value, currentCulture );
      }
      catch
      {
        return "";
      }

      return currencyVal.ToString( newCulture );

    }

    private void SetActiveControl()
    {
      // An unlisted value falls to the default branch and leaves visibility and _activeControl
      // unchanged.
      switch ( _mode )
      {
        case ButtonMode.None:

          calcEdit.Visible = false;
          numericSpinEdit.Visible  = true;
          numericSpinEdit.HideButtons();
          _activeControl = numericSpinEdit;
          break;

        case ButtonMode.VerticalArrows:

          calcEdit.Visible         = false;
          numericSpinEdit.Visible  = true;
          // Vertical and horizontal modes share the same spin button; only SpinStyle differs.
          numericSpinEdit.Properties.SpinStyle = DevExpress.XtraEditors.Controls.SpinStyles.Vertical;
          numericSpinEdit.ShowSpinButtons();
          _activeControl           = numericSpinEdit;
          break;

        case ButtonMode.HorizontalArrows:

          calcEdit.Visible         = false;
          numericSpinEdit.Visible  = true;
          numericSpinEdit.Properties.SpinStyle = DevExpress.XtraEditors.Controls.SpinStyles.Horizontal;
          numericSpinEdit.ShowSpinButtons();

          _activeControl = numericSpinEdit;
          break;

        case ButtonMode.PlusMinus:

          calcEdit.Visible         = false;
          numericSpinEdit.Visible  = true;
          numericSpinEdit.ShowPlusMinusButtons();

          _activeControl = numericSpinEdit;
          break;

        case ButtonMode.Calculator:

          // Calculator mode does not touch the spin edit's buttons, since that editor is hidden.
          calcEdit.Visible         = true;
          numericSpinEdit.Visible  = false;
          _activeControl = calcEdit;
          break;

        default:
          //
          // We should never get here.
          //
          break;
      }
    }

    #endregion

    #region Event Handlers
    private void DoIncrement(object sender, bool up)
    {
      try
      {
        // Sender is the spin edit that raised the event; if it is not a BaseSpinEdit the null
        // dereference is caught and nothing changes.
        BaseSpinEdit edit = sender as BaseSpinEdit;
        decimal numVal = 0.0M;

        // If we've got a fraction type, the text will look like 1/2
        // in the edit control.  Validate it and get the decimal value
        // behind it
        if (IsFractionType(NumericSettings))
        {
          string text = edit.Text;

          if (!string.IsNullOrEmpty(text))
          {
            string strNumVal = NumericTypeFormatter.ParseFraction(text);
            numVal = decimal.Parse(strNumVal);
          }
        }
        else // Holy moly, we've got a real number (gasp)
        {
          object editVal = edit.EditValue;
          if (editVal != null)
          {
            if (editVal is decimal)
            {
              numVal = (decimal)editVal;
            }
            else
            {
              // Non-decimal edit values are parsed from their text in the current thread culture.
              numVal = decimal.Parse(editVal.ToString());
            }
          }
        }

        // OK now that we got the number out, we can modify it, doesn't matter
        // what type.
        decimal newNum = (up) ? _increment : (-1 * _increment);

        //
        // Percentages are inputted as a whole number, they're stored in SDR
        // as 99.5% which translates to .995
        //
        if (IsPercentageType(NumericSettings))
        {
          // With the default increment 0.10, a percentage stored as 0.995 steps up to 0.996.
          newNum /= 100.0M;
        }

        // For a plain number, 2.5 stepped up by 0.10 becomes 2.6, then clamped to the range.
        numVal = ValidateRange(numVal + newNum, _minValue, _maxValue);

        //
        // Reassign the final result
        //
        if (IsFractionType(NumericSettings))
        {
          NumericTypeFormatter formatter = new NumericTypeFormatter();
          formatter.Settings = NumericSettings;
          edit.Text = formatter.FormatFraction(numVal);
        }
        else
        {
          edit.EditValue = numVal;
        }
      }
      catch( Exception )
      {
      }
    }
    #endregion

    #region EventHandlers
    private void baseSpinEdit_Properties_Spin(object sender, DevExpress.XtraEditors.Controls.SpinEventArgs e)
    {
      if (!ReadOnly)
      {
        DoIncrement(sender, e.IsSpinUp);
      }
      // Always marked handled so the editor's own spin logic never runs, even when read-only.
      e.Handled = true;
    }
    private void baseSpinEdit_Properties_ButtonPressed( object sender,ButtonPressedEventArgs e )
    {
      if (ReadOnly)
      {
        return;
      }
      // Any pressed button whose kind is not Plus counts as a step down.
      DoIncrement(sender, e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Plus);
    }
    private void BtNumberControl_Leave( object sender, EventArgs e )
    {
      //
      // They may have changed the edit value to something outside
      // the allowable range.  Force it back in bounds
      //
      if( string.IsNullOrEmpty( Value ) || !IsValidNumber )
      {
        return;
      }
      // Rewriting through DecimalValue clamps a typed out-of-range value and, for fractions,
      // reformats the text.
      DecimalValue      = ValidateRange( DecimalValue, _minValue, _maxValue );
    }
    private void calcEdit_Properties_EditValueChanged(object sender, EventArgs e)
    {
      // For non-fraction values the Value and DecimalValue setters write both editors, so this
      // handler and the spin edit's handler can each fire for one assignment.
      DataEntryControlUtility.OnControlValueChanged( _HWndToNotify, _controlID );
      if (BoundValueChanged != null)
      {
        BoundValueChanged(sender, e);
      }
    }

    private void numericSpinEdit_EditValueChanged(object sender, EventArgs e)
    {
      DataEntryControlUtility.OnControlValueChanged( _HWndToNotify, _controlID );
      if (BoundValueChanged != null)
      {
        BoundValueChanged(sender, e);
      }
    }


    private void calcEdit_Spin( object sender, SpinEventArgs e )
    {
      // Suppresses spinning in calculator mode, so that editor's value is never stepped.
      e.Handled = true;
    }

    
    #endregion

  }

}
