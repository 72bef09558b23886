using System.ComponentModel;

namespace Seagull.BtSystem.Wizard.LogDb
{
    /// <summary>
    /// Hands the progress of the setup to the progress page: each report counts steps done and
    /// carries a message. Without a background worker (silent mode) the reports go nowhere; the
    /// messages are in the log.
    /// </summary>
    internal sealed class ProgressReporter
    {
        private static readonly ProgressReporter m_instance = new ProgressReporter();
        private BackgroundWorker m_worker;
        private int m_steps;

        private ProgressReporter()
        {
        }

        public static ProgressReporter Instance
        {
            get { return m_instance; }
        }

        /// <summary>
        /// In silent mode the SQL scripts are not written to the log.
        /// </summary>
        public bool SilentMode { get; set; }

        /// <summary>
        /// The worker that runs the setup; its reports reach the page on the form's thread. The
        /// step count starts again at 0.
        /// </summary>
        public void SetBackgroundWorker(BackgroundWorker worker)
        {
            m_worker = worker;
            m_steps = 0;
        }

        /// <summary>
        /// Reports the steps done so far as the progress percentage and the message as the user
        /// state.
        /// </summary>
        public void IncreaseProgressBy(int steps, string message)
        {
            m_steps += steps;
            if (m_worker != null && m_worker.WorkerReportsProgress)
                m_worker.ReportProgress(m_steps, message);
        }
    }
}
