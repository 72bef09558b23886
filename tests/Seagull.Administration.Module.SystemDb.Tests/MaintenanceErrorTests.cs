/*
 * Checks that a maintenance run started from the maintenance page, with no system service
 * answering, ends in a failure whose error text DisplayError passes to the notification service.
 * The test writes an options file naming a port and singleton that nothing listens on, builds the
 * real status model over that file, and gives the page a Notifications object that records
 * messages. It then starts a run and polls until the page reports both a Failure status and an
 * error message. Last, it shows the error and compares the newest notification with the model's
 * error text.
 */
using System;
using System.IO;
using System.Threading;
using Caliburn.Micro;
using Seagull.Administration.Common;
using Seagull.Administration.Module.SystemDb.Models;
using Seagull.Administration.Module.SystemDb.ViewModels;
using Seagull.Administration.Modules.Tests;
using Seagull.BtSystem;
using Seagull.IO;
using Xunit;

namespace Seagull.Administration.Module.SystemDb.Tests
{
    /// <summary>
    /// A run started from the maintenance page while no system service answers.
    /// </summary>
    public class MaintenanceErrorTests : IDisposable
    {
        private readonly Machine _machine = new Machine();
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public void Dispose()
        {
            _machine.Dispose();
            // The folder is removed recursively here but created inside the test, so Dispose
            // relies on the test having reached its first line, as Directory.Delete throws when
            // the folder is missing.
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void DisplayErrorShowsWhyTheRunFailed()
        {
            Directory.CreateDirectory(_folder);
            var optionsFile = Path.Combine(_folder, "DataService.xml");
            var options = new XmlDataService();
            // This port and singleton name differ from those SystemDbModelsTests hosts its service
            // on, so a listener from that test never answers this run.
            options.Settings.TcpPortDataService = 52172;
            options.Settings.DataServiceSingleton = "MaintenanceErrorTests";
            File.WriteAllText(optionsFile, XmlDataService.Serialize(options));
            var status = new Models.MaintenanceStatusModel(optionsFile);
            var notifications = new Notifications();
            var page = new SystemDbMaintenanceViewModel(new MaintenanceSetupModel(), status, new ConnectionModel(), new ServiceStatus(), new DbStatus(),
                                                        new SystemDatabaseWizardHelper(), new SharedDataModel(new EventAggregator()), new FileNames(),
                                                        notifications, new FileAndPathValidator(), new EventAggregator());
            ((IActivate)page).Activate();

            page.RunNow();
            // Polls every 50 ms for at most 600 rounds, about 30 seconds, and needs both
            // conditions, so a Failure status seen before its message is set does not end the
            // wait.
            for (var waited = 0; (page.LastRunStatus != RunStatus.Failure || page.ErrorMessage == null) && waited < 600; waited++)
            {
                Thread.Sleep(50);
            }
            page.DisplayError();

            Assert.False(string.IsNullOrEmpty(status.ErrorMessage));
            // The newest message is read at the last index, so the check fails with an
            // out-of-range error if no notification was shown.
            Assert.Equal(status.ErrorMessage, notifications.Messages[notifications.Messages.Count - 1]);
        }
    }
}
