namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    /// <summary>
    /// A page of the shell: the shell is given every page bound to this interface as its
    /// TabPages and activates the selected one.
    /// </summary>
    public interface ITabPageViewModel
    {
    }
}
