using System.Collections.Generic;

namespace Seagull.Framework.Extensions
{
	/// <summary>
	/// Extension methods for dictionaries.
	/// </summary>
	public static class DictionaryExtensions
	{
		/// <summary>
		/// Adds each pair, replacing the value of a key already present.
		/// </summary>
		public static void AddRange<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IEnumerable<KeyValuePair<TKey, TValue>> items)
		{
			foreach (KeyValuePair<TKey, TValue> item in items)
			{
				dictionary[item.Key] = item.Value;
			}
		}
	}
}
