/*
 * A key/value editor for HTTP request headers that keeps a lookup of header names beside the pair
 * collection. The lookup is built once, from every HttpRequestHeaderType name plus any existing
 * pair key not already listed. Each entry's EnableItem is recomputed whenever the pair collection
 * raises CollectionChangedEx, and it stays true only while no pair uses that name. Name
 * comparisons ignore letter case.
 */
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    public class HttpRequestHeaderStringPairViewModel : StringPairViewModel<ObservableHttpRequestHeader>
    {
        private HttpRequestHeaderPropertiesCollection _httpRequestHeaderPropertiesLookup;

        public HttpRequestHeaderStringPairViewModel(Dictionary<string, string> stringPairSource)
            : base(stringPairSource)
        {
            // Runs once up front, so the lookup is built and flagged before any change event
            // arrives; the sender argument is never read.
            UpdateHttpRequestHeaderPropertiesLookup(StringPairCollection);
            StringPairCollection.CollectionChangedEx += new NotifyCollectionChangedExEventHandler(UpdateHttpRequestHeaderPropertiesLookup);
        }

        public HttpRequestHeaderPropertiesCollection HttpRequestHeaderPropertiesLookup
        {
            get
            {
                if (_httpRequestHeaderPropertiesLookup == null)
                {
                    _httpRequestHeaderPropertiesLookup = new HttpRequestHeaderPropertiesCollection();
                    foreach (var value in (HttpRequestHeaderType[])System.Enum.GetValues(typeof(HttpRequestHeaderType)))
                    {
                        _httpRequestHeaderPropertiesLookup.Add(new HttpRequestHeaderProperties(value.GetHeaderName(), true));
                    }

                    foreach (var pair in StringPairCollection)
                    {
                        // Because the check ignores case, a pair key that differs from a listed
                        // header only in letter case adds no duplicate. Keys added after this
                        // first build never join the lookup.
                        if (_httpRequestHeaderPropertiesLookup.FirstOrDefault(item => string.Compare(item.HttpRequestHeader, pair.DictionaryKey, true) == 0) == null)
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
            foreach (var properties in HttpRequestHeaderPropertiesLookup)
            {
                properties.EnableItem = (
                    StringPairCollection.FirstOrDefault(item =>
                        string.Compare(item.DictionaryKey, properties.HttpRequestHeader, true) == 0)
                    == null
                );
            }
        }
    }
}
