/*
 * Describe a change to one wizard navigation button and carry a batch of such changes to a
 * controller in an event argument. Enabled and Visible are nullable, so a message can leave either
 * one unset, and Text stays null unless a constructor or setter assigns it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Seagull.BtSystem.Wizard.LogDb
{
    public class NavigationButtonMessage
    {
        private ENavigationButtons m_button;
        /// <summary>
        /// Null means no value was given for this flag, as opposed to an explicit true or false.
        /// </summary>
        private Nullable<System.Boolean> m_bEnable = null;
        private Nullable<System.Boolean> m_bVisible = null;
        private String m_sText;
        /// <summary>
        /// Defaults to DialogResult.None, the enum's zero value, until the five-argument
        /// constructor or the setter assigns it.
        /// </summary>
        private DialogResult m_result;

        public ENavigationButtons Id
        {
            get { return m_button; }
            set { m_button = value; }
        }

        public Nullable<System.Boolean> Enabled
        {
            get { return m_bEnable; }
            set { m_bEnable = value; }
        }

        public Nullable<System.Boolean> Visible
        {
            get { return m_bVisible; }
            set { m_bVisible = value; }
        }

        public String Text
        {
            get { return m_sText; }
            set { m_sText = value; }
        }

        public DialogResult Result
        {
            get { return m_result; }
            set { m_result = value; }
        }

        public NavigationButtonMessage(ENavigationButtons id)
        {
            m_button = id;
        }

        public NavigationButtonMessage(ENavigationButtons id, String sText)
            : this(id)
        {
            m_sText = sText;
        }

        public NavigationButtonMessage(ENavigationButtons id, bool bEnabled, bool bVisible)
            : this(id)
        {
            m_bEnable = bEnabled;
            m_bVisible = bVisible;
        }

        /// <summary>
        /// Each wider constructor chains to the narrower one, so the id and flags are always set
        /// before the text and result.
        /// </summary>
        public NavigationButtonMessage(ENavigationButtons id, bool bEnabled, bool bVisible, String sText)
            : this(id, bEnabled, bVisible)
        { m_sText = sText; }

        public NavigationButtonMessage(ENavigationButtons id, bool bEnabled, bool bVisible,
                                       String sText, DialogResult result)
            : this(id, bEnabled, bVisible, sText)
        { m_result = result; }

        /// <summary>
        /// Returns every field except the button id to its unset state, which lets one message
        /// object be reused for the same button.
        /// </summary>
        public void Reset()
        {
            m_bEnable = null;
            m_bVisible = null;
            m_sText = null;
            m_result = DialogResult.None;
        }
    }

    public class NavigationButtonEventArgs : EventArgs
    {
        private List<NavigationButtonMessage> m_messages = new List<NavigationButtonMessage>();
        public List<NavigationButtonMessage> Messages
        {
            get { return m_messages; }
            // The setter replaces the list itself, so a caller can swap in its own collection.
            set { m_messages = value; }
        }

        public NavigationButtonEventArgs(params NavigationButtonMessage[] messages)
        {
            // Passing an explicit null array gives an empty list instead of throwing.
            if (messages == null)
                return;

            foreach (NavigationButtonMessage message in messages)
                m_messages.Add(message);
        }

        public void Clear()
        {
            m_messages.Clear();
        }
    }
}
