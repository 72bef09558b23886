using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Win32;
using Seagull.BtSystem.BtStringResources;
using Seagull.BtSystem.Support;

namespace Seagull.BtSystem.UI
{
	public static class UiHelper
	{
		/// <summary>
		/// Key under HKEY_LOCAL_MACHINE whose value "Language" holds the user interface language
		/// chosen for the suite, as a culture name ("de-DE") or a locale ID.
		/// </summary>
		public const string RegistryLanguagePath = @"SOFTWARE\Seagull Scientific\Language";

		private const string TrialSuffix = " (Trial)";

		private static string _appName;

		/// <summary>
		/// The name of the running program, shown in message box captions.
		/// </summary>
		public static string AppName
		{
			get { return _appName ?? BtStrings.IDS_BARTENDER; }
			set { _appName = value; }
		}

		/// <summary>
		/// The user interface culture chosen in the registry; null when none is chosen or the
		/// value names no culture.
		/// </summary>
		public static CultureInfo CurrentCulture
		{
			get
			{
				try
				{
					using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RegistryLanguagePath))
					{
						object value = key == null ? null : key.GetValue("Language");
						if (value is int)
							return CultureInfo.GetCultureInfo((int)value);
						string name = value as string;
						int lcid;
						if (string.IsNullOrWhiteSpace(name))
							return null;
						if (int.TryParse(name, out lcid))
							return CultureInfo.GetCultureInfo(lcid);
						return CultureInfo.GetCultureInfo(name);
					}
				}
				catch (Exception)
				{
					return null;
				}
			}
		}

		/// <summary>
		/// The icon of an installed suite program, large (32 x 32) or small (16 x 16); null when
		/// the program is not installed.
		/// </summary>
		public static Icon GetApplicationIcon(string applicationName, bool large)
		{
			if (!SeagullAppManager.IsInstalled(applicationName))
				return null;
			string path = Path.Combine(SeagullAppManager.InstallFolder, string.IsNullOrEmpty(Path.GetExtension(applicationName)) ? applicationName + ".exe" : applicationName);
			Icon icon = Icon.ExtractAssociatedIcon(path);
			if (icon == null || large)
				return icon;
			return new Icon(icon, SystemInformation.SmallIconSize);
		}

		/// <summary>
		/// The text marked as a trial: "Name (Trial)".
		/// </summary>
		public static string MakeStringTrial(string text)
		{
			text = RemoveTrialFromString(text);
			return text + TrialSuffix;
		}

		public static string RemoveTrialFromString(string text)
		{
			if (text != null && text.EndsWith(TrialSuffix, StringComparison.Ordinal))
				return text.Substring(0, text.Length - TrialSuffix.Length);
			return text;
		}

		/// <summary>
		/// Replaces each %IDS_NAME% token in the control's text by that shared string; tokens
		/// with no string are left as they are.
		/// </summary>
		public static void ReplaceIDSString(Control control)
		{
			control.Text = Regex.Replace(control.Text ?? string.Empty, @"%(IDS_\w+)%", match => BtStrings.ResourceManager.GetString(match.Groups[1].Value, BtStrings.Culture) ?? match.Value);
		}
	}
}
