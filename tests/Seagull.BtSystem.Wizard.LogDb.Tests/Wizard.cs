/*
 * Gives each wizard test a fresh start and puts back what the test touched when it is disposed.
 * The constructor points the service options file at a unique temporary path and saves the current
 * user's registry value for recent servers. It then resets the configuration singleton, the
 * factory and the engine, and starts recording log entries. Dispose stops recording, deletes the
 * file and restores the registry value. FakeController implements the form's controller interface,
 * ignores most calls and keeps copies of the navigation buttons a page sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using Seagull.BtSystem.DataAccess.SqlClient;
using Xunit;

namespace Seagull.BtSystem.Wizard.LogDb.Tests
{
    /// <summary>
    /// Puts the wizard's state back to a fresh start, with the options file of the system service
    /// in a file of the test's own.
    /// </summary>
    sealed class Wizard : IDisposable
    {
        /// <summary>
        /// Server name used by tests that expect the connection to fail.
        /// </summary>
        public const string Unreachable = "127.0.0.1,1";
        const string MruKey = @"Software\Seagull Scientific\System\DbWizard\MRU";
        const string MruValue = "SQL Server Name";
        /// <summary>
        /// The registry value as it was before the test, or null if it was absent; Dispose puts it
        /// back.
        /// </summary>
        readonly object _savedMru;

        public Wizard()
        {
            // A new GUID per test gives each test its own options file.
            XmlDataService.LocalFileName = Path.Combine(Path.GetTempPath(), "DataService-" + Guid.NewGuid() + ".xml");
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(MruKey))
                _savedMru = key == null ? null : key.GetValue(MruValue);

            // The assignments after Initialize reset what the tests depend on: no remembered
            // servers, no server characteristics, no upgrade and no maintenance settings.
            Config.Initialize();
            Config.SQLServerMRUList.Clear();
            Config.ServerCharacteristics = null;
            Config.UpgradeRequired = false;
            Config.DoUpgrade = false;
            Config.MaintenanceSettings = null;
            Config.BssMaintenance = null;
            Config.InitializeSqlServerInstallerPath(null);
            // The factory's cache is cleared so no cached object from an earlier test is reused.
            WizardFactory.Instance.ClearCache();
            WizardEngine.Instance.EnumerationNeeded = false;
            Messages = new List<LoggerEventArgs>();
            // Every log entry is added to Messages. Dispose unsubscribes, because the logger is a
            // shared instance that would otherwise keep calling this object.
            Logger.Instance.OnWriteEntry += Record;
        }

        public WizardConfiguration Config
        {
            // This is always the singleton, so settings made here are the ones the code under test
            // reads.
            get { return WizardConfiguration.Instance; }
        }

        /// <summary>The entries written to the wizard's log during the test.</summary>
        public List<LoggerEventArgs> Messages { get; private set; }

        /// <summary>A server with the databases given and the login's roles.</summary>
        public static DbServerCharacteristics Server(bool sysAdmin, bool canCreate, params DbCharacteristics[] databases)
        {
            var server = new DbServerCharacteristics { UserIsSysAdmin = sysAdmin, UserCanCreate = canCreate };
            server.DatabaseCharacteristics.AddRange(databases);
            // DetermineUserOptions works out what the login may do from the roles and databases,
            // so it has to run after they are filled in.
            server.DetermineUserOptions();
            return server;
        }

        void Record(object sender, LoggerEventArgs e)
        {
            Messages.Add(e);
        }

        public void Dispose()
        {
            Logger.Instance.OnWriteEntry -= Record;
            // Deletes this test's options file; File.Delete does nothing when the file does not
            // exist.
            File.Delete(XmlDataService.LocalFileName);
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(MruKey, true))
            {
                // If there was no value before, the one the test wrote is removed; otherwise the
                // saved value is written back. A missing key leaves nothing to restore.
                if (key != null && _savedMru == null)
                    key.DeleteValue(MruValue, false);
                else if (key != null)
                    key.SetValue(MruValue, _savedMru);
            }
        }
    }

    /// <summary>
    /// The wizard form as a page sees it, recording what the page asks of it.
    /// </summary>
    sealed class FakeController : IWizardController
    {
        public readonly Dictionary<ENavigationButtons, NavigationButtonMessage> Buttons = new Dictionary<ENavigationButtons, NavigationButtonMessage>();
        public bool? VisibleMessages;

        public void SurrenderControl() { }
        public void ResumeControl(ENavigation direction) { }
        /// <summary>
        /// Clearing on reset means Buttons holds only what the current page has set.
        /// </summary>
        public void ResetNavigationButtons() { Buttons.Clear(); }
        public void EnableVisibleMessages(bool bOnOff) { VisibleMessages = bOnOff; }
        public void ShowWaitMode(bool bOnOff) { }
        public System.Drawing.Rectangle ClientRectangle { get { return new System.Drawing.Rectangle(0, 0, 500, 370); } }

        public void UpdateNavigationButtons(NavigationButtonEventArgs args)
        {
            foreach (NavigationButtonMessage message in args.Messages)
            {
                // A copy is stored, so later changes to the page's own message objects do not
                // alter what was recorded. A later message for the same button replaces the
                // earlier one.
                Buttons[message.Id] = new NavigationButtonMessage(message.Id) { Enabled = message.Enabled, Visible = message.Visible, Text = message.Text };
            }
        }
    }
}
