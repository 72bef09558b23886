using System;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    public class CheckCanExecuteNewActionHelper
    {
        public Func<string, bool> Checker { get; set; }

        public bool this[string category]
        {
            // With no Checker set, every category reports false.
            get { return Checker != null && Checker(category); }
        }
    }
}
