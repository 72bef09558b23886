namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    /// <summary>
    /// Chooses the editor a header value gets. Names in the HttpRequestHeaderType strings must
    /// match these member names.
    /// </summary>
    public enum HttpRequestHeaderControlType
    {
        /// <summary>
        /// Text Edit
        /// </summary>
        TextEdit = 0,

        /// <summary>
        /// Spin Edit
        /// </summary>
        SpinEdit = 1,

        /// <summary>
        /// Date Edit
        /// </summary>
        DateEdit = 2,

        /// <summary>
        /// Combo Box
        /// </summary>
        ComboBox = 3
    }
}
