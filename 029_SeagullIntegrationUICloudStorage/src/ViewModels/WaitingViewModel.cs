/*
 * Screen with nothing beyond what Caliburn.Micro's Screen base provides.
 */
using Caliburn.Micro;

namespace Seagull.IntegrationUI.CloudStorage.ViewModels
{
    public class WaitingViewModel : Screen
    {
        public WaitingViewModel()
        {
        }
    }
}
