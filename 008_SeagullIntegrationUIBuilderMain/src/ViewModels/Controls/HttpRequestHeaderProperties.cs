/*
 * Holds a header string and an enabled flag as a bindable item. Each setter ignores an unchanged
 * value; otherwise it stores the value and raises the Caliburn.Micro change notification for that
 * property only.
 */
using Caliburn.Micro;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    public class HttpRequestHeaderProperties : PropertyChangedBase
    {
        private string _httpRequestHeader;
        private bool _enableItem;

        /// <summary>
        /// Constructor values are stored directly, so no change notification is raised for them.
        /// </summary>
        public HttpRequestHeaderProperties(string httpRequestHeader, bool enableItem)
        {
            _httpRequestHeader = httpRequestHeader;
            _enableItem = enableItem;
            
        }

        public string HttpRequestHeader
        {
            get { return _httpRequestHeader; }
            set
            {
                if(_httpRequestHeader == value)
                {
                    return;
                }
                _httpRequestHeader = value;
                NotifyOfPropertyChange(()=>HttpRequestHeader);
            }
        }

        public bool EnableItem
        {
            get { return _enableItem; }
            set
            {
                if (_enableItem == value)
                {
                    return;
                }
                _enableItem = value;
                NotifyOfPropertyChange(()=>EnableItem);
            }
        }

    }
}
