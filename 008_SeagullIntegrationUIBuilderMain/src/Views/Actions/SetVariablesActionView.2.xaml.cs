/*
 * Code-behind for a partial view that only loads its XAML-defined components.
 */
namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    public partial class SetVariablesActionView
    {
        public SetVariablesActionView()
        {
            InitializeComponent();
        }
    }
}
