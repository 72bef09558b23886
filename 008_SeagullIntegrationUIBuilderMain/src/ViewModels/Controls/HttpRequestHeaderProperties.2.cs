/*
 * Bindable row model holding one HTTP request header string and a flag saying whether the row is
 * enabled. Caliburn.Micro's PropertyChangedBase raises the change notifications.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    using Caliburn.Micro;

    public class HttpRequestHeaderProperties : PropertyChangedBase
    {
        private string _httpRequestHeader;

        private bool _enableItem;

        public HttpRequestHeaderProperties(string httpRequestHeader, bool enableItem)
        {
            // The constructor writes the fields directly, so the initial values raise no
            // notifications.
            _httpRequestHeader = httpRequestHeader;
            _enableItem = enableItem;
        }

        public string HttpRequestHeader
        {
            get { return _httpRequestHeader; }

            set
            {
                // Assigning an equal value returns early, which keeps bindings from seeing
                // spurious changes.
                if (_httpRequestHeader == value)
                {
                    return;
                }

                _httpRequestHeader = value;
                NotifyOfPropertyChange(() => HttpRequestHeader);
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
                NotifyOfPropertyChange(() => EnableItem);
            }
        }
    }
}
