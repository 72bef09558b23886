using System.Collections.Generic;

namespace Seagull.BtSystem.Wizard.LogDb
{
    /// <summary>
    /// Moves through the wizard steps: Next leaves the current step and enters the one it
    /// calculates, Previous goes back to the step shown before it.
    /// </summary>
    internal class WizardPaginator
    {
        private readonly Stack<IWizardStep> m_history = new Stack<IWizardStep>();
        private IWizardStep m_current;

        public WizardPaginator(IWizardStep first)
        {
            m_current = first;
        }

        public IWizardStep Current
        {
            get { return m_current; }
        }

        /// <summary>
        /// Enters the first step.
        /// </summary>
        public void Begin()
        {
            if (null != m_current)
                m_current.OnEnter(ENavigation.Forward, false);
        }

        /// <summary>
        /// Returns false when the current step cannot be left or has no next step; the current
        /// step is then entered again as a refresh, so its page takes input again.
        /// </summary>
        public bool Next()
        {
            if (null == m_current)
                return false;

            IWizardStep next = null;
            if (m_current.OnLeave(ENavigation.Forward))
                next = m_current.CalculateNext();

            if (null == next || next == m_current)
            {
                m_current.OnEnter(ENavigation.None, true);
                return false;
            }

            m_history.Push(m_current);
            m_current = next;
            m_current.OnEnter(ENavigation.Forward, false);
            return true;
        }

        public bool Previous()
        {
            if (null == m_current || 0 == m_history.Count)
                return false;

            if (!m_current.OnLeave(ENavigation.Backward))
            {
                m_current.OnEnter(ENavigation.None, true);
                return false;
            }

            m_current = m_history.Pop();
            m_current.OnEnter(ENavigation.Backward, false);
            return true;
        }
    }
}
