/*
 * Impersonates the calling WCF client for the object's lifetime, but only when the caller's
 * Windows identity has full impersonation level; otherwise it does nothing and IsImpersonating is
 * false. Disposal disposes the inner ImpersonationContext, so the object belongs in a using block.
 */
using System;
using System.Security.Principal;
using System.ServiceModel;
using Seagull.Framework.Logging;
using Seagull.Framework.Utility;
using Seagull.Services.PrintScheduler.Server.Core;
using Seagull.Services.PrintScheduler.Server.Data;
using Seagull.Services.PrintScheduler.Server.Properties;


namespace Seagull.Services.PrintScheduler.Server
{
    internal class ServiceImpersonationContext : IDisposable
    {
        private bool disposed = false;
        private ImpersonationContext _impersonationContext = null;

        public ServiceImpersonationContext()
        {
            //only impersonate if Impersonation is indeed what's going on
            if (ServiceSecurityContext.Current.WindowsIdentity.ImpersonationLevel == TokenImpersonationLevel.Impersonation)
            {
                _impersonationContext = new ImpersonationContext(ServiceSecurityContext.Current.WindowsIdentity);
            }
        }

        public bool IsImpersonating
        {
            get { return null != _impersonationContext;}
        }

        #region IDisposable

        public void Dispose()
        {
            // Finalization is suppressed before cleanup; with no finalizer declared here,
            // Dispose(false) would do nothing anyway.
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (disposed)
                    throw new ObjectDisposedException("The impersonation context has already been disposed");

                if (null != _impersonationContext)
                {
                    _impersonationContext.Dispose();
                }

                disposed = true;
            }
        }
        #endregion
    }
}
