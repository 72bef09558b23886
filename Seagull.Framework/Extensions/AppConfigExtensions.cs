using System.Configuration;

namespace Seagull.Framework.Extensions
{
	/// <summary>
	/// Reads application settings (appSettings of the configuration file).
	/// </summary>
	public static class AppConfigExtensions
	{
		/// <summary>
		/// Returns the setting named <paramref name="key"/> converted to <typeparamref name="T"/>, or
		/// <paramref name="defaultValue"/> when it is missing or does not convert.
		/// </summary>
		public static T Get<T>(this string key, T defaultValue = default(T))
		{
			string value = ConfigurationManager.AppSettings[key];
			if (value == null)
			{
				return defaultValue;
			}
			try
			{
				return value.ChangeType<T>();
			}
			catch
			{
				return defaultValue;
			}
		}
	}
}
