using System;

namespace Seagull.Librarian.Core
{
    /// <summary>
    /// This is a wrapper class that will suppress the UI to come up in certain circumstances.
    /// </summary>
    public class SuppressSecurityUI : IDisposable
    {
        private bool _disposed = false;

        /// <summary>
        /// It's used to determine whether or not the UI is suppressed. 
        /// </summary>
        public SuppressSecurityUI()
        {
            // Each instance adds one to the shared suppression count. Prompts return only after
            // every nested instance is disposed.
            VaultSecurityContext.Instance.SuppressUI();
        }

        /// <summary>
        /// Destructor for SuppressSecurityUI that calls the Dispose() method.
        /// </summary>
        ~SuppressSecurityUI()
        {
            Dispose();
        }

        /// <summary>
        /// IDisposable implementation that enables any instances that called and instantiated this wrapper class and will re-enable the UI to come up.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            // Set before the call below so the count is decremented once per instance, whether by
            // Dispose or by the finalizer.
            _disposed = true;

            VaultSecurityContext.Instance.EndUISuppression();

            GC.SuppressFinalize(this);
        }

    }
}
