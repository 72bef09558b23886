/*
 * Shows a modal sign-in dialog for an authorization URL and returns the code the view reports.
 * Execute stores the URL and blocks in ShowDialog. The view's write to AuthorizationCode closes
 * the dialog: with true and a stored code, or with false for "ACCESS_DENIED". Any other outcome
 * returns an empty string.
 */
using System;
using Caliburn.Micro;
using Seagull.IntegrationUI.CloudStorage.Model;

namespace Seagull.IntegrationUI.CloudStorage.ViewModels
{
    public class OAuthLoginFormViewModel : Screen
    {

        private Uri _url;
        private string _authorizationCode = null;
        
        private IWindowManager _windowManager = IoC.Get<IWindowManager>();

        public OAuthLoginFormViewModel()
        {
            this.DisplayName = Properties.Resources.OneDrive_AuthorizationPage_Title;
        }

        public string Execute(string url)
        {
            // The Uri constructor throws on a relative or malformed URL, before any dialog is
            // shown.
            this._url = new Uri(url);
            bool? result = _windowManager.ShowDialog(this);

            // A null result, or false, returns an empty string instead of any stored code.
            if (result != null && (bool) result)
            {
                return this._authorizationCode;
            }

            return string.Empty;


        }

        protected override void OnActivate()
        {
            // Re-announces Url so the view picks up the address set by Execute.
            base.NotifyOfPropertyChange(() => Url);

            base.OnActivate();
        }

		public Uri Url
		{
			get { return this._url; }
			set
			{
				this._url = value;
				base.NotifyOfPropertyChange(() => Url);
			}
		}

        public string AuthorizationCode
        {
            get
            {
                return this._authorizationCode;
            }

            set
            {
                // Blank values are ignored and the dialog stays open.
                if (string.IsNullOrWhiteSpace(value) == false)
                {
                    if (value.Equals("ACCESS_DENIED"))
                    {
                        TryClose(false);
                    }
                    else
                    {
                        this._authorizationCode = value;
                        TryClose(true);
                    }
                }
                
            }
        }
    }
}
