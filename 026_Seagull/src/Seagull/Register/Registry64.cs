using Microsoft.Win32;

namespace Seagull.Register
{
    /// <summary>
    /// Writes HKEY_LOCAL_MACHINE through its 64-bit view, so that a 32-bit process reaches the keys
    /// that Windows itself reads instead of the WOW6432Node copies.
    /// </summary>
    static class Registry64
    {
        /// <summary>
        /// Creates the key when it is missing and sets the value.
        /// </summary>
        public static void SetValue(string keyName, string valueName, object value, RegistryValueKind kind)
        {
            using (var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (var key = baseKey.CreateSubKey(keyName))
            {
                key.SetValue(valueName, value, kind);
            }
        }

        /// <summary>
        /// Deletes the value from keyName\subKeyName. A missing key or value is not an error.
        /// </summary>
        public static void DeleteValue(string keyName, string subKeyName, string valueName)
        {
            using (var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (var key = baseKey.OpenSubKey(keyName + @"\" + subKeyName, true))
            {
                if (key != null)
                    key.DeleteValue(valueName, false);
            }
        }
    }
}
