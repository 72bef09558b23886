// Stand-in for the label print engine SDK: the tasks a print server runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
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

    /// <summary>
    /// Runs a command line of the engine. Its documents (/F=, the last one /AF=) are opened and take
    /// the switches of the line: printer (/PRN=), identical copies (/C=), serialized labels (/S=),
    /// job name (/PrintJobName=), tray (/Tray=), first record (/R=) and media handling
    /// (/MediaHandling=Action=...;Occurrence=...;...). Then /P or /PD prints them, /S saves them and
    /// /Close closes them. Other switches are not run; a message names each.
    /// </summary>
    public class CommandLineTask : Task
    {
        private static readonly Regex Switch = new Regex("/(?<name>[^=\\s]+)(=(?<value>\"(?:[^\"]|\"\")*\"|\\S*))?");

        private readonly string _commandLine;

        public CommandLineTask(string commandLine)
        {
            _commandLine = commandLine;
        }

        protected override bool OnRun()
        {
            var documents = new List<string>();
            var switches = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (Match match in Switch.Matches(_commandLine ?? string.Empty))
            {
                string name = match.Groups["name"].Value;
                string value = match.Groups["value"].Value;
                if (value.Length > 1 && value[0] == '"' && value[value.Length - 1] == '"')
                    value = value.Substring(1, value.Length - 2).Replace("\"\"", "\"");

                if (name.Equals("F", StringComparison.OrdinalIgnoreCase) || name.Equals("AF", StringComparison.OrdinalIgnoreCase))
                    documents.Add(value);
                else if (name.Equals("S", StringComparison.OrdinalIgnoreCase) && value.Length == 0)
                    switches["Save"] = value;
                else
                    switches[name] = value;
            }

            string[] run = { "PRN", "C", "S", "PrintJobName", "Tray", "R", "MediaHandling", "P", "PD", "Save", "Close" };
            foreach (string name in switches.Keys.Where(name => !run.Contains(name, StringComparer.OrdinalIgnoreCase)))
                messages.Add(new Message(string.Format("The switch /{0} is not run by this engine.", name), 0, MessageSeverity.Error, string.Empty));

            foreach (string fileName in documents)
            {
                LabelFormatDocument document = Engine.Documents.Open(fileName);
                Apply(document, switches);
                if (switches.ContainsKey("P") || switches.ContainsKey("PD"))
                    document.Print(messages);
                if (switches.ContainsKey("Save"))
                    document.Save();
                if (switches.ContainsKey("Close"))
                    document.Close(SaveOptions.DoNotSaveChanges);
            }

            return true;
        }

        private static void Apply(LabelFormatDocument document, Dictionary<string, string> switches)
        {
            string value;
            if (switches.TryGetValue("PRN", out value))
                document.PrintSetup.PrinterName = value;
            if (switches.TryGetValue("C", out value))
                document.PrintSetup.IdenticalCopiesOfLabel = int.Parse(value, CultureInfo.InvariantCulture);
            if (switches.TryGetValue("S", out value))
                document.PrintSetup.NumberOfSerializedLabels = int.Parse(value, CultureInfo.InvariantCulture);
            if (switches.TryGetValue("PrintJobName", out value))
                document.PrintSetup.JobName = value;
            if (switches.TryGetValue("Tray", out value))
                document.PageSetup.Tray = value;
            if (switches.TryGetValue("R", out value))
                document.PrintSetup.RecordRange = value + "-";
            if (switches.TryGetValue("MediaHandling", out value))
            {
                MediaHandling mediaHandling = document.PageSetup.MediaHandling;
                foreach (string[] pair in value.Split(';').Select(item => item.Split(new[] { '=' }, 2)).Where(pair => pair.Length == 2))
                {
                    var property = typeof(MediaHandling).GetProperty(pair[0], System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase);
                    if (property == null)
                        throw new ArgumentException("Unknown media handling setting " + pair[0]);
                    property.SetValue(mediaHandling, property.PropertyType.IsEnum ? Enum.Parse(property.PropertyType, pair[1], true) : Convert.ChangeType(pair[1], property.PropertyType, CultureInfo.InvariantCulture), null);
                }
            }
        }
    }

    /// <summary>
    /// Runs a command script (or batch) of the engine. The stand-in does not interpret the script's
    /// language: it writes the script as a record of its own.
    /// </summary>
    public class CommandScriptTask : Task
    {
        private readonly string _script;

        public CommandScriptTask(string script)
        {
            _script = script;
        }

        protected override bool OnRun()
        {
            PrintRecord.Write(new[] { new KeyValuePair<string, string>("CommandScript", _script) });
            return true;
        }
    }
}
