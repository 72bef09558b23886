using System;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using System.ComponentModel;
using DevExpress.XtraGrid.Columns;
using System.Windows.Forms;

namespace Seagull.Forms.Controls
{
  /// <summary>
  /// Edit control for combining a text box with spin button type functionality.  Spin button type functionality
  /// is either up/down arrows or plus minus buttons.
  /// </summary>
  public class BtNumericSpinEdit : BaseSpinEdit
  {
    #region BtNumericSpinEdit Constants
    /// <summary>
    /// These indices follow the button order in the designer: default button, then Plus, then
    /// Minus. Reordering the buttons there breaks every method below.
    /// </summary>
    private const int ButtonIndexSpin   = 0;

		private const int ButtonIndexPlus   = 1;
		private const int ButtonIndexMinus  = 2;

		#endregion

		#region Constructors
		static BtNumericSpinEdit()
		{
			// Registration runs before the first instance is created, so EditorTypeName resolves
			// to the repository item type below.
			RepositoryItemBtNumericSpinEdit.Register();
		}
		#endregion

		#region Public Methods
    /// <summary>
    /// Setup the button properties for showing vertical arrow spin buttons
    /// </summary>
		public void ShowSpinButtons()
		{
			// The spin direction is set by the caller through SpinStyle; this method only toggles
			// visibility.
			Properties.Buttons[ButtonIndexSpin].Visible    = true;
			Properties.Buttons[ButtonIndexPlus].Visible    = false;
			Properties.Buttons[ButtonIndexMinus].Visible   = false;
		}
    /// <summary>
    /// Setup the button properties for showing the plus-minus buttons
    /// </summary>
		public void ShowPlusMinusButtons()
		{
			Properties.Buttons[ButtonIndexSpin].Visible    = false;
			Properties.Buttons[ButtonIndexPlus].Visible    = true;
			Properties.Buttons[ButtonIndexMinus].Visible   = true;
		}
    /// <summary>
    /// Hides all buttons so that only the text box is visible
    /// </summary>
		public void HideButtons()
		{
			Properties.Buttons[ButtonIndexSpin].Visible    = false;
			Properties.Buttons[ButtonIndexPlus].Visible    = false;
			Properties.Buttons[ButtonIndexMinus].Visible   = false;
		}
    /// <summary>
    /// Sets the alignment for whatever buttons are visible on the control to
    /// either the left or right
    /// </summary>
    /// <param name="left">true = align buttons on the left
    //                     false = align buttons on the right</param>
    public void SetButtonAlignment( bool left )
    {
      Properties.Buttons[ButtonIndexSpin].IsLeft  = left;
      Properties.Buttons[ButtonIndexPlus].IsLeft  = left;
      Properties.Buttons[ButtonIndexMinus].IsLeft = left;
    }
		#endregion

		#region Public Properties
		public override string EditorTypeName
		{
			get { return RepositoryItemBtNumericSpinEdit.BtNumericEditName; }
		}

    /// <summary>
    /// Property to get access to the underlying RepositoryItemBtNumericSpinEdit
    /// object
    /// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new RepositoryItemBtNumericSpinEdit Properties
		{
			// The "as" cast gives null if the repository item is of another type. Registering
			// under BtNumericEditName makes it this type.
			get { return base.Properties as RepositoryItemBtNumericSpinEdit; }
		}
		#endregion

    #region Event Handlers
    /// <summary>
    /// Any time that the control text changes, we need to force a redraw
    /// of the control in order for the mask to change to markings which indicate
    /// valid/invalid input.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);
      foreach ( Control c in this.Controls )
      {
        // Every child control is repainted as well as this one.
        c.Invalidate();
      }
    }
    #endregion

	}


	#region BtNumericEdit

	public class RepositoryItemBtNumericSpinEdit : RepositoryItemBaseSpinEdit
	{
		/// <summary>
		/// This name links the editor and its repository item in the registry; both EditorTypeName
		/// overrides must return it.
		/// </summary>
		public const string BtNumericEditName = "RepositoryItemBtNumericSpinEdit";

    #region Public Properties
		public override string EditorTypeName
		{
			get { return BtNumericEditName; }
		}
    #endregion

    #region Constructors
    static RepositoryItemBtNumericSpinEdit()
		{
			Register();
		}
		public static void Register()
		{
			EditorRegistrationInfo.Default.Editors.Add( new EditorClassInfo( BtNumericEditName, typeof(BtNumericSpinEdit), typeof(RepositoryItemBtNumericSpinEdit), typeof(BaseSpinEditViewInfo), new ButtonEditPainter(), true, null ));
		}
		#endregion
    
	}

	#endregion
}
