using System;
using Microsoft.Win32;

namespace Seagull.Editors.Script
{
    /// <summary>
    /// The script editor's settings, kept as values of its key under HKEY_CURRENT_USER.
    /// </summary>
    internal static class RegistryUtility
    {
        /// <summary>
        /// The editor's key below HKEY_CURRENT_USER; the window layout is stored there too.
        /// </summary>
        public const string ScriptEditorKey = ViewOptions._scriptEditorKey;

        /// <summary>
        /// The stored value, or defaultValue when none is stored or it does not convert to T.
        /// </summary>
        public static T ReadValue<T>(string name, T defaultValue)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(ScriptEditorKey))
                {
                    object value = key == null ? null : key.GetValue(name);
                    return value == null ? defaultValue : (T)Convert.ChangeType(value, typeof(T));
                }
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Stores numbers and flags as DWORDs and anything else as text.
        /// </summary>
        public static void SaveValue(string name, object value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(ScriptEditorKey))
            {
                if (value is int || value is bool)
                {
                    key.SetValue(name, Convert.ToInt32(value), RegistryValueKind.DWord);
                }
                else
                {
                    key.SetValue(name, Convert.ToString(value), RegistryValueKind.String);
                }
            }
        }
    }
}
