using System.Windows.Forms;
using Seagull.Framework.Utility;

namespace Seagull.Scales.Configuration
{
    public static class HelpUtility
    {
        /// <summary>
        /// ShowTopic does nothing until InitializeHelpPath supplies a non-empty path.
        /// </summary>
        private static string _helpPath = string.Empty;
        private static bool CultureInitialized = false;

        /// <summary>
        /// Display the topic for the specified url within the parent context
        /// </summary>
        /// <param name="parent">context in which the help is displayed.</param>
        /// <param name="url">Url within the manual where the help is displayed.</param>
        public static void ShowTopic(Control parent, string url)
        {
            if (!string.IsNullOrEmpty(_helpPath))
            {
                // Topics live under "Managed/". For example, url "scale.htm" opens
                // "Managed/scale.htm".
                Help.ShowHelp(parent, _helpPath, "Managed/" + url);
            }
        }

        public static void InitializeHelpPath(string helpPath)
        {
            _helpPath = helpPath;
            // The UI culture is updated only on the first call, even if the help path changes
            // later.
            if (!CultureInitialized)
            {
                CultureInitialized = true;
                CultureSupport.UpdateCurrentUICulture();
            }
        }
    }
}
