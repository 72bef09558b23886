namespace Seagull.BtSystem.Wizard.LogDb
{
    /// <summary>
    /// Base of the wizard steps: entering a step activates its page and leaving deactivates it.
    /// Steps are also created and run inline by other steps, on the page of the calling step.
    /// </summary>
    internal abstract class BaseWizardStep : IWizardStep
    {
        protected WizardConfiguration m_config = WizardConfiguration.Instance;
        protected Logger m_Logger = Logger.Instance;
        protected IWizardPage m_page;
        /// <summary>
        /// Taken from the page when the step is built; a step may change it when it is left.
        /// </summary>
        protected bool m_bLast;
        private readonly EWizardSteps m_id;

        protected BaseWizardStep(EWizardSteps id, IWizardPage page)
        {
            m_id = id;
            m_page = page;
            m_bLast = (page != null && page.IsLast);
        }

        public EWizardSteps Id
        {
            get { return m_id; }
        }

        public IWizardPage Page
        {
            get { return m_page; }
        }

        public bool IsLast
        {
            get { return m_bLast; }
        }

        public virtual bool OnEnter(ENavigation direction, bool bRefresh)
        {
            return (m_page == null || m_page.Activate(direction, bRefresh));
        }

        public virtual bool OnLeave(ENavigation direction)
        {
            return (m_page == null || m_page.Deactivate(direction));
        }

        /// <summary>
        /// None by default: the step ends the wizard.
        /// </summary>
        public virtual IWizardStep CalculateNext()
        {
            return null;
        }
    }

    /// <summary>
    /// A step with no work of its own, followed by a fixed step (none on the last pages).
    /// </summary>
    internal class FixedWizardStep : BaseWizardStep
    {
        private readonly EWizardSteps? m_next;

        public FixedWizardStep(EWizardSteps id, IWizardPage page, EWizardSteps? next)
            : base(id, page)
        {
            m_next = next;
        }

        public override IWizardStep CalculateNext()
        {
            if (m_next == null)
                return null;
            return WizardFactory.Instance.CreateStep(m_next.Value);
        }
    }
}
