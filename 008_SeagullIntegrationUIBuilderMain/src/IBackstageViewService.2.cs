/*
 * Declares a service whose only member closes the backstage view.
 */
namespace Seagull.IntegrationUI.Builder.Main
{
    public interface IBackstageViewService
    {
        void Close();
    }
}
