using System;
using System.Diagnostics;
using System.IO;
using Seagull.BtSystem.Support;

namespace Seagull.BtSystem.Wizard.LogDb
{
    /// <summary>
    /// Implement of LogEventArgs class which is based on System.EventArgs class.
    /// Defined for Logger.MessageWriteHandler delegate.
    /// </summary>
    /// <see cref="System.EventArgs"/>
    internal class LoggerEventArgs : System.EventArgs
    {
        private readonly string m_User;
        /// <summary>
        /// The account name of the user who triggered the event.
        /// In general, the same as Environment.UserName or WindowsIdentity.Name.
        /// </summary>
        public string User
        {
            get
            {
                return m_User;
            }
        }

        private readonly string m_Computer;
        /// <summary>
        /// The name of the computer on which the event occurred.
        /// In general, the same as Environment.MachineName.
        /// </summary>
        public string Computer
        {
            get
            {
                return m_Computer;
            }
        }

        private readonly System.DateTime m_Time;
        /// <summary>
        /// Date and time when the event occurred.
        /// In general, the same as DateTime.Now.
        /// </summary>
        public System.DateTime Occurred
        {
            get
            {
                return m_Time;
            }
        }

        private readonly TraceEventType m_MessageType;
        /// <summary>
        /// The type of event.
        /// We distinguish event as a message type detemined by TraceEventType enumeration.
        /// </summary>
        public TraceEventType MessageType
        {
            get
            {
                return m_MessageType;
            }
        }

        private readonly int m_PID;
        /// <summary>
        /// A process ID of the user program which caused event.
        /// In general, the same as Process.ID.
        /// </summary>
        public int PID
        {
            get
            {
                return m_PID;
            }
        }

        private readonly int m_TID;
        /// <summary>
        /// A thread ID of the user program which caused event.
        /// In general, the same as Thread.CurrentThread.ManagedThreadId.
        /// </summary>
        public int TID
        {
            get
            {
                return m_TID;
            }
        }

        /// <summary>
        /// Message and DetailMessage stay writable so OnProposeMessage handlers can rewrite them.
        /// The context fields are fixed at construction.
        /// </summary>
        private string m_Message;
        /// <summary>
        /// The description of the log.
        /// </summary>
        public string Message
        {
            get
            {
                return m_Message;
            }
            set
            {
                m_Message = value;
            }
        }

        private string m_DetailMessage;

        /// <summary>
        /// Sets or gets detail message of the log.
        /// </summary>
        public string DetailMessage
        {
            get { return m_DetailMessage; }
            set { m_DetailMessage = value; }
        }

        private string m_MessageID;
        /// <summary>
        /// Sets or gets a unique ID of the event message.
        /// </summary>
        public string MessageID
        {
            get { return m_MessageID; }
            set { m_MessageID = value; }
        }


        /// <summary>
        /// Constructor which fills user, computer, time, process and thread from the current context.
        /// </summary>
        /// <param name="msg">message.</param>
        /// <param name="details">detail message.</param>
        /// <param name="eventType">type of message.</param>
        public LoggerEventArgs(string msg, string details, TraceEventType eventType)
        {
            m_User = Environment.UserDomainName + Path.DirectorySeparatorChar + Environment.UserName;
            m_Computer = Utils.LocalMachineName;
            // Local time taken when the args are built. WriteEntry does this before any handler
            // runs, so all handlers see the same stamp.
            m_Time = System.DateTime.Now;
            m_MessageType = eventType;
            // Null is accepted for both strings, but the log file handler needs a non-null detail.
            m_Message = msg;
            m_DetailMessage = details;

            // PID and TID describe the thread that called the Logger.
            System.Diagnostics.Process MyProcess = System.Diagnostics.Process.GetCurrentProcess();
            m_PID = MyProcess.Id;
            System.Threading.Thread MyThread = System.Threading.Thread.CurrentThread;
            m_TID = MyThread.ManagedThreadId;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="args">an object to copy.</param>
        public LoggerEventArgs(LoggerEventArgs args)
        {
            // MessageID is not copied, so a copy starts with a null ID. The copy keeps the
            // original timestamp and IDs.
            m_User = args.m_User;
            m_Computer = args.m_Computer; 
            m_Time = args.m_Time;
            m_MessageType = args.m_MessageType;
            m_Message = args.Message;
            m_DetailMessage = args.DetailMessage;
            m_PID = args.m_PID;
            m_TID = args.m_TID;
        }
    }
}
