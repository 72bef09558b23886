/*
 * Code-behind for the footer layout group of an action's general options view; the constructor
 * only loads the markup-defined content through InitializeComponent.
 */
namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    #region Using Directives

    using System.Windows.Controls;

    #endregion

    #region Public Classes

    public partial class ActionGeneralOptionsViewFooter : DevExpress.Xpf.LayoutControl.LayoutGroup
    {
        #region Constructors

        public ActionGeneralOptionsViewFooter()
        {
            InitializeComponent();
        }

        #endregion
    }

    #endregion
}
