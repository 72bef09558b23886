namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
  using System.Windows.Controls;

  /// <summary>
  /// Interaction logic for BarTenderBatchActionView.xaml
  /// </summary>
  public partial class BarTenderBatchActionView : UserControl
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="BarTenderBatchActionView" /> class.
    /// </summary>
    public BarTenderBatchActionView()
    {
      // Loads the XAML layout; named elements declared there are null until this call returns.
      this.InitializeComponent();
    }

    #endregion
  }
}
