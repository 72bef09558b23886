/*
 * Runs the viewer window against the settings file, registry and licensing checks it uses. The
 * constructor points the data service's local settings file and the viewer's registry path at new
 * unique names, and Dispose removes both. Each test therefore starts with no system database and
 * no saved window position. Show opens the viewer modally, runs a test's checks once it is shown,
 * closes it, and rethrows any failure after the dialog returns. Machine licensing and the UI
 * culture are changed only inside try blocks whose finally puts them back.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Seagull.BtSystem;
using Seagull.BtSystem.Client;
using Seagull.BtSystem.Support;
using Seagull.Security;
using Xunit;

namespace Seagull.DataViewer.Tests
{
    /// <summary>
    /// The viewer as its program runs it: the checks before it starts, and its window showing the
    /// history of the system database of this computer's system service.
    /// </summary>
    public class ViewerTests : IDisposable
    {
        /// <summary>
        /// A fresh key per test instance, so window bounds saved by one test never reach another.
        /// </summary>
        readonly string _registryPath = @"Software\Seagull Scientific\System\Explorer\Test-" + Guid.NewGuid();

        public ViewerTests()
        {
            XmlDataService.LocalFileName = Path.Combine(Path.GetTempPath(), "DataService-" + Guid.NewGuid() + ".xml");
            Viewer.RegistryPath = _registryPath;
        }

        public void Dispose()
        {
            // Neither call fails when nothing was written: File.Delete ignores a missing file, and
            // false tells DeleteSubKeyTree not to throw on a missing key.
            File.Delete(XmlDataService.LocalFileName);
            Registry.CurrentUser.DeleteSubKeyTree(_registryPath, false);
        }

        static void Show(Viewer viewer, Action<Viewer> actions)
        {
            Exception failure = null;
            // ShowDialog blocks until the window closes, so the checks run from Shown, and the
            // handler always closes the window afterwards.
            viewer.Shown += (sender, e) =>
            {
                try
                {
                    actions(viewer);
                }
                catch (Exception ex)
                {
                    // Caught so the window still closes; otherwise the modal loop would keep
                    // running.
                    failure = ex;
                }
                viewer.Close();
            };
            viewer.ShowDialog();
            if (failure != null)
                throw new Exception(failure.Message, failure);
        }

        [Fact]
        public void WithoutASystemDatabaseTheViewerSaysSoAndOffersItsAboutBox()
        {
            object aboutSender = null;
            using (var viewer = new Viewer(BssNetwork.Instance))
            {
                viewer.AboutDialogClicked += (sender, e) => aboutSender = sender;
                Show(viewer, v =>
                {
                    Assert.Null(v.History);
                    Assert.Contains(XmlDataService.LocalFileName, v.StatusText);
                    // Items[1] is taken as the help menu and its first item as the about entry, so
                    // reordering the menu breaks this test.
                    var help = (ToolStripMenuItem)v.MainMenuStrip.Items[1];
                    help.DropDownItems[0].PerformClick();
                    // Set before closing so the viewer saves these bounds under the test's
                    // registry path.
                    v.Bounds = new System.Drawing.Rectangle(40, 50, 640, 400);
                });
            }

            Assert.IsType<Viewer>(aboutSender);
            // The window opens again where it was closed.
            using (var viewer = new Viewer(BssNetwork.Instance))
            {
                Show(viewer, v => Assert.Equal(new System.Drawing.Rectangle(40, 50, 640, 400), v.Bounds));
            }
        }

        [Fact]
        public void ASystemDatabaseThatCannotBeReachedIsReportedInTheStatusBar()
        {
            var options = new XmlDataService();
            // A server that cannot be reached, with a two-second connect timeout, so the failure
            // comes quickly.
            options.Database.ConnectionString = "Data Source=127.0.0.1,1;Initial Catalog=Labels;User ID=u;Password=p;Connect Timeout=2";
            File.WriteAllText(XmlDataService.LocalFileName, XmlDataService.Serialize(options));

            using (var viewer = new Viewer(BssNetwork.Instance))
            {
                Show(viewer, v =>
                {
                    Assert.Null(v.History);
                    Assert.False(string.IsNullOrEmpty(v.StatusText));
                    // The text reports the failed connection, not the missing settings file, which
                    // tells this case apart from the first test.
                    Assert.DoesNotContain(XmlDataService.LocalFileName, v.StatusText);
                });
            }
        }

        [Fact]
        public void AnAutomationLicenceAndSecurityNotSetUpLetTheViewerRun()
        {
            object edition = null;
            bool existed;
            // Whether the key existed, and its Edition value, are kept so finally can restore
            // exactly that state.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(BarTenderLicensingRegistryInfo.RegistryPath))
            {
                existed = key != null;
                if (existed)
                    edition = key.GetValue("Edition");
            }
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(BarTenderLicensingRegistryInfo.RegistryPath))
                    key.SetValue("Edition", BtEdition.Automation.ToString());
                Assert.False(File.Exists(SecurityManager.LocalSecurityFile));

                Assert.True(Viewer.IsRequiredEdition());
                Assert.True(SecuritySupport.HasRunPermission());
            }
            finally
            {
                // An absent key is removed whole. An existing one only gets Edition back, or loses
                // Edition if it had none.
                if (!existed)
                {
                    Registry.LocalMachine.DeleteSubKeyTree(BarTenderLicensingRegistryInfo.RegistryPath, false);
                }
                else
                {
                    using (RegistryKey key = Registry.LocalMachine.CreateSubKey(BarTenderLicensingRegistryInfo.RegistryPath))
                    {
                        if (edition == null)
                            key.DeleteValue("Edition", false);
                        else
                            key.SetValue("Edition", edition);
                    }
                }
                BarTenderLicensingRegistryInfo.Refresh();
            }
        }

        [Fact]
        public void TheLanguageArgumentChoosesTheUserInterfaceLanguage()
        {
            CultureInfo before = Thread.CurrentThread.CurrentUICulture;
            try
            {
                // An unknown argument before it is passed over, and /Language= sets the thread's
                // UI culture.
                Viewer.ParseCommandLine(new[] { "/Other", "/Language=fr-FR" });
                Assert.Equal("fr-FR", Thread.CurrentThread.CurrentUICulture.Name);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = before;
            }
        }
    }
}
