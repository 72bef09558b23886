/*
 * Keeps the password box and the WebDAV view model's Password in step by hand. The stored password
 * is copied into the box whenever the data context becomes a WebDavOptionViewModel. Each edit in
 * the box is copied back to the view model.
 */
using System.Windows;
using System.Windows.Controls;
using Seagull.IntegrationUI.CloudStorage.ViewModels;

namespace Seagull.IntegrationUI.CloudStorage.Views
{
    public partial class WebDavOptionView : UserControl
    {
        public WebDavOptionView()
        {
            this.InitializeComponent();
            // A password box cannot be bound: it is given the stored password with its view model.
            DataContextChanged += (sender, e) =>
            {
                var viewModel = DataContext as WebDavOptionViewModel;
                if (viewModel != null)
                {
                    PasswordEdit.Password = viewModel.Password;
                }
            };
        }

        /// <summary>
        /// Also fires when the data-context handler fills the box, writing the same value back. Any
        /// other data context is ignored.
        /// </summary>
        private void PasswordEdit_PasswordChanged(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as WebDavOptionViewModel;
            if (viewModel != null)
            {
                viewModel.Password = PasswordEdit.Password;
            }
        }
    }
}
