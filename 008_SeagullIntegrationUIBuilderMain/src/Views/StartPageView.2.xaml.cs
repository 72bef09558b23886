/*
 * Code-behind for the start page, a UserControl. Its only logic is the constructor calling
 * InitializeComponent, which builds the page from its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using DevExpress.Xpf.Editors.Helpers;
using DevExpress.Xpf.Editors.Filtering;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.WindowsUI;



namespace Seagull.IntegrationUI.Builder.Main.Views
{
    public partial class StartPageView : UserControl
    {       
        public StartPageView()
        {
            InitializeComponent();
        }
    }
}
