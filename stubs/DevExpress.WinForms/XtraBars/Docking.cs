// Stand-in for DevExpress WinForms: dock panels. A panel docks to a side of its form with a caption
// bar and a close button; dragging its inner edge resizes it (with the manager's sizing events).
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Win32;

namespace DevExpress.XtraBars.Docking
{
	/// <summary>
	/// Dock panels here are plain WinForms panels placed with DockStyle, and a floating panel is
	/// moved into a tool window form. The manager only relays the closing and sizing events its
	/// panels raise and keeps a pipe-separated layout per panel in the registry.
	/// </summary>
	public enum DockingStyle { Float, Top, Bottom, Left, Right, Fill }

	public enum DockVisibility { Visible, Hidden, AutoHide }

	public class DockPanelEventArgs : EventArgs
	{
		public DockPanelEventArgs(DockPanel panel) { Panel = panel; }
		public DockPanel Panel { get; private set; }
	}

	public delegate void DockPanelEventHandler(object sender, DockPanelEventArgs e);

	public class StartSizingEventArgs : CancelEventArgs
	{
		public StartSizingEventArgs(DockPanel panel) { Panel = panel; }
		public DockPanel Panel { get; private set; }
	}

	public delegate void StartSizingEventHandler(object sender, StartSizingEventArgs e);

	public class SizingEventArgs : CancelEventArgs
	{
		public SizingEventArgs(DockPanel panel, Size newSize) { Panel = panel; NewSize = newSize; }
		public DockPanel Panel { get; private set; }
		public Size NewSize { get; private set; }
	}

	public delegate void SizingEventHandler(object sender, SizingEventArgs e);

	public class EndSizingEventArgs : EventArgs
	{
		public EndSizingEventArgs(DockPanel panel, bool canceled) { Panel = panel; Canceled = canceled; }
		public DockPanel Panel { get; private set; }
		/// <summary>True when a Sizing handler cancelled a step of the drag.</summary>
		public bool Canceled { get; private set; }
	}

	public delegate void EndSizingEventHandler(object sender, EndSizingEventArgs e);

	public class DockingOptions
	{
		public bool HideImmediatelyOnAutoHide { get; set; }
		public bool ShowAutoHideButton { get; set; } = true;
		public bool ShowMaximizeButton { get; set; } = true;
	}

	/// <summary>The area of a dock panel holding its content.</summary>
	public class ControlContainer : Panel
	{
		public ControlContainer() { Dock = DockStyle.Fill; }
	}

	/// <summary>A panel docked to a side of the form.</summary>
	public class DockPanel : Panel
	{
		private const int CaptionHeight = 20, Grip = 5;
		private readonly Panel _caption;
		private readonly Label _title;
		private DockingStyle _dock = DockingStyle.Left;
		private DockVisibility _visibility = DockVisibility.Visible;
		private Form _floatForm;
		private bool _sizing, _sizingCanceled;
		private Point _sizingStart;
		private Size _sizingOriginal;

		public DockPanel()
		{
			_caption = new Panel { Dock = DockStyle.Top, Height = CaptionHeight, BackColor = SystemColors.InactiveCaption };
			_title = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, ForeColor = SystemColors.InactiveCaptionText };
			// The caption bar only ever has a close button. DockingOptions is never read, so no
			// auto-hide or maximize button appears, unlike DevExpress, where these options show
			// such buttons.
			var close = new Button { Text = "\u00d7", Dock = DockStyle.Right, Width = CaptionHeight, FlatStyle = FlatStyle.Flat, TabStop = false };
			close.FlatAppearance.BorderSize = 0;
			close.Click += (s, e) => Close();
			_caption.Controls.Add(_title);
			_caption.Controls.Add(close);
			Controls.Add(_caption);
			Padding = new Padding(0, 0, Grip, 0);
			ID = Guid.NewGuid();
		}

		public DockManager DockManager { get; internal set; }
		public Guid ID { get; set; }
		public Size FloatSize { get; set; } = new Size(200, 300);
		internal Point FloatLocation { get; set; }
		public Size OriginalSize { get; set; }
		public Form FloatForm { get { return _floatForm; } }

		/// <summary>The content area, when the panel has one.</summary>
		public ControlContainer ControlContainer
		{
			get { foreach (Control c in Controls) if (c is ControlContainer cc) return cc; return null; }
		}

		public override string Text { get { return base.Text; } set { base.Text = value; if (_title != null) _title.Text = value; } }

		/// <summary>The side the panel docks to, or Float for a floating window.</summary>
		public new DockingStyle Dock
		{
			get { return _dock; }
			set
			{
				_dock = value;
				if (value == DockingStyle.Float) { MakeFloat(); return; }
				if (_floatForm != null) DockBack();
				base.Dock = value == DockingStyle.Top ? DockStyle.Top : value == DockingStyle.Bottom ? DockStyle.Bottom : value == DockingStyle.Right ? DockStyle.Right : value == DockingStyle.Fill ? DockStyle.Fill : DockStyle.Left;
				Padding = value == DockingStyle.Right ? new Padding(Grip, 0, 0, 0) : value == DockingStyle.Top ? new Padding(0, 0, 0, Grip) : value == DockingStyle.Bottom ? new Padding(0, Grip, 0, 0) : value == DockingStyle.Fill ? Padding.Empty : new Padding(0, 0, Grip, 0);
			}
		}

		public DockVisibility Visibility
		{
			get { return _visibility; }
			set
			{
				_visibility = value;
				// AutoHide is treated like Visible, so the panel stays shown in place. DevExpress
				// collapses an auto-hidden panel to a tab on the form's edge.
				bool show = value != DockVisibility.Hidden;
				if (_floatForm != null) _floatForm.Visible = show; else Visible = show;
			}
		}

		/// <summary>Hides the panel and raises the manager's ClosedPanel.</summary>
		public void Close()
		{
			// Only ClosedPanel is raised. DevExpress first raises a cancellable ClosingPanel,
			// which this code has no counterpart for.
			Visibility = DockVisibility.Hidden;
			DockManager?.RaiseClosedPanel(this);
		}

		private void MakeFloat()
		{
			Control host = Parent;
			if (_floatForm == null)
			{
				_floatForm = new Form { FormBorderStyle = FormBorderStyle.SizableToolWindow, ShowInTaskbar = false, Text = Text, StartPosition = FormStartPosition.Manual };
				_floatForm.FormClosing += (s, e) => { if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; Close(); } };
			}
			_floatForm.ClientSize = FloatSize;
			_floatForm.Location = FloatLocation;
			base.Dock = DockStyle.Fill;
			Padding = Padding.Empty;
			_floatForm.Controls.Add(this);
			if (_visibility != DockVisibility.Hidden) _floatForm.Show(host?.FindForm());
			OnDockChanged(EventArgs.Empty);
		}

		private void DockBack()
		{
			Form f = _floatForm;
			_floatForm = null;
			Control host = DockManager?.Form;
			FloatSize = f.ClientSize;
			FloatLocation = f.Location;
			host?.Controls.Add(this);
			f.Dispose();
		}

		/// <summary>Content added to the panel goes into its container.</summary>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			ControlContainer container = ControlContainer;
			if (e.Control is ControlContainer) { e.Control.BringToFront(); return; }
			if (container != null && e.Control != _caption) container.Controls.Add(e.Control);
		}

		#region Sizing by the inner edge

		private bool OnGrip(Point p)
		{
			switch (_dock)
			{
				case DockingStyle.Left: return p.X >= Width - Grip;
				case DockingStyle.Right: return p.X < Grip;
				case DockingStyle.Top: return p.Y >= Height - Grip;
				case DockingStyle.Bottom: return p.Y < Grip;
			}
			return false;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (!_sizing)
			{
				Cursor = OnGrip(e.Location) ? (_dock == DockingStyle.Left || _dock == DockingStyle.Right ? Cursors.VSplit : Cursors.HSplit) : Cursors.Default;
				return;
			}
			Point p = PointToScreen(e.Location);
			int dx = p.X - _sizingStart.X, dy = p.Y - _sizingStart.Y;
			Size size = _sizingOriginal;
			if (_dock == DockingStyle.Left) size.Width += dx;
			else if (_dock == DockingStyle.Right) size.Width -= dx;
			else if (_dock == DockingStyle.Top) size.Height += dy;
			else if (_dock == DockingStyle.Bottom) size.Height -= dy;
			var args = new SizingEventArgs(this, size);
			DockManager?.RaiseSizing(args);
			if (args.Cancel) { _sizingCanceled = true; return; }
			Size = size;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left || !OnGrip(e.Location)) return;
			var args = new StartSizingEventArgs(this);
			DockManager?.RaiseStartSizing(args);
			if (args.Cancel) return;
			_sizing = true;
			_sizingCanceled = false;
			_sizingStart = PointToScreen(e.Location);
			_sizingOriginal = Size;
			Capture = true;
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (!_sizing) return;
			_sizing = false;
			Capture = false;
			DockManager?.RaiseEndSizing(new EndSizingEventArgs(this, _sizingCanceled));
		}

		#endregion
	}

	public class DockPanelCollection : Collection<DockPanel>
	{
		private readonly DockManager _manager;
		internal DockPanelCollection(DockManager manager) { _manager = manager; }
		public void AddRange(DockPanel[] panels) { foreach (var p in panels) Add(p); }
		protected override void InsertItem(int index, DockPanel item) { base.InsertItem(index, item); item.DockManager = _manager; }
	}

	public class StringList : Collection<string>
	{
		public void AddRange(string[] items) { foreach (var s in items) Add(s); }
	}

	/// <summary>Manages the dock panels of a form.</summary>
	public class DockManager : Component, ISupportInitialize
	{
		private int _updateCount;

		public DockManager()
		{
			RootPanels = new DockPanelCollection(this);
			TopZIndexControls = new StringList();
			DockingOptions = new DockingOptions();
		}

		public DockManager(IContainer container) : this() { container?.Add(this); }

		public ContainerControl Form { get; set; }
		public BarAndDockingController Controller { get; set; }
		public DockPanelCollection RootPanels { get; private set; }
		/// <summary>Type names of controls kept outside the dock panels.</summary>
		public StringList TopZIndexControls { get; private set; }
		public DockingOptions DockingOptions { get; private set; }

		public event DockPanelEventHandler ClosedPanel;
		public event StartSizingEventHandler StartSizing;
		public event SizingEventHandler Sizing;
		public event EndSizingEventHandler EndSizing;

		internal void RaiseClosedPanel(DockPanel panel) { ClosedPanel?.Invoke(this, new DockPanelEventArgs(panel)); }
		internal void RaiseStartSizing(StartSizingEventArgs e) { StartSizing?.Invoke(this, e); }
		internal void RaiseSizing(SizingEventArgs e) { Sizing?.Invoke(this, e); }
		internal void RaiseEndSizing(EndSizingEventArgs e) { EndSizing?.Invoke(this, e); }

		/// <summary>Holds layout while several panel changes are made.</summary>
		public void BeginUpdate() { if (_updateCount++ == 0) Form?.SuspendLayout(); }
		public void EndUpdate() { if (_updateCount > 0 && --_updateCount == 0) Form?.ResumeLayout(true); }

		/// <summary>Stores each panel's side, visibility, size and floating bounds under a registry key (a full
		/// path, or a path under HKEY_CURRENT_USER).</summary>
		public void SaveLayoutToRegistry(string path)
		{
			foreach (DockPanel p in RootPanels)
			{
				Size floatSize = p.FloatForm != null ? p.FloatForm.ClientSize : p.FloatSize;
				Point floatLocation = p.FloatForm != null ? p.FloatForm.Location : p.FloatLocation;
				Registry.SetValue(FullPath(path), p.ID.ToString(), string.Format(CultureInfo.InvariantCulture, "{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}",
					(int)p.Dock, (int)p.Visibility, p.Width, p.Height, floatSize.Width, floatSize.Height, floatLocation.X, floatLocation.Y));
			}
		}

		/// <summary>Restores what SaveLayoutToRegistry stored; panels with nothing stored keep their layout.</summary>
		public void RestoreLayoutFromRegistry(string path)
		{
			foreach (DockPanel p in RootPanels)
			{
				var s = Registry.GetValue(FullPath(path), p.ID.ToString(), null) as string;
				if (s == null) continue;
				string[] f = s.Split('|');
				int[] v = new int[8];
				bool ok = f.Length == 8;
				for (int i = 0; ok && i < 8; i++) ok = int.TryParse(f[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out v[i]);
				if (!ok) continue;
				p.FloatSize = new Size(v[4], v[5]);
				p.FloatLocation = new Point(v[6], v[7]);
				p.Size = new Size(v[2], v[3]);
				p.Dock = (DockingStyle)v[0];
				p.Visibility = (DockVisibility)v[1];
			}
		}

		private static string FullPath(string path)
		{
			return path.StartsWith("HKEY_", StringComparison.OrdinalIgnoreCase) ? path : @"HKEY_CURRENT_USER\" + path.TrimStart('\\');
		}

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }
	}
}
