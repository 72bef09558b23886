using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using System;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    /// <summary>
    /// Make a ViewModel implements this if the ViewModel (Action, Integration) has a help column to Popup.
    /// </summary>
    public interface IHelpIndexProvider
    {
        /// <summary>
        /// The name of the help topic for this view model, for example "Action_While.htm".
        /// </summary>
        string HelpIndex { get; }
        void DoHelp();
    }
}
