namespace Seagull.BtSystem.Wizard.LogDb
{
    #region Using Directives

    using System;
    using System.Windows.Forms;

    using Seagull.BtSystem.BtStringResources;
    using Seagull.BtSystem.UI;

    #endregion // Using Directives

    /// <summary>
    /// Let the user to choose between installing SQL Server
    /// and select a remote database.
    /// </summary>
    public partial class SQLConnectOrInstallPage : BaseActionPage
    {
        //////////////////////////////////////////////////////////////////////
        #region Constants
        //////////////////////////////////////////////////////////////////////

        private const int cnNewInstance = 0;
        private const int cnExistingInstance = 1;

        #endregion // Constants

        //////////////////////////////////////////////////////////////////////
        #region Constructor/Destructor
        //////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Initialize the object
        /// </summary>
        public SQLConnectOrInstallPage()
        {
            // Both constructors share BasicInitialization; only this one sets Title itself, while
            // the other passes the title to the base constructor.
            BasicInitialization();
            Title = BtStrings.IDS_WIZARD_CONNECTION_TYPE;
        }

        /// <summary>
        /// Initialize the object
        /// </summary>
        /// <param name="sTitle">the page title</param>
        /// <param name="parent">the parent</param>
        /// <param name="config">the wizard engine</param>
        internal SQLConnectOrInstallPage(string sTitle, IWizardController parent, WizardConfiguration config)
            : base(sTitle, parent, config)
        {
            BasicInitialization();
        }

        /// <summary>
        /// IDisposable method
        /// </summary>
        /// <param name="disposing">true if controls need dispose</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when disposing is true; base.Dispose runs in every case.
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        #endregion // Constructor/Destructor

        //////////////////////////////////////////////////////////////////////
        #region Public Methods
        //////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Activation Handler
        /// </summary>
        /// <param name="direction">Step direction</param>
        /// <param name="bRefresh">are we refreshing (forced call)?</param>
        /// <returns>false on error</returns>
        public override bool Activate(ENavigation direction, bool bRefresh)
        {
            if (!base.Activate(direction, bRefresh))
                return false;

            // Only a forward, non-refresh activation reloads the radios from the configuration, so
            // returning to the page keeps what the user last picked on screen.
            if (bRefresh || (direction != ENavigation.Forward))
                return true;

            m_rbNewInstance.Checked = m_config.InstallNewSqlInstance;
            // The hint follows the preselected value only and keeps that visibility until the next
            // forward activation, even if the user changes the radio.
            m_lblInstallHint.Visible = m_config.InstallNewSqlInstance;

            return true;
        }

        /// <summary>
        /// Deactivation Handler
        /// </summary>
        /// <param name="direction">Step direction</param>
        /// <returns>false on error</returns>
        public override bool Deactivate(ENavigation direction)
        {
            // The choice is stored for any direction, including Back, and leaving the page is
            // never blocked.
            m_config.InstallNewSqlInstance = m_rbNewInstance.Checked;

            return true;
        }

        #endregion // Public Methods

        //////////////////////////////////////////////////////////////////////
        #region Event Members
        //////////////////////////////////////////////////////////////////////

        /// <summary>
        /// the checked state of the new instance radio button changed
        /// </summary>
        /// <param name="sender">control-generic parameter</param>
        /// <param name="e">event parameter</param>
        private void m_rbNewInstance_CheckedChanged(object sender, EventArgs e)
        {
            // Checking a radio button clears TabStop on its siblings; setting both back keeps
            // either button reachable with Tab.
            m_rbNewInstance.TabStop = true;
            m_rbExistingInstance.TabStop = true;
        }

        /// <summary>
        /// the checked state of the existing instance radio button changed
        /// </summary>
        /// <param name="sender">control-generic parameter</param>
        /// <param name="e">event parameter</param>
        private void m_rbExistingInstance_CheckedChanged(object sender, EventArgs e)
        {
            m_rbNewInstance.TabStop = true;
            m_rbExistingInstance.TabStop = true;
        }

        #endregion // Event Members

        //////////////////////////////////////////////////////////////////////
        #region Helper Methods
        //////////////////////////////////////////////////////////////////////

        private void BasicInitialization()
        {
            InitializeComponent();

            UiHelper.ReplaceIDSString(m_lblDistribution);
            UiHelper.ReplaceIDSString(m_rbNewInstance);
            // Same TabStop rule as in the CheckedChanged handlers, applied once after the designer
            // code has run.
            m_rbNewInstance.TabStop = true;
            m_rbExistingInstance.TabStop = true;
        }

        #endregion // Helper Methods
    }
}
