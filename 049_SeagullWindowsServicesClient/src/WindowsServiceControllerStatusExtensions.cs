using System.Text.RegularExpressions;
using Seagull.WindowsServices.Interfaces;

namespace Seagull.WindowsServices.Client
{
    /// <summary>
    /// Display text of a service status.
    /// </summary>
    public static class WindowsServiceControllerStatusExtensions
    {
        /// <summary>
        /// The status name with its words apart, e.g. "Pause Pending" for PausePending.
        /// </summary>
        public static string ToFriendlyString(this WindowsServiceControllerStatus status)
        {
            return Regex.Replace(status.ToString(), "(?<=[a-z])(?=[A-Z])", " ");
        }
    }
}
