namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Dialogs.InsertVariableDialog
{
    /// <summary>
    /// The comments pair ActionVariable with "Variable-B" and IntegrationVariable with
    /// "Variable-A", which is the reverse of the declaration order.
    /// </summary>
    public enum InsertVariableCateogory
    {
        /// <summary>
        /// Action Variable: Variable-B
        /// The previously defined variables in integration
        /// </summary>
        ActionVariable,

        /// <summary>
        /// Integration Variable: Variable-A;
        /// The created variable specified in integration action
        /// variable
        /// </summary>
        IntegrationVariable,

        /// <summary>
        /// Integration File Variable
        /// The variables defined in the integration file
        /// </summary>
        IntegrationFileVariable,

        /// <summary>
        /// The variables defined in environment
        /// </summary>
        EnvironmentVariable
    }
}
