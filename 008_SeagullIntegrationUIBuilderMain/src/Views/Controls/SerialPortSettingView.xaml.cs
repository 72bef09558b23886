/*
 * Constructs a DevExpress LayoutGroup whose content comes entirely from its XAML markup, loaded by
 * InitializeComponent, with no other logic in code.
 */
using System.Windows;

using DevExpress.Xpf.LayoutControl;
using Seagull.Services.Integration.Management;
namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    /// <summary>
    /// Interaction logic for SerialPortSettingView.xaml
    /// </summary>
    public partial class SerialPortSettingView : LayoutGroup
    {
        #region Constructors
        public SerialPortSettingView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
