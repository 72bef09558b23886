using System.Windows.Controls;

namespace PrintStation.UI.Windows
{
    /// <summary>
    /// The first-run panel where the folder of the first site is entered.
    /// </summary>
    public partial class StartupPanel : UserControl
    {
        public StartupPanel()
        {
            InitializeComponent();
        }

        public string SiteLocation
        {
            get { return _locationTextBox.Text.Trim(); }
            set { _locationTextBox.Text = value; }
        }

        public void SetLocationFocus()
        {
            _locationTextBox.Focus();
            _locationTextBox.SelectAll();
        }
    }
}
