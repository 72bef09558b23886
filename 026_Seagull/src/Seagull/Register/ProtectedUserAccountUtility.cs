using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace Seagull.Register
{
    /// <summary>
    /// Checks that an account can be logged on and, while impersonated, read a file.
    /// </summary>
    static class ProtectedUserAccountUtility
    {
        const int LOGON32_LOGON_INTERACTIVE = 2;
        const int LOGON32_PROVIDER_DEFAULT = 0;

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern bool LogonUser(string userName, string domain, string password, int logonType, int logonProvider, out IntPtr token);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// True when the account logs on and reads the file at path while impersonated; false on any
        /// failure, a platform without LogonUser included.
        /// </summary>
        public static bool IsAccountWorking(string userName, string password, string path)
        {
            IntPtr token = IntPtr.Zero;
            try
            {
                if (!LogonUser(userName, Environment.MachineName, password, LOGON32_LOGON_INTERACTIVE, LOGON32_PROVIDER_DEFAULT, out token))
                    return false;

                using (WindowsIdentity.Impersonate(token))
                {
                    File.ReadAllBytes(path);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (token != IntPtr.Zero)
                    CloseHandle(token);
            }
        }
    }
}
