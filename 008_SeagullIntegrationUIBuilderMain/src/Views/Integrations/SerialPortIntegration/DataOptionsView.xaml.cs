/*
 * Code-behind for the serial port integration's data options user control; the constructor only
 * loads its markup through InitializeComponent.
 */
namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.SerialPortIntegration
{
    #region Using Directives

    using System.Windows.Controls;

    #endregion

    #region Public Classes

    public partial class DataOptionsView : UserControl
    {
        #region Constructors

        public DataOptionsView()
        {
            InitializeComponent();
        }

        #endregion
    }

    #endregion
}
