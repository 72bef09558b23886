// Stand-in for the label print engine SDK: the print server that runs tasks on an engine.
using System;
using System.Collections.Generic;
using System.Threading;
using Seagull.BarTender.Print;
using Seagull.BarTender.PrintServer.Tasks;

namespace Seagull.BarTender.PrintServer
{
    /// <summary>
    /// Complete and Completed are the same state.
    /// </summary>
    public enum TaskStatus
    {
        Queued,
        Running,
        Complete,
        Error,
        Aborted,
        Completed = Complete
    }

    public class TaskEventArgs : EventArgs
    {
        public TaskEventArgs(Engine taskEngine)
        {
            TaskEngine = taskEngine;
        }

        /// <summary>
        /// The engine the task runs on.
        /// </summary>
        public Engine TaskEngine { get; private set; }
    }

    public class EngineErrorEventArgs : EventArgs
    {
        public EngineErrorEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }

    /// <summary>
    /// The tasks waiting for the engine, run in the order queued.
    /// </summary>
    public class TaskQueue
    {
        private readonly LinkedList<Task> _tasks = new LinkedList<Task>();

        internal TaskQueue()
        {
        }

        public void QueueTask(Task task)
        {
            lock (_tasks)
            {
                task.Queue();
                _tasks.AddLast(task);
                Monitor.PulseAll(_tasks);
            }
        }

        /// <summary>
        /// Queues the task and waits until it has run or the timeout (in milliseconds) has
        /// passed; returns the task's status then.
        /// </summary>
        public TaskStatus QueueTaskAndWait(Task task, int timeout)
        {
            QueueTask(task);
            task.WaitDone(timeout);
            return task.Status;
        }

        /// <summary>
        /// Drops the tasks not yet started.
        /// </summary>
        public void Clear()
        {
            lock (_tasks)
            {
                _tasks.Clear();
            }
        }

        internal bool Remove(Task task)
        {
            lock (_tasks)
            {
                return _tasks.Remove(task);
            }
        }

        /// <summary>
        /// The next task, or null once stopping is set.
        /// </summary>
        internal Task Take(Func<bool> stopping)
        {
            lock (_tasks)
            {
                while (_tasks.Count == 0 && !stopping())
                    Monitor.Wait(_tasks, 200);

                if (stopping())
                    return null;

                Task task = _tasks.First.Value;
                _tasks.RemoveFirst();
                return task;
            }
        }
    }

    /// <summary>
    /// Runs queued tasks one after another on its own engine, on a worker thread. An engine that
    /// was terminated is started again for the next task.
    /// </summary>
    public class TaskManager
    {
        private readonly Engine _engine = new Engine();
        private Thread _worker;
        private volatile bool _stopping;

        public TaskManager()
        {
            TaskQueue = new TaskQueue();
        }

        public TaskQueue TaskQueue { get; private set; }

        /// <summary>
        /// The most documents the engine keeps open; 0 for no limit (see Documents.Limit).
        /// </summary>
        public int MaximumOpenDocuments
        {
            get { return _engine.Documents.Limit; }
            set { _engine.Documents.Limit = value; }
        }

        /// <summary>
        /// Minutes after which an unused document is closed; 0 keeps documents open (see
        /// Documents.IdleMinutes).
        /// </summary>
        public int DocumentIdleMinutes
        {
            get { return _engine.Documents.IdleMinutes; }
            set { _engine.Documents.IdleMinutes = value; }
        }

        /// <summary>
        /// Raised after each task has run, with the task as sender.
        /// </summary>
        public event EventHandler<TaskEventArgs> TaskCompleted;

        /// <summary>
        /// Raised when a task fails with an exception.
        /// </summary>
        public event EventHandler<EngineErrorEventArgs> ErrorOccurred;

        public void Start()
        {
            if (_worker != null)
                return;

            _engine.Start();
            _stopping = false;
            _worker = new Thread(Work) { IsBackground = true, Name = "Print server" };
            _worker.Start();
        }

        /// <summary>
        /// Lets the running task finish, then stops the engine. Tasks still queued are not run.
        /// </summary>
        public void Stop()
        {
            if (_worker == null)
                return;

            _stopping = true;
            _worker.Join();
            _worker = null;
            _engine.Stop();
        }

        /// <summary>
        /// A queued task is taken off the queue; a running task's result is dropped. Either way
        /// the task is Aborted and its Aborted event is raised.
        /// </summary>
        public void AbortTask(Task task)
        {
            TaskQueue.Remove(task);
            task.Abort(_engine);
        }

        private void Work()
        {
            Task task;
            while ((task = TaskQueue.Take(() => _stopping)) != null)
            {
                Exception error = task.Run(_engine);
                if (error != null)
                {
                    EventHandler<EngineErrorEventArgs> errorOccurred = ErrorOccurred;
                    if (errorOccurred != null)
                        errorOccurred(task, new EngineErrorEventArgs(error));
                }

                if (task.Status != TaskStatus.Aborted)
                {
                    EventHandler<TaskEventArgs> completed = TaskCompleted;
                    if (completed != null)
                        completed(task, new TaskEventArgs(_engine));
                }
                task.SetDone();
            }
        }
    }
}
