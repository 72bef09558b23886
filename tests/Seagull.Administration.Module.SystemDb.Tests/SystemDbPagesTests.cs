/*
 * Tests the system database setup, maintenance and admin-task pages against the model fakes, the
 * console's registration of those pages, and ConnectionStatusModel reading a real options file.
 * xUnit builds a new instance for each test, so each test gets its own temp folder, created in the
 * constructor and removed in Dispose, and its own set of fakes. A test sets values on a fake,
 * calls Report to push them into the page, queues answers on _notifications before any action that
 * prompts, and then checks Calls to see what reached the models. Restores finish off the test's
 * thread, so those tests poll until the page is no longer busy.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Caliburn.Micro;
using Ninject;
using Seagull.Administration.Common;
using Seagull.Administration.Common.Models;
using Seagull.Administration.Interfaces;
using Seagull.Administration.Module.Security.ViewModels;
using Seagull.Administration.Module.SystemDb.Models;
using Seagull.Administration.Module.SystemDb.Properties;
using Seagull.Administration.Module.SystemDb.ViewModels;
using Seagull.Administration.Modules.Tests;
using Seagull.Administration.ViewModels;
using Seagull.IO;
using Seagull.Wpf.Mvvm.Services;
using Xunit;

namespace Seagull.Administration.Module.SystemDb.Tests
{
    /// <summary>
    /// The system database pages over models played by the test (the module's own models, which
    /// the console gets from its bindings, reach the system service and its database).
    /// </summary>
    public class SystemDbPagesTests : IDisposable
    {
        private readonly Machine _machine = new Machine();
        /// <summary>
        /// A Guid name keeps each test's backup, archive and options files apart from every other
        /// run.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly EventAggregator _events = new EventAggregator();
        private readonly Notifications _notifications = new Notifications();
        private readonly FileNames _files = new FileNames();
        private readonly Windows _windows = new Windows();
        private readonly ServiceStatus _service = new ServiceStatus();
        private readonly DbStatus _database = new DbStatus();
        private readonly ConnectionModel _connection = new ConnectionModel();
        private readonly SharedDataModel _shared;

        public SystemDbPagesTests()
        {
            Directory.CreateDirectory(_folder);
            // Every page in a test is handed this one instance, so an edit on one page is visible
            // to the others through its flags.
            _shared = new SharedDataModel(_events);
        }

        public void Dispose()
        {
            _machine.Dispose();
            // The delete is recursive, so the files the tests write are removed with the folder.
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void ConsoleTakesThePagesInAndTheSecurityPageSendsTheUserToTheSetupPage()
        {
            // The module and security bindings supply the pages, and the lines below bind the
            // console services to this test's fakes as constants.
            var kernel = new StandardKernel(new NinjectBindings(), new Security.NinjectBindings());
            kernel.Bind<IEventAggregator>().ToConstant(_events);
            kernel.Bind<IWindowManager>().ToConstant(_windows);
            kernel.Bind<INotification>().ToConstant(_notifications);
            kernel.Bind<IFileNameService>().ToConstant(_files);
            kernel.Bind<ISystemServiceStatusModel>().ToConstant(_service);
            kernel.Bind<ISystemDbStatusModel>().ToConstant(_database);
            // SharedDataModel must resolve to a single instance, because the pages share its
            // changed-data flags.
            Assert.Same(kernel.Get<SharedDataModel>(), kernel.Get<SharedDataModel>());
            // pages[0] is the setup page, which the security page is expected to activate at the
            // end of this test.
            var pages = new IAdminModuleMenuItem[] { kernel.Get<SystemDbSetupViewModel>(), kernel.Get<SystemDbMaintenanceViewModel>(), kernel.Get<SystemDbAdminTasksViewModel>() };
            var security = kernel.Get<SecurityStorageViewModel>();

            var console = new AdministrationViewModel(_events, new AdministrationModuleContext("AdminConsole", null));
            // The system database pages are offered in every edition, the security page not without one.
            Assert.All(pages, page => Assert.True(console.RegisterModule(page)));
            Assert.False(console.RegisterModule(security));
            Machine.SetEdition("Automation");
            // Once an edition is set, the same registration that failed above now succeeds.
            Assert.True(console.RegisterModule(security));

            // The console has to be active before it can activate an item and before it can switch
            // to another page on request.
            console.Activate();
            console.ActivateItem(security);
            security.SetupSystemDatabase();
            Assert.Same(pages[0], console.ActiveItem);
        }

        [Fact]
        public void SetupPageTakesTheStoredSettingsAndSavesOnlyEdits()
        {
            var model = new SetupModel { LogToEventLog = true, EventLogTraceLevel = TraceLevel.Warning, IsCacheEnabled = true, CacheSize = 1 };
            var page = new SystemDbSetupViewModel(_connection, model, _service, _database, new SystemDatabaseWizardHelper(), _shared, _events);
            ((IActivate)page).Activate();
            // Activation only starts the model refreshing; nothing has been read from it yet.
            Assert.Equal(new[] { "StartRefreshing" }, model.Calls);

            // Until this Report the page still holds its defaults, not the model's values.
            model.Report();
            _connection.DatabaseServerName = "SQL01";
            _connection.DatabaseVersion = "1050";
            _connection.Report();
            Assert.True(page.LogToEventLog);
            Assert.Equal(TraceLevel.Warning, page.EventLogTraceLevel);
            Assert.Equal("SQL01", page.DatabaseServerName);
            // The stored version "1050" is shown as 10.5 with two decimals, giving 10.50; the
            // expected text is built with string.Format so that it uses the current culture's
            // decimal separator.
            Assert.Equal(string.Format("{0:##0.00}", 10.5f), page.DatabaseVersion);
            // Values read from the model do not count as edits.
            Assert.False(page.HasDataChanged);

            page.CacheSize = -5;
            // A negative size is clamped up to the page's minimum, not rejected.
            Assert.Equal(page.CacheMinimumSize, page.CacheSize);
            page.LogToEventLog = false;
            Assert.True(page.HasDataChanged);
            // A page edit also raises the shared flag that the other pages check.
            Assert.True(_shared.DataHasChanged);
            page.LogToEventLog = true;
            page.CacheSize = model.CacheSize;
            // Restoring the stored values (true and 1) clears the flag, so changes are measured
            // against the model and do not stick once made.
            Assert.False(page.HasDataChanged);

            page.LogToSystemDb = true;
            page.SystemDbTraceLevel = TraceLevel.Verbose;
            // Saving through the shared model writes the page's values into the model and then
            // calls Save, which is why Save is the last call recorded.
            _shared.SaveData();
            Assert.Equal("Save", model.Calls.Last());
            Assert.True(model.LogToSystemDb);
            Assert.Equal(TraceLevel.Verbose, model.SystemDbTraceLevel);
            Assert.False(page.HasDataChanged);
            Assert.False(_shared.SetupDataChanged);
        }

        [Fact]
        public void MaintenancePageChecksTheArchiveFileAndSavesBeforeARun()
        {
            // The archive file lies in the test's folder, so browsing for it starts there.
            var model = new MaintenanceSetupModel { IsMaintenanceEnabled = true, ArchiveDeletedRecords = true, ArchiveFile = Path.Combine(_folder, "Archive.bak") };
            var status = new MaintenanceStatusModel();
            var page = new SystemDbMaintenanceViewModel(model, status, _connection, _service, _database, new SystemDatabaseWizardHelper(), _shared,
                                                        _files, _notifications, new FileAndPathValidator(), _events);
            ((IActivate)page).Activate();
            // Nothing is required before the stored settings are reported.
            Assert.Null(page["ArchiveFile"]);
            // Only after this Report does the page hold the stored archive file.
            model.Report();
            Assert.Equal(model.ArchiveFile, page.ArchiveFile);
            Assert.False(page.HasDataChanged);
            // With no answer set on the file name fake, browsing opens in the archive file's
            // folder and leaves the name unchanged.
            page.BrowseForArchiveFile();
            Assert.Equal(_folder, _files.Folders.Single());
            Assert.Equal(model.ArchiveFile, page.ArchiveFile);

            // A name of only whitespace counts as missing, not as an invalid one.
            page.ArchiveFile = " ";
            Assert.Equal(Resources.FileNameIsRequired, page["ArchiveFile"]);
            // The embedded null character makes the name an invalid path.
            page.ArchiveFile = _folder + Path.DirectorySeparatorChar + "Nightly\0.bak";
            Assert.Equal(Resources.InvalidPathOrFileName, page["ArchiveFile"]);
            // Save stays disabled while the archive file has an error.
            Assert.False(page.CanSave);
            _files.Answer = Path.Combine(_folder, "Nightly.bak");
            page.BrowseForArchiveFile();
            // Picking a valid file by browsing replaces the bad name and enables Save again.
            Assert.True(page.CanSave);

            // A run first asks to save the edits; No leaves both alone.
            _notifications.Answers.Enqueue(NotificationResult.No);
            page.RunNow();
            Assert.DoesNotContain("Run", status.Calls);
            Assert.DoesNotContain("Save", model.Calls);
            _notifications.Answers.Enqueue(NotificationResult.Yes);
            // Yes saves first: the model gets the browsed file and exactly one Save, then a single
            // Run after the StartRefreshing from activation.
            page.RunNow();
            Assert.Equal(_files.Answer, model.ArchiveFile);
            Assert.Equal(new[] { "Save" }, model.Calls.Where(c => c == "Save"));
            Assert.Equal(new[] { "StartRefreshing", "Run" }, status.Calls);

            status.IsMaintenanceRunning = true;
            // While maintenance is already running, RunNow only shows the running message and does
            // not start another run.
            page.RunNow();
            Assert.Equal(Resources.MaintenanceTaskRunning, _notifications.Messages.Last());
            Assert.Single(status.Calls, "Run");
        }

        [Fact]
        public void MaintenancePageNeedsTheMaintenanceRight()
        {
            var page = new SystemDbMaintenanceViewModel(new MaintenanceSetupModel(), new MaintenanceStatusModel(), _connection, _service, _database, new SystemDatabaseWizardHelper(),
                                                        _shared, _files, _notifications, new FileAndPathValidator(), _events);
            // Before any security is written the current user has every right.
            Assert.True(page.CurrentUserHasRights);
            // Everyone may use the system database pages but not run maintenance.
            Machine.WriteSecurity("<UserRights><Group Name=\"Everyone\" SID=\"S-1-1-0\"><ApplicationRights Application=\"7\" Allow=\"2\" Deny=\"0\" /></Group></UserRights>");
            Assert.False(page.CurrentUserHasRights);
            // A denied user also gets a message explaining the denial.
            Assert.False(string.IsNullOrEmpty(page.PermissionDeniedMessage));
        }

        [Fact]
        public void AdminTasksBackUpPurgeAndRestoreTheDatabase()
        {
            var model = new AdminTasksModel { IsLocalServer = true, BackupPath = Path.Combine(_folder, "Last.bak") };
            var size = new SystemDbSizeViewModel(_windows);
            var page = new SystemDbAdminTasksViewModel(model, _connection, _service, _database, new SystemDatabaseWizardHelper(), _shared,
                                                       new RemoteFilenameDialogViewModel(_windows, new FileAndPathValidator()), size, _files, _notifications, _events);
            var backup = Path.Combine(_folder, "New.bak");
            // Every file dialog in this test answers with this backup file.
            _files.Answer = backup;

            // Unsaved edits of the other pages are saved first, or the task is dropped.
            _shared.SetupDataChanged = true;
            page.Backup();
            // No answer is queued and the setup flag is still set, so the backup never reaches the
            // model.
            Assert.Empty(model.Calls);
            _shared.SetupDataChanged = false;
            page.Backup();
            // The backup dialog opens in the folder of the model's BackupPath.
            Assert.Equal(_folder, _files.Folders.Last());

            _notifications.Answers.Enqueue(NotificationResult.PrimaryButton);
            page.Purge();
            _notifications.Answers.Enqueue(NotificationResult.SecondaryButton);
            page.Purge();
            page.Purge();
            // Across the three purges, one answered with each button and the last with no queued
            // answer, the model receives exactly one more backup to the same file and one purge.
            Assert.Equal(new[] { "Backup " + backup, "Backup " + backup, "Purge" }, model.Calls);

            model.IsMaintenanceRunning = true;
            page.RunMaintenanceNow();
            page.Restore();
            // While maintenance runs, both the run and the restore are refused, so the count stays
            // at the three calls above.
            Assert.Equal(3, model.Calls.Count);
            model.IsMaintenanceRunning = false;

            page.Restore();
            // Restore returns before the work is done; the fake's 200 ms delay keeps it in
            // progress here.
            Assert.True(page.IsMaintenanceInProgress);
            // Polls for at most 100 × 100 ms, about ten seconds.
            for (var waited = 0; page.IsMaintenanceInProgress && waited < 100; waited++)
            {
                Thread.Sleep(100);
            }

            Assert.False(page.IsMaintenanceInProgress);
            Assert.Equal("Restore " + backup, model.Calls.Last());
            // The database status monitoring is cancelled before the restore and started again
            // after it.
            Assert.Equal(new[] { "Cancel", "Start" }, _database.Calls);

            // The callback compares the dialog being shown with the size view model by reference.
            _windows.User = dialog => ReferenceEquals(dialog, size);
            page.ViewDbSize();
        }

        [Fact]
        public void AFailedRestoreStillEndsTheMaintenanceAndRestartsTheStatusMonitoring()
        {
            // With RestoreError set, the fake throws after its delay, instead of recording the
            // restore.
            var model = new AdminTasksModel { IsLocalServer = true, BackupPath = Path.Combine(_folder, "Last.bak"), RestoreError = new InvalidOperationException("Not a backup") };
            var page = new SystemDbAdminTasksViewModel(model, _connection, _service, _database, new SystemDatabaseWizardHelper(), _shared,
                                                       new RemoteFilenameDialogViewModel(_windows, new FileAndPathValidator()), new SystemDbSizeViewModel(_windows), _files, _notifications, _events);
            // The name does not matter to the fake, which throws whenever RestoreError is set.
            _files.Answer = Path.Combine(_folder, "Other.txt");

            page.Restore();
            for (var waited = 0; page.IsMaintenanceInProgress && waited < 100; waited++)
            {
                Thread.Sleep(100);
            }

            Assert.False(page.IsMaintenanceInProgress);
            // Even after the throw, the page leaves the in-progress state and restarts the status
            // monitoring in the same Cancel, Start order.
            Assert.Equal(new[] { "Cancel", "Start" }, _database.Calls);
        }

        [Fact]
        public void RemoteFileNameMustBeAValidName()
        {
            var dialog = new RemoteFilenameDialogViewModel(_windows, new FileAndPathValidator());
            dialog.Operation = RemoteOperation.Backup;
            // The message is the dialog's format filled in with the text for the chosen operation.
            Assert.Equal(string.Format(Resources.RemoteFilenameDialog_Message, Resources.RemoteFilenameDialog_Backup), dialog.Message);
            dialog.FileName = "";
            Assert.False(dialog.CanAccept);
            // An empty name both disables Accept and reports the required-name error for the
            // FileName field.
            Assert.Equal(Resources.FileNameIsRequired, dialog["FileName"]);
            dialog.FileName = @"D:\Backups\BarTender.bak";
            // A rooted path with a file name makes the dialog acceptable.
            Assert.True(dialog.CanAccept);
        }

        [Fact]
        public void ConnectionModelReadsTheDatabaseTheServiceIsSetUpToUse()
        {
            var options = Path.Combine(_folder, "DataService.xml");
            // The model is created before its file exists; it only reads the file once it starts
            // refreshing.
            var model = new ConnectionStatusModel(options);
            File.WriteAllText(options, "<DataService><Database><ConnectionString>Data Source=localhost;Initial Catalog=BarTender;Integrated Security=True</ConnectionString><Version>1050</Version></Database></DataService>");
            model.StartRefreshing();
            // Polls for at most 100 × 50 ms, about five seconds, until a refresh has read the
            // file.
            for (var waited = 0; !model.DatabaseIsSetUp && waited < 100; waited++)
            {
                Thread.Sleep(50);
            }

            model.StopRefreshing();
            Assert.True(model.DatabaseIsSetUp);
            // Data Source=localhost is reported as this machine's name, compared without regard to
            // case.
            Assert.Equal(Environment.MachineName, model.DatabaseServerName, StringComparer.OrdinalIgnoreCase);
            Assert.Equal("BarTender", model.DatabaseName);
            // The version is passed through as the stored text, not converted to a number.
            Assert.Equal("1050", model.DatabaseVersion);

            File.Delete(options);
            var missing = new ConnectionStatusModel(options);
            missing.StartRefreshing();
            Thread.Sleep(200);
            missing.StopRefreshing();
            // Once the file is deleted, a new model does not report a database as set up after 200
            // ms of refreshing.
            Assert.False(missing.DatabaseIsSetUp);
        }
    }
}
