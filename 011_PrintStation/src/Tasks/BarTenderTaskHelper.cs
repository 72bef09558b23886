using Seagull.BarTender.Print;
using Seagull.BarTender.PrintServer;
using Seagull.BarTender.PrintServer.Tasks;

namespace PrintStation.Tasks
{
    public static class BarTenderTaskHelper
    {
        /// <summary>
        /// Queues the opening of the document in the engine, where it stays open so that it prints
        /// sooner. Nothing is queued without a task manager.
        /// </summary>
        public static void LoadBarTenderDocument(string documentPath, TaskManager taskManager)
        {
            if (taskManager != null)
            {
                taskManager.TaskQueue.QueueTask(new GetLabelFormatTask(new LabelFormat(documentPath)) { CloseFormatAfterCompletion = false });
            }
        }
    }
}
