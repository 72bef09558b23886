using Seagull.Repository.FileTargets;
using FileTarget = global::BarTender.Services.Integrations.FileTarget;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    /// <summary>
    /// Helpers of the save file action.
    /// </summary>
    internal static class SaveFileUtility
    {
        /// <summary>
        /// True when the file lies on the local file system (only there can a file be appended to).
        /// </summary>
        public static bool IsLocalFileSystem(FileTarget file)
        {
            return file != null && file.FileSystem is LocalFileSystem;
        }
    }
}
