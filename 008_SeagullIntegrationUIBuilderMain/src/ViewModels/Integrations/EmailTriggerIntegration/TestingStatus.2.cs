namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations.EmailTriggerIntegration
{
    /// <summary>
    /// Canceling is the state while a cancel is pending, before Canceled is reached.
    /// </summary>
    public enum TestingStatus
    {
        /// <summary>
        /// Process is in Testing.
        /// </summary>
        Testing = 0,

        /// <summary>
        /// To Notify the testing succeeded.
        /// </summary>
        Succeeded = 1,

        /// <summary>
        /// To notify the testing failed.
        /// </summary>
        Failed = 2,

        /// <summary>
        /// User attempted to cancel.
        /// </summary>
        Canceling = 3,

        /// <summary>
        /// To notify the testing has been canceled.
        /// </summary>
        Canceled = 4
    }
}
