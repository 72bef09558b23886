/*
 * Code-behind whose constructor only loads the view's XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    public partial class ForEachDatabaseRecordActionView : UserControl
    {
        public ForEachDatabaseRecordActionView()
        {
            InitializeComponent();
        }
    }
}
