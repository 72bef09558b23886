/*
 * Tests the integration management UI's view models and models that load without WPF, with xUnit
 * building a new Ninject kernel for each fact and Caliburn's IoC resolving through it. Each fact
 * gets its own event aggregator and a notification sink that records messages, so a dialog's
 * failures land in a list that the fact can assert on. The deployment plan facts share CreatePlan
 * and then drive AddDeploymentPlanViewModel's OK state and save path. The dashboard facts resolve
 * the dashboard and message watcher from the kernel. The last fact hosts the integration service
 * in process, loads a file through the dashboard, starts and stops an integration, and deploys a
 * changed copy so the change monitor fires. Dispose calls
 * MessageWatcher.DisposeMessageWatchServices after every fact.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Integrations;
using Caliburn.Micro;
using Ninject;
using Seagull.IntegrationUI.Management.Models;
using Seagull.IntegrationUI.Management.Utilities;
using Seagull.IntegrationUI.Management.ViewModels;
using Seagull.IntegrationUI.Management.ViewModels.Messages;
using Seagull.IntegrationUI.Messaging;
using Seagull.Services.Deployment;
using Seagull.Services.Integration.Contracts.Management;
using Seagull.Services.Integration.Management;
using Seagull.Wpf.Mvvm.Services;
using Xunit;
using Integration = Seagull.IntegrationUI.Management.Models.Integration;
using IntegrationFile = BarTender.Services.Integrations.IntegrationFile;
using IntegrationService = Seagull.Services.Integration.Management.IntegrationService;

namespace Seagull.IntegrationUI.Management.Tests
{
    /// <summary>
    /// What of the management UI loads without WPF: the integration view model's events-per-second
    /// chart feed, the deployment plan dialog's rules, the deployment model, the server list and the
    /// dashboard without a service. Dialogs, views and the running service are followed through
    /// the code only.
    /// </summary>
    public class ManagementTests : IDisposable
    {
        /// <summary>
        /// Built anew for each fact, since xUnit constructs the class per fact; view models that
        /// call IoC.Get receive its bindings.
        /// </summary>
        private readonly StandardKernel _kernel;
        private readonly EventAggregator _events = new EventAggregator();
        /// <summary>
        /// Bound as the INotification constant, so the message a dialog sends is appended here; the
        /// plan-saving fact counts and reads these entries.
        /// </summary>
        private readonly Notifications _notifications = new Notifications();

        /// <summary>
        /// Records the message text and returns the caller's default result, so nothing waits on a
        /// user and the fact can check the count and wording.
        /// </summary>
        private class Notifications : INotification
        {
            public readonly List<string> Messages = new List<string>();

            public NotificationResult Notify(string notificationMessage, string title = null, NotificationResultOption option = NotificationResultOption.Ok,
                                             NotificationImage resultImage = NotificationImage.None, NotificationResult defaultResult = NotificationResult.None)
            {
                Messages.Add(notificationMessage);
                return defaultResult;
            }
        }

        public ManagementTests()
        {
            // As the host program sets up: the kernel with the UI assemblies' modules behind IoC.
            _kernel = new StandardKernel(new Messaging.NinjectBindings(), new NinjectBindings());
            // A constant binding makes the facts' Publish calls reach the same aggregator that
            // resolved view models subscribe to.
            _kernel.Bind<IEventAggregator>().ToConstant(_events);
            _kernel.Bind<INotification>().ToConstant(_notifications);
            _kernel.Bind<IWindowManager>().ToConstant(new WindowManager());
            // IoC.GetInstance is static, so each fact's constructor replaces the previous fact's
            // resolver; the key is ignored.
            IoC.GetInstance = (service, key) => _kernel.Get(service);
        }

        public void Dispose()
        {
            // Runs after each fact, including facts that never started a watcher.
            MessageWatcher.DisposeMessageWatchServices();
        }

        [Fact]
        public void EventsPerSecondOfTheIntegrationFeedTheChart()
        {
            // The model's own changes reach the view model through WPF-typed properties, so the
            // count is set before the view model takes the integration.
            var integration = new Integration { Name = "Orders", EventCountSinceStart = 150 };
            var viewModel = new IntegrationViewModel(AppSource.IntegrationBuilder, integration);

            // Each tick records the events counted since the tick before.
            viewModel.UpdateEventsDataTimer_Elapsed(null, null);
            // On the first tick nothing was counted before, so 150 - 0 = 150; on the second tick
            // 150 - 150 = 0, and the data set keeps both records in order.
            Assert.Equal(150, viewModel.EventsPerSecond);
            viewModel.UpdateEventsDataTimer_Elapsed(null, null);
            Assert.Equal(new long[] { 150, 0 }, viewModel.EventsDataSet.Select(record => record.Value).ToArray());
            Assert.Equal(0, viewModel.EventsPerSecond);
            // An integration with no reported status can be started and shows gray.
            Assert.True(viewModel.CanStart);
            Assert.Equal(IntegrationActionStatusColor.Gray, viewModel.StatusColor);
        }

        /// <summary>
        /// Builds one plan holding one deployment with Overwrite off, aimed at a single server, on
        /// a day-of-week schedule for Mondays at 08:00.
        /// </summary>
        private static DeploymentPlan CreatePlan(string sourcePath)
        {
            var settings = new IntegrationDeploymentSettings { Name = "Orders", SourcePath = sourcePath, Overwrite = false };
            settings.TargetServers.Add("srv1");
            settings.DeploymentSchedule.DeploymentScheduleMethod = DeploymentScheduleMethod.OnSpecifiedDayOfWeek;
            settings.DeploymentSchedule.Schedule.StartTime = new DateTime(2020, 1, 1, 8, 0, 0);
            settings.DeploymentSchedule.Schedule.DaysOfWeek = DaysOfTheWeek.Monday;
            var plan = new DeploymentPlan { Name = "Nightly", DeploymentName = "Orders", GUID = Guid.NewGuid(), PositionID = 4 };
            plan.Deployments.Add(settings);
            return plan;
        }

        [Fact]
        public void EditedPlanCanBeSavedOnlyWhileItDiffersFromTheLoadedOne()
        {
            var plan = CreatePlan(@"C:\Integrations\Orders.btin");
            var dialog = new AddDeploymentPlanViewModel(plan, DeploymentPlanType.Edit);
            // A freshly loaded dialog matches its plan, so OK turns on only while some field
            // differs and turns off again once every field matches.
            Assert.False(dialog.IsOKEnabled);
            Assert.Equal(DeploymentScheduleMethod.OnSpecifiedDayOfWeek, dialog.DeploymentScheduleOptionsViewModel.DeploymentScheduleMethod);
            Assert.Equal(new TimeSpan(8, 0, 0), dialog.DeploymentScheduleOptionsViewModel.StartTime.TimeOfDay);

            dialog.DeploymentName = "Renamed";
            Assert.True(dialog.IsOKEnabled);
            dialog.DeploymentName = "Orders";
            Assert.False(dialog.IsOKEnabled);

            // The source path compares without case; the servers must match in order.
            dialog.SourcePath = @"c:\integrations\ORDERS.btin";
            Assert.False(dialog.IsOKEnabled);
            dialog.RemoveTargetServer("srv1");
            // Removing the only server leaves an empty list, which differs from the loaded one.
            Assert.True(dialog.IsOKEnabled);
            dialog.TargetServers.Add("srv1");
            // Removing a server that is not listed leaves srv1 in place, so the list matches
            // again.
            dialog.RemoveTargetServer("none");
            Assert.False(dialog.IsOKEnabled);

            // A new time from the schedule view counts as a change.
            _events.Publish(new DeploymentScheduleOptionsPropertyChangedMessage(null, new DateTime(2020, 1, 1, 9, 30, 0)));
            // 09:30 differs from the loaded 08:00.
            Assert.True(dialog.IsOKEnabled);
            _events.Publish(new DeploymentScheduleOptionsPropertyChangedMessage(null, new DateTime(2021, 5, 5, 8, 0, 0)));
            // A start on another day but at 08:00 matches again, so only the time of day counts
            // here.
            Assert.False(dialog.IsOKEnabled);

            var duplicate = new AddDeploymentPlanViewModel(plan, DeploymentPlanType.Duplicate);
            // A duplicate counts as new, so OK is on at once and its GUID starts empty.
            Assert.True(duplicate.IsOKEnabled);
            Assert.Equal(Guid.Empty, duplicate.GUID);
        }

        [Fact]
        public void AnEditedPlanStoredWithoutScheduleOrRetrySettingsIsComparedWithTheDefaultsItShows()
        {
            var plan = CreatePlan(@"C:\Integrations\Orders.btin");
            // The dialog fills these in with defaults, and it compares against those defaults, so
            // OK stays off until an edit.
            plan.Deployments[0].DeploymentSchedule = null;
            plan.Deployments[0].DeploymentRetrySettings = null;
            var dialog = new AddDeploymentPlanViewModel(plan, DeploymentPlanType.Edit);
            Assert.False(dialog.IsOKEnabled);

            dialog.DeploymentName = "Renamed";
            Assert.True(dialog.IsOKEnabled);
            dialog.DeploymentName = "Orders";
            Assert.False(dialog.IsOKEnabled);

            // Raising the retry count by one counts as a change, whatever the default was.
            dialog.DeploymentRetries = dialog.DeploymentRetries + 1;
            Assert.True(dialog.IsOKEnabled);
        }

        [Fact]
        public void SavingAPlanCopiesTheScheduleOfTheMethodAndReportsWhatFailed()
        {
            // The plan's source path points at an existing file, which the finally block deletes.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".btin");
            File.WriteAllText(file, "<IntegrationFile />");
            try
            {
                var dialog = new AddDeploymentPlanViewModel(CreatePlan(file), DeploymentPlanType.Duplicate);
                // An empty name fails before any service call and adds the first notification.
                dialog.Name = string.Empty;
                Assert.False(dialog.AddDeploymentPlan());
                Assert.Single(_notifications.Messages);

                dialog.Name = "Nightly copy";
                // Switching to day of month: the save copies DayOfMonth 15 into DaysOfMonth as
                // [15], while DaysOfWeek keeps Monday from the loaded plan.
                dialog.DeploymentScheduleOptionsViewModel.DeploymentScheduleMethod = DeploymentScheduleMethod.OnSpecifiedDayOfMonth;
                dialog.DeploymentScheduleOptionsViewModel.DayOfMonth = (MonthDays)15;
                dialog.DeploymentScheduleOptionsViewModel.StartTime = new DateTime(2030, 2, 3, 6, 45, 0);

                // No deployment service runs here, so the save fails and says so.
                Assert.False(dialog.AddDeploymentPlan());
                // The failed save adds a second notification that names the plan; the schedule
                // asserts below show the copy is made even when the save fails.
                Assert.Equal(2, _notifications.Messages.Count);
                Assert.Contains("Nightly copy", _notifications.Messages[1]);
                Assert.Equal(new[] { 15 }, dialog.DeploymentSchedule.Schedule.DaysOfMonth);
                Assert.Equal(DaysOfTheWeek.Monday, dialog.DeploymentSchedule.Schedule.DaysOfWeek);
                Assert.Equal(new DateTime(2030, 2, 3, 6, 45, 0), dialog.DeploymentSchedule.Schedule.StartTime);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void DeploymentToTheUsersDesktopInstanceIsInteractiveAndItsCloneIsIndependent()
        {
            var deployment = new Models.Deployment { Name = "Orders", SourcePath = "/deploy/Orders.btin" };
            // Without a ServiceInstanceName the deployment is a service deployment.
            Assert.Equal(DeploymentType.Service, deployment.DeploymentType);
            // desktop-, then the user name, then the session id names the current user's desktop
            // instance, so the type becomes Interactive; IntegrationFile is the file name of
            // SourcePath.
            deployment.ServiceInstanceName = string.Format("desktop-{0}-{1}", Environment.UserName, System.Diagnostics.Process.GetCurrentProcess().SessionId);
            Assert.Equal(DeploymentType.Interactive, deployment.DeploymentType);
            Assert.Equal("Orders.btin", deployment.IntegrationFile);

            // The clone gets a new GUID and its own schedule and retry objects, so its edits leave
            // the original's weeks interval at 1 and its retries at 3.
            var clone = deployment.Clone();
            clone.DeploymentSchedule.Schedule.WeeksInterval = 9;
            clone.DeploymentRetrySettings.DeploymentRetries = 9;
            Assert.NotEqual(deployment.GUID, clone.GUID);
            Assert.Equal(DeploymentType.Interactive, clone.DeploymentType);
            Assert.Equal(1, deployment.DeploymentSchedule.Schedule.WeeksInterval);
            Assert.Equal(3, deployment.DeploymentRetrySettings.DeploymentRetries);
        }

        [Fact]
        public void ServerPortComesFromTheInstancesAppSetting()
        {
            var servers = new IntegrationServerCollection(_kernel);
            // Each instance's port comes from its app setting; an instance whose lookup fails, as
            // Broken does here, returns null and is not added, so the count stays 2.
            var desktop = servers.AddIntegrationServer(new IntegrationServiceConnectionInfo { Address = "pc", ServiceInstanceName = "Desktop-ann-2" });
            Assert.Equal(9100, desktop.ServiceConnectionInfo.ServicePort);
            var service = servers.AddIntegrationServer(new IntegrationServiceConnectionInfo { Address = "pc", ServiceInstanceName = "Service" });
            Assert.Equal(8550, service.ServiceConnectionInfo.ServicePort);
            Assert.Null(servers.AddIntegrationServer(new IntegrationServiceConnectionInfo { Address = "pc", ServiceInstanceName = "Broken" }));
            Assert.Equal(2, servers.Count);

            // Removing an unknown GUID throws a plain Exception; removing the active server leaves
            // the other one active.
            Assert.Throws<Exception>(() => servers.Remove(Guid.NewGuid()));
            servers.Remove(desktop.GUID);
            Assert.Same(service, servers.ActiveItem);
        }

        [Fact]
        public void DashboardWithoutARunningServiceShowsTheNoServicePage()
        {
            var dashboard = IoC.Get<MainIntegrationDashboardViewModel>();
            // Two resolutions return the same dashboard object.
            Assert.Same(dashboard, IoC.Get<MainIntegrationDashboardViewModel>());
            var stopped = 0;
            dashboard.OnIntegrationServiceStopped = () => stopped++;

            // Nothing listens on port 1, so initialization ends on the connection error page with
            // no history filters, and OnIntegrationServiceStopped is not raised.
            var info = new IntegrationServiceConnectionInfo { Address = "localhost", ServicePort = 1, ServiceInstanceName = "Service" };
            dashboard.InitializeForAdminConsole(new List<IntegrationServiceConnectionInfo> { info });

            Assert.Equal(AppSource.AdminConsole, dashboard.AppSource);
            Assert.IsType<ServiceConnectionErrorViewModel>(dashboard.ActiveItem);
            Assert.Empty(dashboard.HistoryFilterItems);
            Assert.Equal(0, stopped);
            // Help topic names are mapped under the Imported folder.
            Assert.Equal("Imported/Deploy_NewPlanDialog.htm", Utility.AdjustHelpIndex("Deploy_NewPlanDialog.htm"));

            // The connection watches the instance's messages with the program's message watcher.
            var watcher = IoC.Get<MessageWatcher>();
            // The active server uses the kernel's message watcher, which now watches this
            // instance's source on the server's port 1.
            Assert.Same(watcher, dashboard.IntegrationServerCollection.ActiveItem.MessageWatcher);
            Assert.Contains("Service.Integration.Server:Service", watcher.ServiceSourcesToWatch);
            Assert.Equal(1, watcher.MessageServerPort);
            // Stops the dashboard's monitors before Dispose disposes the watch services.
            dashboard.StopMonitors();
        }

        /// <summary>
        /// Polls up to 200 times at 25 ms, about 5 seconds, then asserts once more so that a
        /// success after the last poll still passes.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
            {
                Thread.Sleep(25);
            }
            Assert.True(condition());
        }

        [Fact]
        public void AFileLoadedOnTheDashboardIsDeployedRunsWhenStartedAndIsRemovedFromTheService()
        {
            // The integration service of 045 on this machine, its files kept in memory (App.config).
            const string address = "net.tcp://localhost:18730/Integration/UITest";
            // Hosted in this process on a net.tcp endpoint; the finally block closes it.
            var host = new ServiceHost(typeof(Seagull.Services.Integration.Server.IntegrationService));
            host.AddServiceEndpoint(typeof(IIntegrationService), new NetTcpBinding(), address);
            host.Open();
            // A unique folder for each run, which the trigger's CreateFolderAction writes into.
            string folder = Path.Combine(Path.GetTempPath(), "IntegrationUI-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var monitor = new IntegrationFileChangeMonitor();
            try
            {
                // Fires every 20 ms with no limit (-1), but only after a manual start.
                var trigger = new TimeTriggerIntegration { Name = "Every 20 ms", IntervalMilliseconds = 20, MaxTriggerCount = -1, StartupType = IntegrationStartupType.Manual };
                trigger.Actions.Actions.Add(new CreateFolderAction { Folder = { Path = Path.Combine(folder, "out") } });
                var definition = new IntegrationFile { Name = "Orders", GUID = Guid.NewGuid() };
                definition.Actions.Actions.Add(trigger);
                string path = Path.Combine(folder, "Orders.btin");
                File.WriteAllText(path, definition.ToXML());

                var info = new IntegrationServiceConnectionInfo { Address = "localhost", ServicePort = 18730, ServiceInstanceName = "UITest" };
                var dashboard = IoC.Get<MainIntegrationDashboardViewModel>();
                // Connects the way the builder does; reaching the service means the dashboard does
                // not show the error page.
                dashboard.InitializeForIntegrationBuilder(info);
                Assert.IsNotType<ServiceConnectionErrorViewModel>(dashboard.ActiveItem);
                var files = dashboard.IntegrationServerCollection.ActiveItem.IntegrationFileCollection;

                List<string> errors;
                // Load returns the loaded file and fills errors; the dashboard's collection then
                // holds the file under the definition's GUID.
                var loaded = files.Load(path, out errors);
                Assert.Empty(errors);
                Assert.Equal(definition.GUID, files.Single().GUID);
                var integration = loaded.IntegrationCollection.Single();
                Assert.Equal("Every 20 ms", integration.Name);

                // While the dashboard shows what the service holds, the monitor sees no change; a
                // new deployment of the file (as the builder's test page makes) is one.
                var changes = 0;
                // The monitor compares what the service holds with what the dashboard shows using
                // the Union method, counts every change it reports, and ignores errors.
                monitor.Monitor(dashboard.IntegrationServerCollection.ActiveItem, info, IntegrationFileChangeMonitor.MonitorMethod.Union, 50, () => Interlocked.Increment(ref changes), ex => { });
                monitor.Enabled = true;
                // 300 ms leaves time for several polls, none of which should find a change.
                Thread.Sleep(300);
                Assert.Equal(0, changes);

                // Manual integrations wait for the start from the dashboard.
                Assert.False(Directory.Exists(Path.Combine(folder, "out")));
                integration.Start();
                // The status is Running as soon as Start returns; the folder appears on a later
                // trigger.
                Assert.Equal(IntegrationActionStatus.Running, integration.Status);
                WaitFor(() => Directory.Exists(Path.Combine(folder, "out")));
                integration.Stop();
                Assert.Equal(IntegrationActionStatus.Canceled, integration.Status);
                Directory.Delete(Path.Combine(folder, "out"));
                // 200 ms spans ten 20 ms intervals, enough to show that no trigger fires after
                // Stop.
                Thread.Sleep(200);
                Assert.False(Directory.Exists(Path.Combine(folder, "out")));

                // An integration the service does not hold cannot start.
                var unknown = new Integration { GUID = Guid.NewGuid(), IntegrationFileGUID = definition.GUID, ServiceClient = integration.ServiceClient };
                // It shares the live service client but has a GUID the service does not hold, so
                // Start faults and records an error message.
                unknown.Start();
                Assert.Equal(IntegrationActionStatus.Faulted, unknown.Status);
                Assert.NotEmpty(unknown.LastErrorMessage);

                definition.Description = "changed";
                definition.SourcePath = path;
                DeployMethod deployMethod;
                var service = new IntegrationService("localhost", 18730, "UITest");
                // The changed description changes the checksum; IsTest deploys it as the builder's
                // test page does, and since the GUID is the same the service replaces the file.
                service.DeployIntegrationFileFromContent(new DeploySettings { SourcePath = path, XMLContent = definition.ToXML(), IsTest = true }, out deployMethod);
                Assert.Equal(DeployMethod.Replace, deployMethod);
                // The monitor reports the new deployment, and the service now holds the new
                // checksum.
                WaitFor(() => changes > 0);
                Assert.Equal(definition.Checksum, service.GetIntegrationFileCollection().Single().Checksum);

                // Removing the file through the dashboard also removes it from the service.
                files.Remove(definition.GUID);
                Assert.Empty(files);
                Assert.Empty(service.GetIntegrationFileCollection());
            }
            finally
            {
                // The monitor is cancelled before the host closes.
                monitor.Cancel();
                host.Close();
                Directory.Delete(folder, true);
            }
        }
    }
}
