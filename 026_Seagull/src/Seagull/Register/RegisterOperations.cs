/*
 * Installs and removes machine-wide pieces for the program: firewall exceptions, a performance
 * counter category, and a protected security folder under the common application data path. The
 * firewall methods hand their arguments to a fresh FirewallManager on each call. The performance
 * counter methods catch InvalidOperationException, append its message to the caller's
 * StringBuilder when the HRESULT matches one value, and rethrow in every other case.
 * PrepareLocalSecurityFolder first has FileUtil.MakeFolder create or re-secure the folder with an
 * explicit DACL, then writes a default SecuritySettings.xml only if none exists.
 * RemoveLocalSecurityFolder deletes the folder recursively.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using Microsoft.Win32;

namespace Seagull.Register
{
	/// <summary>
	/// For setting or clearing registry entries.
	/// </summary>
	public class RegisterOperations
	{
		/// <summary>
		/// Register and unregister must use the same category name, or Delete would look for a
		/// category that Create never made.
		/// </summary>
		private const string PerformanceCounterName = "BarTender Management Console: Integrations";

		public static void RegisterFirewallException(string path, string localizedDescription)
		{
			FirewallManager mgr = new FirewallManager();
			mgr.RegisterApplication(path, localizedDescription);
		}

		public static void UnregisterFirewallException(string path)
		{
			FirewallManager mgr = new FirewallManager();
			mgr.UnregisterApplication(path);
		}

        /// <summary>
        /// Creates one single-instance category holding a single 32-bit item counter; output only
        /// receives text when the tolerated error occurs.
        /// </summary>
        public static void RegisterPerformanceCounter(StringBuilder output)
        {
            var counters = new CounterCreationDataCollection();

            var monitorThreadsCounter = new CounterCreationData();
            monitorThreadsCounter.CounterType = PerformanceCounterType.NumberOfItems32;
            monitorThreadsCounter.CounterName = "Total Number of Status Monitor Threads";
            monitorThreadsCounter.CounterHelp = "Number of integration UI monitor threads that are running.";
            counters.Add(monitorThreadsCounter);

            try
            {
                PerformanceCounterCategory.Create(PerformanceCounterName, "", PerformanceCounterCategoryType.SingleInstance, counters);
            }
            catch (InvalidOperationException exc)
            {
                // GetHRForException returns a signed int, so an HRESULT such as -2146233079 is
                // reinterpreted as 0x80131509 in order to compare it with the unsigned literal.
                var err = unchecked((uint)Marshal.GetHRForException(exc));
                if (err == 0x80131509) // already exists and has different counters?
                {
                    output.Append(exc.Message);
                }
                else
                {
                    // A bare throw keeps the original stack trace for the caller.
                    throw;
                }
            }
        }

        public static void UnregisterPerformanceCounter(StringBuilder output)
        {
            try
            {
                PerformanceCounterCategory.Delete(PerformanceCounterName);
            }
            catch (InvalidOperationException exc)
            {
                var err = unchecked((uint)Marshal.GetHRForException(exc));
                if (err == 0x80131509) // doesn't exist, which is the end goal anyway
                {
                    output.Append(exc.Message);
                }
                else
                {
                    throw;
                }
            }
        }

        private static string GetLocalSecurityFolder()
        {
            // Joins the common application data folder and the subfolder name by plain
            // concatenation, giving a path with no trailing separator.
            return System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Seagull Security";
        }

        public static void PrepareLocalSecurityFolder()
        {
            string folder = GetLocalSecurityFolder();

            // The folder must exist with its DACL before the file is written, so that a new file
            // inherits the folder's permissions; only the first account is passed, so account2 is
            // null.
            FileUtil.MakeFolder(folder, ProtectedUserAccount.BTSU);

            string file = folder + @"\SecuritySettings.xml";
            // An existing settings file is never overwritten, so edited security settings survive
            // a reinstall.
            if (! File.Exists(file))
            {
                string defaultContent = 
@"<?xml version='1.0' encoding='utf-8'?>
<Security Enabled='False' Version='11.0'>
	<SecurityStorage Method='Local' ErrorHandling='Cache' />
	<SecurityOptions AllowLoginOverride='False' />
	<UserRights>
		<Group Name='' SID='S-1-5-32-545' Domain='.' Caption='Local Users'>
			<ApplicationRights Application='1' Allow='2' Deny='0' />
			<ApplicationRights Application='2' Allow='7FFE' Deny='0' />
			<ApplicationRights Application='3' Allow='1E' Deny='0' />
			<ApplicationRights Application='4' Allow='E' Deny='0' />
			<ApplicationRights Application='5' Allow='2' Deny='0' />
			<ApplicationRights Application='6' Allow='3E' Deny='0' />
			<ApplicationRights Application='7' Allow='E' Deny='0' />
			<ApplicationRights Application='8' Allow='2' Deny='0' />
			<ApplicationRights Application='9' Allow='2' Deny='0' />
			<ApplicationRights Application='10' Allow='3E' Deny='0' />
			<ApplicationRights Application='11' Allow='0' Deny='0' />
			<ApplicationRights Application='12' Allow='6' Deny='0' />
			<ApplicationRights Application='13' Allow='2' Deny='0' />
			<ApplicationRights Application='14' Allow='0' Deny='0' />
		</Group>
		<Group Name='' SID='S-1-5-32-544' Domain='.' Caption='Local Administrators'>
			<ApplicationRights Application='1' Allow='3' Deny='0' />
			<ApplicationRights Application='2' Allow='7FFF' Deny='0' />
			<ApplicationRights Application='3' Allow='1F' Deny='0' />
			<ApplicationRights Application='4' Allow='F' Deny='0' />
			<ApplicationRights Application='5' Allow='3' Deny='0' />
			<ApplicationRights Application='6' Allow='3F' Deny='0' />
			<ApplicationRights Application='7' Allow='F' Deny='0' />
			<ApplicationRights Application='8' Allow='3' Deny='0' />
			<ApplicationRights Application='9' Allow='3' Deny='0' />
			<ApplicationRights Application='10' Allow='3F' Deny='0' />
			<ApplicationRights Application='11' Allow='0' Deny='0' />
			<ApplicationRights Application='12' Allow='7' Deny='0' />
			<ApplicationRights Application='13' Allow='3' Deny='0' />
			<ApplicationRights Application='14' Allow='1F' Deny='0' />
		</Group>
	</UserRights>
</Security>";
                // The XML is written with single quotes so the verbatim string needs no doubled
                // quotes; every apostrophe is turned into a double quote, so the text must not
                // contain literal apostrophes.
                defaultContent = defaultContent.Replace("'", "\"");
                File.WriteAllText(file, defaultContent);
            }
            else
            {
                // remove all permission on the file; it inherits folder ones
                var noAuth = new FileSecurity();
                // The SDDL "D:" is a DACL with no explicit entries, and it is not marked
                // protected, so only the entries inherited from the folder remain in effect.
                noAuth.SetSecurityDescriptorSddlForm("D:");
                File.SetAccessControl(file, noAuth);
            }
        }

        public static void RemoveLocalSecurityFolder()
        {
            string folder = GetLocalSecurityFolder();
            if (Directory.Exists(folder))
            {
                // Recursive delete removes the settings file together with the folder; a missing
                // folder is simply skipped.
                Directory.Delete(folder, true);
            }
        }

        public class FileUtil
        {
            private static void GiveUserAccess(FileSystemSecurity security, string userSID, FileSystemRights access = FileSystemRights.FullControl)
            {
                // Translate throws if the SID cannot be mapped to an account on this machine.
                var sid = new SecurityIdentifier(userSID);
                // the rule is set by account name, so the SID is translated first
                var account = (NTAccount)sid.Translate(typeof(NTAccount));
                GiveUserAccess(security, account, access);
            }

            private static void GiveUserAccess(FileSystemSecurity security, NTAccount account, FileSystemRights access = FileSystemRights.FullControl)
            {
                // SetAccessRule replaces any existing allow rule for the same account rather than
                // adding to it. The inherit flags carry the rule to child files and subfolders,
                // and PropagationFlags.None keeps it on the folder itself.
                security.SetAccessRule(new FileSystemAccessRule(account.Value, access, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit,
                    PropagationFlags.None, AccessControlType.Allow));
            }

            // if the accounts don't exist, such as early enough in setup, they will be missed and not accidentally named to preserve -- basic assumption
            public static void MakeFolder(string path, AccountData account, AccountData account2 = null)
            {
                // Authorization should be:
                // Administrators: full
                // Users: read
                // BTSU: full

                // If accounts don't exist, obviously not worth adding (and would fail to create)
                bool btsu_exists = account != null && ProtectedUserAccount.DoesAccountExist(account);
                // The second account is optional; a null or missing account is left out instead of
                // causing an error.
                bool user_exists = account2 != null && ProtectedUserAccount.DoesAccountExist(account2);

                // no need to call GetAccessControl() to inherit, just give ourselves CONTAINER & OBJECT inherit and it'll go just right
                var dacl = new DirectorySecurity();
                // Starts from an empty DACL, so earlier explicit entries on an existing folder are
                // discarded rather than merged.
                dacl.SetSecurityDescriptorSddlForm("D:");
                // but don't inherit from the parent
                dacl.SetAccessRuleProtection(true, false);

                GiveUserAccess(dacl, ProtectedUserAccount.adminGroupSID);
                // Users get Read only, while administrators and any named accounts fall back to
                // the FullControl default.
                GiveUserAccess(dacl, ProtectedUserAccount.usersGroupSID, FileSystemRights.Read);
                if (btsu_exists)
                {
                    GiveUserAccess(dacl, new NTAccount(account.Name));
                }
                if (user_exists)
                {
                    GiveUserAccess(dacl, new NTAccount(account2.Name));
                }

                // An existing folder has its whole DACL replaced; a new one, along with any
                // missing parent folders, is created with the DACL applied at creation.
                if (Directory.Exists(path))
                {
                    var info = new DirectoryInfo(path);
                    info.SetAccessControl(dacl);
                }
                else
                {
                    Directory.CreateDirectory(path, dacl);
                }
            }
        }
    }
}
