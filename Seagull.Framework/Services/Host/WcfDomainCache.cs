using System.Collections.Concurrent;

namespace Seagull.Framework.Services.Host
{
	/// <summary>
	/// Values shared by the code of one application domain, such as the service instance name its host
	/// stores for the services it runs.
	/// </summary>
	public static class WcfDomainCache
	{
		private static readonly ConcurrentDictionary<string, object> _values = new ConcurrentDictionary<string, object>();

		/// <summary>Stores a value.</summary>
		public static void SetValue(string key, object value)
		{
			_values[key] = value;
		}

		/// <summary>The stored value; null when there is none.</summary>
		public static object GetValue(string key)
		{
			object value;
			return _values.TryGetValue(key, out value) ? value : null;
		}
	}
}
