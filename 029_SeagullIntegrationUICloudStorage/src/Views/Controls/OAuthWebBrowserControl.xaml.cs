/*
 * Hosts a browser for OAuth sign-in. Setting Url navigates the browser, and each completed
 * navigation is checked for a desktop-style redirect. On a match, the control reads the
 * authorization code from the query string into the AuthorizationCode dependency property, or sets
 * ACCESS_DENIED if access was refused.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Seagull.IntegrationUI.CloudStorage.Views.Controls
{
    /// <summary>
    /// Interaction logic for OAuthWebBrowserControl.xaml
    /// </summary>
    public partial class OAuthWebBrowserControl : UserControl
    {


        public static readonly DependencyProperty AuthorizationCodeProperty = DependencyProperty.Register("AuthorizationCode", typeof(string), typeof(OAuthWebBrowserControl));
        public static readonly DependencyProperty UrlProperty = DependencyProperty.Register(
            "Url",
            typeof(Uri),
            typeof(OAuthWebBrowserControl),
            new FrameworkPropertyMetadata(null, OnUrlChanged));

        public OAuthWebBrowserControl()
        {
            InitializeComponent();
        }

        public string AuthorizationCode
        {
            get { return (string)GetValue(AuthorizationCodeProperty); }
            set { SetValue(AuthorizationCodeProperty, value); }
        }

        public Uri Url
        {
            get { return (Uri)GetValue(UrlProperty); }
            set 
            { 
                // WPF bindings write UrlProperty directly and skip this setter, which is why
                // OnUrlChanged navigates as well.
                SetValue(UrlProperty, value);
                _browser.Navigate(value);
            }
        }

        private void Browser_Navigated(object sender, NavigationEventArgs e)
        {
            string url = e.Uri.ToString();

            // Only the out-of-band and OneDrive desktop redirect prefixes finish sign-in; every
            // other navigation leaves AuthorizationCode unchanged.
            if (url.StartsWith("urn:ietf:wg:oauth:2.0:oob", StringComparison.OrdinalIgnoreCase) ||
                url.StartsWith("https://login.live.com/oauth20_desktop.srf?", StringComparison.OrdinalIgnoreCase))    // Microsoft OneDrive)
            {
                this.AuthorizationCode = string.Empty;
                for (int pos = 0; ; )
                {
                    // An access_denied anywhere in the URL wins over any code parameter.
                    if (url.IndexOf("access_denied") >= 0)
                    {
                        this.AuthorizationCode = "ACCESS_DENIED";
                        break;
                    }

                    pos = url.IndexOf("code=", pos);
                    if (pos < 0)
                        break;

                    // Accepts only a real parameter name, at the start or after ? or &, so a code=
                    // inside another value is skipped.
                    if ((pos == 0) || (url[pos - 1] == '?') || (url[pos - 1] == '&'))
                    {
                        int subpos = url.IndexOf('&', pos);
                        if (subpos < 0)
                        {
                            this.AuthorizationCode = url.Substring(pos + 5);
                        }
                        else
                        {
                            // The 5 is the length of code=; for ?code=abc&state=x, pos is at
                            // code=, subpos at &, giving abc.
                            this.AuthorizationCode = url.Substring(pos + 5, subpos - pos - 5);
                        }

                        break;
                    }

                    // Resume the search past this non-parameter match so the loop cannot find it
                    // again.
                    pos = pos + 5;
                }
            }
        }

        static void OnUrlChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            OAuthWebBrowserControl control = depObj as OAuthWebBrowserControl;
            if (control != null)
            {
                control._browser.Navigate(e.NewValue as Uri);
            }
        }
    }
}
