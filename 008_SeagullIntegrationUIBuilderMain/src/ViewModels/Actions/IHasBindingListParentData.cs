/*
 * Gives a binding-list item a settable Parent object and integer Index.
 */
using System;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public interface IHasBindingListParentData{    
        object Parent { get; set; }
        int Index { get; set; }
    }
}
