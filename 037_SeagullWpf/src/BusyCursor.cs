using System;
using System.Windows.Input;
using System.Windows.Threading;

namespace Seagull.Wpf {
    /// <summary>
    /// Shows the wait cursor until the UI thread is idle again.
    /// </summary>
    public static class BusyCursor {
        /// <summary>
        /// Shows the wait cursor over the application; it goes back when the work queued on the
        /// UI thread is done.
        /// </summary>
        public static void Wait() {
            if (Mouse.OverrideCursor == Cursors.Wait) {
                return;
            }

            Mouse.OverrideCursor = Cursors.Wait;
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() => Mouse.OverrideCursor = null));
        }
    }
}
