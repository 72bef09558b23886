using System.Collections.ObjectModel;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    public class HttpRequestHeaderPropertiesCollection : ObservableCollection<HttpRequestHeaderProperties>
    {
        /// <summary>
        /// Determines whether this instance contains the object.
        /// </summary>
        /// <param name="httpRequestHeader">The http request header.</param>
        /// <returns>
        ///   <c>true</c> if [contains] [the specified target object]; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(string httpRequestHeader)
        {
            foreach (HttpRequestHeaderProperties property in this)
            {
                // Header names compare case-insensitively, so "Content-Type" matches
                // "content-type". A null argument matches an entry whose header is null.
                if (string.Compare(property.HttpRequestHeader, httpRequestHeader, true) == 0)
                {
                    return true;
                }
            }
            return false;
        } 
    }
}
