using System.ComponentModel;
using System.Windows.Forms;

namespace Seagull.BtSystem.Wizard.LogDb
{
    /// <summary>
    /// Base of the wizard pages: a user control shown in the content area of the wizard form. A
    /// page sets the navigation buttons through the controller in UpdateButtons, which also runs
    /// whenever the application is idle, so pages use it to follow their input.
    /// </summary>
    public class BaseWizardPage : UserControl, IWizardPage
    {
        /// <summary>
        /// The wizard form; one for all pages.
        /// </summary>
        protected static IWizardController m_parent;
        internal WizardConfiguration m_config;
        protected bool m_bStartPage;
        protected bool m_bLastPage;
        private string m_sTitle = string.Empty;

        private readonly NavigationButtonMessage m_backButton = new NavigationButtonMessage(ENavigationButtons.Backward);
        private readonly NavigationButtonMessage m_nextButton = new NavigationButtonMessage(ENavigationButtons.Forward);
        private readonly NavigationButtonMessage m_cancelButton = new NavigationButtonMessage(ENavigationButtons.Cancel);
        private readonly NavigationButtonEventArgs m_navigationArgs = new NavigationButtonEventArgs();

        public BaseWizardPage()
        {
            m_config = WizardConfiguration.Instance;
        }

        internal BaseWizardPage(string sTitle, bool bIsStartPage, bool bIsEndPage, IWizardController parent,
            WizardConfiguration config)
        {
            m_parent = parent;
            m_config = config;
            m_bStartPage = bIsStartPage;
            m_bLastPage = bIsEndPage;
            m_sTitle = sTitle;
        }

        public virtual string Title
        {
            get { return m_sTitle; }
            set { m_sTitle = value; }
        }

        public bool IsLast
        {
            get { return m_bLastPage; }
        }

        /// <summary>
        /// A real entry (no refresh) puts the buttons back to their first state; derived pages
        /// then set them in UpdateButtons.
        /// </summary>
        public virtual bool Activate(ENavigation direction, bool bRefresh)
        {
            if (!bRefresh && m_parent != null)
                m_parent.ResetNavigationButtons();
            return true;
        }

        public virtual bool Deactivate(ENavigation direction)
        {
            return true;
        }

        public void Enable(bool bOnOff)
        {
            Enabled = bOnOff;
        }

        public virtual void OnFormEvent(EFormNotification notification)
        {
        }

        public virtual void OnIdle()
        {
            UpdateButtons();
        }

        /// <summary>
        /// Progress reported by the setup running in the background.
        /// </summary>
        public virtual void OnProgressUpdate(ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Back is enabled except on the start page, Next is enabled.
        /// </summary>
        protected virtual void UpdateButtons()
        {
            if (m_parent == null)
                return;

            NavigationButtonMessage back = BackButtonMessage;
            back.Enabled = !m_bStartPage;
            NavigationButtonMessage next = NextButtonMessage;
            next.Enabled = true;

            NavigationButtonEventArgs args = NavigationEventArgs;
            args.Clear();
            args.Messages.Add(back);
            args.Messages.Add(next);
            m_parent.UpdateNavigationButtons(args);
        }

        /// <summary>
        /// The message for the Back button, reset to change nothing.
        /// </summary>
        protected NavigationButtonMessage BackButtonMessage
        {
            get { m_backButton.Reset(); return m_backButton; }
        }

        protected NavigationButtonMessage NextButtonMessage
        {
            get { m_nextButton.Reset(); return m_nextButton; }
        }

        protected NavigationButtonMessage CancelButtonMessage
        {
            get { m_cancelButton.Reset(); return m_cancelButton; }
        }

        /// <summary>
        /// The arguments the page hands to the controller; cleared by the page before use.
        /// </summary>
        protected NavigationButtonEventArgs NavigationEventArgs
        {
            get { return m_navigationArgs; }
        }
    }

    /// <summary>
    /// A page with the page title above a content panel (m_panelContent) that holds the page's
    /// own controls.
    /// </summary>
    public class BaseActionPage : BaseWizardPage
    {
        protected Panel m_panelContent;
        private Label m_lblTitle;

        public BaseActionPage()
        {
            BasicInitialization();
        }

        internal BaseActionPage(string sTitle, IWizardController parent, WizardConfiguration config)
            : base(sTitle, false, false, parent, config)
        {
            BasicInitialization();
            m_lblTitle.Text = sTitle;
        }

        public override string Title
        {
            get { return base.Title; }
            set
            {
                base.Title = value;
                m_lblTitle.Text = value;
            }
        }

        private void BasicInitialization()
        {
            m_panelContent = new Panel();
            m_panelContent.Dock = DockStyle.Fill;
            m_panelContent.Padding = new Padding(20, 8, 20, 8);
            m_panelContent.Name = "m_panelContent";
            m_lblTitle = new Label();
            m_lblTitle.Dock = DockStyle.Top;
            m_lblTitle.Height = 48;
            m_lblTitle.Padding = new Padding(20, 0, 20, 0);
            m_lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            m_lblTitle.Font = new System.Drawing.Font("Segoe UI Semibold", 14.25F, System.Drawing.FontStyle.Bold);
            m_lblTitle.Name = "m_lblTitle";
            Controls.Add(m_panelContent);
            Controls.Add(m_lblTitle);
            Size = new System.Drawing.Size(500, 320);
        }
    }
}
