namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
  using System.Security.AccessControl;
  using System.Security.Principal;
  using System.Threading;

  /// <summary>
  /// Helper functions for operations on threads and mutex'es (for multi-threading)
  /// </summary>
  public class ThreadHelper
  {
    /// <summary>
    /// Creates the mutex.
    /// </summary>
    /// <remarks>
    /// Uses the WorldSid SecurityIdentifier to 
    /// implement MutexAccessRule rights for FullControl; SetSecurityDescriptor throws an exception 
    /// if not using WorldSid.
    /// 
    /// Snippet from http://msdn.microsoft.com/en-us/library/system.security.accesscontrol.mutexsecurity.aspx
    /// </remarks>
    /// <param name="mutexName">Name of the mutex.</param>
    /// <returns>A newly minted mutex with appropriate permissions.</returns>
    /// <exception cref="WaitHandleCannotBeOpenedException">A WaitHandleCannotBeOpenedException will be thrown 
    /// if attempting to open a mutex that does not exist -or- if we are under a lower permission level than the mutex owner
    /// </exception>
    public static Mutex CreateMutex(string mutexName)
    {
      // The rule grants full control to the Everyone group, so processes running under other user
      // accounts can open and wait on the same named mutex.
      var sid = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
      var mars = new MutexAccessRule(sid, MutexRights.FullControl, AccessControlType.Allow);
      var sec = new MutexSecurity();
      sec.AddAccessRule(mars);
      bool gotValue;
      // The mutex is created unowned, so callers must call WaitOne first. If the name already
      // exists, the existing mutex is opened and the security argument does not apply to it.
      var m = new Mutex(false, mutexName, out gotValue, sec);
      return m;
    }
  }
}
