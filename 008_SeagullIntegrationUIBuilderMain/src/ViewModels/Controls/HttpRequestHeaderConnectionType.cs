/*
 * Lists the Connection header options; each UserString attribute gives the header text for its
 * value.
 */
using Seagull.Framework.Extensions;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    public enum HttpRequestHeaderConnectionType
    {
        /// <summary>
        /// "Keep-Alive"
        /// </summary>
        [UserString("Keep-Alive")]
        KeepAlive = 0,

        /// <summary>
        /// "Close"
        /// </summary>
        [UserString("Close")]
        Close = 1
    }
}
