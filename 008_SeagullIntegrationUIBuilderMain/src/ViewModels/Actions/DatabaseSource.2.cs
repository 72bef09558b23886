namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    /// <summary>
    /// Where a database step takes its data from. None means no source has been chosen.
    /// </summary>
    public enum DatabaseSource
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// Use Dcoument Setting
        /// </summary>
        UseDocumentSetting,

        /// <summary>
        /// Integration event
        /// </summary>
        IntegrationEventData,

        /// <summary>
        /// Current record
        /// </summary>
        CurrentRecord,

        /// <summary>
        /// Variable
        /// </summary>
        Variable,

        /// <summary>
        /// TextFile
        /// </summary>
        TextFile,

        /// <summary>
        /// SAPIDocFile
        /// </summary>
        SAPIDocFile
    }
}
