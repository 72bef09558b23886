/*
 * Wraps a file or directory security descriptor kept as an SDDL string, where a leading 'I' marks
 * that inheritance is on. The constructor parses that string and ToString writes it back; the
 * other methods add, remove and query access rules by SID on the in-memory descriptor.
 * GetEffectivePermissions copies the allow and deny rules into a SecurityBase wrapper, which
 * computes one user's rights mask.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Seagull.Security.Configuration
{
    public class FilePermissions
    {
        public readonly bool isDirectory;
        public FileSystemSecurity security;
        public bool inheritPermissions = true;

        /// <summary>
        /// Load the security descriptor from its serialized SDDL form
        /// </summary>
        /// <param name="serializedPermissions"></param>
        /// <param name="isDir"></param>
        public FilePermissions(string serializedPermissions, bool isDir)
        {
            isDirectory = isDir;
            if (isDirectory)
                security = new DirectorySecurity();
            else
                security = new FileSecurity();

            // Null or empty input gives an empty DACL, and inheritPermissions stays true.
            if (serializedPermissions == null || serializedPermissions.Length == 0)
            {
                security.SetSecurityDescriptorSddlForm("D:");
                return;
            }

            // A leading 'I' is stripped before parsing and leaves inheritPermissions true; for
            // example "ID:(A;;FA;;;WD)" parses as "D:(A;;FA;;;WD)", while input starting "D:" sets
            // it false.
            if (serializedPermissions[0] == 'I')
                serializedPermissions = serializedPermissions.Substring(1);
            else
                inheritPermissions = false;

            security.SetSecurityDescriptorSddlForm(serializedPermissions);
        }

        public override string ToString()
        {
            // Only the access section is written, so owner, group and audit parts do not survive a
            // round trip; the 'I' prefix is added back as the constructor expects.
            string serializedPermissions = security.GetSecurityDescriptorSddlForm(AccessControlSections.Access);
            if (inheritPermissions)
                serializedPermissions = serializedPermissions.Insert(0, "I");

            return serializedPermissions;
        }

        public void PerformSecurityRuleChange(
            FileSystemRights right, 
            AccessControlType type, 
            UserAccount user,
            bool add)
        {
            // user.SID must be a valid SID string, or the SecurityIdentifier constructor throws.
            SecurityIdentifier sid = new SecurityIdentifier(user.SID);
            FileSystemAccessRule rule = new FileSystemAccessRule(sid, right, type);

            // AddAccessRule merges the rights into a matching rule for the same SID and type, and
            // RemoveAccessRule takes away only these rights from matching rules.
            if (add)
            {
                security.AddAccessRule(rule);
            }
            else
            {
                security.RemoveAccessRule(rule);
            }
        }

        /// <summary>
        /// Determine if the object has an Access rule for the specified account or group.
        /// <param name="right">Permission Type</param>
        /// <param name="type">Deny or Allow</param>
        /// <param name="user">Account or Sec Group</param>
        /// <returns>True - Rule present, False - Rule Not present</returns>
        /// </summary>
        public bool HasSecurityRule(FileSystemRights right, AccessControlType type, UserAccount user)
        {
            // Inherited rules are included, so a right granted through inheritance also counts.
            AuthorizationRuleCollection rules = security.GetAccessRules(true, true, typeof(SecurityIdentifier));
            foreach (FileSystemAccessRule fsRule in rules)
            {
                // The rule must hold every bit of right: asking for Modify against a FullControl
                // rule matches, but asking for FullControl against a Modify rule does not.
                if (((right & fsRule.FileSystemRights) == right) &&
                    fsRule.IdentityReference.Value == user.SID &&
                    fsRule.AccessControlType == type)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Get a listing of all the SIDs that are contained in the
        /// resource object
        /// </summary>
        /// <returns></returns>
        public List<String> GetSIDs()
        {
            AuthorizationRuleCollection rules = security.GetAccessRules(true, true, typeof(SecurityIdentifier));
            List<String> sids = new List<String>();
            foreach (FileSystemAccessRule rule in rules)
            {
                sids.Add(rule.IdentityReference.Value);
            }

            // A SID with several rules, such as one allow and one deny, is listed once.
            return sids.Distinct().ToList();
        }

        public void RemoveSID(String sid)
        {
            // The rule collection is built before the loop, so removing rules inside the loop does
            // not disturb the iteration.
            AuthorizationRuleCollection rules = security.GetAccessRules(true, true, typeof(SecurityIdentifier));
            foreach (FileSystemAccessRule rule in rules)
            {
                if (rule.IdentityReference.Value == sid)
                {
                    security.RemoveAccessRule(rule);
                }
            }
        }

        public UInt32 GetEffectivePermissions(UserAccount user)
        {
            UInt32 effectivePermissions;
            using (SecurityBase secWrapper = new SecurityBase())
            {
                var rules = security.GetAccessRules(true, true, typeof(SecurityIdentifier));
                // Allow rules go into the wrapper in a first pass and deny rules in a second,
                // whatever their order in the descriptor.
                foreach (FileSystemAccessRule rule in rules)
                {
                    if (rule.AccessControlType == AccessControlType.Allow)
                        secWrapper.AddAccessAceBySID(rule.IdentityReference.Value, (UInt32)rule.FileSystemRights);
                }

                foreach (FileSystemAccessRule rule in rules)
                {
                    if (rule.AccessControlType != AccessControlType.Allow)
                        secWrapper.AddDenyAceBySID(rule.IdentityReference.Value, (UInt32)rule.FileSystemRights);
                }

                effectivePermissions = secWrapper.GetEffectiveRightsForUserSID(user.SID);
            }

            return effectivePermissions;
        }
    }
}
