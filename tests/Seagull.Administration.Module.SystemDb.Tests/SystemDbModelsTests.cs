/*
 * Exercises the module's real models over an options file written for each test: the setup and
 * schedule models read stored values and write edits back, the status model computes the next
 * scheduled run, the admin tasks model decides whether the database server is local, and
 * maintenance runs through a DataService hosted in this process over TCP remoting. Models refresh
 * on their own after StartRefreshing and raise PropertyChanged for the values they read, so tests
 * subscribe, start refreshing, poll with a time limit and then stop. The constructor creates the
 * temporary folder that Dispose removes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using Seagull.Administration.Module.SystemDb.Models;
using Seagull.BtSystem;
using Seagull.BtSystem.Server;
using Xunit;

namespace Seagull.Administration.Module.SystemDb.Tests
{
    /// <summary>
    /// The models of the pages over an options file of the test and, for the tasks, the system
    /// data service hosted here over remoting as the system service hosts it. No SQL Server is
    /// here, so every task fails at the database; the service notes that as the run's failure.
    /// </summary>
    public class SystemDbModelsTests : IDisposable
    {
        /// <summary>
        /// This differs from the port the maintenance error test writes, so the two tests never
        /// share a listener.
        /// </summary>
        private const int Port = 52171;
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly string _options;

        public SystemDbModelsTests()
        {
            Directory.CreateDirectory(_folder);
            _options = Path.Combine(_folder, "DataService.xml");
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Starts the model's refresh and collects the property names it raises until propertyCount
        /// names have arrived or about 10 seconds (200 × 50 ms) have passed, then stops refreshing.
        /// It counts events, not distinct names, and on timeout the list is short, which the
        /// caller's assertions then catch.
        /// </summary>
        private static List<string> ReadOnce(StoredValuesModel model, int propertyCount)
        {
            var raised = new List<string>();
            model.PropertyChanged += (sender, e) =>
            {
                // IsStarted is left out so that only stored values count toward propertyCount and
                // appear in the asserted lists.
                if (e.PropertyName != "IsStarted")
                {
                    // Additions are locked because the model raises its events while the test
                    // thread polls the count.
                    lock (raised) raised.Add(e.PropertyName);
                }
            };
            model.StartRefreshing();
            for (var waited = 0; raised.Count < propertyCount && waited < 200; waited++)
            {
                Thread.Sleep(50);
            }
            model.StopRefreshing();
            return raised;
        }

        [Fact]
        public void SettingsAndScheduleAreReadFromTheOptionsFileAndSavedIntoIt()
        {
            // The file holds a connection string, a port and some settings but no Maintenance
            // element, so the schedule read below falls back to defaults.
            File.WriteAllText(_options, "<DataService><Database><ConnectionString>Data Source=SQL01;Initial Catalog=SysDb</ConnectionString></Database>" +
                                        "<Settings><TcpPortDataService>5170</TcpPortDataService><LogToEventLog>false</LogToEventLog><EventLogTraceLevel>Error</EventLogTraceLevel>" +
                                        "<EnableCache>true</EnableCache><CacheSize>250</CacheSize></Settings></DataService>");
            var setup = new SystemDbSetupModel(_options);
            var raised = ReadOnce(setup, 6);
            // On the first read all six settings are raised in this order, even LogToSystemDb and
            // SystemDbTraceLevel, which the file does not contain.
            Assert.Equal(new[] { "LogToEventLog", "EventLogTraceLevel", "LogToSystemDb", "SystemDbTraceLevel", "IsCacheEnabled", "CacheSize" }, raised);
            Assert.False(setup.LogToEventLog);
            Assert.Equal(TraceLevel.Error, setup.EventLogTraceLevel);
            Assert.True(setup.IsCacheEnabled);
            Assert.Equal(250, setup.CacheSize);

            // A new schedule has the service's defaults; maintenance is off until it is set up.
            var schedule = new Models.MaintenanceSetupModel(_options);
            // A first read raises each of the nine schedule properties once.
            Assert.Equal(9, ReadOnce(schedule, 9).Count);
            Assert.False(schedule.IsMaintenanceEnabled);
            Assert.Equal(DataServiceMaintenanceTasksTaskFrequencyType.Weekly, schedule.MaintenanceRecurrence);

            // Both models save into the same file; the assertions that follow show that each save
            // keeps values it does not edit, such as the connection string and the port.
            setup.CacheSize = 300;
            setup.Save();
            schedule.IsMaintenanceEnabled = true;
            schedule.MaintenanceRecurrence = DataServiceMaintenanceTasksTaskFrequencyType.Daily;
            schedule.ArchiveDeletedRecords = true;
            schedule.ArchiveFile = @"D:\Archive\SysDb.bak";
            schedule.Save();

            // The first maintenance task holds the schedule, so frequency and archive file are
            // read from Tasks[0].
            var stored = XmlDataService.Deserialize(File.ReadAllText(_options));
            Assert.Equal("Data Source=SQL01;Initial Catalog=SysDb", stored.Database.ConnectionString);
            Assert.Equal(5170, stored.Settings.TcpPortDataService);
            Assert.Equal(300, stored.Settings.CacheSize);
            Assert.False(stored.Settings.LogToEventLog);
            Assert.True(stored.Maintenance.Enable);
            Assert.Equal(DataServiceMaintenanceTasksTaskFrequencyType.Daily, stored.Maintenance.Tasks[0].Frequency);
            Assert.Equal(@"D:\Archive\SysDb.bak", stored.Maintenance.Tasks[0].ArchiveFile);

            // Read again, only what changed since is raised.
            var again = new Models.MaintenanceSetupModel(_options);
            // A new model's first read raises all nine properties, so its result is ignored; this
            // only primes the model with the saved values.
            ReadOnce(again, 9);
            Assert.True(again.ArchiveDeletedRecords);
            // After one task value is changed in the file, the next read raises only
            // DeleteAfterAge, because the model compares what it reads with what it read before.
            stored.Maintenance.Tasks[0].DeleteAfterAge = 2;
            File.WriteAllText(_options, XmlDataService.Serialize(stored));
            Assert.Equal(new[] { "DeleteAfterAge" }, ReadOnce(again, 1));
        }

        [Fact]
        public void NextRunIsTheFirstStartTimeOfTheScheduleAfterNow()
        {
            // StartTime supplies only a time of day, 2:00, on the minimum date; the date of each
            // run comes from the schedule.
            var task = new DataServiceMaintenanceTasksTask { Frequency = DataServiceMaintenanceTasksTaskFrequencyType.Daily, StartTime = DateTime.MinValue.AddHours(2) };
            var maintenance = new DataServiceMaintenance { Tasks = new[] { task } };
            var wednesdayMorning = new DateTime(2024, 1, 31, 1, 0, 0);
            // Maintenance is disabled by default, so no next run time is given even though a task
            // exists.
            Assert.Null(Models.MaintenanceStatusModel.GetNextRunTime(maintenance, wednesdayMorning));
            maintenance.Enable = true;
            // At 1:00 on a Wednesday the daily 2:00 start is still ahead, so it falls on the same
            // day; one hour later, at exactly 2:00, that start is not after now, so the next day's
            // 2:00 is given.
            Assert.Equal(new DateTime(2024, 1, 31, 2, 0, 0), Models.MaintenanceStatusModel.GetNextRunTime(maintenance, wednesdayMorning));
            Assert.Equal(new DateTime(2024, 2, 1, 2, 0, 0), Models.MaintenanceStatusModel.GetNextRunTime(maintenance, wednesdayMorning.AddHours(1)));

            task.Frequency = DataServiceMaintenanceTasksTaskFrequencyType.Weekly;
            task.DayOfWeek = DayOfWeek.Wednesday;
            // Weekly on Wednesday behaves the same on the matching day: 2:00 that day from 1:00,
            // and 2:00 a week later from exactly 2:00.
            Assert.Equal(new DateTime(2024, 1, 31, 2, 0, 0), Models.MaintenanceStatusModel.GetNextRunTime(maintenance, wednesdayMorning));
            Assert.Equal(new DateTime(2024, 2, 7, 2, 0, 0), Models.MaintenanceStatusModel.GetNextRunTime(maintenance, wednesdayMorning.AddHours(1)));
            task.DayOfWeek = DayOfWeek.Monday;
            // Weekly on Monday, asked on a Wednesday, moves five days ahead to the next Monday at
            // 2:00.
            Assert.Equal(new DateTime(2024, 2, 5, 2, 0, 0), Models.MaintenanceStatusModel.GetNextRunTime(maintenance, wednesdayMorning));
        }

        [Fact]
        public void ServerIsLocalWhenTheConnectionNamesThisComputer()
        {
            // A null status model is accepted; with no options file written yet, the server is not
            // local.
            var tasks = new Models.AdminTasksModel(_options, null);
            Assert.False(tasks.IsLocalServer);
            // The same model is asked again after each rewrite, so IsLocalServer is read from the
            // file each time; "(local)" with an instance name, localhost and this computer's name
            // count as local, and another host name does not.
            foreach (var server in new[] { @"(local)\SQLEXPRESS", "localhost", Environment.MachineName, "SQL01" })
            {
                File.WriteAllText(_options, "<DataService><Database><ConnectionString>Data Source=" + server + ";Initial Catalog=SysDb</ConnectionString></Database></DataService>");
                Assert.Equal(server != "SQL01", tasks.IsLocalServer);
            }
        }

        [Fact]
        public void TasksRunInTheSystemDataServiceWhichNotesTheFailedMaintenance()
        {
            // The connection points at port 1 on the loopback address with a one-second connect
            // timeout, so the database step fails quickly.
            var options = new XmlDataService { Database = { ConnectionString = "Data Source=127.0.0.1,1;Initial Catalog=SysDb;User ID=u;Password=p;Connect Timeout=1" } };
            options.Settings.TcpPortDataService = Port;
            options.Settings.DataServiceSingleton = "SystemDbModelsTests";
            // Maintenance is enabled with one default task, which gives the service a task to run
            // and a place in the file to note its outcome.
            options.Maintenance = new DataServiceMaintenance { Enable = true, Tasks = new[] { new DataServiceMaintenanceTasksTask() } };
            File.WriteAllText(_options, XmlDataService.Serialize(options));
            var status = new Models.MaintenanceStatusModel(_options);
            var tasks = new Models.AdminTasksModel(_options, status);

            // Without the service, the run fails in the console.
            tasks.RunScheduledMaintenance();
            // With nothing listening on Port, the failure and its error are set on the status
            // model, LastRunTime stays null and the tasks model is no longer running.
            WaitForRun(status);
            Assert.Equal(RunStatus.Failure, status.LastRunStatus);
            Assert.False(string.IsNullOrEmpty(status.ErrorMessage));
            Assert.Null(status.LastRunTime);
            Assert.False(tasks.IsMaintenanceRunning);

            // ServiceProperties is pointed at the test's options file and loaded before the
            // remoting type is registered, so the hosted DataService works from the same file.
            ServiceProperties.Instance.FileName = _options;
            ServiceProperties.Instance.Load();
            ServiceProperties.Instance.Apply(false);
            // The channel's port and the name registered below match the TcpPortDataService and
            // DataServiceSingleton written to the file, which is how the models reach this
            // service.
            IDictionary properties = new Hashtable { { "name", "SystemDbModelsTests" }, { "port", Port }, { "secure", true } };
            var channel = new TcpServerChannel(properties, null);
            ChannelServices.RegisterChannel(channel, false);
            // Singleton mode has remoting serve every call to this URI with one DataService
            // instance.
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(DataService), "SystemDbModelsTests", WellKnownObjectMode.Singleton);
            try
            {
                var before = DateTime.Now;
                status.RunScheduledMaintenance();
                // The run goes on in the background: IsLocalMaintenanceRunning is already true
                // when RunScheduledMaintenance returns.
                Assert.True(status.IsLocalMaintenanceRunning);
                WaitForRun(status);
                Assert.Equal(RunStatus.Failure, status.LastRunStatus);
                // The run time is checked against the time taken before the run, with one second
                // of slack, and must equal the LastRunTime the service wrote into the file's first
                // task next to its error text.
                Assert.True(status.LastRunTime >= before.AddSeconds(-1));
                var noted = XmlDataService.Deserialize(File.ReadAllText(_options)).Maintenance.Tasks[0];
                Assert.Equal(status.LastRunTime, noted.LastRunTime);
                Assert.False(string.IsNullOrEmpty(noted.LastRunError));

                var backupPath = tasks.BackupPath;
                // A backup that fails must throw and leave BackupPath and IsMaintenanceRunning as
                // they were.
                Assert.ThrowsAny<Exception>(() => tasks.BackupDatabase(Path.Combine(_folder, "SysDb.bak")));
                Assert.Equal(backupPath, tasks.BackupPath);
                Assert.False(tasks.IsMaintenanceRunning);
            }
            finally
            {
                // Unregistering and stopping the channel in finally frees the port even when an
                // assertion fails, so a later run can listen on it again.
                ChannelServices.UnregisterChannel(channel);
                channel.StopListening(null);
            }
        }

        /// <summary>
        /// Polls up to 600 × 50 ms, about 30 seconds, for the local run to end, and fails the test
        /// if it is still running.
        /// </summary>
        private static void WaitForRun(Models.MaintenanceStatusModel status)
        {
            for (var waited = 0; status.IsLocalMaintenanceRunning && waited < 600; waited++)
            {
                Thread.Sleep(50);
            }
            Assert.False(status.IsLocalMaintenanceRunning);
        }
    }
}
