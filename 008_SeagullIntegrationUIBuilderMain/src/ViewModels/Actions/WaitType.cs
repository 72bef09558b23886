using Seagull.Framework.Extensions;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions {
       /// <summary>
       /// NotWait is zero, so an unset field means do not wait.
       /// </summary>
       public enum WaitType {
        // Do not wait
        NotWait = 0, 
        // Wait to complete
        WaitToCompletes = 1,
        // Wait for a specified length of time 
        WaitTimeout = 2       
   }
}
