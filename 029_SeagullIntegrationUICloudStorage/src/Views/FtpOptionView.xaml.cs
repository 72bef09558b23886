/*
 * Keeps the password box and FtpOptionViewModel.Password in step by hand: a new data context
 * pushes its password into the box, and each edit in the box is copied back.
 */
namespace Seagull.IntegrationUI.CloudStorage.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using Seagull.IntegrationUI.CloudStorage.ViewModels;

    public partial class FtpOptionView : UserControl
    {
        public FtpOptionView()
        {
            InitializeComponent();
            // A password box cannot be bound: it is given the stored password with its view model.
            DataContextChanged += (sender, e) =>
            {
                var viewModel = DataContext as FtpOptionViewModel;
                // A data context of any other type leaves the box unchanged.
                if (viewModel != null)
                {
                    PasswordEdit.Password = viewModel.Password;
                }
            };
        }

        /// <summary>
        /// Also runs when the data-context handler sets the box, which writes the same value back
        /// to the view model.
        /// </summary>
        private void PasswordEdit_PasswordChanged(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as FtpOptionViewModel;
            if (viewModel != null)
            {
                viewModel.Password = PasswordEdit.Password;
            }
        }
    }
}
