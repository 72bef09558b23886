/*
 * Runs the database setup wizard from start to exit code. Main fills the shared
 * WizardConfiguration singleton: first Initialize, then the command-line arguments, so the
 * argument values are the last ones written. It then applies the UI culture, adds a log file to
 * the Logger and loads the installer path and the recently used servers. After that it shows the
 * wizard form until the form closes. The process returns 1 only when a setup was attempted and
 * failed, and 0 in every other case.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Seagull.BtSystem.BtStringResources;
using Seagull.BtSystem.UI;
using Seagull.BtSystem.Wizard.LogDb.Common;

namespace Seagull.BtSystem.Wizard.LogDb
{
    /// <summary>
    /// Starts the system database setup wizard. The administration console starts it with
    /// /Language=culture /ParentHWND=handle and either /Upgrade (go straight to the upgrade of the
    /// database the system service uses) or /EnableMaintenance=True|False (the maintenance of a
    /// database set up here).
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            // Both calls must come before any window is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            WizardConfiguration config = WizardConfiguration.Instance;
            config.Initialize();
            ParseCommandLine(config, args);
            // The culture is applied before any text is read, so AppName and the wizard texts use
            // the requested language.
            if (null != config.UICulture)
                Thread.CurrentThread.CurrentUICulture = config.UICulture;

            UiHelper.AppName = BtStrings.IDS_SYSTEM_DATABASE_WIZARD_FULLNAME;
            Logger logger = Logger.Instance;
            // For example DefaultLogPath + "Name" + ".log". A null delegator means no log file is
            // written.
            Logger.MessageWriteHandler logFile = logger.GetLogFileDelegator(WizardConfiguration.DefaultLogPath + logger.ApplicationName + ".log");
            if (null != logFile)
                logger.OnWriteEntry += logFile;
            // The arguments are logged as one line, e.g. {"/Upgrade", "/Language=de"} becomes
            // "/Upgrade /Language=de".
            logger.Start(string.Join(" ", args));

            config.InitializeSqlServerInstallerPath(null);
            config.LoadSQLServerMRUs();
            ProgressReporter.Instance.SilentMode = config.SilentMode;

            using (FrmSDSetupWizard wizard = new FrmSDSetupWizard())
            {
                // Run blocks until the form closes, and the using block then disposes the form.
                Application.Run(wizard);
            }

            return (config.SetupAttempted && !config.SetupSuccess) ? 1 : 0;
        }

        /// <summary>
        /// Arguments are /Name or /Name=value, in any case; others are logged and ignored.
        /// </summary>
        internal static void ParseCommandLine(WizardConfiguration config, string[] args)
        {
            foreach (string arg in args)
            {
                // Removes any leading run of '/' and '-', so "--Upgrade" gives "Upgrade".
                string name = arg.TrimStart('/', '-');
                string value = string.Empty;
                int equals = name.IndexOf('=');
                // Splits at the first '=' only: "/Language=\"de-DE\"" gives the name "Language"
                // and the value "de-DE".
                if (equals >= 0)
                {
                    value = name.Substring(equals + 1).Trim('"');
                    name = name.Substring(0, equals);
                }

                bool enableMaintenance;
                long handle;
                // Upper-casing with the invariant culture makes the name match in any case,
                // whatever the current culture is.
                switch (name.ToUpperInvariant())
                {
                    case "LANGUAGE":
                        try
                        {
                            config.UICulture = CultureInfo.GetCultureInfo(value);
                        }
                        catch (CultureNotFoundException)
                        {
                            Logger.Instance.Warning(arg);
                        }
                        break;
                    case "PARENTHWND":
                        // The handle must be a decimal number. A value that does not parse is
                        // dropped without a warning.
                        if (long.TryParse(value, out handle))
                            Logger.ParentWindow = new Win32Handle(new IntPtr(handle));
                        break;
                    case "UPGRADE":
                        config.UpgradeOnlyMode = true;
                        break;
                    case "ENABLEMAINTENANCE":
                        // Accepts "true" or "false" in any case. Any other value leaves the
                        // setting unchanged.
                        if (bool.TryParse(value, out enableMaintenance))
                            config.MaintenanceSettings.Enable = enableMaintenance;
                        break;
                    default:
                        Logger.Instance.Warning(arg);
                        break;
                }
            }
        }
    }
}
