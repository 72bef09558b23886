using DriverAutomationLibrary;

namespace Seagull.Web.Client.Services
{
    public partial class BarTenderWebPrintService
    {
        /// <summary>
        /// Hooks the job events of a printer's queue to the job status table. Each printer is
        /// subscribed once; a printer already in _trackedPrinters keeps its queue, so its events
        /// are not recorded twice.
        /// </summary>
        private void SubscribeToPrinterEvents(string printerName)
        {
            lock (_trackedPrinters)
            {
                if (_trackedPrinters.ContainsKey(printerName))
                {
                    return;
                }

                _logger.Trace("Subscribing to print queue events of printer {0}", printerName);

                var printQueue = new PrintQueue(printerName);
                printQueue.OnJobStarted += printQueue_OnJobStarted;
                printQueue.OnJobSpooled += printQueue_OnJobSpooled;
                printQueue.OnJobSent += printQueue_OnJobSent;
                printQueue.OnJobResumed += printQueue_OnJobResumed;
                printQueue.OnJobRestarted += printQueue_OnJobRestarted;
                printQueue.OnJobPrinted += printQueue_OnJobPrinted;
                printQueue.OnJobPaused += printQueue_OnJobPaused;
                printQueue.OnJobFinalized += printQueue_OnJobFinalized;
                printQueue.OnJobError += printQueue_OnJobError;
                printQueue.OnJobCompleted += printQueue_OnJobCompleted;
                printQueue.OnJobCancelled += printQueue_OnJobCancelled;

                _trackedPrinters[printerName] = printQueue;
            }
        }
    }
}
