// Stand-in for SecureBlackbox: the library-wide settings (licence key, SSH memory manager).
namespace SBUtils
{
    public static class __Global
    {
        /// <summary>
        /// The key the application set. The stand-in keeps it as given; it makes and checks none.
        /// </summary>
        internal static string LicenseKey { get; private set; }

        public static void SetLicenseKey(string key)
        {
            LicenseKey = key;
        }
    }
}

namespace SBSSHCommon
{
    /// <summary>
    /// The pooled memory of the SSH components. The stand-in pools nothing, so the switch only
    /// records what the application chose.
    /// </summary>
    public class TElSSHMemoryManager
    {
        public bool Enabled { get; set; }
    }

    public static class __Global
    {
        private static readonly TElSSHMemoryManager _memoryManager = new TElSSHMemoryManager { Enabled = true };

        public static TElSSHMemoryManager SSHMemoryManager()
        {
            return _memoryManager;
        }
    }
}
