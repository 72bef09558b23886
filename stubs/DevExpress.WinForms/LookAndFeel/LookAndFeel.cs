// Stand-in for DevExpress WinForms: look-and-feel settings. Skins are not drawn; controls keep the
// system look, and these settings are only kept.
using System;
using System.ComponentModel;

namespace DevExpress.LookAndFeel
{
	public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, Skin }

	public class UserLookAndFeel
	{
		private static readonly UserLookAndFeel _default = new UserLookAndFeel();

		public static UserLookAndFeel Default { get { return _default; } }

		public string SkinName { get; set; } = string.Empty;
		public LookAndFeelStyle Style { get; set; } = LookAndFeelStyle.Skin;
		public bool UseDefaultLookAndFeel { get; set; } = true;
		public bool UseWindowsXPTheme { get; set; }
	}

	/// <summary>Holds the application's default look and feel.</summary>
	public class DefaultLookAndFeel : Component
	{
		public DefaultLookAndFeel() { }
		public DefaultLookAndFeel(IContainer container) : this() { container?.Add(this); }

		public UserLookAndFeel LookAndFeel { get { return UserLookAndFeel.Default; } }
	}
}
