/*
 * Builds the label list for a text-encoding picker. Each ActionTextEncoding value except -899 and
 * 0 is converted to its system encoding and keyed by that encoding's display name, so those
 * entries come out sorted by name. Value 0 is added ahead of them with a formatted default label,
 * and Binary is appended only when the caller asks for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BarTender.Services.Integrations;
using Seagull.IntegrationUI.Builder.Main.Properties;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
	/// <summary>
	/// Helper class for displaying encodings in a combobox control.
	/// </summary>
	public static class ActionTextEncodingHelper
	{
		/// <summary>
		/// Returns a list of encodings
		/// </summary>
		public static Dictionary<ActionTextEncoding, string > GetEncodingList(bool includingBinary)
		{
			var encodingSortedDictionary = new SortedDictionary<string, ActionTextEncoding>();
			foreach (var encodingvalue in Enum.GetValues(typeof (ActionTextEncoding)))
			{
				var encoding = (ActionTextEncoding) encodingvalue;
				if (((int) encoding == -899) || (int) encoding == 0)
				{
					continue;
				}
				var converter = encoding.ToSystemTextEncoding();
				// Add throws if two enum values map to encodings with the same EncodingName.
				encodingSortedDictionary.Add(converter.EncodingName, (ActionTextEncoding) encodingvalue);
			}

			var result = new Dictionary<ActionTextEncoding, string >();
			result.Add(0, string.Format(Resources.UseWindowsDefault, ActionTextEncodingExtension.ToSystemTextEncoding(0).EncodingName));
			result = result.Concat(encodingSortedDictionary.ToDictionary(p => p.Value, p => p.Key))
				.ToDictionary(x => x.Key, x => x.Value);
			if(includingBinary)
			{
				result.Add(ActionTextEncoding.Binary, Resources.Binary);
			}

			return result;
		}
	}
}
