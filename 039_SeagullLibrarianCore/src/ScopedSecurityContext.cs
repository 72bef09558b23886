using System;
using System.Linq;

namespace Seagull.Librarian.Core
{
    /// <summary>
    /// This wraps resources that are used for processing a transaction, either complete transaction with UI enabled or portions of a transaction with UI disabled.
    /// </summary>
    public class ScopedSecurityContext : IDisposable
    {
        /// <summary>
        /// This used to wrap individual commands inside of transaction and is to be used with an enum to disallow/prevent UI from being displayed.
        /// The 'on' enumeration supresses the UI.
        /// </summary>
        public enum UISuppression
        {
            /// <summary>
            /// off is the enum's zero value and therefore its default.
            /// </summary>
            off, on,
            /// <summary>
            /// Names the other parts use: None and Full leave the UI on, Suppress and SuppressAll suppress it.
            /// </summary>
            None = off, Suppress = on, SuppressAll = on, Full = off
        };

        private bool _disposed = false;
        private bool _suppressed = false;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public ScopedSecurityContext()
        {
            // Every instance opens a transaction and Dispose closes it, so grants stay cached
            // until the outermost scope ends.
            VaultSecurityContext.Instance.BeginTransaction();
        }

        /// <summary>
        /// It's used to determine whether or not the UI is suppressed. 
        /// The transaction is started and, if requested, the UI is suppressed with the VaultSecurityContext.
        /// </summary>
        public ScopedSecurityContext(UISuppression suppressUI)
        {
            VaultSecurityContext.Instance.BeginTransaction();

            if (suppressUI == UISuppression.on)
            {
                // Recorded so that Dispose ends suppression only if this instance started it,
                // which keeps the shared count balanced.
                _suppressed = true;
                VaultSecurityContext.Instance.SuppressUI();
            }
        }

        /// <summary>
        /// Destructor for ScopedSecurityContext
        /// </summary>
        ~ScopedSecurityContext()
        {
            // If Dispose is never called, the finalizer ends the transaction only when the
            // collector runs, so grants can stay cached longer.
            Dispose();
        }

        /// <summary>
        /// IDisposables implementation for terminating ScopedSecurityContent
        /// UI is enabled and the transaction exited.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            // Set before the calls below so a second Dispose, or the finalizer, cannot decrement
            // the shared counts twice.
            _disposed = true;

            if (_suppressed)
            {
                VaultSecurityContext.Instance.EndUISuppression();
            }

            VaultSecurityContext.Instance.EndTransaction();

            GC.SuppressFinalize(this);
        }
    }
}
