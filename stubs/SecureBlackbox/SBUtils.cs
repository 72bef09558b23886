// Stand-in for SecureBlackbox: the library-wide settings (licence key, SSH memory manager).
namespace SBUtils
{
    public static class __Global
    {
        /// <summary>
        /// The stand-in makes and checks no key, so the key given is not kept.
        /// </summary>
        public static void SetLicenseKey(string key)
        {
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
