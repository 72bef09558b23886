using System.Windows.Controls;
using Seagull.IntegrationUI.Builder.Main.Utilities;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations
{
    /// <summary>
    /// Simple Source Item containing and Key / Value pair, bound to a combo box with DisplayFields of 
    /// Key and Value.
    /// </summary>
    public class SourceItem
    {
        /// <summary>
        /// Key holds the DataTargetSource, and Value is the text paired with it in the combo box.
        /// </summary>
        public DataTargetSource Key { get; set; }
        public string Value { get; set; }
    }
}
