using System;
using System.Windows.Forms;

namespace Seagull.BtSystem.Wizard.LogDb.Common
{
    /// <summary>
    /// A class which encapsulate a Win32 Window Handle.
    /// </summary>
    internal class Win32Handle : IWin32Window
    {
        private IntPtr m_handle;

        /// <summary>
        /// Gets or sets the handle to the window represented by the implementer.
        /// </summary>
        public IntPtr Handle 
        {
            get
            {
                return m_handle;
            }
            // Settable so the handle can be pointed at another window after construction.
            set
            {
                m_handle = value;
            }
        }

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public Win32Handle()
        {
            // Read once here. It is zero when the process has no main window yet, and it is not
            // refreshed afterwards.
            m_handle = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
        }

        /// <summary>
        /// Initializes a new instance with specified arguments.
        /// </summary>
        public Win32Handle(IntPtr windowhandle)
        {
            m_handle = windowhandle;
        }
    }
}
