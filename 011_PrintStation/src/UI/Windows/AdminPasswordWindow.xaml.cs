using System.Windows;

namespace PrintStation.UI.Windows
{
    /// <summary>
    /// Asks for the administrator password: the dialog result is true when the password typed is
    /// the given one (exactly), false otherwise or on Cancel.
    /// </summary>
    public partial class AdminPasswordWindow : Window
    {
        private readonly string _password;

        public AdminPasswordWindow(string password)
        {
            InitializeComponent();
            _password = password;
            Title = Properties.Resources.Control_MainWindowTitle;
            Loaded += delegate { _passwordBox.Focus(); };
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = string.Equals(_passwordBox.Password, _password, System.StringComparison.Ordinal);
        }
    }
}
