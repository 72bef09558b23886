using System;
using System.IO.Pipes;
using System.Security.AccessControl;
using System.Security.Principal;
using Seagull.WindowsServices.Common;

namespace Seagull.WindowsServices.Server
{
    /// <summary>
    /// The helper that the administration console's services page starts, elevated when it can.
    /// It answers the page's requests on the pipe <see cref="Constants.PipeName"/> and ends when its
    /// last client has gone.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            PipeSecurity security = null;
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                // The console itself may run without elevation while this helper runs elevated; the
                // helper's own user may open further instances of the pipe.
                security = new PipeSecurity();
                security.AddAccessRule(new PipeAccessRule(new SecurityIdentifier(WellKnownSidType.AuthenticatedUserSid, null),
                    PipeAccessRights.ReadWrite, AccessControlType.Allow));
                security.AddAccessRule(new PipeAccessRule(WindowsIdentity.GetCurrent().User, PipeAccessRights.FullControl, AccessControlType.Allow));
            }

            new ServiceRequestServer(Constants.PipeName, security).Run();
        }
    }
}
