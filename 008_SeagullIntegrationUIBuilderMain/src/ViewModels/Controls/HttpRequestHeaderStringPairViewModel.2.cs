/*
 * Keeps a lookup of HTTP request header names for a header/value pair editor and marks which ones
 * can still be added. Every known header type, plus any custom header already in the source
 * dictionary, is listed once. An entry is disabled while a pair with the same name, compared
 * case-insensitively, is in the collection. The flags are computed in the constructor and
 * recomputed on every collection change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using Seagull.Framework.Global;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    public class HttpRequestHeaderStringPairViewModel : StringPairViewModel<ObservableHttpRequestHeader>
    {
        #region Private Variables

        private HttpRequestHeaderPropertiesCollection _httpRequestHeaderPropertiesLookup;

        #endregion

        #region Constructor

        public HttpRequestHeaderStringPairViewModel(Dictionary<string, string> stringPairSource)
            : base(stringPairSource)
        {
            // This first call also builds the lazy lookup, so the lookup reflects the pairs
            // present at construction.
            UpdateHttpRequestHeaderPropertiesLookup(base.StringPairCollection);
            base.StringPairCollection.CollectionChangedEx += this.UpdateHttpRequestHeaderPropertiesLookup;
        }

        public HttpRequestHeaderPropertiesCollection HttpRequestHeaderPropertiesLookup
        {
            get
            {
                if (_httpRequestHeaderPropertiesLookup == null)
                {
                    _httpRequestHeaderPropertiesLookup = new HttpRequestHeaderPropertiesCollection();
                    foreach (HttpRequestHeaderType type in Enum.GetValues(typeof(HttpRequestHeaderType)).Cast<HttpRequestHeaderType>())
                    {
                        _httpRequestHeaderPropertiesLookup.Add(new HttpRequestHeaderProperties(type.GetHeaderName(), true));
                    }

                    //add any custom http request headers not in the officially enabled http request header list, disabling so it cannot be added to the StringPairCollection again
                    foreach (ObservableStringPair pair in base.StringPairCollection)
                    {
                        // Custom names are added enabled here, like the known ones. They become
                        // disabled only when UpdateHttpRequestHeaderPropertiesLookup finds the
                        // matching pair. Names added to the collection after the lookup is built
                        // are never appended.
                        if (_httpRequestHeaderPropertiesLookup.FirstOrDefault(item => String.Compare(item.HttpRequestHeader, pair.DictionaryKey, ignoreCase: true) == 0) == null)
                        {
                            _httpRequestHeaderPropertiesLookup.Add(new HttpRequestHeaderProperties(pair.DictionaryKey, true));
                        }
                    }
                }
                return _httpRequestHeaderPropertiesLookup;
            }
        }
        
        private void UpdateHttpRequestHeaderPropertiesLookup(object sender)
        {
            foreach (HttpRequestHeaderProperties properties in HttpRequestHeaderPropertiesLookup)
            {
                // Example: an entry named "X-Test" with a pair keyed "x-test" gets EnableItem
                // false. Once that pair is removed and the change is raised, the entry is enabled
                // again.
                properties.EnableItem = StringPairCollection.FirstOrDefault(item => String.Compare(item.DictionaryKey, properties.HttpRequestHeader, ignoreCase: true) == 0) == null;
            }
        }
        #endregion
    }
}
