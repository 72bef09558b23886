/*
 * Shows the setup running in the background and then its outcome, in two states kept in m_bDone.
 * While the setup runs, every button is disabled and visible messages are turned off. Each report
 * of the worker appends its text to the list. On idle the page checks whether the setup has ended.
 * Once it has, the page becomes the last one, the bar shows the result, messages are shown again
 * and only Exit remains. m_bDone is never reset.
 */
namespace Seagull.BtSystem.Wizard.LogDb
{
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Shows the messages of the setup while it runs in the background. Errors are listed here
    /// instead of in message boxes. When the setup has ended the page is the last one: Exit
    /// closes the wizard.
    /// </summary>
    public class SetupProgressPage : BaseActionPage
    {
        private ProgressBar m_progress;
        private ListBox m_lbxMessages;
        /// <summary>
        /// Becomes true once, when the page first notices the setup has ended.
        /// </summary>
        private bool m_bDone;

        internal SetupProgressPage(string sTitle, IWizardController parent, WizardConfiguration config)
            : base(sTitle, parent, config)
        {
            m_progress = new ProgressBar();
            m_progress.Name = "m_progress";
            // Marquee shows activity without a percentage, because the reported step counts are
            // not applied to the bar.
            m_progress.Style = ProgressBarStyle.Marquee;
            m_progress.Dock = DockStyle.Top;
            m_lbxMessages = new ListBox();
            m_lbxMessages.Name = "m_lbxMessages";
            m_lbxMessages.Dock = DockStyle.Fill;
            m_lbxMessages.HorizontalScrollbar = true;
            m_panelContent.Controls.Add(m_lbxMessages);
            // With docking, the control added last is docked first, so the bar takes the top and
            // the list fills what remains.
            m_panelContent.Controls.Add(m_progress);
        }

        public override bool Activate(ENavigation direction, bool bRefresh)
        {
            if (!base.Activate(direction, bRefresh))
                return false;

            // Runs on refreshes too. After the setup has ended, messages are no longer turned off.
            if (!m_bDone && m_parent != null)
                m_parent.EnableVisibleMessages(false);

            UpdateButtons();
            return true;
        }

        public override void OnProgressUpdate(ProgressChangedEventArgs e)
        {
            // UserState carries the message passed to IncreaseProgressBy. A report with no text
            // adds nothing.
            string message = e.UserState as string;
            if (!string.IsNullOrEmpty(message))
            {
                m_lbxMessages.Items.Add(message);
                // Scrolls so the newest message is visible.
                m_lbxMessages.TopIndex = m_lbxMessages.Items.Count - 1;
            }
        }

        /// <summary>
        /// Notices the end of the setup.
        /// </summary>
        public override void OnIdle()
        {
            // SetupAttempted keeps the page from taking a setup that has not started yet as
            // finished.
            if (!m_bDone && m_config.SetupAttempted && !WizardEngine.Instance.SetupRunning)
            {
                m_bDone = true;
                m_bLastPage = true;
                m_progress.Style = ProgressBarStyle.Blocks;
                // Full bar on success, empty bar on failure.
                m_progress.Value = m_config.SetupSuccess ? m_progress.Maximum : m_progress.Minimum;
                if (m_parent != null)
                    m_parent.EnableVisibleMessages(true);
            }

            // The base calls UpdateButtons, so the Exit button appears on the same idle pass.
            base.OnIdle();
        }

        /// <summary>
        /// While the setup runs no button works; then Back and Next are hidden and Cancel becomes
        /// Exit.
        /// </summary>
        protected override void UpdateButtons()
        {
            if (m_parent == null)
                return;

            // The getters reset each message, so only the properties set below change the buttons.
            NavigationButtonMessage back = BackButtonMessage;
            NavigationButtonMessage next = NextButtonMessage;
            NavigationButtonMessage cancel = CancelButtonMessage;
            if (m_bDone)
            {
                back.Visible = false;
                next.Visible = false;
                cancel.Enabled = true;
                cancel.Text = BtStringResources.BtStrings.IDS_EXIT;
            }
            else
            {
                back.Enabled = false;
                next.Enabled = false;
                cancel.Enabled = false;
            }

            NavigationButtonEventArgs args = NavigationEventArgs;
            args.Clear();
            args.Messages.Add(back);
            args.Messages.Add(next);
            args.Messages.Add(cancel);
            m_parent.UpdateNavigationButtons(args);
        }
    }
}
