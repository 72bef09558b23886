// Stand-in for DevExpress WinForms: the wizard control. It shows one page at a time with Back,
// Next, Finish and Cancel buttons; leaving a page forward validates and commits it.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace DevExpress.XtraWizard
{
	public enum Direction { Forward, Backward }

	/// <summary>A page of a wizard. Text is its title.</summary>
	public class BaseWizardPage : Panel
	{
		public BaseWizardPage() { Visible = false; }

		public event WizardPageValidatingEventHandler PageValidating;
		public event EventHandler PageCommit;
		public event EventHandler PageRollback;

		/// <summary>Whether the wizard header is drawn above the page.</summary>
		internal virtual bool IsInterior { get { return true; } }

		internal bool Validate()
		{
			var e = new WizardPageValidatingEventArgs();
			PageValidating?.Invoke(this, e);
			if (!e.Valid && !string.IsNullOrEmpty(e.ErrorText)) MessageBox.Show(FindForm(), e.ErrorText, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return e.Valid;
		}

		internal void Commit() { PageCommit?.Invoke(this, EventArgs.Empty); }
		internal void Rollback() { PageRollback?.Invoke(this, EventArgs.Empty); }
	}

	/// <summary>An inner page, under the wizard header showing its title and description.</summary>
	public class WizardPage : BaseWizardPage
	{
		private string _description = string.Empty;
		public string DescriptionText { get { return _description; } set { _description = value ?? string.Empty; Parent?.Invalidate(); } }
	}

	/// <summary>An outer page: a banner on the left and large title and texts on the right.</summary>
	public class ExteriorWizardPage : BaseWizardPage
	{
		private string _proceed = string.Empty;

		public ExteriorWizardPage() { SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true); }

		internal override bool IsInterior { get { return false; } }

		public string ProceedText { get { return _proceed; } set { _proceed = value ?? string.Empty; Invalidate(); } }

		/// <summary>The text between the title and ProceedText.</summary>
		internal virtual string BodyText { get { return string.Empty; } }

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			int banner = Math.Min(164, Width / 3);
			using (var b = new SolidBrush(SystemColors.ActiveCaption)) e.Graphics.FillRectangle(b, 0, 0, banner, Height);
			var wizard = Parent as WizardControl;
			Font title = wizard != null && wizard.Appearance.PageTitle.Options.UseFont ? wizard.Appearance.PageTitle.Font : new Font(Font.FontFamily, 14f, FontStyle.Bold);
			Font body = wizard != null && wizard.Appearance.Page.Options.UseFont ? wizard.Appearance.Page.Font : Font;
			int x = banner + 16, w = Math.Max(10, Width - x - 16), y = 16;
			Size s = TextRenderer.MeasureText(e.Graphics, Text, title, new Size(w, int.MaxValue), TextFormatFlags.WordBreak);
			TextRenderer.DrawText(e.Graphics, Text, title, new Rectangle(x, y, w, s.Height), ForeColor, TextFormatFlags.WordBreak);
			y += s.Height + 16;
			TextRenderer.DrawText(e.Graphics, BodyText, body, new Rectangle(x, y, w, Height - y - 40), ForeColor, TextFormatFlags.WordBreak);
			TextRenderer.DrawText(e.Graphics, ProceedText, body, new Rectangle(x, Height - 36, w, 30), ForeColor, TextFormatFlags.WordBreak);
		}
	}

	/// <summary>
	/// A welcome page draws no body text in this stub, because BodyText stays empty, unlike
	/// DevExpress, whose WelcomeWizardPage shows its IntroductionText between the title and
	/// ProceedText.
	/// </summary>
	public class WelcomeWizardPage : ExteriorWizardPage { }

	public class CompletionWizardPage : ExteriorWizardPage
	{
		private string _finish = string.Empty;
		/// <summary>The text shown on the page, usually a summary.</summary>
		public string FinishText { get { return _finish; } set { _finish = value ?? string.Empty; Invalidate(); } }
		internal override string BodyText { get { return _finish; } }
	}

	public class WizardPageCollection : Collection<BaseWizardPage>
	{
		public void AddRange(BaseWizardPage[] pages) { foreach (var p in pages) Add(p); }
	}

	public class WizardAppearanceCollection
	{
		public AppearanceObject Page { get; } = new AppearanceObject();
		public AppearanceObject PageTitle { get; } = new AppearanceObject();
	}

	/// <summary>A command button of the wizard.</summary>
	public class WizardButton
	{
		internal WizardButton(SimpleButton button) { Button = button; }
		public SimpleButton Button { get; private set; }
	}

	public class WizardPageValidatingEventArgs : EventArgs
	{
		public bool Valid { get; set; } = true;
		public string ErrorText { get; set; }
	}

	public delegate void WizardPageValidatingEventHandler(object sender, WizardPageValidatingEventArgs e);

	public class WizardPageChangingEventArgs : CancelEventArgs
	{
		public WizardPageChangingEventArgs(BaseWizardPage prevPage, BaseWizardPage page, Direction direction) { PrevPage = prevPage; Page = page; Direction = direction; }
		public BaseWizardPage PrevPage { get; private set; }
		/// <summary>The page to go to; a handler may choose another.</summary>
		public BaseWizardPage Page { get; set; }
		public Direction Direction { get; private set; }
	}

	public delegate void WizardPageChangingEventHandler(object sender, WizardPageChangingEventArgs e);

	public class WizardCommandButtonClickEventArgs : EventArgs
	{
		public WizardCommandButtonClickEventArgs(BaseWizardPage page) { Page = page; }
		public BaseWizardPage Page { get; private set; }
		/// <summary>Set to stop the wizard's own processing of the click.</summary>
		public bool Handled { get; set; }
	}

	public delegate void WizardCommandButtonClickEventHandler(object sender, WizardCommandButtonClickEventArgs e);

	public class CustomizeCommandButtonsEventArgs : EventArgs
	{
		internal CustomizeCommandButtonsEventArgs(BaseWizardPage page, WizardButton next) { Page = page; NextButton = next; }

		public BaseWizardPage Page { get; private set; }
		public WizardButton NextButton { get; private set; }
	}

	public delegate void WizardCustomizeCommandButtonsEventHandler(object sender, CustomizeCommandButtonsEventArgs e);

	/// <summary>The wizard. Finish and Cancel close the form with OK and Cancel unless a handler cancels.</summary>
	public class WizardControl : Control, ISupportInitialize
	{
		private const int HeaderHeight = 64, ButtonBarHeight = 46;
		private readonly SimpleButton _prev, _next, _finish, _cancel;
		private BaseWizardPage _selected;

		public WizardControl()
		{
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
			Pages = new WizardPageCollection();
			Appearance = new WizardAppearanceCollection();
			LookAndFeel = new UserLookAndFeel();
			_prev = NewButton("< Back", (s, e) => GoBack());
			_next = NewButton("Next >", (s, e) => GoNext());
			_finish = NewButton("Finish", (s, e) => DoFinish());
			_cancel = NewButton("Cancel", (s, e) => DoCancel());
			_finish.DialogResult = DialogResult.OK;
			_cancel.DialogResult = DialogResult.Cancel;
		}

		private SimpleButton NewButton(string text, EventHandler click)
		{
			var b = new SimpleButton { Text = text, Size = new Size(80, 26), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
			b.Click += click;
			Controls.Add(b);
			return b;
		}

		public WizardPageCollection Pages { get; private set; }
		public WizardAppearanceCollection Appearance { get; private set; }
		public UserLookAndFeel LookAndFeel { get; private set; }

		public string NextText { get { return _next.Text; } set { _next.Text = value; } }
		public string PreviousText { get { return _prev.Text; } set { _prev.Text = value; } }
		public string CancelText { get { return _cancel.Text; } set { _cancel.Text = value; } }
		public string FinishText { get { return _finish.Text; } set { _finish.Text = value; } }

		public event WizardPageChangingEventHandler SelectedPageChanging;
		public event WizardCommandButtonClickEventHandler NextClick;
		public event WizardCommandButtonClickEventHandler PrevClick;
		public event CancelEventHandler CancelClick;
		public event WizardCustomizeCommandButtonsEventHandler CustomizeCommandButtons;

		/// <summary>The page shown; the first page until another is chosen.</summary>
		public BaseWizardPage SelectedPage
		{
			get { return _selected ?? (Pages.Count > 0 ? Pages[0] : null); }
			set { ShowPage(value); }
		}

		private bool IsLast(BaseWizardPage page) { return Pages.IndexOf(page) == Pages.Count - 1; }

		private void GoNext()
		{
			BaseWizardPage page = SelectedPage;
			if (page == null) return;
			var click = new WizardCommandButtonClickEventArgs(page);
			NextClick?.Invoke(this, click);
			if (click.Handled || !page.Validate()) return;
			page.Commit();
			int i = Pages.IndexOf(page);
			if (i + 1 < Pages.Count) ChangePage(page, Pages[i + 1], Direction.Forward);
		}

		private void GoBack()
		{
			BaseWizardPage page = SelectedPage;
			if (page == null) return;
			var click = new WizardCommandButtonClickEventArgs(page);
			PrevClick?.Invoke(this, click);
			if (click.Handled) return;
			page.Rollback();
			int i = Pages.IndexOf(page);
			if (i > 0) ChangePage(page, Pages[i - 1], Direction.Backward);
		}

		private void ChangePage(BaseWizardPage from, BaseWizardPage to, Direction direction)
		{
			var e = new WizardPageChangingEventArgs(from, to, direction);
			SelectedPageChanging?.Invoke(this, e);
			if (e.Cancel || e.Page == null) return;
			ShowPage(e.Page);
		}

		/// <summary>
		/// Finish raises no event of its own in this stub, unlike DevExpress, whose WizardControl
		/// raises FinishClick with CancelEventArgs so that a handler can cancel; here only page
		/// validation can keep the form open.
		/// </summary>
		private void DoFinish()
		{
			BaseWizardPage page = SelectedPage;
			Form form = FindForm();
			var e = new CancelEventArgs();
			if (page != null && !page.Validate()) e.Cancel = true;
			else page?.Commit();
			if (e.Cancel && form != null) form.DialogResult = DialogResult.None;
		}

		private void DoCancel()
		{
			var e = new CancelEventArgs();
			CancelClick?.Invoke(this, e);
			Form form = FindForm();
			if (e.Cancel && form != null) form.DialogResult = DialogResult.None;
		}

		private void ShowPage(BaseWizardPage page)
		{
			if (page == null) return;
			_selected = page;
			foreach (BaseWizardPage p in Pages) p.Visible = p == page;
			if (page.Parent != this) Controls.Add(page);
			PerformLayout();
			Invalidate();
			UpdateButtons();
		}

		private void UpdateButtons()
		{
			BaseWizardPage page = SelectedPage;
			bool last = page != null && IsLast(page);
			_prev.Enabled = page != null && Pages.IndexOf(page) > 0;
			_next.Visible = !last;
			_finish.Visible = last;
			Form form = FindForm();
			if (form != null) form.AcceptButton = last ? _finish : _next;
			CustomizeCommandButtons?.Invoke(this, new CustomizeCommandButtonsEventArgs(page, new WizardButton(_next)));
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			BaseWizardPage page = SelectedPage;
			int bottom = Height - ButtonBarHeight;
			if (page != null)
			{
				int top = page.IsInterior ? HeaderHeight : 0;
				page.Bounds = page.IsInterior ? new Rectangle(12, top + 8, Width - 24, bottom - top - 16) : new Rectangle(0, 0, Width, bottom);
				page.Visible = true;
			}
			int x = Width - 12;
			foreach (SimpleButton b in new[] { _cancel, _finish, _next, _prev })
			{
				if (b == null || !b.Visible) continue;
				x -= b.Width;
				b.Location = new Point(x, bottom + (ButtonBarHeight - b.Height) / 2);
				x -= 8;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			int bottom = Height - ButtonBarHeight;
			e.Graphics.DrawLine(SystemPens.ControlDark, 0, bottom, Width, bottom);
			var page = SelectedPage as WizardPage;
			if (page == null) return;
			e.Graphics.FillRectangle(SystemBrushes.Window, 0, 0, Width, HeaderHeight);
			e.Graphics.DrawLine(SystemPens.ControlDark, 0, HeaderHeight, Width, HeaderHeight);
			Font title = Appearance.PageTitle.Options.UseFont ? Appearance.PageTitle.Font : new Font(Font, FontStyle.Bold);
			TextRenderer.DrawText(e.Graphics, page.Text, title, new Rectangle(16, 10, Width - 32, 20), SystemColors.WindowText, TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
			TextRenderer.DrawText(e.Graphics, page.DescriptionText, Font, new Rectangle(28, 32, Width - 44, HeaderHeight - 34), SystemColors.WindowText, TextFormatFlags.WordBreak);
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			ShowPage(SelectedPage);
		}

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { ShowPage(SelectedPage); }
	}
}
