using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Seagull.BarTender.PrintServer;
using Seagull.BarTender.PrintServer.Tasks;
using Seagull.BtSystem.Support;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;
using Seagull.Services.PrintScheduler.Contracts;
using Seagull.Services.PrintScheduler.Server.Data;
using Seagull.Services.PrintScheduler.Server.Properties;

namespace Seagull.Services.PrintScheduler.Server
{
    /// <summary>
    /// The print scheduler service. Start runs the configured number of print engines, each with
    /// its own task queue; a print request goes to the engine with the fewest tasks waiting or
    /// running. One instance serves every call.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class PrintSchedulerService : IPrintSchedulerService
    {
        private static Log _log = new Log();

        private readonly object _lock = new object();
        private readonly List<TaskManager> _engines = new List<TaskManager>();
        /// <summary>
        /// The tasks handed to an engine and not yet answered, with their engine.
        /// </summary>
        private readonly Dictionary<Task, TaskManager> _activeTasks = new Dictionary<Task, TaskManager>();
        /// <summary>
        /// Why no engine runs: the answer to print requests until the engines have started.
        /// </summary>
        private string _unavailableReason = PrintingResources.Msg_StopEngines;

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="PrintSchedulerService"/> class. The engines
        /// show no window (EngineVisibility None), so running in a console and the parent window
        /// change nothing.
        /// </summary>
        /// <param name="runInConsole">Whether the service runs in a console window.</param>
        /// <param name="parentWindow">The console's window handle.</param>
        public PrintSchedulerService(bool runInConsole, IntPtr parentWindow)
        { }
        #endregion

        #region Start/Stop
        /// <summary>
        /// Starts the engines, each with the configured open document limit and idle time. The
        /// print server module needs the Automation edition or above; without it, or when the
        /// engines fail to start, the service runs no engine and answers every print request with
        /// the reason.
        /// </summary>
        public void Start()
        {
            lock (_lock)
            {
                if (_engines.Count > 0)
                    return;

                if (!BtEditionHelper.IsBtEdition(BtEdition.Automation, true))
                {
                    _unavailableReason = PrintingResources.Msg_EditionRequirement;
                    _log.Error(_unavailableReason);
                    return;
                }

                try
                {
                    var settings = new ServiceSettings();
                    int numberOfPrintEngines = settings.PrintEngine.NumberOfPrintEngines;
                    for (int i = 0; i < numberOfPrintEngines; i++)
                    {
                        var engine = new TaskManager();
                        engine.MaximumOpenDocuments = settings.Cache.OpenDocumentLimit;
                        engine.DocumentIdleMinutes = settings.Cache.OpenDocumentIdleTime;
                        engine.Start();
                        _engines.Add(engine);
                    }

                    _log.Info(PrintingResources.Msg_StartEngines);
                }
                catch (Exception ex)
                {
                    _unavailableReason = PrintingResources.Msg_ErrorStartingEngines;
                    _log.Error("{0} Details: {1}", _unavailableReason, ex.FlattenMessage());
                    _engines.ForEach(engine => engine.Stop());
                    _engines.Clear();
                }
            }
        }

        /// <summary>
        /// Stops the engines. Tasks still queued are not run; a running task gets
        /// <paramref name="timeout"/> milliseconds to finish, after which it is aborted when
        /// <paramref name="abortRunningTasks"/> is set (else the engine waits for it).
        /// </summary>
        public void Stop(int timeout, bool abortRunningTasks)
        {
            List<TaskManager> engines;
            List<KeyValuePair<Task, TaskManager>> activeTasks;
            lock (_lock)
            {
                engines = _engines.ToList();
                _engines.Clear();
                _unavailableReason = PrintingResources.Msg_StopEngines;
                activeTasks = _activeTasks.ToList();
            }

            if (engines.Count == 0)
                return;

            _log.Info(PrintingResources.Msg_StopEngines);
            foreach (var active in activeTasks.Where(active => active.Key.Status == TaskStatus.Queued))
                active.Value.AbortTask(active.Key);

            DateTime deadline = DateTime.UtcNow.AddMilliseconds(timeout);
            foreach (var active in activeTasks.Where(active => active.Key.Status == TaskStatus.Running))
            {
                int remaining = Math.Max(0, (int)(deadline - DateTime.UtcNow).TotalMilliseconds);
                if (!SpinWait.SpinUntil(() => active.Key.Status != TaskStatus.Running, remaining) && abortRunningTasks)
                    active.Value.AbortTask(active.Key);
            }

            engines.ForEach(engine => engine.Stop());
        }
        #endregion

        #region IPrintSchedulerService
        /// <inheritdoc/>
        public string[] Print(string documentFileName, string printerName, int identicalCopies)
        {
            var task = new PrintLabelFormatTask(documentFileName);
            task.LabelFormat.PrintSetup.PrinterName = printerName;
            task.LabelFormat.PrintSetup.IdenticalCopiesOfLabel = identicalCopies;
            return Run(task);
        }

        /// <inheritdoc/>
        public string[] PrintDocument(PrintRequest request)
        {
            return Run(new PrintRequestTask(request));
        }

        /// <inheritdoc/>
        public string[] RunCommandLine(string commandLine)
        {
            return Run(new CommandLineTask(commandLine));
        }

        /// <inheritdoc/>
        public string[] RunCommandScript(string script)
        {
            return Run(new CommandScriptTask(script));
        }
        #endregion

        /// <summary>
        /// Hands the task to the engine with the fewest tasks and waits until it has run.
        /// </summary>
        /// <returns>The task's messages.</returns>
        /// <exception cref="FaultException{String}">No engine runs, the task was aborted, or it failed.</exception>
        private string[] Run(Task task)
        {
            // The task is queued under the lock, so Stop sees it queued and can abort it.
            var done = new ManualResetEventSlim();
            task.Completed += (sender, e) => done.Set();
            task.Aborted += (sender, e) => done.Set();
            lock (_lock)
            {
                if (_engines.Count == 0)
                    throw Fault(_unavailableReason);

                var engine = _engines.OrderBy(candidate => _activeTasks.Values.Count(assigned => assigned == candidate)).First();
                _activeTasks.Add(task, engine);
                engine.TaskQueue.QueueTask(task);
            }

            done.Wait();
            lock (_lock)
            {
                _activeTasks.Remove(task);
            }

            var messages = task.Messages.Select(message => message.Text).ToArray();
            if (task.Status == TaskStatus.Aborted)
                throw Fault(PrintingResources.Msg_StopEngines);
            if (task.Status != TaskStatus.Complete)
                throw Fault(string.Join(" ", new[] { PrintingResources.Msg_FailedToProcessRequest }.Concat(messages)));

            return messages;
        }

        /// <summary>
        /// The fault the contract declares, with the reason as its detail.
        /// </summary>
        private static FaultException<string> Fault(string reason)
        {
            return new FaultException<string>(reason, reason);
        }
    }
}
