using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Seagull.Framework.OS;

namespace Seagull.Framework.About
{
	/// <summary>
	/// A window describing the running program: its title, version and the system it runs on.
	/// </summary>
	public class AboutBase : Form
	{
		private readonly Label _titleLabel;
		private readonly TextBox _details;

		/// <summary>
		/// Creates the window.
		/// </summary>
		public AboutBase()
		{
			Culture = CultureInfo.CurrentUICulture;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(420, 260);
			_titleLabel = new Label { Dock = DockStyle.Top, Height = 40, Font = new Font(Font.FontFamily, 14f), TextAlign = ContentAlignment.MiddleCenter };
			_details = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
			Controls.Add(_details);
			Controls.Add(_titleLabel);
		}

		/// <summary>
		/// The program title shown in the window and its caption.
		/// </summary>
		public string Title
		{
			get { return _titleLabel.Text; }
			set
			{
				_titleLabel.Text = value;
				Text = value;
			}
		}

		/// <summary>
		/// Culture used to format the collected data.
		/// </summary>
		public CultureInfo Culture { get; set; }

		/// <summary>
		/// The text of the details area.
		/// </summary>
		protected string DetailsText
		{
			get { return _details.Text; }
			set { _details.Text = value; }
		}

		/// <summary>
		/// Gathers the program's version and copyright and the system description into the window.
		/// </summary>
		public virtual void CollectData()
		{
			Assembly program = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
			FileVersionInfo version = FileVersionInfo.GetVersionInfo(program.Location);
			StringBuilder builder = new StringBuilder();
			builder.AppendLine(string.Format(Culture, "{0} {1}", version.ProductName ?? program.GetName().Name, version.ProductVersion ?? program.GetName().Version.ToString()));
			if (!string.IsNullOrEmpty(version.LegalCopyright))
			{
				builder.AppendLine(version.LegalCopyright);
			}
			builder.AppendLine();
			builder.AppendLine(SystemInfo.Description);
			builder.AppendLine(string.Format(Culture, ".NET {0}", Environment.Version));
			builder.AppendLine(string.Format(Culture, "{0:D}", DateTime.Now));
			DetailsText = builder.ToString();
		}

		/// <summary>
		/// Centers the window on the active window of the program.
		/// </summary>
		public void CenterOnOwner()
		{
			Form owner = Owner ?? Form.ActiveForm;
			if (owner != null && owner != this)
			{
				CenterOnOwner(owner.Left, owner.Top, owner.Width, owner.Height);
			}
		}

		/// <summary>
		/// Centers the window on the given owner bounds.
		/// </summary>
		public void CenterOnOwner(int left, int top, int width, int height)
		{
			StartPosition = FormStartPosition.Manual;
			Location = new Point(left + (width - Width) / 2, top + (height - Height) / 2);
		}
	}
}
