using System.Configuration;

namespace Seagull.Framework.Utility
{
	/// <summary>
	/// The visual theme of the programs.
	/// </summary>
	public static class ThemeManager
	{
		/// <summary>
		/// Name of the theme for the DevExpress WPF controls: the appSetting "ThemeManager.DXWpfThemeName",
		/// else "Office2013".
		/// </summary>
		public static string CurrentDXWpfThemeName
		{
			get { return ConfigurationManager.AppSettings["ThemeManager.DXWpfThemeName"] ?? "Office2013"; }
		}
	}
}
