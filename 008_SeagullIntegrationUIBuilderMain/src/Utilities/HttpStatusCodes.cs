using System.Linq;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    /// <summary>
    /// Lists of HTTP status codes as the web request action keeps them: codes and ranges separated
    /// by commas, e.g. "200-206,300,305-307".
    /// </summary>
    public static class HttpStatusCodes
    {
        /// <summary>
        /// True for an empty list, or when every entry is a status code (100 to 599) or a range of
        /// them whose first code is not above its last; white space around entries is allowed.
        /// </summary>
        public static bool IsSuccessfulStatusCodesValid(string statusCodes)
        {
            if (string.IsNullOrWhiteSpace(statusCodes))
            {
                return true;
            }
            return statusCodes.Split(',').All(entry =>
            {
                string[] bounds = entry.Split('-');
                int first, last;
                return bounds.Length <= 2
                    && TryParseCode(bounds[0], out first)
                    && TryParseCode(bounds[bounds.Length - 1], out last)
                    && first <= last;
            });
        }

        private static bool TryParseCode(string text, out int code)
        {
            return int.TryParse(text.Trim(), out code) && code >= 100 && code <= 599;
        }
    }
}
