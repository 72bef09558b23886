using System;
using System.Windows.Threading;

namespace PrintStation.Library.Graphics
{
    public static class Yield
    {
        /// <summary>
        /// Waits the milliseconds on the calling dispatcher thread while it keeps handling its
        /// work, so the window stays responsive.
        /// </summary>
        public static void Wait(int milliseconds)
        {
            DispatcherFrame frame = new DispatcherFrame();
            DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(milliseconds) };
            timer.Tick += delegate
            {
                timer.Stop();
                frame.Continue = false;
            };
            timer.Start();
            Dispatcher.PushFrame(frame);
        }
    }
}
