/*
 * Keeps HTTP header property entries in an observable collection and adds a lookup by header name.
 */
using System.Collections.ObjectModel;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    public class HttpRequestHeaderPropertiesCollection : ObservableCollection<HttpRequestHeaderProperties>
    {
        public bool Contains(string httpRequestHeader)
        {
            foreach (HttpRequestHeaderProperties item in this)
            {
                // Linear scan with case-insensitive comparison, so "content-type" matches
                // "Content-Type"; an empty collection returns false.
                if (string.Compare(item.HttpRequestHeader, httpRequestHeader, true) == 0)
                    return true;
            }

            return false;
        }
    }
}
