using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Seagull.BtSystem.Wizard.LogDb.Common;
using Seagull.BtSystem.Support;
using Seagull.BtSystem.UI;

using Seagull.BtSystem.BtStringResources;

namespace Seagull.BtSystem.Wizard.LogDb
{
    /// <summary>
    /// Logger class wraps all message display and file log output mechanism.
    /// Logger class is singleton implementation.
    /// </summary>
    /// <see cref="System.Console"/>
    internal class Logger
    {
        #region Properties and  fields

        /// <summary>
        /// Assigned once by the static constructor, so Instance is never null once the type is
        /// initialized.
        /// </summary>
        private static Logger m_Instance = null;
        public static Logger Instance
        {
            get
            {
                return m_Instance;
            }
        }

        /// <summary>
        /// Static, although it is exposed through the instance property ApplicationName. The
        /// constructor fills it with the executing assembly's simple name.
        /// </summary>
        private static string m_sAppName = string.Empty;

        /// <summary>
        /// Captured once at type initialization from the process main window handle. It is zero if
        /// no main window exists yet, and it only changes when ParentWindow is reassigned.
        /// </summary>
        private static Win32Handle m_winhandle = new Win32Handle();

        /// <summary>
        /// Sets or gets the parent process window handle.
        /// The default value is the main window handle of the current process.
        /// </summary>
        public static Win32Handle ParentWindow
        {
            get
            {
                return m_winhandle;
            }
            set
            {
                m_winhandle = value;
            }
        }

        private static Form m_parentForm;

        /// <summary>
        /// Sets or gets the parent form of displayed messages.
        /// </summary>
        public static Form ParentForm
        {
            get
            {
                return m_parentForm;
            }
            set
            {
                m_parentForm = value;
            }
        }

        /// <summary>
        /// Gets the name of the application registered in log.
        /// </summary>
        public string ApplicationName
        {
            get
            {
                return m_sAppName;
            }
            set
            {
                m_sAppName = value;
            }
        }
        // Target messagebox window of SeagullMessage class.
        private bool m_showSeagullMessage;
        public delegate void MessageWriteHandler(object sender, LoggerEventArgs e);
        private MessageWriteHandler m_internalErrorMessageBox;
        private event MessageWriteHandler m_OnWriteEntry;
        private event MessageWriteHandler m_lastMessageBoxWritter; 
        /// <summary>
        /// Registering the delegate last returned by GetMessageBoxDelegator turns on SeagullMessage
        /// dialogs in the MsgNum overloads, and removing it turns them off. Any other handler
        /// leaves the flag unchanged; the check uses delegate equality.
        /// </summary>
        public event MessageWriteHandler OnWriteEntry
        {
            add
            {
                m_OnWriteEntry += value;
                if (value == m_lastMessageBoxWritter)
                {
                    m_showSeagullMessage = true;
                }
            }
            remove
            {
                m_OnWriteEntry -= value;
                if (value == m_lastMessageBoxWritter)
                {
                    m_showSeagullMessage = false;
                }
            }
        }

        public delegate void MessageProposeHandler(object sender, LoggerEventArgs e);
        private event MessageProposeHandler m_OnProposeMessage;
        /// <summary>
        /// OnProposeMessage handlers run before OnWriteEntry handlers for every entry and share the
        /// same args. They may change Message or DetailMessage, and setting Message to empty
        /// suppresses the write.
        /// </summary>
        public event MessageProposeHandler OnProposeMessage
        {
            add
            {
                m_OnProposeMessage += value;
            }
            remove
            {
                m_OnProposeMessage -= value;
            }
        }
        #endregion

        #region Constructors
        static Logger()
        {
            // Initialize logger singleton instance.
            m_Instance = new Logger();
        }

        protected Logger()
        {
            Assembly ExecutingAssembly = Assembly.GetExecutingAssembly();
            if (null != ExecutingAssembly)
            {
                AssemblyName AssyName = ExecutingAssembly.GetName();
                if (null != AssyName)
                { 
                    m_sAppName = AssyName.Name;
                }
            }
            m_showSeagullMessage = false;
            m_lastMessageBoxWritter = null;
            // This no-op delegate becomes the internal error sink and is also recorded as the
            // tracked message-box writer. A later GetMessageBoxDelegator call replaces the tracked
            // delegate but not this sink.
            m_internalErrorMessageBox = GetMessageBoxDelegator();
        }
        #endregion

        #region Log Methods
        /// <summary>
        /// Displays a message to start activity processing.
        /// </summary>
        /// <param name="message">Displayed message.</param>
        /// <returns>
        /// False when internal error has occurred.
        /// </returns>
        public bool Start(string message)
        {
            return WriteEntry(message, string.Empty, TraceEventType.Start);
        }

        /// <summary>
        /// Displays a message to transfer process.
        /// </summary>
        /// <param name="message">Displayed message.</param>
        /// <returns>
        /// False when internal error has occurred.
        /// </returns>
        public bool Transfer(string message)
        {
            return WriteEntry(message, string.Empty, TraceEventType.Transfer);
        }

        /// <summary>
        /// Displays a message to suspend process.
        /// </summary>
        /// <param name="message">Displayed message.</param>
        /// <returns>
        /// False when internal error has occurred.
        /// </returns>
        public bool Suspend(string message)
        {
            return WriteEntry(message, string.Empty, TraceEventType.Suspend);
        }

        /// <summary>
        /// Displays a message to resume process which is suspended.
        /// </summary>
        /// <param name="message">Displayed message.</param>
        /// <returns>
        /// False when internal error has occurred.
        /// </returns>
        public bool Resume(string message)
        {
            return WriteEntry(message, string.Empty, TraceEventType.Resume);
        }

        /// <summary>
        /// Displays a message to show verbose information.
        /// </summary>
        /// <param name="message">Diplayed message.</param>
        /// <returns>
        /// False when internal error has occurred.
        /// </returns>
        public bool Verbose(string message)
        {
            return WriteEntry(message, string.Empty, TraceEventType.Verbose);
        }
        
        /// <summary>
        /// Displays a message to show imformation.
        /// </summary>
        /// <param name="message">Diplayed message.</param>
        /// <returns>
        /// False when internal error has occurred.
        /// </returns>
        public bool Info(string message)
        {
            return WriteEntry(message, string.Empty, TraceEventType.Information);
        }

        /// <summary>
        /// Displays a message to show some information.
        /// </summary>
        /// <param name="id">Message ID which defined SeagullMessage.MsgNum enum class.</param>
        /// <param name="parameters">Zero or multiple message parameters.</param>
        /// <returns>
        /// False when internal error has occurred.
        /// </returns>
        public bool Info(SeagullMessage.MsgNum id, params string[] parameters)
        {
            if (null != m_OnWriteEntry)
            {
                if (m_showSeagullMessage)
                {
                    // Resets any wait cursor before the dialog. The dialog appears only when some
                    // OnWriteEntry handler exists and the message-box writer is registered; the
                    // entry is written either way.
                    Cursor.Current = Cursors.Default;
                    SeagullMessage.Show(ParentForm, id, parameters);
                }
            }
            return WriteEntry(id, SeagullMessage.GetDescription(id, parameters), string.Empty, TraceEventType.Information);
        }

        /// <summary>
        /// Displays a message to show an error.
        /// </summary>
        /// <param name="message">Diplayed message.</param>
        /// <returns>
        /// False when internal error has occurred.
        /// </returns>
        public bool Error(string message)
        {
            return WriteEntry(message, string.Empty, TraceEventType.Error);
        }

        /// <summary>
        /// Displays a message which contains detail to show an error.
        /// </summary>
        /// <param name="message">Diplayed message.</param>
        /// <returns>
        /// False when internal error has occurred.
        /// </returns>
        public bool Error(string message, string details)
        {
            return WriteEntry(message, details, TraceEventType.Error);
        }

        /// <summary>
        /// Displays a message to show an error.
        /// </summary>
        /// <param name="id">Message ID which defined SeagullMessage.MsgNum enum class.</param>
        /// <param name="parameters">Zero or multiple message parameters.</param>
        /// <returns>
        /// False when internal error has occurred.
        /// </returns>
        public bool Error(SeagullMessage.MsgNum id, params string[] parameters)
        {
            if (null != m_OnWriteEntry)
            {
                if (m_showSeagullMessage)
                {
                    // Same dialog rule as Info(MsgNum). The entry carries the formatted
                    // description and the numeric message ID.
                    Cursor.Current = Cursors.Default;
                    SeagullMessage.Show(ParentForm, id, parameters);
                }
            }
            return WriteEntry(id, SeagullMessage.GetDescription(id, parameters), string.Empty, TraceEventType.Error);
        }

        /// <summary>
        /// Wrapper to display a fatal error message.
        /// </summary>
        /// <remarks>
        /// This method calls System.Diagnostics.Process.Close on the current process.
        /// The message is written into a log file by the OnWriteEntry handlers.
        /// </remarks>
        /// <param name="message">Diplayed message.</param>
        /// <returns>
        /// Always false.
        /// </returns>
        public bool FatalError(string message)
        {
            // Every FatalError overload returns false, even when the entry was written.
            WriteEntry(message, string.Empty, TraceEventType.Error);
            Process MyProcess = Process.GetCurrentProcess();
            MyProcess.Close();
            return false;
        }

        /// <summary>
        /// Wrapper to display a fatal error message.
        /// </summary>
        /// <remarks>
        /// This method calls System.Diagnostics.Process.Close on the current process.
        /// The message is written into a log file by the OnWriteEntry handlers.
        /// </remarks>
        /// <param name="id">Message ID which defined SeagullMessage.MsgNum enum class.</param>
        /// <param name="parameters">Zero or multiple message parameters.</param>
        /// <returns>
        /// Always false.
        /// </returns>
        public bool FatalError(SeagullMessage.MsgNum id, params string[] parameters)
        {
            if (null != m_OnWriteEntry)
            {
                if (m_showSeagullMessage)
                {
                    Cursor.Current = Cursors.Default;
                    SeagullMessage.Show(ParentForm, id, parameters);
                }
            }
            // This dialog has no parent form and is shown on every call, whatever handlers are
            // registered.
            SeagullMessage.Show(id, parameters);
            WriteEntry(id, SeagullMessage.GetDescription(id, parameters), string.Empty, TraceEventType.Error);
            Process MyProcess = Process.GetCurrentProcess();
            MyProcess.Close();
            return false;
        }

        /// <summary>
        /// Wrapper to display a fatal error message.
        /// </summary>
        /// <remarks>
        /// This method calls System.Diagnostics.Process.Close on the current process.
        /// The message is written into a log file by the OnWriteEntry handlers.
        /// </remarks>
        /// <param name="message">Diplayed message.</param>
        /// <param name="details">Detailed description.</param>
        /// <returns>
        /// Always false.
        /// </returns>
        public bool FatalError(string message, string details)
        {
            WriteEntry(message, details, TraceEventType.Error);
            Process MyProcess = Process.GetCurrentProcess();
            MyProcess.Close();
            return false;
        }

        /// <summary>
        /// Displays a message to show a warning.
        /// </summary>
        /// <param name="message">Diplayed message.</param>
        /// <returns>
        /// False when internal error has occurred.
        /// </returns>
        public bool Warning(string message)
        {
            return WriteEntry(message, string.Empty, TraceEventType.Warning);
        }

        /// <summary>
        /// Displays an successfully ended message for lifetime of application end.
        /// </summary>
        /// <param name="message">Diplayed message.</param>
        /// <returns>
        /// False when internal error has occurred.
        /// </returns>
        public bool SuccessNote(string message)
        {
            return WriteEntry(message, string.Empty, TraceEventType.Stop);
        }
        
        /// <summary>
        /// Displays a message which shows failure has occurred for ending application.
        /// </summary>
        /// <param name="message">Diplayed message.</param>
        /// <returns>
        /// False when internal error has occurred.
        /// </returns>
        public bool FailureNote(string message)
        {
            return WriteEntry(message, string.Empty, TraceEventType.Critical);
        }


        /// <summary>
        /// GetMessageBoxHandler
        /// </summary>
        public MessageWriteHandler GetMessageBoxDelegator()
        {
            // The body is empty, so the delegate does nothing itself. Subscribing it only switches
            // m_showSeagullMessage, and as the internal error sink it drops those reports.
            MessageWriteHandler fr = delegate(object sender, LoggerEventArgs e)
            {
            };

            m_lastMessageBoxWritter = fr;
            return fr;
            
        }

        /// <summary>
        /// SafeLogWriter
        /// </summary>
        public bool SafeLogWriter(string logfile, string message)
        {
            // The lock serializes writers that share this instance. Other processes holding the
            // file are met only by the retry loop.
            lock (this)
            {
                // Makes up to three attempts. After each failure, including the last, it waits 100
                // to 1100 ms, because r.Next(1001) returns 0..1000. A call can therefore block
                // about 3.3 s before returning false.
                for (int i = 0; i < 3; i++)
                {

                    try
                    {
                        // Append mode creates the file if it is absent. With a null message the
                        // call only checks that the file exists and can be opened.
                        StreamWriter sw = new StreamWriter(logfile, true);
                        if (message != null)
                        {
                            sw.WriteLine(message);
                            sw.Flush();
                        }

                        sw.Close();
                        return true;
                    }
                    catch
                    {
                        Random r = new Random();
                        System.Threading.Thread.Sleep(100 + r.Next(1001));
                    }
                } 
            }
            return false;
        }

        /// <summary>
        /// サポートするログ出力オブジェクト
        /// </summary>
        public MessageWriteHandler GetLogFileDelegator(string logfile)
        {
            string dir = logfile;
            // A null or empty path yields no handler, so callers must check for null before
            // subscribing.
            if (string.IsNullOrEmpty(logfile))
            {
                return null;
            }

            // make path
            int i = 0;
            while (true)
            {
                // The search starts at index 1, so a separator at position 0 is skipped. Every
                // prefix ending before a separator is created if missing: C:\Logs\Wiz\run creates
                // C:\Logs and C:\Logs\Wiz. Only Path.DirectorySeparatorChar is recognised.
                i = dir.IndexOf(Path.DirectorySeparatorChar, i + 1);
                if (i == -1)
                {
                    break;
                }

                if (Directory.Exists(dir.Substring(0, i)) == false)
                {
                    Directory.CreateDirectory(dir.Substring(0, i));
                }
            }

            logfile = dir;
            // A name without an extension gets .log, so run becomes run.log. A name such as a.txt
            // keeps its own extension.
            if (Path.GetExtension(logfile) == string.Empty)
            {
                logfile += ".log";
            }

            // Opens the file once with no text, creating it if absent. The result is ignored.
            SafeLogWriter(logfile, null);

            // The closure captures the final path. Each entry is appended through SafeLogWriter,
            // and a false result is not reported.
            MessageWriteHandler fr = delegate(object sender, LoggerEventArgs e)
            {
                string messageEntry;
                // There is only a default branch, so every TraceEventType is formatted the same
                // way.
                switch (e.MessageType)
                {
                    default:
                        // DetailMessage must be non-null here. An empty detail drops the " : "
                        // part.
                        if (e.DetailMessage.Length != 0)
                        {
                            // hh is the 12-hour clock with no AM/PM marker, so 14:05:09 and
                            // 02:05:09 both print as 02:05:09.
                            messageEntry = string.Format("[{0:MM/dd/yy,hh:mm:ss}] {1} : {2}",
                                e.Occurred, e.Message, e.DetailMessage);
                        }
                        else
                        {
                            messageEntry = string.Format("[{0:MM/dd/yy,hh:mm:ss}] {1}",
                                e.Occurred, e.Message);
                        }
                        break;
                }

                 
                    SafeLogWriter(logfile, messageEntry);
                
            };

            return fr;
        }
        #endregion

        #region Private methods

        // Write entry to log file which is specified by caller.
        private bool WriteEntry(string message, string details, TraceEventType eventType)
        {
            return this.WriteEntry(null, message, details, eventType);
        }        

        // Write entry to error log file which is specified by caller.
        private bool WriteEntry(SeagullMessage.MsgNum? id, string message, string details, TraceEventType eventType)
        {
            bool bRet = false;
            try
            {
                // A message over short.MaxValue (32767) characters, e.g. 40000, is not logged and
                // false is returned. The report goes to the no-op internal sink, so nothing is
                // shown. A null message passes this check.
                if (message != null && message.Length > short.MaxValue)
                {
                    m_internalErrorMessageBox(this, new LoggerEventArgs(
                        string.Format(BtStrings.IDS_MESSAGETOOLONG, message),
                                            details,
                                            TraceEventType.Error));
                    return bRet;
                }

                LoggerEventArgs args = new LoggerEventArgs(
                                            message,
                                            details,
                                            eventType);

                if (null != id) 
                { 
                    // The boxed nullable enum converts to its underlying value, so MessageID holds
                    // the numeric code as text, not the enum name.
                    args.MessageID = System.Convert.ToInt32(id).ToString();    
                }
                if (null != m_OnProposeMessage)
                {
                    m_OnProposeMessage(this, args);
                }

                // Only an exactly empty Message is skipped; a null Message still reaches the write
                // handlers.
                if ((null != m_OnWriteEntry) && (args.Message != string.Empty))
                {
                    m_OnWriteEntry(this, args);
                }
                // Also true when no handler is registered.
                bRet = true;
            }
            catch (FormatException formatException)
            {
                // Only these four exception types become false. Any other exception from a handler
                // reaches the caller.
                m_internalErrorMessageBox(this, new LoggerEventArgs(
                                            BtStrings.IDS_ERROR,
                                            formatException.Message,
                                            TraceEventType.Error));
            }
            catch (IOException iOException)
            {
                m_internalErrorMessageBox(this, new LoggerEventArgs(
                                            BtStrings.IDS_ERROR,
                                            iOException.Message,
                                            TraceEventType.Error));
            }
            catch (ArgumentException argumentException)
            {
                m_internalErrorMessageBox(this, new LoggerEventArgs(
                                        BtStrings.IDS_ERROR,
                                        argumentException.Message,
                                        TraceEventType.Error));
            }
            catch (ObjectDisposedException objectDisposedException)
            {
                m_internalErrorMessageBox(this, new LoggerEventArgs(
                                        BtStrings.IDS_ERROR,
                                        objectDisposedException.Message,
                                        TraceEventType.Error));
            }
            return bRet;
        }
        #endregion
    }
}
