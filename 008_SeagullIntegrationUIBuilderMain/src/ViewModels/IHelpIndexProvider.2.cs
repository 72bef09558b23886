/*
 * Exposes a help page name and a method that shows help.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    public interface IHelpIndexProvider
    {
        string HelpIndex { get; }

        void DoHelp();
    }
}
