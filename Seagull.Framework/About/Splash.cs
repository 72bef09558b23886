using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Seagull.Framework.About
{
	/// <summary>
	/// The start-up window of a program; one per process, shown while the program loads.
	/// </summary>
	public class Splash : AboutBase
	{
		private static Splash _instance;
		private readonly Label _progressLabel;
		private readonly Stopwatch _shown = new Stopwatch();

		/// <summary>
		/// Creates the window; use <see cref="Instance"/>.
		/// </summary>
		protected Splash()
		{
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			_progressLabel = new Label { Dock = DockStyle.Bottom, Height = 24 };
			Controls.Add(_progressLabel);
		}

		/// <summary>
		/// The splash window, created on first use.
		/// </summary>
		public static Splash Instance
		{
			get
			{
				if (_instance == null || _instance.IsDisposed)
				{
					_instance = new Splash();
				}
				return _instance;
			}
		}

		/// <summary>
		/// True while a splash window exists.
		/// </summary>
		public static bool HasInstance
		{
			get { return _instance != null && !_instance.IsDisposed; }
		}

		/// <summary>
		/// The loading step shown under the title.
		/// </summary>
		public string LoadingProgressText
		{
			get { return _progressLabel.Text; }
			set
			{
				_progressLabel.Text = value;
				if (Visible)
				{
					_progressLabel.Refresh();
				}
			}
		}

		/// <summary>
		/// Least time in milliseconds the window stays up once shown; 0 for no minimum.
		/// </summary>
		public int ShowSplashForXMilliseconds { get; set; }

		/// <summary>
		/// Shows the window and paints it at once.
		/// </summary>
		public new void Show()
		{
			base.Show();
			_shown.Restart();
			Refresh();
		}

		/// <summary>
		/// Closes the window after the least showing time has passed.
		/// </summary>
		public new void Close()
		{
			int remaining = ShowSplashForXMilliseconds - (int)_shown.ElapsedMilliseconds;
			if (_shown.IsRunning && remaining > 0)
			{
				System.Threading.Thread.Sleep(remaining);
			}
			base.Close();
			if (_instance == this)
			{
				_instance = null;
			}
		}
	}
}
