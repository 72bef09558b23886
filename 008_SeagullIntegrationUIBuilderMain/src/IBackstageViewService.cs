/*
 * Exposes a single operation, Close, for closing the backstage view.
 */
namespace Seagull.IntegrationUI.Builder.Main
{
    public interface IBackstageViewService
    {
        void Close();
    }
}
