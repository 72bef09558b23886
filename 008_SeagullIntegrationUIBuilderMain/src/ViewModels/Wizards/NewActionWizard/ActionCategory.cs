/*
 * Plain data record for one action category: display name, icon resource key, enabled flag and its
 * action types.
 */
using System.Collections.Generic;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Wizards.NewActionWizard
{
    public class ActionCategory
    {
        public string Name { get; set; }

        public string IconResKey { get; set; }

        public bool Enabled { get; set; }

        public List<ActionTypeInfo> ActionTypeInfoList { get; set; }
    }
}
