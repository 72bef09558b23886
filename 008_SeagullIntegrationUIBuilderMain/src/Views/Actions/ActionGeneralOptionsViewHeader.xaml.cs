/*
 * Code-behind for the header layout group of an action's general options view; the constructor
 * only loads its markup through InitializeComponent.
 */
namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
  #region Using Directives

  using System.Windows.Controls;

  #endregion

  #region Public Classes

  public partial class ActionGeneralOptionsViewHeader : DevExpress.Xpf.LayoutControl.LayoutGroup
  {
    #region Constructors

    public ActionGeneralOptionsViewHeader()
    {
      InitializeComponent();
    }

    #endregion
  }

  #endregion
}
