// Stand-in for Caliburn.Micro 1.x: running work on the UI thread.
using System.Threading.Tasks;
using System.Windows.Threading;

namespace Caliburn.Micro
{
    /// <summary>
    /// Runs actions on the UI thread once <see cref="InitializeWithDispatcher"/> has been called
    /// (the bootstrapper does); before that, on the calling thread.
    /// </summary>
    public static class Execute
    {
        private static System.Action<System.Action> _executor = action => action();
        private static System.Func<System.Action, Task> _poster = action => Task.Factory.StartNew(action);

        /// <summary>
        /// Binds to the dispatcher of the calling thread.
        /// </summary>
        public static void InitializeWithDispatcher()
        {
            var dispatcher = Dispatcher.CurrentDispatcher;
            _executor = action =>
            {
                if (dispatcher.CheckAccess())
                {
                    action();
                }
                else
                {
                    dispatcher.Invoke(action);
                }
            };
            _poster = action => dispatcher.BeginInvoke(action).Task;
        }

        /// <summary>
        /// Runs the action on the UI thread and waits for it.
        /// </summary>
        public static void OnUIThread(this System.Action action)
        {
            _executor(action);
        }

        /// <summary>
        /// Queues the action on the UI thread and returns at once.
        /// </summary>
        public static Task OnUIThreadAsync(this System.Action action)
        {
            return _poster(action);
        }
    }
}
