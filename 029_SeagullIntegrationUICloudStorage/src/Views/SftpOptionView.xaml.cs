/*
 * Code-behind for the SFTP options control that copies two passwords between PasswordBox controls
 * and an SftpOptionViewModel by hand. PasswordBox.Password is not a dependency property, so it
 * cannot be bound. Each DataContext change fills both boxes from the view model, and each
 * PasswordChanged handler writes its box back.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using Seagull.IntegrationUI.CloudStorage.ViewModels;

namespace Seagull.IntegrationUI.CloudStorage.Views
{
    /// <summary>
    /// Interaction logic for SftpOptionView.xaml
    /// </summary>
    public partial class SftpOptionView : UserControl
    {
        #region Contructor

        public SftpOptionView()
        {
            InitializeComponent();
            // Password boxes cannot be bound: they are given the stored passwords with the view model.
            DataContextChanged += (sender, e) =>
            {
                // Any DataContext that is not an SftpOptionViewModel leaves both boxes unchanged.
                var viewModel = DataContext as SftpOptionViewModel;
                if (viewModel != null)
                {
                    PasswordEdit.Password = viewModel.Password;
                    PrivateKeyPasswordEdit.Password = viewModel.PrivateKeyPassword;
                }
            };
        }

        /// <summary>
        /// Pushes the main password text to the view model on each change, and does nothing without
        /// an SftpOptionViewModel context.
        /// </summary>
        private void PasswordEdit_PasswordChanged(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as SftpOptionViewModel;
            if (viewModel != null)
            {
                viewModel.Password = PasswordEdit.Password;
            }
        }

        /// <summary>
        /// Same as the password handler, but for the private key password.
        /// </summary>
        private void PrivateKeyPasswordEdit_PasswordChanged(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as SftpOptionViewModel;
            if (viewModel != null)
            {
                viewModel.PrivateKeyPassword = PrivateKeyPasswordEdit.Password;
            }
        }

        #endregion
    }
}
