namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Messages
{
    /// <summary>
    /// Specify the integration file message type that has been published
    /// </summary>
    public enum IntegrationFileMessageType
    {
        /// <summary>
        /// start new integration file
        /// </summary>
        StartNew,

        /// <summary>
        /// new integration file
        /// </summary>
        New,

        /// <summary>
        /// Integration file opened
        /// </summary>
        AfterOpen,

        /// <summary>
        /// Integration file modified
        /// </summary>
        Modified,

        /// <summary>
        /// Before integration file saved
        /// </summary>
        BeforeSave,

        /// <summary>
        /// integration file before save
        /// </summary>
        Save,

        /// <summary>
        /// Before integration file Save As
        /// </summary>
        SaveAs,

        /// <summary>
        /// after integration file saved
        /// </summary>
        AfterSave,

        /// <summary>
        /// After deployment message
        /// </summary>
        AfterDeploy,

        /// <summary>
        /// integration file closed
        /// </summary>
        Close
    }
}
