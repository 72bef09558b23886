namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    /// <summary>
    /// Where a setting takes its value from: an embedded value, a variable, a linked file, an HTTP
    /// request variable or the action summary.
    /// </summary>
    public enum DataTargetSource
    {
        Embedded,               // Use embedded value
        Variable,               // Variable
        LinkedFile,             // Use value from LinkedFile.
        HTTPRequestVariable,
        ActionSummary
    }
}
