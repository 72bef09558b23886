namespace Seagull.BtSystem.Wizard.LogDb
{
    #region Using Directives

    using System.Diagnostics;
    using System.IO;

    using Seagull.BtSystem.UI;

    #endregion // Using Directives

    /// <summary>
    /// Step that leads to download a SQL Server installer patch
    /// </summary>
    internal class SQLDownloadStep : BaseWizardStep
    {
        /// <summary>
        /// Initialize the object
        /// </summary>
        /// <param name="page">the actual page pointer</param>
        public SQLDownloadStep(IWizardPage page)
            : base(EWizardSteps.SQLDownload, page)
        {
        }

        /// <summary>
        /// Handle leaving the page, see if the file exists
        /// </summary>
        /// <param name="direction">the flow direction</param>
        /// <returns>false on error</returns>
        public override bool OnLeave(ENavigation direction)
        {
            if (!base.OnLeave(direction))
                return false;

            // The installer is checked only when going Forward; Back always leaves.
            if (direction != ENavigation.Forward)
                return true;

            // A missing installer logs an error with its path and keeps the wizard on this page.
            if (!File.Exists(m_config.SqlInstallerPath))
            {
                m_Logger.Error(SeagullMessage.MsgNum.BtUI_PATCH_FILE_DOES_NOT_EXIST,
                               new string[] { m_config.SqlInstallerPath });
                return false;
            }

            // If the version cannot be read, the exception is swallowed, the earlier major and
            // minor values stay in the configuration, and leaving still succeeds.
            try
            {
                FileVersionInfo info = FileVersionInfo.GetVersionInfo(m_config.SqlInstallerPath);
                m_config.SqlInstallerVersionMajor = info.ProductMajorPart;
                m_config.SqlInstallerVersionMinor = info.ProductMinorPart;
            }
            catch
            {
                // just ignore
            }

            return true;
        }

        /// <summary>
        /// From this page, we have a single next step
        /// </summary>
        /// <returns>the next step or null on error</returns>
        public override IWizardStep CalculateNext()
        {
            WizardFactory factory = WizardFactory.Instance;
            // Always leads to the install-instance step, whatever version was read.
            return factory.CreateStep(EWizardSteps.SQLInstallInstance);
        }
    }
}
