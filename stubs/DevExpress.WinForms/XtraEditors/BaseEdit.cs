// Stand-in for DevExpress WinForms: the editor base classes. An editor is a WinForms control that
// holds an EditValue and shares its settings (Properties) with a repository item.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	/// <summary>Base of the DevExpress controls: look and feel and a tool tip.</summary>
	public class BaseControl : Control
	{
		private static readonly ToolTip _sharedTip = new ToolTip();
		private string _toolTip = string.Empty;

		public BaseControl()
		{
			LookAndFeel = new UserLookAndFeel();
		}

		public UserLookAndFeel LookAndFeel { get; private set; }

		/// <summary>The tool tip shown over this control and its inner controls.</summary>
		public string ToolTip
		{
			get { return _toolTip; }
			set
			{
				_toolTip = value ?? string.Empty;
				SetTip(this);
			}
		}

		public ToolTipController ToolTipController { get; set; }

		private void SetTip(Control c)
		{
			if (ToolTipController != null) ToolTipController.SetToolTip(c, _toolTip);
			else _sharedTip.SetToolTip(c, _toolTip);
			foreach (Control child in c.Controls) SetTip(child);
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			if (_toolTip.Length > 0) SetTip(e.Control);
		}
	}

	/// <summary>Base of all editors.</summary>
	public class BaseEdit : BaseControl
	{
		private RepositoryItem _properties;
		private object _editValue;
		private ErrorProvider _errorProvider;
		private string _errorText = string.Empty;
		private ErrorIconAlignment _errorIconAlignment = ErrorIconAlignment.MiddleRight;
		private BorderStyles _borderStyle;

		public BaseEdit()
		{
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
			BackColor = SystemColors.Window;
			LinkProperties(CreateRepositoryItem());
		}

		protected override Size DefaultSize { get { return new Size(100, 20); } }

		/// <summary>The name under which the editor and its repository item are registered.</summary>
		public virtual string EditorTypeName { get { return "BaseEdit"; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RepositoryItem Properties { get { return _properties; } }

		/// <summary>The edited value. Setting it raises EditValueChanging (which may cancel or change it) and EditValueChanged.</summary>
		public virtual object EditValue
		{
			get { return _editValue; }
			set { SetEditValue(value, false); }
		}

		/// <summary>True once the value has changed since the flag was cleared.</summary>
		public bool IsModified { get; set; }

		/// <summary>An editor's font and text colour are its own or its appearance's, not its
		/// parent's, so a parent that reports the editor's as its own does not loop.</summary>
		public override Font Font
		{
			get { return _font ?? _properties.Appearance.GetFont(null); }
			set { _font = value; base.Font = value; }
		}

		public override Color ForeColor
		{
			get { return !_foreColor.IsEmpty ? _foreColor : !_properties.Appearance.ForeColor.IsEmpty ? _properties.Appearance.ForeColor : SystemColors.WindowText; }
			set { _foreColor = value; base.ForeColor = value; }
		}

		private Font _font;

		private Color _foreColor;

		public bool EnterMoveNextControl { get; set; }

		/// <summary>The bar manager or ribbon whose look the editor's menus follow.</summary>
		public DevExpress.Utils.Menu.IDXMenuManager MenuManager { get; set; }

		public BorderStyles BorderStyle { get { return _borderStyle; } set { _borderStyle = value; PerformLayout(); Invalidate(); } }

		/// <summary>The error shown by an icon beside the editor; empty hides it.</summary>
		public string ErrorText
		{
			get { return _errorText; }
			set
			{
				_errorText = value ?? string.Empty;
				if (_errorProvider == null && _errorText.Length == 0) return;
				if (_errorProvider == null) _errorProvider = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
				_errorProvider.SetIconAlignment(this, _errorIconAlignment);
				_errorProvider.SetError(this, _errorText);
			}
		}

		public ErrorIconAlignment ErrorIconAlignment
		{
			get { return _errorIconAlignment; }
			set { _errorIconAlignment = value; _errorProvider?.SetIconAlignment(this, value); }
		}

		public event EventHandler EditValueChanged;
		public event ChangingEventHandler EditValueChanging;

		/// <summary>Shares the given settings with this editor.</summary>
		internal void LinkProperties(RepositoryItem item)
		{
			if (_properties != null)
			{
				_properties.PropertiesChanged -= Properties_PropertiesChanged;
				if (_properties.OwnerEdit == this) _properties.OwnerEdit = null;
			}
			_properties = item;
			_properties.PropertiesChanged += Properties_PropertiesChanged;
			if (_properties.OwnerEdit == null) _properties.OwnerEdit = this;
			OnPropertiesChanged();
		}

		/// <summary>Creates the settings object registered for EditorTypeName.</summary>
		protected virtual RepositoryItem CreateRepositoryItem()
		{
			EditorClassInfo info = EditorRegistrationInfo.Default.Editors[EditorTypeName];
			return info != null ? (RepositoryItem)Activator.CreateInstance(info.PropertiesType) : new RepositoryItem();
		}

		/// <summary>Sets the value (byUser: typed or picked by the user). Returns false when a handler cancelled the change.</summary>
		protected internal virtual bool SetEditValue(object value, bool byUser)
		{
			if (Equals(_editValue, value)) return true;
			var e = new ChangingEventArgs(_editValue, value);
			OnEditValueChanging(e);
			if (e.Cancel) { OnEditValueRejected(); return false; }
			_editValue = e.NewValue;
			IsModified = true;
			OnEditValueChanged();
			return true;
		}

		/// <summary>Called when a handler cancelled a change, so the display can show the kept value.</summary>
		protected virtual void OnEditValueRejected() { }

		protected virtual void OnEditValueChanging(ChangingEventArgs e)
		{
			_properties.RaiseEditValueChanging(this, e);
			EditValueChanging?.Invoke(this, e);
		}

		protected virtual void OnEditValueChanged()
		{
			Invalidate();
			_properties.RaiseEditValueChanged(this, EventArgs.Empty);
			EditValueChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Applies changed settings to the control.</summary>
		protected virtual void OnPropertiesChanged()
		{
			AppearanceObject a = _properties.Appearance;
			if (a.Options.UseFont) Font = a.GetFont(Font);
			if (a.Options.UseForeColor && !a.ForeColor.IsEmpty) ForeColor = a.ForeColor;
			if (a.Options.UseBackColor && !a.BackColor.IsEmpty) BackColor = a.BackColor;
			Invalidate();
		}

		/// <summary>Validates the value as when the editor loses focus; returns whether it is valid.</summary>
		public virtual bool DoValidate()
		{
			var e = new CancelEventArgs();
			OnValidating(e);
			if (!e.Cancel) OnValidated(EventArgs.Empty);
			return !e.Cancel;
		}

		/// <summary>Layout information of the editor, for callers that measure it.</summary>
		public virtual object GetViewInfo() { return null; }

		/// <summary>The border width drawn around the editor.</summary>
		internal int BorderWidth { get { return _borderStyle == BorderStyles.NoBorder || _properties.BorderStyle == BorderStyles.NoBorder ? 0 : 1; } }

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (BorderWidth > 0) ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
		}

		/// <summary>Moves focus on Enter when EnterMoveNextControl is set.</summary>
		internal bool ProcessEnterMove(Keys keyData)
		{
			if (EnterMoveNextControl && (keyData & Keys.KeyCode) == Keys.Enter && (keyData & (Keys.Control | Keys.Alt)) == 0)
			{
				Control container = Parent;
				while (container != null && !(container is ContainerControl)) container = container.Parent;
				(container ?? Parent)?.SelectNextControl(this, (keyData & Keys.Shift) == 0, true, true, true);
				return true;
			}
			return false;
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			return ProcessEnterMove(keyData) || base.ProcessDialogKey(keyData);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_properties.PropertiesChanged -= Properties_PropertiesChanged;
				_errorProvider?.Dispose();
			}
			base.Dispose(disposing);
		}

		private void Properties_PropertiesChanged(object sender, EventArgs e) { OnPropertiesChanged(); }
	}
}
