/*
 * Builds the encoding choices for a selection list, keyed by ActionTextEncoding with a display
 * name as value. None comes first, worded through the UseWindowsDefault resource with the system
 * encoding name filled in, then the other encodings ordered by EncodingName, then Binary only when
 * requested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BarTender.Services.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    public static class ActionTextEncodingHelper
    {
        public static Dictionary<ActionTextEncoding, string> GetEncodingList(bool includingBinary)
        {
            // Keyed by display name so the SortedDictionary orders encodings alphabetically; two
            // encodings with the same EncodingName would make Add throw.
            SortedDictionary<string, ActionTextEncoding> encodingDisplayValues = new SortedDictionary<string, ActionTextEncoding>();

            foreach (ActionTextEncoding encoding in Enum.GetValues(typeof(ActionTextEncoding)))
            {
                if (encoding != ActionTextEncoding.Binary &&
                    encoding != ActionTextEncoding.None)
                {
                    encodingDisplayValues.Add(encoding.ToSystemTextEncoding().EncodingName, encoding);
                }
            }

            var encodingList = new Dictionary<ActionTextEncoding, string>();
            encodingList.Add(ActionTextEncoding.None, string.Format(Properties.Resources.UseWindowsDefault, ActionTextEncoding.None.ToSystemTextEncoding().EncodingName));
            // Flips the sorted pairs back to encoding-to-name and adds them after the None entry.
            encodingList = encodingList.Concat(encodingDisplayValues.ToDictionary(p => p.Value, p => p.Key)).ToDictionary(x => x.Key, x => x.Value);
            if (includingBinary)
            {
                encodingList.Add(ActionTextEncoding.Binary, Properties.Resources.Binary);
            }

            return encodingList;
        }
    }
}
