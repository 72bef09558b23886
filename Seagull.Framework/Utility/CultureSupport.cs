using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using Microsoft.Win32;

namespace Seagull.Framework.Utility
{
	/// <summary>
	/// The user interface language: the one chosen for the services (stored in the registry) or, when
	/// none is chosen, the language of Windows.
	/// </summary>
	public static class CultureSupport
	{
		private const string CultureKeyPath = @"SOFTWARE\Seagull\Framework";
		private const string CultureValueName = "ServiceCulture";

		/// <summary>
		/// A language offered for selection.
		/// </summary>
		public class LanguageSelection
		{
			/// <summary>
			/// Creates the entry.
			/// </summary>
			/// <param name="displayName">Text shown to the user.</param>
			/// <param name="cultureSelector">Culture name, for example "de-DE"; empty for the Windows language.</param>
			public LanguageSelection(string displayName, string cultureSelector)
			{
				DisplayName = displayName;
				CultureSelector = cultureSelector ?? string.Empty;
			}

			/// <summary>Text shown to the user.</summary>
			public string DisplayName { get; private set; }

			/// <summary>Culture name; empty for the Windows language.</summary>
			public string CultureSelector { get; private set; }

			/// <inheritdoc/>
			public override string ToString()
			{
				return DisplayName;
			}
		}

		/// <summary>
		/// The culture name chosen for the services; empty when none is chosen.
		/// </summary>
		public static string GetServiceCultureNameRegistryValue
		{
			get
			{
				try
				{
					using (RegistryKey key = Registry.LocalMachine.OpenSubKey(CultureKeyPath))
					{
						return (key == null ? null : key.GetValue(CultureValueName) as string) ?? string.Empty;
					}
				}
				catch (Exception)
				{
					return string.Empty;
				}
			}
		}

		/// <summary>
		/// Stores the language chosen for the services.
		/// </summary>
		public static void SetServiceCultureRegistryValue(LanguageSelection language)
		{
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(CultureKeyPath))
			{
				key.SetValue(CultureValueName, language == null ? string.Empty : language.CultureSelector);
			}
		}

		/// <summary>
		/// Makes the chosen language the user interface culture of the current thread and of new threads.
		/// </summary>
		public static void UpdateCurrentUICulture()
		{
			string cultureName = GetServiceCultureNameRegistryValue;
			if (string.IsNullOrEmpty(cultureName))
			{
				return;
			}
			try
			{
				CultureInfo culture = CultureInfo.GetCultureInfo(cultureName);
				Thread.CurrentThread.CurrentUICulture = culture;
				CultureInfo.DefaultThreadCurrentUICulture = culture;
			}
			catch (CultureNotFoundException)
			{
			}
		}

		/// <summary>
		/// The name of the Windows language, in that language.
		/// </summary>
		public static string GetTranslatedWindowsDefaultLanguage()
		{
			return CultureInfo.InstalledUICulture.NativeName;
		}

		/// <summary>
		/// The languages installed for a program: each culture folder beside the program that holds the
		/// satellite resource file <paramref name="resourceFileName"/>.
		/// </summary>
		public static IEnumerable<LanguageSelection> GetInstallLanguagesForResourceFile(string resourceFileName)
		{
			List<LanguageSelection> languages = new List<LanguageSelection>();
			foreach (string folder in Directory.GetDirectories(AppDomain.CurrentDomain.BaseDirectory))
			{
				if (!File.Exists(Path.Combine(folder, resourceFileName)))
				{
					continue;
				}
				try
				{
					CultureInfo culture = CultureInfo.GetCultureInfo(Path.GetFileName(folder));
					languages.Add(new LanguageSelection(culture.NativeName, culture.Name));
				}
				catch (CultureNotFoundException)
				{
				}
			}
			languages.Sort((a, b) => string.Compare(a.DisplayName, b.DisplayName, StringComparison.CurrentCulture));
			return languages;
		}
	}
}
