// Stand-in for the label print engine SDK: the tasks a print server runs.
using System;
using System.Threading;
using Seagull.BarTender.Print;

namespace Seagull.BarTender.PrintServer.Tasks
{
    /// <summary>
    /// Work for a print server. OnRun does the work on the engine given in Engine; it returns
    /// false, or throws, for an error. The task's Completed event is raised after it has run,
    /// with the task as sender.
    /// </summary>
    public abstract class Task
    {
        private readonly ManualResetEvent _done = new ManualResetEvent(false);
        private readonly object _statusLock = new object();

        /// <summary>
        /// The messages of the work; an engine call may hand back a new list for it.
        /// </summary>
        protected Messages messages = new Messages();

        public TaskStatus Status { get; private set; }

        public Messages Messages
        {
            get { return messages; }
        }

        /// <summary>
        /// The engine the task runs on; set while it runs.
        /// </summary>
        public Engine Engine { get; private set; }

        public event EventHandler<TaskEventArgs> Completed;

        public event EventHandler<TaskEventArgs> Aborted;

        protected virtual bool OnRun()
        {
            return true;
        }

        internal void Queue()
        {
            lock (_statusLock)
            {
                Status = TaskStatus.Queued;
                _done.Reset();
            }
        }

        /// <summary>
        /// Runs the work; returns the exception it threw, if any.
        /// </summary>
        internal Exception Run(Engine engine)
        {
            lock (_statusLock)
            {
                if (Status == TaskStatus.Aborted)
                    return null;
                Status = TaskStatus.Running;
            }

            Engine = engine;
            if (!engine.IsStarted)
                engine.Start();

            bool success = false;
            Exception error = null;
            try
            {
                success = OnRun();
            }
            catch (Exception ex)
            {
                error = ex;
                messages.Add(new Message(ex.Message, 0, MessageSeverity.Error, string.Empty));
            }

            lock (_statusLock)
            {
                if (Status == TaskStatus.Aborted)
                    return null;
                Status = success ? TaskStatus.Complete : TaskStatus.Error;
            }

            EventHandler<TaskEventArgs> completed = Completed;
            if (completed != null)
                completed(this, new TaskEventArgs(engine));

            return error;
        }

        internal void Abort(Engine engine)
        {
            lock (_statusLock)
            {
                if (Status == TaskStatus.Complete || Status == TaskStatus.Error || Status == TaskStatus.Aborted)
                    return;
                Status = TaskStatus.Aborted;
            }

            EventHandler<TaskEventArgs> aborted = Aborted;
            if (aborted != null)
                aborted(this, new TaskEventArgs(engine));
            _done.Set();
        }

        internal void SetDone()
        {
            _done.Set();
        }

        internal void WaitDone(int timeout)
        {
            _done.WaitOne(timeout);
        }
    }

    /// <summary>
    /// Prints a label document. LabelFormat names the document and the print setup to print it
    /// with; the document stays open in the engine unless CloseFormatAfterCompletion.
    /// </summary>
    public class PrintLabelFormatTask : Task
    {
        public enum SaveAfterPrintConditions
        {
            OnCertainQueryFailure
        }

        public enum SaveTypes
        {
            NativeFileFormat,
            SpreadsheetFormat
        }

        public PrintLabelFormatTask(string documentName)
        {
            LabelFormat = new LabelFormat(documentName);
            CloseFormatAfterCompletion = true;
        }

        public LabelFormat LabelFormat { get; private set; }

        public bool CloseFormatAfterCompletion { get; set; }

        /// <summary>
        /// Saving after print applies when SaveAfterPrintCondition arises. The stand-in prints no
        /// database records, so no query fails and the document is not saved for
        /// OnCertainQueryFailure.
        /// </summary>
        public bool SaveAfterPrint { get; set; }

        public SaveAfterPrintConditions SaveAfterPrintCondition { get; set; }

        /// <summary>
        /// The file format a save after print writes.
        /// </summary>
        public SaveTypes SaveType { get; set; }

        protected override bool OnRun()
        {
            LabelFormatDocument document = Engine.Documents.Open(LabelFormat, out messages);
            document.Print(messages);

            if (CloseFormatAfterCompletion)
                document.Close(SaveOptions.DoNotSaveChanges);

            return true;
        }
    }

    /// <summary>
    /// Reads the print setup of a label document into its LabelFormat.
    /// </summary>
    public class GetLabelFormatTask : Task
    {
        public GetLabelFormatTask(LabelFormat labelFormat)
        {
            LabelFormat = labelFormat;
            CloseFormatAfterCompletion = true;
        }

        public LabelFormat LabelFormat { get; private set; }

        public bool CloseFormatAfterCompletion { get; set; }

        protected override bool OnRun()
        {
            LabelFormatDocument document = Engine.Documents.Open(LabelFormat, out messages);
            DocumentXml.Read(DocumentXml.Write("PrintSetup", document.PrintSetup), LabelFormat.PrintSetup);

            if (CloseFormatAfterCompletion)
                document.Close(SaveOptions.DoNotSaveChanges);

            return true;
        }
    }
}
