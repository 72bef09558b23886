/*
 * Builds a named mutex whose access rule gives the world SID full control, so processes under any
 * user account can open and wait on it.
 */
using System.Threading;
using System.Security.Principal;
using System.Security.AccessControl;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    public class ThreadHelper
    {
		public static Mutex CreateMutex(string mutexName)
		{
			// From http://stackoverflow.com/questions/229565/what-is-a-good-pattern-for-using-a-global-mutex-in-c
			var sid = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
			var rule = new MutexAccessRule(sid, MutexRights.FullControl, AccessControlType.Allow);
			var securitySettings = new MutexSecurity();
			securitySettings.AddAccessRule(rule);

			bool createdNew;

			// The mutex is created unowned, so callers acquire it with WaitOne.
			return new Mutex(false, mutexName, out createdNew, securitySettings);
		}
	}
}
