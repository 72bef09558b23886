/*
 * Code-behind for the database-record loop action view, which only runs InitializeComponent to
 * load its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    /// <summary>
    /// Interaction logic for ForEachDatabaseRecordActionView.xaml
    /// </summary>
    public partial class ForEachDatabaseRecordActionView : UserControl
    {
        public ForEachDatabaseRecordActionView()
        {
            InitializeComponent();
        }
    }
}
