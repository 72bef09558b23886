using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    /// <summary>
    /// The values are explicit, 0 to 2, so their order must stay as it is.
    /// </summary>
    public enum WaitType
    {
        /// <summary>
        /// Do not wait
        /// </summary>
        NotWait = 0,

        /// <summary>
        /// Wait to complete
        /// </summary>
        WaitToCompletes = 1,

        /// <summary>
        /// Wait for a specified amount of time to complete
        /// (Sleeps for a specified amount of time and returns true if completes in that time, false if timeout expires)
        /// </summary>
        WaitTimeout = 2
    }
}
