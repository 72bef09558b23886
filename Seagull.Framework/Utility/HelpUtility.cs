using System;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace Seagull.Framework.Utility
{
	/// <summary>
	/// Help files and support web pages. Help files are looked up beside the program, in a folder of the
	/// user interface language first; web addresses come from the appSettings "Help.TechSupportUrl",
	/// "Help.RegisterUrl", "Help.HomeUrl", "Help.KnowledgeBaseUrl", "Help.TrainingVideosUrl" and the
	/// getting started file from "Help.GettingStartedFile".
	/// </summary>
	public static class HelpUtility
	{
		/// <summary>
		/// The help file that <see cref="ShowTopic"/> opens.
		/// </summary>
		public static string HelpPath { get; set; }

		/// <summary>
		/// True when a technical support address is configured.
		/// </summary>
		public static bool CanShowTechSupport
		{
			get { return !string.IsNullOrEmpty(Setting("Help.TechSupportUrl")); }
		}

		/// <summary>
		/// Full path of a help file given relative to the program folder, for example "Help\App.chm":
		/// the copy in a subfolder named after the user interface language (for example
		/// "Help\de-DE\App.chm", then "Help\de\App.chm") when there is one, else the given file.
		/// </summary>
		public static string GetLocalizedHelpFilePath(string relativePath)
		{
			string fullPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, relativePath.Replace('\\', Path.DirectorySeparatorChar));
			string folder = Path.GetDirectoryName(fullPath);
			string fileName = Path.GetFileName(fullPath);
			CultureInfo culture = CultureInfo.CurrentUICulture;
			foreach (string cultureName in new[] { culture.Name, culture.TwoLetterISOLanguageName })
			{
				if (string.IsNullOrEmpty(cultureName))
				{
					continue;
				}
				string localized = Path.Combine(folder, cultureName, fileName);
				if (File.Exists(localized))
				{
					return localized;
				}
			}
			return fullPath;
		}

		/// <summary>
		/// Opens a topic of the help file <see cref="HelpPath"/>.
		/// </summary>
		public static void ShowTopic(Control parent, string topic)
		{
			if (!string.IsNullOrEmpty(HelpPath))
			{
				Help.ShowHelp(parent, HelpPath, HelpNavigator.Topic, topic);
			}
		}

		/// <summary>
		/// Opens the VBScript language help.
		/// </summary>
		public static void ShowVBScriptHelp(Control parent)
		{
			Help.ShowHelp(parent, GetLocalizedHelpFilePath(@"Help\VBScript.chm"));
		}

		/// <summary>True when the getting started file exists.</summary>
		public static bool GettingStartedFileExists()
		{
			string file = Setting("Help.GettingStartedFile");
			return !string.IsNullOrEmpty(file) && File.Exists(GetLocalizedHelpFilePath(file));
		}

		/// <summary>Opens the getting started file.</summary>
		public static void ShowGettingStartedFile()
		{
			if (GettingStartedFileExists())
			{
				Open(GetLocalizedHelpFilePath(Setting("Help.GettingStartedFile")));
			}
		}

		/// <summary>Opens the technical support page.</summary>
		public static void ShowTechSupport(IWin32Window owner = null)
		{
			Open(Setting("Help.TechSupportUrl"));
		}

		/// <summary>Opens the product registration page.</summary>
		public static void ShowRegisterOnTheWeb()
		{
			Open(Setting("Help.RegisterUrl"));
		}

		/// <summary>Opens the home page.</summary>
		public static void ShowSeagullOnTheWeb()
		{
			Open(Setting("Help.HomeUrl"));
		}

		/// <summary>Opens the knowledge base.</summary>
		public static void ShowKnowledgeBaseOnTheWeb()
		{
			Open(Setting("Help.KnowledgeBaseUrl"));
		}

		/// <summary>Opens the training videos page.</summary>
		public static void ShowTrainingVideosOnTheWeb()
		{
			Open(Setting("Help.TrainingVideosUrl"));
		}

		private static string Setting(string key)
		{
			return ConfigurationManager.AppSettings[key];
		}

		private static void Open(string target)
		{
			if (!string.IsNullOrEmpty(target))
			{
				Process.Start(new ProcessStartInfo(target) { UseShellExecute = true });
			}
		}
	}
}
