// Stand-in for Maestro.Interface: subscriptions to the job events of the printer monitor service.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Maestro.Interface
{
    public enum JobEvent
    {
        Spooled,
        Started,
        Sent,
        Printed,
        Paused,
        Resumed,
        Completed,
        Cancelled,
        Error
    }

    public enum ErrorType
    {
        Unknown,
        NetworkComputerNotResponding,
        MaestroNotInstalled,
        MaestroNotRunning,
        MaestroSchedulerServiceNotRunning
    }

    /// <summary>
    /// One job event as the monitor service reports it.
    /// </summary>
    public class JobEventInfo
    {
        public string JobName { get; set; }

        public string PrinterStatus { get; set; }

        /// <summary>
        /// Zero when the printer reported no problem with the job.
        /// </summary>
        public int PrinterStatusSeverity { get; set; }
    }

    /// <summary>
    /// A failure to watch the printers of one computer.
    /// </summary>
    public class ErrorInfo
    {
        public ErrorInfo(string computerName, ErrorType type, string message)
        {
            ComputerName = computerName;
            Type = type;
            Message = message;
        }

        public string ComputerName { get; private set; }

        public ErrorType Type { get; private set; }

        public string Message { get; private set; }
    }

    public delegate void ErrorHandler(ErrorInfo errorInfo);

    public delegate void JobEventHandler(JobEventInfo eventInfo);

    /// <summary>
    /// Subscribes to the events of print jobs on local printers and on shared printers
    /// (\\computer\printer). The events come from the printer monitor service of the printer's
    /// computer. No such service is installed where this stand-in runs, so no job event is raised:
    /// the first subscription for a job reports ErrorType.MaestroNotInstalled for that computer
    /// through ErrorHandler, from a worker thread, as the service's own errors arrive.
    /// </summary>
    public class EventMonitor : IDisposable
    {
        private readonly Dictionary<string, Dictionary<JobEvent, JobEventHandler>> _subscriptions = new Dictionary<string, Dictionary<JobEvent, JobEventHandler>>(StringComparer.OrdinalIgnoreCase);
        private bool _disposed;

        public ErrorHandler ErrorHandler { get; set; }

        public void SubscribeJobEvent(string printerName, uint jobId, JobEvent jobEvent, JobEventHandler handler)
        {
            Dictionary<JobEvent, JobEventHandler> jobEvents;
            bool firstForJob;

            lock (_subscriptions)
            {
                if (_disposed)
                    throw new ObjectDisposedException(GetType().Name);

                firstForJob = !_subscriptions.TryGetValue(Key(printerName, jobId), out jobEvents);
                if (firstForJob)
                {
                    jobEvents = new Dictionary<JobEvent, JobEventHandler>();
                    _subscriptions[Key(printerName, jobId)] = jobEvents;
                }

                jobEvents[jobEvent] = handler;
            }

            if (firstForJob)
                ReportServiceMissing(ComputerOf(printerName));
        }

        public void UnsubscribeJobEvents(string printerName, uint jobId)
        {
            lock (_subscriptions)
            {
                _subscriptions.Remove(Key(printerName, jobId));
            }
        }

        public void Dispose()
        {
            lock (_subscriptions)
            {
                _subscriptions.Clear();
                _disposed = true;
            }
        }

        private void ReportServiceMissing(string computerName)
        {
            var errorInfo = new ErrorInfo(computerName, ErrorType.MaestroNotInstalled,
                string.Format("The printer monitor service is not installed on computer {0}.", computerName));

            ThreadPool.QueueUserWorkItem(state =>
            {
                ErrorHandler handler = ErrorHandler;
                if (handler != null)
                    handler(errorInfo);
            });
        }

        /// <summary>
        /// "\\srv\labels" is on computer "srv"; a printer name without a server is local.
        /// </summary>
        private static string ComputerOf(string printerName)
        {
            if (printerName != null && printerName.StartsWith(@"\\"))
                return printerName.Substring(2).Split('\\')[0];

            return Environment.MachineName;
        }

        private static string Key(string printerName, uint jobId)
        {
            return printerName + "|" + jobId;
        }
    }
}
