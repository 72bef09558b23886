using System;
using System.Diagnostics;
using System.Windows.Forms;
using Seagull.BtSystem.UI;

namespace Seagull.BtSystem.Wizard.LogDb
{
    /// <summary>
    /// Shows the errors and warnings written to the Logger in message boxes while enabled (the
    /// default). Numbered messages are shown by the Logger itself as SeagullMessage dialogs,
    /// which registering its message box delegator turns on; this class shows the ones given
    /// as text.
    /// </summary>
    internal class MsgboxLogger
    {
        private readonly Logger.MessageWriteHandler m_seagullMessages;
        private bool m_bEnabled;

        public MsgboxLogger()
        {
            m_seagullMessages = Logger.Instance.GetMessageBoxDelegator();
            Enabled = true;
        }

        public bool Enabled
        {
            get { return m_bEnabled; }
            set
            {
                if (m_bEnabled == value)
                    return;

                m_bEnabled = value;
                Logger logger = Logger.Instance;
                if (m_bEnabled)
                {
                    logger.OnWriteEntry += m_seagullMessages;
                    logger.OnWriteEntry += ShowEntry;
                }
                else
                {
                    logger.OnWriteEntry -= m_seagullMessages;
                    logger.OnWriteEntry -= ShowEntry;
                }
            }
        }

        private void ShowEntry(object sender, LoggerEventArgs e)
        {
            // An entry with a message ID came from a numbered message, already shown.
            if (null != e.MessageID)
                return;

            MessageBoxIcon icon;
            if (e.MessageType == TraceEventType.Error)
                icon = MessageBoxIcon.Error;
            else if (e.MessageType == TraceEventType.Warning)
                icon = MessageBoxIcon.Warning;
            else
                return;

            string text = string.IsNullOrEmpty(e.DetailMessage) ? e.Message : e.Message + Environment.NewLine + e.DetailMessage;
            Cursor.Current = Cursors.Default;
            MessageBox.Show(Logger.ParentForm, text, UiHelper.AppName, MessageBoxButtons.OK, icon);
        }
    }
}
