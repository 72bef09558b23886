namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    /// <summary>
    /// Define time unit to manupulate value in UI
    /// </summary>
    [System.Flags]
    public enum TimeUnit
    {
        /// <summary>
        /// Each unit is a separate bit so units can be combined; for example, Minute | Second =
        /// 0x06.
        /// </summary>
        None        = 0x00,
        Millisecond = 0x01,
        Second      = 0x02,
        Minute      = 0x04,
        Hour        = 0x08,
        Day         = 0x10
    }
}
