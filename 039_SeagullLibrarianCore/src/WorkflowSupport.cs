/*
 * Holds static helpers for workflow code: a bit mask built from an enum index,
 * potential-permission checks passed on to SecuritySupport, and a null-tolerant published test on
 * a file state.
 */
using System.Security;
using System.Security.Principal;
using Seagull.Security;
using Seagull.Librarian.Core.DataAccess;

namespace Seagull.Librarian.Core
{
    internal class WorkflowSupport
    {
        /// <summary> change 1 with n for bitwise enumeration values</summary>
        public static ulong GetEnumerationBit(int enumeration)
        {
            // For example, an index of 3 gives 8. C# masks a ulong shift count to six bits, so 64
            // gives 1.
            return 1UL << enumeration;
        }

        public static bool HasPotentialOpenPublishedPermission()
        {
            return SecuritySupport.HasPotentialPermission(SecurityPermission.OpenPublished);
        }

        public static bool HasPotentialModifyFilesPermission()
        {
            return SecuritySupport.HasPotentialPermission(SecurityPermission.ModifyFiles);
        }

        public static bool IsStatePublished(FileStateEntity state)
        {
            // A missing state counts as unpublished.
            if (state == null)
            {
                return false;
            }

            return state.Published;
        }
    }
}
