namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.EmailTriggerIntegration
{
  using System.Windows.Controls;

  /// <summary>
  /// Interaction logic for SetupOptionsView.xaml
  /// </summary>
  public partial class SetupOptionsView : UserControl
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="SetupOptionsView" /> class.
    /// </summary>
    public SetupOptionsView()
    {
      // Loads the XAML layout; named elements declared there are null until this call returns.
      this.InitializeComponent();
    }

    #endregion
  }
}
