using System;
using Seagull.BarTender.PrintServer;

namespace PrintStation.Support
{
    /// <summary>
    /// The one print server task manager of the station. It exists from StartInstance until
    /// DeleteInstance; GetInstance returns null outside that time.
    /// </summary>
    public class TaskManagerSingleton
    {
        private static TaskManager _taskManager;
        private static readonly object _lock = new object();

        /// <summary>
        /// The window that owns the print engine's dialogs.
        /// </summary>
        public static IntPtr ParentWindow { get; set; }

        public static TaskManager GetInstance()
        {
            lock (_lock)
            {
                return _taskManager;
            }
        }

        /// <summary>
        /// Starts the task manager unless it runs already. The engine keeps at most documentLimit
        /// documents open and closes documents unused for documentCloseMinutes; 0 turns either off.
        /// The wait for barcode documents (codeXpressInactivityTimeOutSeconds, -1 for the engine's
        /// own) applies to a document kind the engine here does not open.
        /// </summary>
        public static void StartInstance(int documentLimit, int documentCloseMinutes, int codeXpressInactivityTimeOutSeconds)
        {
            lock (_lock)
            {
                if (_taskManager != null)
                {
                    return;
                }

                TaskManager taskManager = new TaskManager();
                taskManager.MaximumOpenDocuments = documentLimit;
                taskManager.DocumentIdleMinutes = documentCloseMinutes;
                taskManager.Start();
                _taskManager = taskManager;
            }
        }

        /// <summary>
        /// Stops the task manager, which closes its open documents.
        /// </summary>
        public static void DeleteInstance()
        {
            lock (_lock)
            {
                if (_taskManager != null)
                {
                    _taskManager.Stop();
                    _taskManager = null;
                }
            }
        }
    }
}
