using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using System.ComponentModel;

namespace Seagull.Forms.Controls
{
  /// <summary>
  /// Skinned SimpleButton whose MinimumSize follows its text and font, so it can grow but never
  /// shrink below its content.
  /// </summary>
  public class DataEntryButton : DevExpress.XtraEditors.SimpleButton, ITransparentControl
  {
    /// <summary>
    /// Constructor sets a few defaults.  This may need to be removed in order for the user 
    /// to be able to change look and feels at the data entry page level.
    /// </summary>
    public DataEntryButton()
      : base()
    {
      // Opting out of the default look and feel so the skin set here applies whatever the
      // application default is.
      this.LookAndFeel.UseDefaultLookAndFeel = false;
      this.LookAndFeel.Style = LookAndFeelStyle.Skin;
      this.LookAndFeel.SkinName = "Seven Classic";

      this.SetStyle(ControlStyles.OptimizedDoubleBuffer, false);      
    }

    /// <summary>
    /// Public read/write access to the buttons type
    /// </summary>
    public DataEntryButtonType ButtonType { get; set; }

    /// <summary>
    /// Overriden to force the button to resize
    /// </summary>    
    [DefaultValue(typeof(Font), "Microsoft Sans Serif, 8.25pt")]
    public override Font Font
    {
      get
      {
        return base.Font;
      }
      set
      {
        base.Font = value;

        UpdateMinimumSize();
      }
    }

    /// <summary>
    /// Overriden to resize
    /// </summary>
    /// <param name="e">Evenargs</param>
    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);

      UpdateMinimumSize();
    }
    /// <summary>
    /// Overriden to resize
    /// </summary>
    /// <param name="e">Evenargs</param>
    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);

      UpdateMinimumSize();
    }

    /// <summary>
    /// Helper to resize the button
    /// </summary>
    private void UpdateMinimumSize()
    {
      // CalcBestSize reflects the current text and font. Used as MinimumSize, it makes any smaller
      // Size be raised to fit.
      this.MinimumSize = this.CalcBestSize();
    }
  }
}
