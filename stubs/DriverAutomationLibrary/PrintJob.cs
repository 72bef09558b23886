// Stand-in for DriverAutomationLibrary: print jobs, print results and the job events of a print queue.
namespace DriverAutomationLibrary
{
    /// <summary>
    /// A job in a printer's queue, as its job events report it.
    /// </summary>
    public class PrintJob
    {
        public PrintJob(uint jobId, string name)
        {
            JobId = jobId;
            Name = name;
        }

        public uint JobId { get; private set; }

        public string Name { get; private set; }
    }

    /// <summary>
    /// The outcome of sending print code to a printer, port or IP address.
    /// </summary>
    public class PrintProperties
    {
        public bool Success { get; set; }

        public string ErrorMessage { get; set; }

        /// <summary>
        /// The name the job was given in the queue; empty for direct sends.
        /// </summary>
        public string JobName { get; set; }
    }

    public delegate void JobEventHandler(PrintJob job);

    public delegate void JobErrorEventHandler(PrintJob job, PrinterStatus printerStatus);

    /// <summary>
    /// The job events of one printer's queue. The events come from the machine's print spooler;
    /// this stand-in is connected to none, so it raises none.
    /// </summary>
    public class PrintQueue
    {
        public PrintQueue(string printerName)
        {
            PrinterName = printerName;
        }

        public string PrinterName { get; private set; }

#pragma warning disable 67
        public event JobEventHandler OnJobStarted;
        public event JobEventHandler OnJobSpooled;
        public event JobEventHandler OnJobSent;
        public event JobEventHandler OnJobResumed;
        public event JobEventHandler OnJobRestarted;
        public event JobEventHandler OnJobPrinted;
        public event JobEventHandler OnJobPaused;
        public event JobEventHandler OnJobFinalized;
        public event JobErrorEventHandler OnJobError;
        public event JobEventHandler OnJobCompleted;
        public event JobEventHandler OnJobCancelled;
#pragma warning restore 67
    }
}
