/*
 * Four variable categories numbered implicitly from 0, with ActionVariable first and the default.
 */
using Seagull.Framework.Extensions;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Dialogs.InsertVariableDialog
{
    public enum InsertVariableCateogory
    {
        ActionVariable,
        IntegrationVariable,
        IntegrationFileVariable,
        EnvironmentVariable
    }
}
