using System.Collections.Generic;
using Seagull.BarTender.Print;

namespace PrintStation.Tasks
{
    /// <summary>
    /// A print server task that lists the documents open in the engine.
    /// </summary>
    public class BtTask_GetOpenDocument : Seagull.BarTender.PrintServer.Tasks.Task
    {
        public BtTask_GetOpenDocument()
        {
            OpenDocumentPathsCollection = new List<string>();
        }

        /// <summary>
        /// The file names of the open documents, filled when the task has run.
        /// </summary>
        public List<string> OpenDocumentPathsCollection { get; private set; }

        protected override bool OnRun()
        {
            OpenDocumentPathsCollection.Clear();
            foreach (LabelFormatDocument document in this.Engine.Documents)
            {
                OpenDocumentPathsCollection.Add(document.FileName);
            }
            return base.OnRun();
        }
    }
}
